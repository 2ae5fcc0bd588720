/*
 * Shows one turret slot, selected by the index no in both player.ins.turret and
 * data.ins.setting.turret. A usable turret shows icon, level, title, dps, multiplier now and next,
 * and gold price. Otherwise the slot shows only the rank from settings. It redraws on each
 * broadcast UI refresh, and the button calls the turret's Upgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gold_turret : MonoBehaviour
{
    /// <summary>
    /// This index must be valid in both turret arrays, and it also builds the turret_{no} language
    /// key.
    /// </summary>
    public int no;

    public GameObject panel_active;
    public GameObject panel_disabled;

    [Space]
    public Image img_icon;
    public Text text_lv;
    public Text text_title;
    public Text text_gold_need;
    public Text text_dps;
    public Text text_info;
    public Text text_needRank;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh);

        if (player.isLoaded) { Refresh(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh);
    }

    private void Refresh()
    {
        bool active = player.ins.turret[no].canUse;
        // Both panels are set from one flag, so exactly one of them shows.
        panel_active.SetActive(active);
        panel_disabled.SetActive(!active);

        if (active)
        {
            img_icon.sprite = data.ins.setting.turret[no].icon;
            text_lv.text = player.ins.turret[no].lv.ToString();
            text_title.text = stringFormat.get_language($"turret_{no}");
            text_dps.text = $"<quad class=\"stat_dmg\"> {stringFormat.bigNum_toString(player.ins.turret[no].dps((int)player.ins.turret[no].lv))} <size=10>/{stringFormat.get_language("second")}</size>";
            // Round(mult × 1000) / 10 keeps one decimal of percent. A multiplier of 1.23456
            // becomes 1234.56, rounds to 1235 and shows 123.5.
            text_info.text = $"{stringFormat.get_language($"stat_dps")} ×{System.Math.Round(player.ins.turret[no].dps_mult((int)player.ins.turret[no].lv) * 1000)/10}<size=6>%</size> <green> → {stringFormat.get_language($"stat_dps")} ×{System.Math.Round(player.ins.turret[no].dps_mult((int)player.ins.turret[no].lv + 1) * 1000) / 10}<size=6>%</size></green>";

            // The cap is the same overLv_max_now used by the rod. At or past it the price reads
            // Max; otherwise gold held is compared with the cost for the current level.
            if ((int)player.ins.turret[no].lv >= player.ins.status.overLv_max_now())
            {
                text_gold_need.text = $"Max";

            }

            else
            {
                text_gold_need.text = $"{stringFormat.compare_need(data.ins.currecny.gold, player.ins.currency.gold.num, data.ins.setting.turret[no].gold_need((int)player.ins.turret[no].lv), true)}";
            }

        }

        else
        {
            text_needRank.text = $"<size=11><green>Rank</green></size> {data.ins.setting.turret[no].need_rank}";
        }

    }

    public void Click_Upgrade()
    {
        player.ins.turret[no].Upgrade();
    }
}
