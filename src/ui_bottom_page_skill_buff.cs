using System;
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_skill_buff : MonoBehaviour
{
    public Text text_name;
    public Text text_info;
    public Text text_time_left;

    public GameObject panel_active;
    public GameObject panel_disabled;

    #region UNITY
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
        // When disconnected only the panels switch; the text fields keep their last values.
        bool connected = addon.ins.www.isConnected;
        panel_active.SetActive(connected);
        panel_disabled.SetActive(!connected);

        if (connected)
        {
            // A buff ending 90 s after the connection's time gives 90 and a short time string.
            // Zero or negative clears the text.
            double time_left = (player.ins.www.time_buff - addon.ins.www.time).TotalSeconds;
            text_name.text = stringFormat.get_language("skill_buff");
            text_info.text = stringFormat.get_language("skill_buff_info");

            if (time_left > 0)
            {
                text_time_left.text = stringFormat.sec_toTime_short((int)time_left, true, 2, true);
            }

            else
            {
                text_time_left.text = string.Empty;
            }
        }
    }

    public void Click_mastery()
    {
        CurNumPair price = new CurNumPair(data.ins.currecny.mastery, 200);
        double time_buff = 3600;

        Add_buff_currency(price, time_buff);
    }

    public void Click_diamond()
    {
        CurNumPair price = new CurNumPair(data.ins.currecny.diamond, 200);
        double time_buff = 28800;

        Add_buff_currency(price, time_buff);
    }

    /// <summary>
    /// Affordability is checked inside the continue action, when the player confirms, not when the
    /// dialog opens. The order is check, spend, add buff, then broadcast.
    /// </summary>
    private void Add_buff_currency(CurNumPair price, double time_buff)
    {
        Action action_continue = () =>
        {
            if (!player.ins.currency.Can_Use(price))
            {
                ui.ins.alert.alert("alert_no_currency", true);
            }

            else
            {
                player.ins.currency.Use(price);
                player.ins.www.Add_Buff(time_buff);

                Refresher.UI.Invoke();
            }
        };

        // The dialog receives the formatted price and the buff duration as its message arguments.
        ui.ins.warning.Add
            (
            "warning_shop_special_buff",
            "continue",
            "cancel",
            action_continue,
            price.toStringFormat(true),
            stringFormat.sec_toTime_short(time_buff, true, 1, true)
            );
    }
}
