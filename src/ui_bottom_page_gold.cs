/*
 * Shows two stat lines, redrawn on each UI broadcast. The TPS line is built from the TPS_MAX and
 * TPS_OVER settings. The DPS line shows the character's current dps_character as a big number per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gold : MonoBehaviour
{
    public Text text_dps;
    public Text text_tps;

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
        // Both TPS figures come from data_setting rather than from player state; the over amount
        // is shown in green after the maximum.
        text_tps.text = $"{stringFormat.get_language($"stat_tps")} : <quad class=\"stat_tps\"> {data_setting.TPS_MAX}<size=10><green>(+{data_setting.TPS_OVER})</green> /{stringFormat.get_language("second")}</size>";
        text_dps.text = $"{stringFormat.get_language($"stat_dps")} : <quad class=\"stat_dmg\"> {stringFormat.bigNum_toString(player.ins.character.dps_character)} <size=10>/{stringFormat.get_language("second")}</size>";
    }
}
