/*
 * Sells a timed buff for a fixed price: the button shows the price, and Click asks for
 * confirmation showing the price and the duration.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_shop_special_buff : MonoBehaviour {
    public ObscuredDouble time_buff;
    public CurNumPair price;

    public Text text_price;

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI () {
        text_price.text = price.toStringFormat(true);
    }

    public void Click () {
        // Affordability is checked when the dialog runs the action, not at click time, so currency
        // spent in between is counted. On success the price is paid, the buff is added and all
        // listeners are refreshed.
        System.Action action = () => {
            if (!player.ins.currency.Can_Use(price)) {
                ui.ins.alert.alert("alert_no_currency");
            } else {
                player.ins.currency.Use(price);
                player.ins.www.Add_Buff(time_buff);
                Refresher.UI.Invoke();
            }
        };

        ui.ins.warning.Add("warning_shop_special_buff",
                           "continue", "cancel",
                           action, price.toStringFormat(true), stringFormat.sec_toTime(time_buff));
    }
}
