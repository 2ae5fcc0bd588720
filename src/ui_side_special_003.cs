/*
 * Shows this button only when the ship is at the configured special place and no fight is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_special_003 : MonoBehaviour
{
    public ui_button button;
    public data_place_element place_special_003;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        button.gameObject.SetActive(player.ins.ship.isPlace(place_special_003) && !game.ins.isFighting);
    }
}
