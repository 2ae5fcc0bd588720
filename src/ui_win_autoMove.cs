/*
 * Auto-move setup window. While enabled it listens to Refresher.UI and refreshes at once if the
 * player is loaded, unlocking target toggles by mastery level and showing the auto-sell controls
 * only when usable. Start passes the toggle states to the auto-move logic and closes the window;
 * the auto-sell button turns potions into one auto-sell charge after confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ui_win_autoMove : ui_win_base
{
    public const int POTION_TO_AUTOSELL_NEEDNUM = 2;

    public GameObject obj_autoSell;
    public GameObject obj_autoSell_Disabled;

    public Toggle toggle_gem;
    public Toggle toggle_mastery;
    public Toggle toggle_amber;
    public Toggle toggle_boss;

    public Toggle toggle_rare;
    public Toggle toggle_near;

    public Toggle toggle_autoSell;
    public Button button_autosell_add;
    public Text text_autosell_num;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded)
        {
            Refresh_UI();
        }
    }

    private void OnDisable()
    {
        // Removing the listener here pairs with OnEnable, so reopening does not add a second one.
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI()
    {
        // Each mastery_move level unlocks one more toggle: at level 3, gem, near and mastery are
        // usable, amber and boss are not.
        toggle_gem.interactable = player.ins.mastery.dic["mastery_move"] >= 1;
        toggle_near.interactable = player.ins.mastery.dic["mastery_move"] >= 2;
        toggle_mastery.interactable = player.ins.mastery.dic["mastery_move"] >= 3;
        toggle_amber.interactable = player.ins.mastery.dic["mastery_move"] >= 4;
        toggle_boss.interactable = player.ins.mastery.dic["mastery_move"] >= 5;

        bool isActivableAutoSell = game.ins.automove.canUse_autoSell;

        obj_autoSell.SetActive(isActivableAutoSell);
        obj_autoSell_Disabled.SetActive(!isActivableAutoSell);

        if(isActivableAutoSell)
            text_autosell_num.text = stringFormat.get_language("automove_autosell_num", player.ins.currency.autosell.toStringFormat(true));
    }

	public void OnClick_Start()
    {
        // At least one of gem, mastery, amber or boss must be on; rare and auto-sell alone do not
        // count.
        if (!toggle_gem.isOn && !toggle_mastery.isOn && !toggle_amber.isOn && !toggle_boss.isOn)
        {
            ui.ins.alert.alert("alert_automove_cant");
            return;
        }

        // The rare toggle picks the search range.
        game_automove.State search_range = toggle_rare.isOn ? game_automove.State.rare : game_automove.State.normal;

        game.ins.automove.Play(toggle_gem.isOn, toggle_mastery.isOn, toggle_amber.isOn, toggle_boss.isOn, toggle_autoSell.isOn, search_range);

        ui.ins.window.Close();
    }

    public void OnClick_Add_Autosell()
    {
        Action action = () => { OnClick_Add_Autosell_fast(); };

        ui.ins.warning.Add("warning_buy_simple", "continue", "cancel", action,
            data.ins.currecny.potion.toStringFormat(POTION_TO_AUTOSELL_NEEDNUM), data.ins.currecny.autosell.toStringFormat(1));
    }

    public void OnClick_Add_Autosell_fast()
    {
        // Both checks run before anything is spent, so a full auto-sell stock leaves potions
        // untouched; a success costs 2 potions for 1 auto-sell.
        if(!player.ins.currency.potion.Can_Use(POTION_TO_AUTOSELL_NEEDNUM))
        {
            ui.ins.alert.alert("alert_no_currency");
            return;
        }

        if(!player.ins.currency.autosell.Can_Add(1))
        {
            ui.ins.alert.alert("alert_max_currency");
            return;
        }

        player.ins.currency.potion.Use(POTION_TO_AUTOSELL_NEEDNUM);
        player.ins.currency.autosell.Add(1, button_autosell_add.transform.position);

        Refresher.UI.Invoke();
    }
}
