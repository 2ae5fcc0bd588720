/*
 * Mana text and bar are polled every frame in Update, guarded by isLoaded. The potion count
 * redraws on each UI broadcast. The potion button opens a confirmation, showing the floored potion
 * mana from settings, only when at least one potion is usable. Otherwise it raises an alert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_skill : MonoBehaviour
{
    public Text text_mana;
    public Text text_potion;
    public Image bar_mana;

    #region UNITY
    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh);

        if (player.isLoaded) { Refresh(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh);
    }

    void Update()
    {
        if (!player.isLoaded) { return; }

        // Mana is floored for the text but not for the bar. 37.8 of 100 reads 37 / 100 and fills
        // 0.378.
        text_mana.text = $"{Math.Floor((double)player.ins.currency.mana.num)} / {player.ins.currency.mana.element.max}";
        bar_mana.fillAmount = (float)((double)player.ins.currency.mana.num / (double)player.ins.currency.mana.element.max);
    }

    #endregion

    #region REFRESH
    private void Refresh()
    {
        text_potion.text = player.ins.currency.potion.num.ToString();
    }
    #endregion

    #region BUTTON
    public void Click_PotionUse()
    {
        // Can_Use(1) is checked at click time, and the confirmed action calls Use_Potion without
        // checking again here.
        if (player.ins.currency.potion.Can_Use(1))
        {
            ui.ins.warning.Add("warning_potionUse", "continue", "cancel", () =>
            {
                player.ins.skill.Use_Potion();
            }, $"{Math.Floor(data.ins.setting.skill_potion_mana)}");
        }

        else
        {
            ui.ins.alert.alert("alert_no_potion", true);
        }
    }
    #endregion
}
