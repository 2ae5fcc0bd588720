/*
 * One line of the quest popup, with a done tick and an optional shortcut button that moves the
 * ship to the line's place. Refresh stores the place and whether the player is in its dimension;
 * the shortcut shows only when the line is not done and has a place.
 */
using UnityEngine;
using UnityEngine.UI;
public class ui_popup_quest_option : MonoBehaviour
{
    public Text text_option;
    public GameObject obj_done;
    public GameObject button_shortcut;

    private data_place_element place;
    bool player_at_target_dimension;

    public void Refresh(string info, bool isdone, data_place_element place, bool player_at_target_dimension)
    {
        this.place = place;
        this.player_at_target_dimension = player_at_target_dimension;

        text_option.text = "· "+info;

        obj_done.SetActive(isdone);

        button_shortcut.SetActive(!(isdone || this.place == null));
    }

    public void Click_shortcut()
    {
        if (place == null) return;

        // Outside the target dimension the shortcut reroutes: from the base dimension it alerts
        // and targets the special portal place instead; otherwise it alerts, portals the ship to
        // the other dimension and stops there.
        if (!player_at_target_dimension)
        {
            if (player.ins.dimension.is_base_dimension(false))
            {
                ui.ins.alert.alert("alert_need_to_go_parallel_dimension", true);
                place = data.ins.place.dic["place_special_portal"];
            }
            else
            {
                ui.ins.alert.alert("alert_need_to_go_base_dimension", true);
                player.ins.ship.Portal(player.ins.dimension.solid_other_dimension);
                return;
            }
        }

        //[장소]가 잠겨 있으면 경고 띄우기
        if (!place.isInteractable)
        {
            ui.ins.alert.alert("alert_place_notyet", true);
            return;
        }

        //이미 해당 [장소]에 있으면 경고 띄우기
        if (player.ins.ship.isPlace(place))
        {
            ui.ins.alert.alert("alert_place_ishere", true);
            return;
        }

        // The sound plays and the ship moves only after the locked and already-here checks pass.
        sound.ins.Play_Sfx("sfx_pop_neg");
        player.ins.ship.Set_Place(place, false);

    }
}
