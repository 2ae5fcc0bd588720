/*
 * Shows trace progress as a fill bar and percent text until a legend place exists, then shows a
 * new marker with upgrade indicators instead. A click alerts, offers to move the ship there, or
 * upgrades once the ship is there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_legend : MonoBehaviour
{
    public GameObject icon_new;
    public GameObject icon_upgrade;
    public GameObject CanUpgrade;
    public Image img_fill;
    public Text text_rate;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        // Clamp01 keeps the fill within 0 to 1, so trace 150 of max 100 fills fully.
        img_fill.fillAmount = Mathf.Clamp01((float)(double)player.ins.currency.trace.num / (float)(double)player.ins.currency.trace.element.max);

        if (player.ins.place.place_legend != null)
        {
            icon_new.SetActive(true);
            text_rate.gameObject.SetActive(false);
            icon_upgrade.SetActive(player.ins.place.place_legend_upgrade);
            CanUpgrade.SetActive(player.ins.place.legend_canUpgrade);
        }
        else
        {
            icon_new.SetActive(false);
            icon_upgrade.SetActive(false);
            CanUpgrade.SetActive(false);
            text_rate.gameObject.SetActive(true);
            // The trace amount is truncated to an integer and shown with a percent sign, so 42.7
            // shows 42%.
            text_rate.text = string.Format("{0}%", (int)player.ins.currency.trace.num);
        }
    }

    public void Click()
    {
        if (player.ins.place.place_legend == null) ui.ins.alert.alert("alert_legend_notyet", true);
        else if (player.ins.ship.place != player.ins.place.place_legend)
        {
            // Moving needs confirmation; the move happens only on the warning's move button.
            ui.ins.warning.Add("warning_legend", "move", "cancel", () =>
            {
                player.ins.ship.Set_Place(player.ins.place.place_legend);
            });
        }
        else player.ins.place.Upgrade_Legend();
    }
}
