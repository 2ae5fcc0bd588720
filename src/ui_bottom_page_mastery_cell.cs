/*
 * One pooled mastery cell, drawn in Instantiate. Once base rank reaches need_rank, it shows icon,
 * name, level or a lock image, and the next level's price, with the upgrade button enabled until
 * lv_max. Before that rank is reached it shows only the rank requirement. Clicking opens the
 * mastery window for this entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_mastery_cell : SimplePool_element<data_mastery_element>
{
    public Image img_icon;
    public Image img_lvLock;
    public Text text_title;
    public Text text_lv;
    public Text text_price;
    public Text text_needRank;

    public ui_button button_upgrade;

    [Space]
    public GameObject panel_active;
    public GameObject panel_disabled;

    [Space]
    private data_tutorial_element tutorial;

    public override void Instantiate()
    {
        Refresh_UI();
    }

    private void Refresh_UI()
    {
        if (interactable)
        {
            panel_active.SetActive(true);
            panel_disabled.SetActive(false);

            img_icon.sprite = Data.icon;
            text_title.text = stringFormat.get_language(Data.name);

            // The player's level, looked up by name, also indexes Data.levels. Every level below
            // lv_max therefore needs an entry, and level 0 prices from levels[0].
            int level = (int)player.ins.mastery.dic[Data.name];

            if (level >= Data.lv_max) //최대 레벨일때
            {
                text_lv.gameObject.SetActive(true);
                img_lvLock.gameObject.SetActive(false);

                text_lv.text = $"Lv.{level}";
                text_price.text = string.Empty;
                // At max level the price is cleared and the button disabled.
                button_upgrade.interactable = false;
            }

            else //최대레벨이 아닐때
            {
                // Level 0 shows the lock image instead of Lv.0.
                if (level > 0)
                {
                    text_lv.gameObject.SetActive(true);
                    img_lvLock.gameObject.SetActive(false);
                    text_lv.text = $"Lv.{level}";
                }
                else
                {
                    text_lv.gameObject.SetActive(false);
                    img_lvLock.gameObject.SetActive(true);
                }

                text_price.text = $"<quad class=\"mastery\"> {Data.levels[level].price}";
                button_upgrade.interactable = true;
            }
        }

        else
        {
            panel_active.SetActive(false);
            panel_disabled.SetActive(true);

            text_needRank.text = $"<size=11><green>Rank</green></size> {Data.need_rank}";
        }
    }

    /// <summary>
    /// This uses the same rank test the page uses to split entries, so disabled cells appear only
    /// when show-all is on.
    /// </summary>
    private bool interactable
    {
        get
        {
            if ((int)player.ins.character.base_rank < Data.need_rank)
            {
                return false;
            }

            else
            {
                return true;
            }
        }
    }

    public void OnClick()
    {
        // The window is activated before Open so that it is active when Open runs.
        ui.ins.window.mastery.gameObject.SetActive(true);
        ui.ins.window.mastery.Open(Data);
    }
}
