// Fishing (wake, cast, hook, fight, catch), auto-resolved and failed catches, cancel,
// turrets, rod, level and rank up; driven by the host's input, checked in the game's own state.
using System.Linq;
using UnityEngine;
using Host;
using Xunit;

public class FishingTests : Play
{
    static game.state State => game.ins.state_now;
    /// <summary>
    /// Polls through Until until the state equals s or the timeout passes (60 seconds by default).
    /// It returns Until's result, which callers pass to Assert.True with the current state as the
    /// failure message.
    /// </summary>
    static bool Reach(game.state s, float seconds = 60) => Until(() => State == s, seconds);
    /// <summary>
    /// Returns gold as a double, so the four-decimal Assert.Equal overloads compare it directly
    /// with computed rewards.
    /// </summary>
    static double Gold => player.ins.currency.gold.num;
    /// <summary>
    /// Reads a named counter from the player's record. After a single catch, 1 means exactly one
    /// event of that kind.
    /// </summary>
    static double Record(string name) => player.ins.record.Get_Dic(name).num;

    /// <summary>
    /// A Load fragment that puts the ship at place_field_000, position (460, 200). It has no
    /// surrounding braces, so a comma can join it to other fragments.
    /// </summary>
    const string AtField000 = "\"ship\":{\"base\":{\"position\":{\"x\":460,\"y\":200},\"place\":\"place_field_000\"}}";

    /// <summary>The popups one after another, as the player reads and closes them: their shown texts.</summary>
    string Popups(System.Action each = null)
    {
        // Collects the visible lines of every popup in turn. Lines marked "(hidden)" are dropped,
        // so callers match only what the player sees.
        string seen = "";
        // Stops after at most 20 popups, so a popup that never closes ends the loop instead of
        // blocking the test.
        for (int i = 0; i < 20 && ui.ins.popup.isPlaying; i++)
        {
            // Each kept line keeps its trailing newline. This lets callers match consecutive lines
            // such as "text_rank: 1\ntext_fish_stat: …" as one substring.
            seen += string.Join("", Do("print ui_popup").Split('\n').Where(l => !l.EndsWith("(hidden)")).Select(l => l + "\n"));
            // The callback runs while a popup is shown and before Next closes it, so it can read
            // that popup's widgets.
            each?.Invoke();
            Do("click ui_popup Next");
        }
        return seen;
    }

    // the player's hand: wake the fisher, hold and release to cast, tap on the bite, tap to fight
    internal static void Wake() { Commands.Run("tap"); Commands.Run("release"); Assert.True(Reach(game.state.idle), State.ToString()); }
    /// <summary>
    /// Holds one simulated second between tap and release. Each hand step asserts its target state
    /// and reports the actual state on failure.
    /// </summary>
    internal static void Cast() { Commands.Run("tap"); Commands.Run("seconds 1"); Commands.Run("release"); Assert.True(Reach(game.state.found), State.ToString()); }
    /// <summary>
    /// Only meaningful in the found state, where the tap must move the state to fight.
    /// </summary>
    internal static void Hook() { Commands.Run("tap"); Commands.Run("release"); Assert.True(Reach(game.state.fight), State.ToString()); }
    /// <summary>
    /// Taps every three frames until the state leaves fight, whether the catch succeeds or fails.
    /// The loop has no time limit of its own.
    /// </summary>
    internal static void Fight() { while (State == game.state.fight) { Commands.Run("tap"); Commands.Run("release"); Commands.Run("frames 3"); } }

    [Fact]
    public void Catch()
    {
        // A fresh game is asleep, so Wake must be the first input.
        Assert.Equal(game.state.sleep, State);
        Wake(); Cast();
        // The fish and its level are read before the fight, because the expected exp, gold and
        // fish-book entry are all derived from them.
        var fish = game.ins.fish.fish;
        int lv = game.ins.fish.lv;
        Hook(); Fight();
        Assert.True(game.ins.success);
        Assert.True(Reach(game.state.done));
        Assert.True(Reach(game.state.wait), State.ToString());   // the next cast by itself
        // Exp and gold must equal exactly one catch's reward: the setting's value for the fish
        // level times the player's multiplier.
        Assert.Equal(data.ins.setting.Get_exp(lv, 1) * player.ins.status.exp_mult, player.ins.character.exp, 4);
        Assert.Equal(data.ins.setting.Get_gold(lv) * player.ins.status.gold_mult, Gold, 4);
        // The fish book must hold the caught fish's level under that fish.
        Assert.Equal(lv, (int)player.ins.fish.dic[fish]);                       // fish book
        Assert.Equal(1, Record("record_fish_success"));
        Assert.Equal(1, Record("record_fish_nor_success"));
        Assert.True(player.ins.quest.doing.ContainsKey(data.ins.quest.Get_Quest_Element("quest_main_000", true)));   // given after the first catch
        Assert.Contains("text_name: " + stringFormat.get_language(fish.name) + "\n", Popups());   // the new fish's popup
    }

