/*
 * One pooled cell for an enhance entry: icon, name, level or a locked mark, a description scaled
 * from the buff factor, and an upgrade button priced by the cost formula. Drawing happens in
 * Instantiate, and the cell holds no refresh listener of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_dimension_cell : SimplePool_element<data_enhance_element>
{
    public Image img_icon;
    public Text text_title;
    public Text text_info;
    public Text text_lv;

    public ui_button button_upgrade;
    public Text text_upgrade;

    public override void Instantiate()
    {
        Refresh_UI();
    }

    private void Refresh_UI()
    {
        player_enhance_element player_enhance = player.ins.enhance.Get_element(Data);

        img_icon.sprite = Data.icon;
        text_title.text = stringFormat.get_language(Data.name);

        // Level 0 shows a locked quad instead of a number.
        if ((int)player_enhance.lv > 0)
        {
            text_lv.text = $"<quad class=\"lv\"> {player_enhance.lv}";
        }

        else
        {
            text_lv.text = $"<quad class=\"locked\">";
        }

        string language_info = $"info_{Data.name}";
        // The buff factor is passed as a percent, so 0.05 becomes 5 in the localized info_ text.
        text_info.text = stringFormat.get_language(language_info, (float)Data.upgrade_manager.buff_stat_formular.factor*100);

        // Below lv_max_now the button is enabled and priced for the current level, so level 2
        // costs Calculate(2). At the cap the button is disabled and shows the rank needed to raise
        // the cap.
        if ((int)player_enhance.lv < Data.upgrade_manager.lv_max_now)
        {
            button_upgrade.interactable = true;
            text_upgrade.text = Data.upgrade_manager.upgrade_cost_formular.currency_type.toStringFormat(Data.upgrade_manager.upgrade_cost_formular.Calculate((int)player_enhance.lv), true);
        }

        else
        {
            button_upgrade.interactable = false;
            text_upgrade.text = $"{stringFormat.get_quad("locked")} {stringFormat.need_rank(Data.upgrade_manager.next_rank_needed, text_upgrade.fontSize)}";
        }
    }

    public void OnClick_Upgrade()
    {
        // After upgrading, a UI broadcast is sent so listening pages redraw.
        player.ins.enhance.Get_element(Data).Upgrade();
        Refresher.UI.Invoke();
    }
}
