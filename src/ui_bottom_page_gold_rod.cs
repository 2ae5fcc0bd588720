/*
 * Shows the rod's level, current dps, its dps multiplier now and at the next level, and the gold
 * price of the next upgrade, all redrawn on each UI broadcast. The upgrade button hands off to the
 * character's rod_Upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gold_rod : MonoBehaviour
{
    public Text text_lv;
    public Text text_price;
    public Text text_dps;
    public Text text_info;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        text_lv.text = player.ins.character.rod_lv.ToString();
        // The dps is computed from both the character level and the rod level.
        text_dps.text = $"<quad class=\"stat_dmg\"> {stringFormat.bigNum_toString(player.ins.character.dps_rod((int)player.ins.character.lv,(int)player.ins.character.rod_lv))} <size=10>/{stringFormat.get_language("second")}</size>";
        // Both multipliers are shown as percents with format #.#. A current 1.5 shows 150 and a
        // next-level 1.55 shows 155.
        text_info.text = $"{stringFormat.get_language($"stat_dps")} × {(player.ins.character.dps_rod_mult((int)player.ins.character.rod_lv)*100f):#.#}<size=6>%</size> <green> → {stringFormat.get_language($"stat_dps")} ×{(player.ins.character.dps_rod_mult((int)player.ins.character.rod_lv + 1)*100f):#.#}<size=6>%</size></green>";

        // At or past overLv_max_now the price reads Max. Otherwise compare_need sets the gold held
        // against the cost for the current rod level.
        if ((int)player.ins.character.rod_lv >= player.ins.status.overLv_max_now())
        {
            text_price.text = $"Max";

        }

        else
        {
            text_price.text = $"{stringFormat.compare_need(data.ins.currecny.gold, player.ins.currency.gold.num, data.ins.setting.rod_gold_need((int)player.ins.character.rod_lv), true)}";
        }
    }

    public void Click_Upgrade()
    {
        // No refresh is invoked here, unlike the enhance cell's upgrade button.
        player.ins.character.rod_Upgrade();
    }
}
