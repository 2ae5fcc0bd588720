/*
 * Offers a timed legend bonus of amber that is collected by watching an ad. Open stores the amount
 * and effect position and draws the texts; Update then shows the remaining bonus time each frame
 * and pops this popup from the queue once game.ins.fish.time_legend_bonus is no longer positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_legend : MonoBehaviour
{
    public const int POTION_NUM = 2;
    double num_amber = 0;
    Vector3 effect_pos = Vector3.zero;

    public Text text_popup_legend_amber;
    public Text text_popup_legend_time;
    public Text text_popup_legend_button;
    public void Open(double num_amber, Vector3 effect_pos)
    {
        gameObject.SetActive(true);
        this.num_amber = num_amber;
        this.effect_pos = effect_pos;

        text_popup_legend_button.text = stringFormat.get_language("popup_legend_button_ads");
        text_popup_legend_amber.text = stringFormat.get_language("popup_legend_amber", stringFormat.bigNum_toString(num_amber));

        // Calling Update right away fills the time text, or dismisses the popup at once when the
        // bonus has already run out.
        Update();
    }

    void Update()
    {

        if(game.ins.fish.time_legend_bonus > 0)
        {
            text_popup_legend_time.text = stringFormat.get_language("popup_legend_time", game.ins.fish.time_legend_bonus.ToString("f0"));
        }
        else
        {
            ui.ins.popup.Next();
        }
    }

    public void Click()
    {

        // The bonus is checked again when the ad callback runs, so nothing is granted if it has
        // reached zero by then; zeroing it after granting also makes this popup's Update close it.
        System.Action action_ads = () => {
            if (game.ins.fish.time_legend_bonus > 0)
            {
                player.ins.currency.amber.Add(this.num_amber, this.effect_pos);
                game.ins.fish.time_legend_bonus = 0;

            }
        };
        addon.ins.ads.Show(action_ads);
    }
}
