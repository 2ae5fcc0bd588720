/*
 * Window for spending potions on alchemy. Open stores the action to run and the reward calculator,
 * which OnSlider_potion calls, so Open must run first, and caps the slider at the smaller of the
 * potion count and 50. Each slider change recalculates the shown reward; Play asks for
 * confirmation, then closes all windows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ui_win_alchemy : ui_win_base 
{
    Action<int> action;
    Func<int, List<CurNumPair>> reward_calculator;

    private int potion_max = 50;

    public Slider slider_potion;
    public Button button_play;
    public Text text_num;
    public Image img_reward;
    public Text text_reward;

    public data_tutorial_element tutorial;

    public void Open(Action<int> action, Func<int, List<CurNumPair>> reward_calculator)
    {
        gameObject.SetActive(true);

        this.action = action;
        this.reward_calculator = reward_calculator;

        // 120 potions give a maximum of 50, 7 give 7, and 0 gives 0 with Play disabled.
        slider_potion.maxValue = Mathf.Min((int)player.ins.currency.potion.num, potion_max);
        slider_potion.value = 0;

        OnSlider_potion();
    }

    public void OnSlider_potion()
    {
        button_play.interactable = slider_potion.value > 0;
        text_num.text = slider_potion.value.ToString();

        var reward = reward_calculator((int)slider_potion.value);

        set_reward_text(reward);
    }

    private void set_reward_text(List<CurNumPair> reward)
    {
        // Only the first reward entry is shown, floored, so the calculator must return at least
        // one entry.
        img_reward.sprite = reward[0].currency.icon;
        text_reward.text = stringFormat.get_language("alert_currency_get", Math.Floor(reward[0].num));
    }

    public void OnClick_play()
    {
        if(action != null)
        {
            // The amount is copied before the windows close, so the confirmation runs with the
            // value at click time.
            var num = (int)slider_potion.value;
            ui.ins.warning.Add("warning_place_special_alchemy", "continue", "cancel", () =>
            {
                action(num);
            }, num, (int)player.ins.currency.potion.num);

            ui.ins.window.CloseAll();
        }
    }

    public void OnClick_Tutorial()
    {
        ui.ins.popup.Add_tutorial(tutorial.name);
    }
}
