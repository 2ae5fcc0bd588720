/*
 * Hides the panel once the player's removeAd flag is set, redrawing on enable and on each
 * Refresher.UI broadcast.
 */
using UnityEngine;

public class ui_win_shop_removeAds : MonoBehaviour {
    public GameObject panel;

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }

    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    public void Refresh_UI () {
        panel.SetActive(!player.ins.setting.removeAd);
    }
}
