/*
 * Offers one rewarded ad at a time. The buff ad takes priority over the potion ad, and both panels
 * stay hidden while an ad is showing. Each click handler rechecks availability and asks for
 * confirmation in a warning dialog. Only on continue does it set the cooldown, show the ad with
 * the reward callback and fire a UI refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ui_side_ads : MonoBehaviour
{
    public GameObject panel_potion;
    public GameObject panel_buff;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        if (addon.ins.ads.showing)
        {
            panel_potion.SetActive(false);
            panel_buff.SetActive(false);
        }
        else if (player.ins.www.Can_Get_Ads(player_www.Ads_Type.buff))
        {
            panel_potion.SetActive(false);
            panel_buff.SetActive(true);
        }
        else if (player.ins.www.Can_Get_Ads(player_www.Ads_Type.potion))
        {
            panel_potion.SetActive(true);
            panel_buff.SetActive(false);
        }
        else
        {
            panel_potion.SetActive(false);
            panel_buff.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Uses the same buff-first order as Refresh_UI, so the click matches the visible panel.
        if (player.ins.www.Can_Get_Ads(player_www.Ads_Type.buff)) OnClick_Buff();
        else if (player.ins.www.Can_Get_Ads(player_www.Ads_Type.potion)) OnClick_Potion();
    }

    private void OnClick_Potion()
    {
        if (addon.ins.ads.showing) return;
        if (!player.ins.www.Can_Get_Ads(player_www.Ads_Type.potion)) return;

        // A full potion stock stops the flow with an alert before any ad or cooldown.
        if (player.ins.currency.potion.isFull)
        {
            ui.ins.alert.alert("alert_max_potion_consume", true);
            return;
        }
        Action action_reward = delegate ()
        {
            player.ins.www.Get_Ads(player_www.Ads_Type.potion, 1);
        };
        Action action_continue = delegate ()
        {
            // The cooldown is set before the ad plays, so it applies even if the reward callback
            // never runs.
            player.ins.www.Set_Ads_Cooltime(player_www.Ads_Type.potion);
            addon.ins.ads.Show(action_reward, true, true);
            Refresher.UI.Invoke();
        };
        
        ui.ins.warning.Add("warning_ads_potion", "continue", "cancel", action_continue);
    }

    private void OnClick_Buff()
    {
        if (addon.ins.ads.showing) return;
        if (!player.ins.www.Can_Get_Ads(player_www.Ads_Type.buff)) return;

        // Buff length in seconds (1200 = 20 minutes); the same value is formatted into the warning
        // text.
        double time_buff = 1200;
        Action action_reward = delegate ()
        {
            player.ins.www.Get_Ads(player_www.Ads_Type.buff, time_buff);
        };
        Action action_continue = delegate ()
        {
            player.ins.www.Set_Ads_Cooltime(player_www.Ads_Type.buff);
            addon.ins.ads.Show(action_reward, true, true);
            Refresher.UI.Invoke();
        };

        ui.ins.warning.Add("warning_ads_buff", "continue", "cancel", action_continue, stringFormat.sec_toTime_short(time_buff));
    }
}