    [Fact]
    public void Boss_gives_its_item_and_catches_give_trace_from_rank_5()
    {
        // Builds ten book entries, keys 000 to 009, each with the value 99.
        var book = string.Join(",", Enumerable.Range(0, 10).Select(i => $"\"{i:000}\":99"));
        // Sets rank 5 with level and rod level 15, mastery_auto 1 and the ten known fish, with the
        // ship at place_field_005 (810, 200).
        Load("\"ship\":{\"base\":{\"position\":{\"x\":810,\"y\":200},\"place\":\"place_field_005\"}},"
             + "\"character\":{\"base\":{\"rank\":5,\"lv\":15,\"rod_lv\":15}},\"mastery\":{\"mastery_auto\":1},\"fish\":{\"base\":{\"nor\":{" + book + "}}}");
        Wake(); Cast();
        Assert.Equal("fish_boss_005", game.ins.fish.fish.name);       // the boss of the player's rank place
        var item = game.ins.fish.fish.reward_item;
        Hook(); Fight();
        Assert.True(Reach(game.state.wait));
        // The boss's reward item is given exactly once.
        Assert.Equal(1, player.ins.inven.Get_num(item));
        Assert.True(Until(() => player.ins.currency.trace.num > 0));  // known fish caught by themselves
        Assert.True(player.ins.quest.doing.ContainsKey(data.ins.quest.Get_Quest_Element("quest_sub_legend_000", true)));
    }

    [Fact]
    public void Unanswered_bite_resolves_by_itself_and_cancel_while_waiting()
    {
        Wake(); Cast();
        // The 5-second limit bounds how long the found window may stay open without a tap.
        Assert.True(Reach(game.state.initiate, 5));                  // no tap in the found window
        Assert.True(game.ins.auto);
        Assert.True(Reach(game.state.wait));
        Assert.False(game.ins.success);                               // an auto catch needs mastery_auto
        // An unanswered bite without mastery records neither a failure nor an auto success.
        Assert.Equal(0, Record("record_fish_fail") + Record("record_fish_success_auto"));
        var cancel = Scene.Get<ui_side_cancel>();
        // Cancel is usable while waiting for the next cast, and turns off once the state is back
        // to idle.
        Assert.True(cancel.button_cancel.interactable);
        Do("click ui_side_cancel OnClick");
        Assert.True(Reach(game.state.idle, 10));
        Assert.False(cancel.button_cancel.interactable);
        // Ten simulated seconds give any automatic cast time to start, had the cancel not stopped
        // it.
        Do("seconds 10");
        Assert.Equal(game.state.idle, State);                        // no cast by itself after a cancel
    }

    [Fact]
    public void Auto_catch_succeeds_with_mastery_on_a_known_fish_and_a_fight_fails_on_timeout()
    {
        // Sets mastery_auto 1 and puts fish 000 in the book, the setup under which an unanswered
        // bite is caught by itself.
        Load("\"mastery\":{\"mastery_auto\":1},\"fish\":{\"base\":{\"nor\":{\"000\":99}}}");
        Wake(); Cast();
        // There is no Hook call here: the catch must resolve without input within 10 seconds.
        Assert.True(Reach(game.state.done, 10));
        Assert.True(game.ins.auto);
        Assert.True(game.ins.success);
        Assert.Equal(1, Record("record_fish_success_auto"));
        Assert.True(Gold > 0);

        // After done, the next cast reaches found without input, and this time it is hooked by
        // hand.
        Assert.True(Reach(game.state.found));
        Hook();                                                       // then no taps: time runs out
        // The limit is the fish's fight time plus one second, so the timeout itself must end the
        // fight.
        Assert.True(Until(() => State != game.state.fight, (float)game.ins.fish.time + 1));
        Assert.False(game.ins.success);
        // Life is still left, which shows the fight ended on time rather than on damage.
        Assert.True(game.ins.life_left > 0);
        Assert.True(Reach(game.state.done));
        Assert.Equal(1, Record("record_fish_fail"));
    }

