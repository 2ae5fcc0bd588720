// Legend fish, infinite fish, sonar and hidden fish, pet, auto-fight and rampage,
// auto-move with auto-sell, story cutscene.
using System.Linq;
using Host;
using Xunit;

/// <summary>
/// Each test steers the game only through the inherited Do commands (clicks, taps, frames, pauses)
/// and checks its state by polling with Until, so every wait has a limit and a failed wait fails
/// the test.
/// </summary>
public class SpecialFishTests : Play
{
    /// <summary>A tester build: its godmod buttons pressed, and the ship's speed slider at its top.</summary>
    void Tester(params string[] godmod_buttons)
    {
        // The game is started first, so each godmod press below acts on the running scene.
        Start(tester: true);
        foreach (var button in godmod_buttons) Do("click godmod " + button);
        // This is set straight on the field after all the buttons, so the speed does not depend on
        // any of them.
        godmod.ins.speed_mult = 1;
    }

    void Wake()
    {
        // A tap and release leaves the opening state; if idle is not reached within Until's limit
        // of 10, the test fails here.
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.idle, 10));
    }

    void MoveTo(string place)
    {
        Do($"click map_place:{place} Click");
        // The ?. keeps the poll from throwing while the ship has no current place.
        Assert.True(Until(() => player.ins.ship.place_now?.name == place, 60));
    }

    /// <summary>Casts if idle, waits for a bite, taps (or not) and fights by tapping until the next cast.</summary>
    data_fish_element Catch(bool tap = true)
    {
        // A cast is made only from idle; a previous Catch may return in shot, and then the wait
        // below expects a new bite without a cast.
        if (game.ins.state_now == game.state.idle) { Do("tap"); Do("release"); }
        // The current state is the failure message, so a timeout shows where the game was stuck.
        Assert.True(Until(() => game.ins.state_now == game.state.found, 30), game.ins.state_now.ToString());
        // The fish is read at found, before the fight, so the returned element is the one that
        // bit, however the fight ends.
        var fish = game.ins.fish.fish;
        // Each pass taps once if allowed and advances three frames, until the game leaves the
        // three fight-stage states; with tap false the loop only lets frames pass.
        while (game.ins.state_now == game.state.found || game.ins.state_now == game.state.initiate || game.ins.state_now == game.state.fight)
        {
            if (tap) { Do("tap"); Do("release"); }
            Do("frames 3");
        }
        // Shot and idle are both accepted as the end, so callers check the outcome themselves
        // (name, currencies, alerts).
        Assert.True(Until(() => game.ins.state_now == game.state.shot || game.ins.state_now == game.state.idle, 30));
        return fish;
    }

    /// <summary>Buys one level of a mastery in its window.</summary>
    void Learn(string mastery)
    {
        // The steps run in this order: open the window, select the mastery, upgrade, confirm the
        // warning, close. Callers give cur_mastery first so the purchase can go through.
        Do("open win_mastery");
        Do("click win_mastery Open " + mastery);
        Do("click win_mastery OnClick_upgrade");
        Do("click ui_warning Click_Yes");
        Do("close win_mastery");
    }

    /// <summary>
    /// The alert text is built by the same language lookup with the same arguments, so the check
    /// follows the current language.
    /// </summary>
    bool Alerted(string key, params object[] args) => Until(() => log.ToString().Contains("[alert] " + stringFormat.get_language(key, args)), 10);

    double Num(string currency) => player.ins.currency.Get_dic(currency).num;

    // Legend fish
    [Fact]
    public void Legend_FightAmberAndAdBonus()
    {
        // Rank 5 and the trace currency are given so the legend button opens its warning instead
        // of an alert.
        Tester("Set_Rank 5", "Add_Currency cur_trace");
        Wake();
        Do("click ui_side_legend Click");
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => player.ins.ship.place_now?.name == "place_legend_000", 60));
        Assert.Equal("fish_legend_mermaid", Catch().name);
        Assert.True(Until(() => ui.ins.popup.legend.gameObject.activeSelf, 10));
        double amber = Num("cur_amber");
        Assert.True(amber > 0);
        // All of the amber comes from the legend fish, and the whole trace is spent on the trip.
        Assert.Equal(game.ins.fish_legend.amber_num, amber);
        Assert.Equal(0, Num("cur_trace"));
        // The legend place is cleared after the catch, so a second trip needs new trace.
        Assert.Null(player.ins.place.place_legend);
        Assert.Contains("You got " + stringFormat.bigNum_toString(amber) + " amber", Do("print legend"));
        Do("click legend Click");
        Assert.True(Until(() => !ui.ins.popup.legend.gameObject.activeSelf, 5));
        // Clicking the popup takes the ad bonus, which adds the same amount again: for example 40
        // amber becomes 80.
        Assert.Equal(2 * amber, Num("cur_amber"));
    }

    [Fact]
    public void Legend_NotYet_Cancel_NoTap_BonusRunsOut()
    {
        Tester("Set_Rank 5");
        Wake();
        Do("click ui_side_legend Click");
        // Without trace the button only alerts and does not start a trip.
        Assert.True(Alerted("alert_legend_notyet"));
        Do("click godmod Add_Currency cur_trace");
        Do("click ui_side_legend Click");
        Do("click ui_warning Click_No");
        // Click_No cancels, so the ship is given no place to sail to.
        Assert.Null(player.ins.ship.place);
        Do("click ui_side_legend Click");
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => player.ins.ship.place_now?.name == "place_legend_000", 60));
        // no tap when it bites: a legend fish is never caught by itself; the trace stays
        Assert.Equal("fish_legend_mermaid", Catch(tap: false).name);
        Assert.True(Alerted("alert_legend_noauto"));
        // The trace stays at 50, the amount that Add_Currency gave, since nothing was caught.
        Assert.Equal(50, Num("cur_trace"));
        Assert.Equal(0, Num("cur_amber"));
        // no ad within the bonus time: the popup closes by itself and the amber is not doubled
        Catch();
        double amber = Num("cur_amber");
        Assert.True(ui.ins.popup.legend.gameObject.activeSelf);
        // The limit of 70 covers the bonus time, after which the popup closes and
        // time_legend_bonus has reached zero or less.
        Assert.True(Until(() => !ui.ins.popup.legend.gameObject.activeSelf, 70));
        Assert.True(game.ins.fish.time_legend_bonus <= 0);
        Assert.Equal(amber, Num("cur_amber"));
    }

    [Fact]
    public void Legend_EssenceUpgrade_TriplesTheAmber()
    {
        Tester("Set_Rank 6", "Set_AllLvMax", "Add_Currency cur_trace", "Add_Currency cur_essence");
        Wake();
        Do("click ui_side_legend Click");
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => player.ins.ship.place_now?.name == "place_legend_000", 60));
        // A second press while already at the legend place turns on the upgrade, which takes
        // essence.
        Do("click ui_side_legend Click");
        Do("click ui_warning Click_Yes");
        Assert.True(player.ins.place.place_legend_upgrade);
        // The essence left is 250 after the upgrade's cost.
        Assert.Equal(250, Num("cur_essence"));
        Assert.Equal("fish_legend_essence", Catch().name);
        var legend = game.ins.fish_legend;
        double stat = player.ins.place.Get_dic("place_legend_000").Get_Stat_Sum();
        // The amber expected is rate_now × LV_MULT^lv_now × (1 + the place's stat sum) × 3,
        // compared to six decimals; for example rate 10, LV_MULT 1.1, lv 2 and sum 0.5 give 10 ×
        // 1.21 × 1.5 × 3 = 54.45.
        Assert.Equal(legend.rate_now * System.Math.Pow(game_fish_legend.LV_MULT, legend.lv_now) * (1 + stat) * 3, Num("cur_amber"), 6);
    }

    // Infinite fish
    [Fact]
    public void Infinite_LevelReachedAndRewards()
    {
        // a release build, from a save at the Endless sea with its charge unused: the charge fish, then the infinite fish
        Load("\"character\":{\"base\":{\"rank\":5,\"lv\":30,\"rod_lv\":30}},\"ship\":{\"base\":{\"position\":{\"x\":700,\"y\":110},\"place\":\"place_field_infinite\"}}");
        // The save sets rank 5, level 30 and rod level 30, and puts the ship at the Endless sea.
        Wake();
        Assert.Equal("fish_rare_infinite", Catch().name);
        Assert.Equal("fish_infinite_000", Catch().name);
        int lv = game.ins.fish_infinite.lv_now;
        // With this save the infinite fish should reach at least level 50; the level is the
        // failure message.
        Assert.True(lv >= 50, lv.ToString());
        // The popup must show the same level that the fight reached.
        Assert.True(Until(() => ui.ins.popup.infinite.gameObject.activeSelf && ui.ins.popup.infinite.lv_now == lv, 10));
        Assert.Contains("text_lv: " + lv, Do("print infinite"));
        Assert.Equal(lv, player.ins.fish.get_fish_bestrecord("fish_infinite_000"));
        // The first infinite catch gives 30 gems, 30 diamonds and the infinite rod skin.
        Assert.Equal(30, Num("cur_gem"));
        Assert.Equal(30, Num("cur_diamond"));
        Assert.Contains(player.ins.skin.list, s => s.name == "skin_rod_infinite");
    }

    [Fact]
    public void Infinite_RewardsOnlyOnce_NoTapNoCatch()
    {
        Tester("Set_Rank 5", "Set_AllLvMax");
        Wake();
        MoveTo("place_field_infinite");
        // The two catches are the charge fish and then the infinite fish, which gives the first
        // rewards.
        Catch();
        Catch();
        int best = player.ins.fish.get_fish_bestrecord("fish_infinite_000");
        Assert.Equal(30, Num("cur_gem"));
        // Here the next bite is the infinite fish again.
        Assert.Equal("fish_infinite_000", Catch().name);
        int lv = game.ins.fish_infinite.lv_now;
        // The popup keeps the earlier best as lv_origin, so it can compare it with the new level.
        Assert.Equal(best, ui.ins.popup.infinite.lv_origin);
        // The best record only grows: it becomes the larger of the old best and this level.
        Assert.Equal(System.Math.Max(best, lv), player.ins.fish.get_fish_bestrecord("fish_infinite_000"));
        // The gem and diamond counts are unchanged, so the rewards came only once.
        Assert.Equal(30, Num("cur_gem"));
        Assert.Equal(30, Num("cur_diamond"));
        best = player.ins.fish.get_fish_bestrecord("fish_infinite_000");
        Assert.Equal("fish_infinite_000", Catch(tap: false).name);
        Assert.True(Alerted("alert_infinite_noauto"));
        // A fish lost without taps leaves the best record as it was.
        Assert.Equal(best, player.ins.fish.get_fish_bestrecord("fish_infinite_000"));
    }

    // Sonar and hidden fish
    [Fact]
    public void Sonar_HiddenPointOnTheMapAndItsFish()
    {
        Tester("Set_Rank 3", "Add_Currency cur_mastery");
        Wake();
        Learn("mastery_sonar");
        // Learning the sonar puts exactly one hidden point into the player's list, and its map
        // marker shows its sight.
        var point = Assert.Single(player.ins.hidden.elements);
        Assert.True(Scene.Find("map_hidden:" + point.name).GetComponent<map_hidden>().obj_sight.activeSelf);
        MoveTo("place_field_001");
        Assert.Contains(point, player.ins.hidden.Get_elements_inReach());
        // With the sonar off, the fish that bites at the point's place is not of the hidden type.
        Assert.NotEqual(data_fish.Type.hidden, Catch().type);
        Do("click ui_side_sonar OnClick");
        Assert.True(game.ins.sonar.isActive);
        // With the sonar on, the next bite is the point's own fish.
        Assert.Equal(point.fish, Catch());
        Assert.Equal(1, player.ins.record.Get_Dic("record_fish_hidden_success").num);
        // Catching it counts one hidden success and puts the point's reward item in the inventory.
        Assert.Contains(player.ins.inven.item_list, i => i.element == point.fish.reward_item);
        // Afterwards the list holds exactly one point again.
        Assert.Single(player.ins.hidden.elements);
    }

    [Fact]
    public void Sonar_NeedsRank_NoTapLosesTheHiddenFish()
    {
        // No buttons here: the rank is where a new tester build starts.
        Tester();
        Wake();
        // below the sonar's rank its button is hidden and the sonar stays off
        Assert.False(Scene.Get<ui_side_sonar>().button.gameObject.activeSelf);
        Assert.False(game.ins.sonar.isActive);
        // Rank 3 makes the sonar button show.
        Do("click godmod Set_Rank 3");
        Assert.True(Scene.Get<ui_side_sonar>().button.gameObject.activeSelf);
        Do("click godmod Add_Currency cur_mastery");
        Learn("mastery_sonar");
        MoveTo("place_field_001");
        Do("click ui_side_sonar OnClick");
        var point = Assert.Single(player.ins.hidden.elements);
        Assert.Contains(point, player.ins.hidden.Get_elements_inReach());
        // no tap when it bites: a hidden fish is never caught by itself; its point stays
        Assert.Equal(point.fish, Catch(tap: false));
        Assert.True(Alerted("alert_hidden_noauto"));
        Assert.Contains(point, player.ins.hidden.elements);
        // The record stays at zero, as the fish was not caught.
        Assert.Equal(0, player.ins.record.Get_Dic("record_fish_hidden_success").num);
    }

    // Pet
    [Fact]
    public void Pet_UnlockedByQuest_LevelsUp_RaisesDps()
    {
        Tester("Set_Rank 1");
        Wake();
        // The quest must already be in progress at rank 1.
        var quest = data.ins.quest.Get_Quest_Element("quest_sub_pet_000", true);
        Assert.True(player.ins.quest.doing.ContainsKey(quest));
        MoveTo("place_field_000");
        Assert.Equal("fish_rare_000", Catch().name);
        // The rare fish does not yet turn on the pet, and it stays at level 1 with no experience.
        Assert.False(player.ins.pet.isActivated);
        Assert.Equal(1, (int)player.ins.pet.lv);
        Assert.Equal(0f, (float)player.ins.pet.exp);
        // the quest's popup: close the newer popups, then finish it
        var popup = ui.ins.popup.quest;
        // Up to ten Next clicks go through the newer popups until the quest popup shows this
        // quest's title.
        for (int i = 0; i < 10 && !(popup.gameObject.activeSelf && popup.text_title.text == stringFormat.get_language(quest.name)); i++)
            Do("click ui_popup Next");
        Do("click ui_popup_quest Click_Finish");
        // Finishing the quest is what turns on the pet.
        Assert.True(player.ins.pet.isActivated);
        double dps = player.ins.character.dps_total;
        // Up to five catches are allowed to reach pet level 2; a higher level must raise the total
        // dps.
        for (int i = 0; i < 5 && player.ins.pet.lv < 2; i++) Catch();
        Assert.True(player.ins.pet.lv >= 2);
        Assert.True(player.ins.character.dps_total > dps);
        Do("click ui_global_tab Open 0");                             // the gold page
        // The pet text shows the bonus in percent: a dps_mult of 1.2 is shown as 20.
        Assert.Contains(stringFormat.get_language("info_pet", (player.ins.pet.dps_mult - 1f) * 100f), Do("print ui_bottom_page_gold_pet"));
    }

    // Auto-fight and rampage
    [Fact]
    public void AutoFight_FightsWithoutATap_AndIsSaved()
    {
        // No Tester call: this runs as a release build.
        Wake();
        Do("click ui_side_autoFight OnClick");
        Assert.True(game.ins.character.autofight);
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.found, 30));
        // At found the fish does not allow auto, yet the next waits expect the fight to start and
        // the fish to lose life without a tap.
        Assert.False(game.ins.fish.canAuto);
        Assert.True(Until(() => game.ins.state_now == game.state.fight, 10));
        Assert.True(Until(() => game.ins.life_left < game.ins.fish.life, 5));
        Assert.True(Until(() => game.ins.state_now == game.state.shot, 60));
        Do("pause");
        // Pause and Start again reload the game, so autofight must come back from the save.
        Start();
        Assert.True(game.ins.character.autofight);
        Wake();
        Do("click ui_side_autoFight OnClick");
        Assert.False(game.ins.character.autofight);
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.found, 30));
        Assert.True(Until(() => game.ins.state_now != game.state.found, 10));
        // The predicate asserts on every poll, so the test fails if any frame shows fight before
        // shot.
        Assert.True(Until(() => { Assert.NotEqual(game.state.fight, game.ins.state_now); return game.ins.state_now == game.state.shot; }, 30));
    }

    [Fact]
    public void Rampage_GrowsWithCatches_EndsOnAFail_NeedsRank()
    {
        Tester();
        Wake();
        Catch();
        // At the starting rank catches do not raise the rampage level.
        Assert.Equal(0, (int)game.ins.character.rampage_lv);
        Do("click godmod Set_Rank 2");
        Catch();
        Catch();
        Assert.Equal(2, (int)game.ins.character.rampage_lv);
        // The multiplier is 1 plus the level times the per-level step: with a step of 0.1, level 2
        // gives 1.2.
        Assert.Equal(1 + 2 * player.ins.status.rampage_mult_perLv, player.ins.status.rampage_mult_now);
        Catch(tap: false);
        // A fish lost without taps resets the level to zero.
        Assert.Equal(0, (int)game.ins.character.rampage_lv);
    }

    // Auto-move with auto-sell
    [Fact]
    public void AutoMove_SellsAtAHarbourWithACharge()
    {
        Tester("Set_Rank 2");
        Wake();
        Do("click ui_side_autoMove OnClick");
        // Without the move mastery the button only alerts.
        Assert.True(Alerted("alert_mastery_move"));
        Do("click godmod Mastery_Max");
        // Up to thirty random items are added until the inventory is full.
        for (int i = 0; i < 30 && !player.ins.inven.isFull; i++) Do("click godmod Add_ItemRand");
        Assert.True(player.ins.inven.isFull);
        Do("click ui_side_autoMove OnClick");
        Assert.True(Scene.Find("win_autoMove").activeSelf);
        Do("click win_autoMove OnClick_Add_Autosell");
        Do("click ui_warning Click_Yes");
        Assert.Equal(1, Num("cur_autosell"));
        // One charge is bought, leaving 3 potions.
        Assert.Equal(3, Num("cur_potion"));
        Do("click win_autoMove OnClick_Start");
        Assert.Equal(game_automove.State.normal, game.ins.automove.state_now);
        Assert.False(Scene.Find("win_autoMove").activeSelf);
        // Only unlocked items are sold; their counts are summed with Get_num to compare with the
        // sold record.
        int unlocked = player.ins.inven.item_list.Where(i => !i.locked).Sum(i => i.Get_num());
        Assert.True(unlocked > 0);
        // The charge is used at the harbour: the ship ends within 5 units of it, with only locked
        // items left.
        Assert.True(Until(() => Num("cur_autosell") == 0, 60));
        Assert.True(UnityEngine.Vector2.Distance(player.ins.ship.position, data.ins.place.dic["place_harbor_000"].position) < 5);
        Assert.All(player.ins.inven.item_list, i => Assert.True(i.locked));
        Assert.Equal(unlocked, player.ins.record.Get_Dic("record_item_sold").num);
        // After selling, the ship goes back to a field.
        Assert.Equal(data_place.Type.field, player.ins.ship.place.type);
        Do("click ui_side_autoMove OnClick");
        // A click stops the move: the ship has no place, and after 40 frames the state is off.
        Assert.Null(player.ins.ship.place);
        Do("frames 40");
        Assert.Equal(game_automove.State.off, game.ins.automove.state_now);
    }

    [Fact]
    public void AutoMove_NeedsAGoal_AutoSellChargesNeedPotions()
    {
        Tester("Set_Rank 2", "Mastery_Max");
        Wake();
        Do("click ui_side_autoMove OnClick");
        // With the gem toggle off there is no goal, so Start only alerts.
        Scene.Get<ui_win_autoMove>().toggle_gem.isOn = false;
        Do("click win_autoMove OnClick_Start");
        Assert.True(Alerted("alert_automove_cant"));
        Assert.Equal(game_automove.State.off, game.ins.automove.state_now);
        // By the asserts below, two charges leave 1 potion and the third buy fails for lack of
        // currency.
        for (int i = 0; i < 3; i++)
        {
            Do("click win_autoMove OnClick_Add_Autosell");
            Do("click ui_warning Click_Yes");
        }
        Assert.True(Alerted("alert_no_currency"));
        Assert.Equal(2, Num("cur_autosell"));
        Assert.Equal(1, Num("cur_potion"));
        Do("click godmod Add_Currency cur_potion");
        Do("click godmod Add_Currency cur_autosell");
        // The fast add stops at the charge maximum and alerts.
        Do("click win_autoMove OnClick_Add_Autosell_fast");
        Assert.True(Alerted("alert_max_currency"));
        Assert.Equal((double)data.ins.currecny.autosell.max, Num("cur_autosell"));
    }

    // Story cutscene
    [Fact]
    public void Cutscene_AfterTheBossCatch_PlayedOnceAndRemembered()
    {
        Tester("Set_Rank 1", "Set_AllLvMax");
        Wake();
        MoveTo("place_field_001");
        // Up to ten catches at this field are allowed to reach rank 2, which starts the cutscene.
        for (int i = 0; i < 10 && player.ins.character.rank < 2; i++) Catch();
        Assert.Equal(2, (int)player.ins.character.rank);
        Assert.True(Until(() => cam.ins.mode_now == cam.mode.cutscene, 10));
        var controller = UnityEngine.Object.FindObjectOfType<GarlicCutsceneController>();
        foreach (var line in new[] { "cutscene_00_000", "cutscene_00_001" })
        {
            // Each line is awaited by its text, given half a second, and then tapped on to move to
            // the next line.
            Assert.True(Until(() => controller.cutsceneTextUI.text == stringFormat.get_language(line), 15), controller.cutsceneTextUI.text);
            Do("seconds 0.5"); Do("tap"); Do("release");
        }
        var cutscene = data.ins.cutscene.Get_element("cutscene_00");
        // The end of the cutscene must add it to the player's list and bring the camera back to
        // main.
        Assert.True(Until(() => player.ins.cutscene.list.Contains(cutscene) && cam.ins.mode_now == cam.mode.main, 15));
        Do("pause");
        // A new tester start at rank 1 must still have the cutscene in its list.
        Tester("Set_Rank 1");
        cutscene = data.ins.cutscene.Get_element("cutscene_00");
        Assert.Contains(cutscene, player.ins.cutscene.list);
        Wake();
        MoveTo("place_field_001");
        for (int i = 0; i < 10 && player.ins.character.rank < 2; i++) Catch();
        Do("seconds 5");
        // Reaching rank 2 again does not replay it: five seconds later the camera is still in main
        // mode.
        Assert.Equal(cam.mode.main, cam.ins.mode_now);
    }
}
