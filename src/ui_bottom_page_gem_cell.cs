/*
 * One pooled cell for a relic, drawn in Instantiate. Once the player's base rank reaches the
 * relic's need_rank, it shows icon, name, level, a percent description and a bar of collected
 * count against the count needed for the next level. Before that rank is reached it shows only the
 * rank requirement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gem_cell : SimplePool_element<data_relic_element>
{
    public GameObject panel_active;
    public GameObject panel_disabled;

    public Image img_icon;
    public Image img_bar;
    public Text text_title;
    public Text text_info;
    public Text text_lv;
    public Text text_num;
    public Text text_needRank;

    public override void Instantiate()
    {
        Refresh_UI();
    }

    private void Refresh_UI()
    {

        if ((int)player.ins.character.base_rank >= (int)Data.need_rank)
        {
            panel_active.SetActive(true);
            panel_disabled.SetActive(false);

            player_relic_element player_element = player.ins.relic.Get_element(Data);

            img_icon.sprite = Data.icon;
            text_title.text = stringFormat.get_language(Data.name);

            if ((int)player_element.lv > 0)
            {
                text_lv.text = $"<quad class=\"lv\"> {player_element.lv}";
            }

            else
            {
                text_lv.text = $"<quad class=\"locked\">";
            }

            string language_info = $"info_{Data.name}";
            // stat_mult is passed as a percent, so 0.2 becomes 20.
            text_info.text = stringFormat.get_language(language_info, (float)Data.stat_mult * 100);


            // At or above lv_max the bar is full and reads Max, so Get_needNum is never asked for
            // a level past the cap.
            if ((int)player_element.lv >= (int)Data.lv_max)
            {
                text_num.text = "Max";
                img_bar.fillAmount = 1;
            }

            else
            {
                // The count is cast to float before dividing, which avoids integer division.
                // Holding 3 with 10 needed shows 3/10 and fills 0.3. Clamp01 keeps a surplus such
                // as 12/10 at a full bar.
                int num_need = Data.Get_needNum((int)player_element.lv);
                text_num.text = $"{stringFormat.bigNum_toString((int)player_element.num)}/{stringFormat.bigNum_toString(num_need)}";
                img_bar.fillAmount = Mathf.Clamp01((float)(int)player_element.num / num_need);
            }
        }

        else
        {
            panel_active.SetActive(false);
            panel_disabled.SetActive(true);

            text_needRank.text = $"{stringFormat.need_rank((int)Data.need_rank, text_needRank.fontSize)}";
        }
    }
}
