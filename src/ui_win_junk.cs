/*
 * Subscribes to the shared UI refresh event while enabled, with an empty refresh handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_junk : MonoBehaviour {
    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI() {

    }

}