    [Fact]
    public void Turret_hits_during_a_fight_and_upgrades_on_the_gold_page()
    {
        // 1000 gold, enough for the first turret upgrade below.
        Load("\"currency\":{\"cur_gold\":1000}");
        Wake(); Cast(); Hook();
        // Life and turret 0's damage are read right after Hook, before any shot lands.
        double life = game.ins.life_left, hit = player.ins.turret[0].damage;
        Do("seconds 2.5");                                            // no taps: turret 0 fires every second
        // At 2.5 seconds, shots have landed at 1 s and 2 s, so life has dropped by exactly 2 ×
        // hit.
        Assert.Equal(life - 2 * hit, game.ins.life_left, 4);

        // The price is read from level 1, the level being upgraded from, before the click.
        double need = data.ins.setting.turret[0].gold_need(1);
        Do("click ui_global_tab Open 0");                             // the gold page
        Do("click ui_bottom_page_gold_turret_0 Click_Upgrade");
        Assert.Equal(2, (int)player.ins.turret[0].lv);
        Assert.Equal(1000 - need, Gold, 4);
        Assert.Contains("text_lv: 2", Do("print ui_bottom_page_gold_turret_0"));
        // The upgrade must raise the damage each shot deals.
        Assert.True(player.ins.turret[0].damage > hit);
    }

    [Fact]
    public void Rod_upgrades_on_the_gold_page()
    {
        Load("\"currency\":{\"cur_gold\":1000}");
        Do("click ui_global_tab Open 0");                             // the gold page
        // Price and total dps are read before the click, so both the cost paid and the gain can be
        // checked.
        double need = data.ins.setting.rod_gold_need(1), dps = player.ins.character.dps_total;
        Do("click ui_bottom_page_gold_rod Click_Upgrade");
        Assert.Equal(2, (int)player.ins.character.rod_lv);
        Assert.Equal(1000 - need, Gold, 4);
        Assert.True(player.ins.character.dps_total > dps);
        Assert.Contains("text_lv: 2", Do("print ui_bottom_page_gold_rod"));
    }

    [Fact]
    public void Upgrades_refused_without_gold_at_max_level_or_locked()
    {
        // Nothing is loaded here: the starting gold must be too little for either upgrade.
        Do("click ui_global_tab Open 0");
        Do("click ui_bottom_page_gold_rod Click_Upgrade");
        Do("click ui_bottom_page_gold_turret_0 Click_Upgrade");
        Assert.Equal(1, (int)player.ins.character.rod_lv);
        Assert.Equal(1, (int)player.ins.turret[0].lv);
        // The refusal shows up as an alert line in log.
        Assert.Contains("[alert] Not enough gold.", log.ToString());

        // The cap is read at the starting rank, before Load changes anything.
        int max = player.ins.status.overLv_max_now();
        // Doubled braces escape the interpolated string. The fragment sets 1000000 gold and puts
        // both rod_lv and turret 0's lv at the cap.
        Load($"\"currency\":{{\"cur_gold\":1000000}},\"character\":{{\"base\":{{\"rod_lv\":{max}}}}},\"turret\":{{\"0\":{{\"lv\":{max}}}}}");
        Do("click ui_global_tab Open 0");
        Do("click ui_bottom_page_gold_rod Click_Upgrade");
        Do("click ui_bottom_page_gold_turret_0 Click_Upgrade");
        Do("click ui_bottom_page_gold_turret_1 Click_Upgrade");     // needs rank 2
        Assert.Equal(max, (int)player.ins.character.rod_lv);
        Assert.Equal(max, (int)player.ins.turret[0].lv);
        Assert.Equal(1, (int)player.ins.turret[1].lv);
        // Gold is unchanged, so none of the three refused clicks spent anything.
        Assert.Equal(1000000, Gold);
        Assert.Contains("[alert] Already at the maximum level.", log.ToString());
        Assert.Contains("text_price: Max", Do("print ui_bottom_page_gold_rod"));
        Assert.Contains("text_needRank: <size=11><green>Rank</green></size> 2", Do("print ui_bottom_page_gold_turret_1"));
        // Turret 0's disabled panel is hidden, while turret 1's is shown because its rank
        // requirement is not met.
        foreach (var (no, locked) in new[] { (0, false), (1, true) })
            Assert.Equal(locked, Scene.Find($"ui_bottom_page_gold_turret_{no}").GetComponent<ui_bottom_page_gold_turret>().panel_disabled.activeSelf);
    }

