// The start, saving and loading (with the old saves' migration and the newer-version
// alert), and the tester build's reset; driven by the host's input, checked in the game's state and save.
using Host;
using SimpleJSON_Ex;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through Do commands and Restart, then checks both the live objects and
/// the stored save. Saved reloads PlayerPrefs before parsing, so its checks read what was actually
/// written.
/// </summary>
public class StartSaveTests : Play
{
    /// <summary>The save as it is on disk.</summary>
    static JSONNode Saved(string key = "player_data") { PlayerPrefs.Reload(); return JSON.Parse(PlayerPrefs.GetString(key, "{}")); }

    [Fact]
    public void Start_asleep_until_the_first_tap()
    {
        Assert.True(player.isLoaded);
        Assert.True(addon.ins.www.isConnected);                         // the timer server's time
        Assert.Equal(Moment.UtcDateTime, addon.ins.www.time);
        Assert.True(addon.ins.social.isConnected);                      // signed in
        Assert.True(ui.ins.myAnim.GetBool("loaded"));
        Assert.NotEmpty(data.ins.fish.list);
        // Ten seconds with no input must leave the game asleep. Only the tap and release pair
        // below moves it on, and Until takes a condition rather than a single check because the
        // move to idle need not happen on the release itself.
        Do("seconds 10");
        Assert.Equal(game.state.sleep, game.ins.state_now);
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.idle));
        // Reaching idle for the first time opens the getting-started popup, which is read back
        // from the print command's text dump.
        Assert.Contains("text_title: Getting started\n", Do("print ui_popup"));
    }

    [Fact]
    public void Saves_on_pause_and_quit_and_the_next_start_loads_the_same_progress()
    {
        // The four fishing helpers run one full catch, so gold, the fish count and the success
        // record all change before anything is saved.
        FishingTests.Wake(); FishingTests.Cast(); FishingTests.Hook(); FishingTests.Fight();
        Assert.True(Until(() => game.ins.state_now == game.state.wait));
        double gold = player.ins.currency.gold.num;
        // This takes the first fish with a positive count, which after one catch is the fish just
        // caught. Its name is kept so it can be looked up again after Restart.
        var fish = data.ins.fish.list.Find(f => player.ins.fish.dic[f] > 0).name;
        Assert.Equal(0, Saved()["currency"]["cur_gold"].AsDouble);     // saved once as it started
        Do("pause");
        // The four-decimal tolerance allows for the gold value passing through JSON text.
        Assert.Equal(gold, Saved()["currency"]["cur_gold"].AsDouble, 4);
        Do("click player_ship Set_Place place_field_000");
        Do("quit");
        Assert.Equal("place_field_000", Saved()["ship"]["base"]["place"].Value);

        // Restart with no save string loads what quit wrote. The state comes back as sleep, not
        // the wait state the game was in before.
        Restart();
        Assert.Equal(gold, player.ins.currency.gold.num, 4);
        Assert.Equal(1, (int)player.ins.fish.dic[data.ins.fish.dic[fish]]);
        Assert.Equal(1, player.ins.record.Get_Dic("record_fish_success").num);
        Assert.Equal("place_field_000", player.ins.ship.place.name);
        Assert.Equal(game.state.sleep, game.ins.state_now);

        // the host's input: a number too big for frames is refused, and the quit after it still saves
        Assert.Empty(Loop.exceptions);
        // Console input is replaced, so Program.Main with --stdin reads these three lines as
        // commands. place_field_001 differs from the earlier place, so the check that follows can
        // only pass if this run saved.
        System.Console.SetIn(new System.IO.StringReader("click player_ship Set_Place place_field_001\nframes 99999999999\nquit\n"));
        Assert.Equal(0, Program.Main(new[] { "--stdin" }));
        Assert.Equal("place_field_001", Saved()["ship"]["base"]["place"].Value);
    }

    [Fact]
    public void Saves_by_itself_every_fifteen_minutes()
    {
        Do("click player_ship Set_Place place_field_000");
        // Loop.step is static and shared with every other test, so the finally block restores it
        // even when an assertion fails.
        float step = Loop.step;
        try
        {
            Loop.step = 1;                                              // a quarter of an hour, in big steps
            // 890 seconds is ten short of 900, so the save still holds an empty place. The next 15
            // seconds pass 900 and trigger the timed save.
            Do("seconds 890");
            Assert.Equal("", Saved()["ship"]["base"]["place"].Value);
            Do("seconds 15");
        }
        finally { Loop.step = step; }
        Assert.Equal("place_field_000", Saved()["ship"]["base"]["place"].Value);
    }

    [Fact]
    public void Old_saves_are_migrated_and_a_newer_save_alerts_and_starts_fresh()
    {
        // This version 1.1 save keeps character fields flat and puts the ship's place at the top
        // level, unlike the nested base objects in the saves used further down.
        Restart("{\"version\":1.1,\"character\":{\"rank\":3,\"lv\":12,\"rod_lv\":4,\"exp\":1.5},\"pet\":{\"lv\":2,\"exp\":0.5},"
                + "\"ship\":{\"position\":{\"x\":460,\"y\":200},\"place\":\"place_field_000\"},\"fish\":{\"fish_boss_000\":3,\"fish_nor_001\":7},"
                + "\"inven\":{\"item\":[\"item_002\"]},\"coupon\":{\"coupon_starter\":true},\"skill\":{\"skill\":{\"skill_fish\":30}},"
                + "\"quest\":{\"doing\":{\"quest_main_001\":0},\"done\":[\"quest_main_000\"]}}");
        var c = player.ins.character;
        Assert.Equal((3, 12, 4, 1.5f), ((int)c.rank, (int)c.lv, (int)c.rod_lv, (float)c.exp));
        Assert.Equal(2, (int)player.ins.pet.lv);
        Assert.Equal("place_field_000", player.ins.ship.place_now.name);
        Assert.Equal(3, (int)player.ins.fish.dic[data.ins.fish.dic["fish_boss_000"]]);
        // 7 matches the migrated fish_nor_001 count.
        Assert.Equal(7, player.ins.fish.bestRecord);
        Assert.Equal(1, player.ins.inven.Get_num(data.ins.item.Get_element("item_002", true)));
        // The range of 29 to 30 allows for time that passes between loading and this check.
        Assert.InRange((double)player.ins.skill.dic[data.ins.skill.fish].time_now, 29, 30);
        Assert.Contains(data.ins.quest.Get_Quest_Element("quest_main_000", true), player.ins.quest.done);
        foreach (var (cur, num) in new[] { ("cur_gem", 150), ("cur_diamond", 150) })   // the starter pack's make-up mails
            Assert.Contains(player.ins.mail.list, m => m.reward.currency.name == cur && m.reward.num == num);

        // After version 99, rank 0 and level 1 show that nothing from that save was applied.
        Restart("{\"version\":99,\"character\":{\"base\":{\"rank\":3,\"lv\":12}}}");
        Assert.Contains("[alert] The save is from a newer version. Starting fresh.", log.ToString());
        Assert.Equal(0, (int)player.ins.character.rank);
        Assert.Equal(1, (int)player.ins.character.lv);
        // Pausing writes the save, so reading version 99 afterwards shows the fresh progress did
        // not overwrite the newer file.
        Do("pause");                                                    // the newer save is kept, not saved over
        Assert.Equal(99, Saved()["version"].AsInt);
    }

    [Fact]
    public void Tester_build_resets_the_save_after_confirming()
    {
        // Rank stays 0 because the tester build reads player_data_tester rather than the save
        // given here.
        Restart("{\"version\":1.31,\"character\":{\"base\":{\"rank\":3}}}", tester: true);
        Assert.Equal(0, (int)player.ins.character.rank);                // a tester build keeps its own save
        Do("click player_ship Set_Place place_field_000");
        FishingTests.Wake();
        Do("pause");
        Assert.Equal("place_field_000", Saved("player_data_tester")["ship"]["base"]["place"].Value);

        Do("click godmod Reset_Data");
        Assert.Contains("text_info: Reset all progress?", Do("print ui_warning"));
        // Declining leaves progress untouched, which the unchanged ship place confirms.
        Do("click ui_warning Click_No");
        Assert.Equal("place_field_000", player.ins.ship.place.name);

        Do("click godmod Reset_Data");
        // Confirming empties both keys, not just the tester one, clears the ship place and returns
        // the game to sleep.
        Do("click ui_warning Click_Yes");
        Assert.Null(player.ins.ship.place);
        Assert.Equal(game.state.sleep, game.ins.state_now);
        Assert.Equal("", PlayerPrefs.GetString("player_data_tester"));
        Assert.Equal("", PlayerPrefs.GetString("player_data"));
    }
}
