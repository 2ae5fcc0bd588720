/*
 * Enables the farm button only with sonar enabled and one of two conditions: base rank 16 or more
 * at the farm place, or a special place with upgrade crafts. A click completes the current place's
 * craft when full, otherwise it alerts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_farm : MonoBehaviour
{
    public ui_button button;
    public data_place_element place_farm;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        if (player.ins.status.sonar_enabled) button.interactable = is_farm() || is_upgradable_place();
        else button.interactable = false;
    }

    private bool is_farm()
    {
        return player.ins.character.base_rank >= 16 && player.ins.ship.isPlace(place_farm);
    }

    private bool is_upgradable_place()
    {
        if (player.ins.ship.place_now != null && player.ins.ship.place_now is data_place_element_special)
        {
            data_place_element_special place_special = player.ins.ship.place_now as data_place_element_special;
            return player.ins.ship.place_now != null && place_special.crafts_for_upgrade != null;
        }
        else return false;
    }

    public void Click()
    {
        // The craft is found through the current place's record, so the click acts on whatever
        // place the ship is at.
        player_craft_element craft = player.ins.craft.Get_element(player.ins.place.Get_dic(player.ins.ship.place_now).craft);
        if (craft != null && craft.isFull) craft.Done();
        else ui.ins.alert.alert("alert_craft_notFull", true);
    }
}