    [Fact]
    public void Level_and_rank_up_with_their_popups_rank_quests_and_unlock_previews()
    {
        // Exp 4.7 at place_field_000: one catch there must bring level 2 and rank 1.
        Load(AtField000 + ",\"character\":{\"base\":{\"exp\":4.7}}");
        Wake(); Cast();
        Assert.True(game.ins.fish.rank_add);                          // the boss of the player's rank place
        Hook(); Fight();
        Assert.True(Reach(game.state.wait));
        Assert.Equal(1, (int)player.ins.character.rank);
        Assert.Equal(2, (int)player.ins.character.lv);
        // A quest may already be finished by the time wait is reached, so being either in progress
        // or done passes.
        foreach (var quest in new[] { "quest_journal_000", "quest_sub_pet_000" })
            Assert.True(player.ins.quest.doing.ContainsKey(data.ins.quest.Get_Quest_Element(quest, true)) || player.ins.quest.done.Contains(data.ins.quest.Get_Quest_Element(quest, true)), quest);

        // The rank popup is captured first, so the callback can tell whether it is the popup
        // currently shown.
        var rank = ui.ins.popup.rank;
        string unlocks = "", seen = Popups(() =>
        {
            if (rank.gameObject.activeSelf && rank.panel_contents.activeSelf)   // what the new rank unlocks
                unlocks += string.Join(",", rank.pool_parent.GetComponentsInChildren<ui_popup_rank_cell>().Select(c => c.img_icon.sprite.name));
        });
        // These two-line matches rely on Popups keeping each line's newline.
        Assert.Contains("text_rank: 1\ntext_fish_stat: Fish level 1 ~ 2\n", seen);
        Assert.Contains("text_lv: 2\ntext_dmg: 30 → 61\n", seen);
        // The joined names equal a single icon, so rank 1 must unlock only the fish skill.
        Assert.Equal(data.ins.skill.fish.icon.name, unlocks);
        // Rank 3 is then set directly. The rewards window must already name rank 4 as the next
        // requirement.
        Load("\"character\":{\"base\":{\"rank\":3}}");
        Do("open win_rewards");
        Assert.Contains("text_rank: Rank 4 required", Do("print win_rewards"));   // what the next rank opens, from the start
    }

    [Fact]
    public void Level_stops_at_the_over_level_cap_and_the_half_popup_setting_skips_the_level_popup()
    {
        // The cap is read before the save is changed.
        int cap = player.ins.status.overLv_max_now();                  // rank 0: level 1 and 5 over it
        // Level one below the cap with exp 4.9, so the next catch pushes past the cap.
        Load($"\"character\":{{\"base\":{{\"lv\":{cap - 1},\"exp\":4.9}}}}");
        Assert.True(player.ins.status.exp_overLv_penalty < 1);         // over the rank's level: less exp
        // Popup setting 2 must be set before the catch, because it decides which popups that catch
        // shows.
        Do("click addon_setting Set_popup 2");
        Wake(); Cast(); Hook(); Fight();
        Assert.True(Reach(game.state.wait));
        Assert.Equal(cap, (int)player.ins.character.lv);
        Assert.Equal(0, (float)player.ins.character.exp);              // capped: the rest is dropped
        // At the cap, the over-level penalty reads 0.
        Assert.Equal(0, player.ins.status.exp_overLv_penalty);
        string seen = Popups();
        Assert.Contains("text_name: ", seen);                          // the fish popup, but no level popup
        Assert.DoesNotContain("text_dmg", seen);
    }
}
