/*
 * Shows one place entry bound to the assigned data_place_element. An interactable place shows its
 * name, level, stat text and next upgrade cost. Any other place shows only its rank requirement.
 * The entry redraws on each broadcast UI refresh. Its buttons move the ship there, portal there,
 * or refund spent upgrades after a confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_amber_cell : MonoBehaviour
{
    public data_place_element place;

    [Space]
    public GameObject panel_normal;
    public GameObject panel_disabled;

    [Space]
    public Text text_name;
    public Text text_info;
    public Text text_lv;
    public Text text_need;
    public Text text_needRank;
    public ui_button button_refund;

    #region UNITY STANDARD
    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    #endregion

    private void Refresh_UI()
    {

        // Exactly one of the two panels is shown, depending on whether the place is interactable.
        if (place.isInteractable)
        {
            panel_normal.SetActive(true);
            panel_disabled.SetActive(false);

            player_place_element player_place = player.ins.place.Get_dic(place);

            text_name.text = stringFormat.get_language(place.name);
            text_lv.text = player_place.lv_now.ToString();
            text_info.text = player_place.Get_Stat_Info();

            // The cost line shows only while the current level is below lv_max_now, and it is
            // priced from the current level, so level 3 feeds Calculate(3). At the cap it shows a
            // locked mark with the rank needed to raise the cap.
            if ((int)player_place.lv < place.upgrade_manager.lv_max_now)
            {
                text_need.text = $"{stringFormat.get_language("next")} : {data.ins.currecny.amber.toStringFormat(place.upgrade_manager.upgrade_cost_formular.Calculate((int)player_place.lv), true)}";
            }
            else
            {
                text_need.text = $"{stringFormat.get_quad("locked")} {stringFormat.need_rank(place.upgrade_manager.next_rank_needed,text_need.fontSize)}";
            }

            // Refund is offered only after at least one level has been bought.
            button_refund.gameObject.SetActive((int)player_place.lv > 0);
        }

        else
        {
            panel_normal.SetActive(false);
            panel_disabled.SetActive(true);
            text_needRank.text = $"<size=11><green>Rank</green></size> {place.rank}";
        }

    }

    public void Click_ShortCut()
    {
        // A null place ends the click with no message. Non-interactable places and the place the
        // ship is already at raise alerts instead of moving the ship.
        if(place == null) { return; }

        if (place.isInteractable == false)
        {
            ui.ins.alert.alert("alert_place_notyet", true);
            return;

        }

        if (player.ins.ship.isPlace(place))
        {
            ui.ins.alert.alert("alert_place_ishere", true);
            return;
        }

        player.ins.ship.SmartMove(place);
    }

    public void Click_Refund()
    {
        // The refund amount is read when clicked, for the dialog text. The refund itself runs only
        // on continue, and a UI broadcast follows so listening pages redraw.
        CurNumPair refund = player.ins.place.dic[place.name].Refund_need;

        ui.ins.warning.Add("warning_place_refund", "continue", "cancel", () =>
        {
            player.ins.place.dic[place.name].Refund();
            Refresher.UI.Invoke();

        }, refund.toStringFormat(true));
    }

    public void Click_Portal()
    {
        // Portal is called directly, without the interactable or same-place checks used by
        // Click_ShortCut.
        player.ins.ship.Portal(place);
    }
}
