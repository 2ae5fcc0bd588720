// Coupon, cloud save/load, server tasks, settings, tester tools, tutorials, social, looks, Play_Test.
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the running game through text commands passed to Do, waits on conditions with
/// Until, and judges the outcome from game state, files under the server folder, PlayerPrefs and
/// the accumulated log text.
/// </summary>
public class ServicesSettingsTests : Play
{
    /// <summary>
    /// Writes the character's "rank" property by reflection, so a test can set any rank directly.
    /// The value is wrapped as an ObscuredInt because reflection's SetValue throws unless the
    /// value's type fits the property's type.
    /// </summary>
    static void Rank(int rank) => typeof(player_character).GetProperty("rank").SetValue(player.ins.character, (ObscuredInt)rank);
    /// <summary>
    /// Searches the whole log for the alert line, so an alert raised earlier in the same test also
    /// counts. It is a substring match, so a longer message that starts with the given text matches
    /// too.
    /// </summary>
    bool Alerted(string text) => log.ToString().Contains("[alert] " + text);
    /// <summary>
    /// Builds a path under the test folder's server directory. For example, Server("backup",
    /// "local_player.json") gives folder/server/backup/local_player.json.
    /// </summary>
    string Server(params string[] path) => Path.Combine(new[] { folder, "server" }.Concat(path).ToArray());
    static double Gem => player.ins.currency.gem.num;

    // Coupon
    [Fact]
    public void Coupon()
    {
        Do("open win_coupon");
        Do("set inputfield_coupon WELCOME");
        Do("click win_coupon Submit");
        // The log is passed as the failure message, so a timeout shows what the game printed while
        // waiting.
        Assert.True(Until(() => Gem == 100, 10), log.ToString());
        // The server side records each redeemed code in coupons_used.json, which is how the code
        // is refused on a second use.
        Assert.Contains("WELCOME", File.ReadAllText(Server("coupons_used.json")));
        // After a submit the input field is emptied, so stale text is not sent again.
        Assert.Equal("", Scene.Find("inputfield_coupon").GetComponent<InputField>().text);
        // The rank was never raised here, so the offered save stops at the rank check.
        Assert.True(Until(() => Alerted("Your rank is too low to save to the server."), 5));   // then it offers a cloud save
    }

    [Fact]
    public void Coupon_UsedUnknownEmpty()
    {
        Do("open win_coupon");
        // Waiting until no load requests remain makes each code's request finish before the next
        // is typed. Since "goldrush" and "GOLDRUSH" are both tried, one of them must end as
        // "already used".
        foreach (var code in new[] { "goldrush", "GOLDRUSH", "NOSUCH" }) { Do("set inputfield_coupon " + code); Do("click win_coupon Submit"); Assert.True(Until(() => ui.ins.loading.num_loadRequest == 0, 10)); }
        // Only one coupon may pay out, so gold settles at 50000 after all three attempts.
        Assert.Equal(50000, (double)player.ins.currency.gold.num);
        Assert.True(Alerted("This coupon was already used.") && Alerted("This coupon does not exist."), log.ToString());
        // Split yields one more piece than there are "Posting" lines. Comparing the counts before
        // and after shows that an empty code sends no request.
        int posted = log.ToString().Split("Posting").Length;
        Do("set inputfield_coupon \"\""); Do("click win_coupon Submit"); Do("seconds 1");
        Assert.Equal(posted, log.ToString().Split("Posting").Length);
    }

    // Cloud save and load on the game's server
    [Fact]
    public void CloudSave_Load()
    {
        // Rank 5 is enough to save to the server. Rank 4 is refused, as
        // CloudSave_RankNoBackupNewerVersion shows.
        Rank(5);
        Do("click ui_button_savedata OnClick");
        Assert.True(Scene.Find("win_ralvarenSave").activeSelf);
        Do("click win_ralvarenSave cloud_save_clicked");
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => Alerted("Saved to the server."), 10), log.ToString());
        // The server keeps the backup under the player's id, as JSON holding the rank at save
        // time.
        Assert.Contains("\"rank\":5", File.ReadAllText(Server("backup", "local_player.json")));
        // The rank is raised after saving, so a successful load shows up as the rank falling back
        // to 5.
        Rank(9);
        Do("click win_ralvarenSave cloud_load_clicked");
        // Loading does not apply the save at once. It first asks for confirmation through the
        // warning.
        Assert.True(Until(() => ui.ins.warning.isOpened, 10), log.ToString());
        Do("click ui_warning Click_Yes");
        Assert.Equal(5, (int)player.ins.character.base_rank);
        // A confirmed load is also written into local storage under "player_data", so it survives
        // a restart.
        Assert.Contains("\"rank\":5", PlayerPrefs.GetString("player_data"));
    }

    [Fact]
    public void CloudSave_RankNoBackupNewerVersion()
    {
        Rank(4);
        Do("click win_ralvarenSave cloud_save_clicked");
        // A refused save ends at the alert and opens no confirmation warning.
        Assert.True(Alerted("Your rank is too low to save to the server.") && !ui.ins.warning.isOpened);
        Do("click win_ralvarenSave cloud_load_clicked");
        // No backup exists yet for this player, so the load fails.
        Assert.True(Until(() => Alerted("Loading the save failed."), 10), log.ToString());
        // A save stamped with version 99 is planted to trigger the version check.
        File.WriteAllText(Server("backup", "local_player.json"), "{\"version\":99,\"savetime\":\"x\"}");
        Do("click win_ralvarenSave cloud_load_clicked");
        // The alert names both the save's version and the running one. Loading stops there, which
        // is why no warning is open afterwards.
        Assert.True(Until(() => Alerted("The save is from a newer version (99). This version is 1.31. Please update."), 10), log.ToString());
        Assert.False(ui.ins.warning.isOpened);
    }

    [Fact]
    public void GooglePlaySavedGames()
    {
        Rank(6);
        // Each Savedgames_ui call needs a confirmation click before it acts.
        Do("click addon_social Savedgames_ui"); Do("click ui_warning Click_Yes");   // no save yet: a new one is written
        Assert.True(Alerted("Saved to the cloud."), log.ToString());
        // Rank is lowered so that reading the cloud save visibly restores rank 6.
        Rank(1);
        Do("click addon_social Savedgames_ui"); Do("click ui_warning Click_Yes");   // the newest save is read back
        // Reading back asks for a second confirmation before the save is applied.
        Assert.True(ui.ins.warning.isOpened);
        Do("click ui_warning Click_Yes");
        Assert.Equal(6, (int)player.ins.character.base_rank);
    }

    [Fact]
    public void TesterLoad_ByUserId()
    {
        Rank(5);
        Do("click win_ralvarenSave cloud_save_clicked"); Do("click ui_warning Click_Yes");
        Assert.True(Until(() => Alerted("Saved to the server."), 10));
        // Renaming the backup means it can only be found under the id player_42, not under the
        // signed-in id.
        File.Move(Server("backup", "local_player.json"), Server("backup", "player_42.json"));
        // This restarts as a tester build. There the save button opens a load-by-id window instead
        // of the cloud window.
        Start(tester: true);
        Do("click ui_button_savedata OnClick");
        Assert.True(Scene.Find("win_ralvarenSave_testerLoad").activeSelf);
        // The id field starts filled with the signed-in id.
        Assert.Equal("local_player", Scene.Find("inputfield_userid").GetComponent<InputField>().text);
        Do("set inputfield_userid player_42");
        Do("click win_ralvarenSave_testerLoad Submit");
        Assert.True(Until(() => ui.ins.warning.isOpened, 10), log.ToString());
        Do("click ui_warning Click_Yes");
        Assert.Equal(5, (int)player.ins.character.base_rank);
        // The tester build stores its data under "player_data_tester", apart from the normal
        // "player_data".
        Assert.Contains("\"rank\":5", PlayerPrefs.GetString("player_data_tester"));
    }

    // In a tester build: the server services and the social reports stay shut
    [Fact]
    public void TesterBuild_NoCouponCloudSaveOrReports()
    {
        Start(tester: true);
        // Rank 9 clears the rank check, so any refusal here comes from tester mode alone.
        Rank(9);
        Do("set inputfield_coupon WELCOME"); Do("click win_coupon Submit");
        Do("click win_ralvarenSave cloud_save_clicked");
        Do("click addon_social Leaderboard_ui");
        Do("seconds 1");
        Assert.True(Alerted("Not available in tester mode.") && !ui.ins.warning.isOpened);
        // Gem stays at 0 and no coupons file is written, so the coupon never reached the server.
        Assert.Equal(0, Gem);
        Assert.False(File.Exists(Server("coupons_used.json")));
        // No leaderboard report line appears, so scores are not sent from a tester build.
        Assert.DoesNotContain("leaderboard Cg", log.ToString());
    }

    // Server tasks: mail, notice gifts, ban check
    [Fact]
    public void ServerTasks()
    {
        // This plants one mail in the player's server inbox, carrying 40 gems and a message.
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"Sorry for the downtime\"}]");
        Rank(5);
        // Two mails are expected: the planted one and the notice's welcome gift. Raising the rank
        // is what lets the server tasks run.
        Assert.True(Until(() => player.ins.mail.list.Count == 2, 10), log.ToString());
        Assert.Contains(player.ins.mail.list, m => m.text == "Sorry for the downtime" && m.reward.num == 40);
        Assert.Contains(player.ins.mail.list, m => m.text == "Welcome aboard! A gift from the crew." && m.reward.currency.name == "cur_gem");
        // Fetched mail is removed from the server inbox, leaving an empty array, so it is not
        // delivered twice.
        Assert.Equal("[]", File.ReadAllText(Server("mail", "local_player.json")).Trim());
        // Records that the first notice gift was taken, which keeps it from being given again.
        Assert.Equal(1, (int)player.ins.www.last_gift_received);
        Assert.Contains("Ban_Request", log.ToString());
        Assert.True(ui.ins.warning.isOpened);                     // the mail's reward offers a cloud save
        Do("click ui_warning Click_No");
        Do("seconds 5");
        Assert.False(ui.ins.warning.isOpened);                    // not banned: plays on
        Assert.Equal(2, player.ins.mail.list.Count);
        // Once the player's id is on the banned list, the next run of the server tasks reacts to
        // it.
        File.WriteAllText(Server("banned.json"), "[\"someone\", \"local_player\"]");
        Do("quit"); Start();                                      // the next server task
        Assert.True(Until(() => ui.ins.warning.isOpened, 10));
        Assert.Contains("This account (local_player) is banned.", Do("print ui_warning"));
        Do("click ui_warning Click_Yes");
        // Confirming the ban warning makes the game quit.
        Assert.True(Loop.quitting);
    }

    [Fact]
    public void ServerTasks_WaitForRankAndCooltime()
    {
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"m\"}]");
        // At rank 2 the server tasks stay idle, so the planted mail is not fetched.
        Rank(2);
        Do("seconds 3");
        Assert.Empty(player.ins.mail.list);
        // The global:: prefix is needed because inside this class the name Rank alone means the
        // helper method, not the rank type.
        Rank(global::Rank.CARINA);
        Assert.True(Until(() => player.ins.mail.list.Count == 2, 10));
        // A second mail is planted while the cool time is still running.
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"m2\"}]");
        Do("seconds 10");
        Assert.Equal(2, player.ins.mail.list.Count);            // asked again only after the cool time (20 minutes)
        Do("quit"); Start();                                     // or at the next start
        // Three mails after the restart: the earlier two plus "m2". The welcome gift does not come
        // again.
        Assert.True(Until(() => player.ins.mail.list.Count == 3, 10));
        Assert.Single(player.ins.mail.list, m => m.text.StartsWith("Welcome aboard"));   // the notice's gift is given once
    }

    // Settings window, credits, back key, screensaver
    [Fact]
    public void Settings()
    {
        Do("open win_setting");
        // The settings window shows the id of the signed-in account.
        Assert.Contains("text_gpgs_id_now: Signed-in ID : local_player", Do("print win_setting"));
        // Each control's value is set first, then its change handler is called so the setting
        // takes effect.
        Do("set toggle_mute true"); Do("click win_setting toggle_changed_mute");
        Do("set toggle_autosave false"); Do("click win_setting toggle_changed_autosave");
        Do("set volume_bgm 0.25"); Do("click volume_bgm Change_volume");
        Do("set volume_sfx 0.5"); Do("click volume_sfx Change_volume");
        Do("click addon_setting Set_language 1"); Do("click win_setting Refreshser");
        var win = Scene.Get<ui_win_setting>();
        // Muting drives AudioListener.volume to 0. It does not change the stored group volumes.
        Assert.True(addon.ins.setting.mute && AudioListener.volume == 0 && !addon.ins.setting.autosave);
        Assert.Equal(0.25f, win.slider_volume_bgm.value);
        Assert.Equal(0.5f, addon.ins.setting.Get_volume(sound.group_type.sfx));
        // Only the bgm and sfx sliders were moved, so ambient keeps its full volume of 1.
        Assert.Equal(1f, addon.ins.setting.Get_volume(sound.group_type.ambient));
        // Language 1 is Korean. Its button is disabled as the current choice, while English stays
        // selectable.
        Assert.False(win.button_lang_kr.interactable);
        Assert.True(win.button_lang_en.interactable);
        // These values are read back from storage on the next start.
        Start();                                                   // the next start keeps them
        Assert.True(addon.ins.setting.mute && addon_setting.language == stringFormat.lang_type.kr);
        Assert.Equal(0.25f, addon.ins.setting.Get_volume(sound.group_type.bgm));
    }

    [Fact]
    public void Credits_RewardOnce()
    {
        Do("open win_credit");
        // The second click tests that the reward is paid once. The link still opens both times, as
        // the URL count below shows.
        Do("click win_credit OnClick_Twitter"); Do("click win_credit OnClick_Twitter");
        // Twitter's reward is 20 diamonds, and Facebook adds another 20, for 40 in all.
        Assert.Equal(20, (double)player.ins.currency.diamond.num);
        Assert.True(player.ins.setting.reward_twitter && Scene.Get<ui_win_credit>().button_twitter.selected);
        Assert.False(Scene.Get<ui_win_credit>().button_facebook.selected);
        Do("click win_credit OnClick_Facebook");
        Assert.Equal(40, (double)player.ins.currency.diamond.num);
        // Split gives one more piece than there are matches, hence the minus one. The result
        // counts two OpenURL lines.
        Assert.Equal(2, log.ToString().Split("OpenURL https://twitter.com/ExampleStudio").Length - 1);
        Do("quit");
        // Quitting saves the player's data, which holds the reward flag.
        Assert.Contains("\"reward_facebook\":true", PlayerPrefs.GetString("player_data"));
    }

    [Fact]
    public void BackKey_ClosesInOrder()
    {
        // The first tap wakes the player and shows the first tutorial popup. This and the next
        // steps build a stack of popup, window, screensaver, bottom tab and warning.
        Do("tap"); Do("release");
        Assert.True(Until(() => ui.ins.popup.list.Count > 0, 10));   // the first tutorial
        Do("open win_setting");
        Do("click ui_top_screensaver OnClick");
        Do("click tab_bottom Open 0");
        // At rank 5 the cloud save opens its confirmation warning, which sits on top of the stack.
        Rank(5); Do("click win_ralvarenSave cloud_save_clicked");
        // Each Escape closes only the topmost layer: the warning, then the popup, the window, the
        // screensaver and the tab, in that order.
        Do("key Escape"); Assert.False(ui.ins.warning.isOpened);
        // Every line the warning panel prints must say hidden, not only its root.
        Assert.All(Do("print panel_warning").Split('\n'), line => Assert.Contains("hidden", line));
        Do("key Escape"); Assert.Empty(ui.ins.popup.list);
        Assert.True(Scene.Find("win_setting").activeSelf);
        Do("key Escape"); Assert.False(ui.ins.window.isOpening);
        // Closing the window uncovers the screensaver, which the next Escape leaves.
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Do("key Escape"); Assert.Equal(cam.mode.main, cam.ins.mode_now);
        Assert.Equal(0, ui.ins.tab_bottom.page_opened);
        Do("key Escape"); Assert.Equal(-1, ui.ins.tab_bottom.page_opened);
        Assert.False(ui.ins.warning.isOpened);
        // With nothing left open, Escape asks whether to quit.
        Do("key Escape"); Assert.True(ui.ins.warning.isOpened);
        Do("click ui_warning Click_Yes");
        // Both Unity's quit request and the game loop's quitting flag must be set.
        Assert.True(Application.quitRequested && Loop.quitting);
    }

    [Fact]
    public void Screensaver()
    {
        // Each click moves one step through the cycle: ui-only, then hide-all, then back to
        // ui-only.
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Assert.True(cam.ins.obj_screensaver.activeSelf && cam.ins.canvas_ui.alpha == 1);
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_hideAll, cam.ins.mode_now);
        // Hide-all fades the UI canvas to 0 and switches off the game camera.
        Assert.True(cam.ins.canvas_ui.alpha == 0 && !cam.ins.game.myCam.enabled);
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Do("key Escape");
        Assert.Equal(cam.mode.main, cam.ins.mode_now);
        // Escape from the screensaver restores the main mode, hides the screensaver object and
        // turns the game camera back on.
        Assert.True(!cam.ins.obj_screensaver.activeSelf && cam.ins.game.myCam.enabled);
    }

    // Tester tools (tester build)
    [Fact]
    public void TesterTools()
    {
        Start(tester: true);
        var overlay = Scene.Get<ui_godmod>();
        // In a tester build the watermark shows at start. The tools panel stays shut until
        // Button_OnOff is pressed.
        Assert.True(overlay.obj_tester_watermark.activeSelf && !overlay.obj_parent.activeSelf);
        Do("click ui_godmod Button_OnOff");
        Assert.Equal("1", Scene.Find("input_lv").GetComponent<InputField>().text);   // the level simulator shows the levels now
        // The field values are applied together by the single Click_Submit that follows.
        Do("set input_lv 50"); Do("set input_turret_2 7"); Do("set input_enhance_rod 3"); Do("set input_place_monument_gold 2");
        Do("click obj_parent Click_Submit");
        Assert.Equal(50, (int)player.ins.character.lv);
        Assert.Equal(7, (int)player.ins.turret[2].lv);
        Assert.Equal(3, (int)player.ins.enhance.Get_element(data.ins.enhance.list.First(e => e.name == "enhance_rod")).lv);
        Assert.Equal(2, (int)player.ins.place.Get_dic(data.ins.place.list.First(p => p.name == "place_monument_gold")).lv);
        Do("set slider_time 0.5"); Do("click ui_godmod Slider_Time");
        Do("set slider_haste 0.1"); Do("click ui_godmod Slider_Haste");
        // These asserts pin how the two sliders map to values: 0.5 on time gives a multiplier of
        // 151, and 0.1 on haste gives Time.timeScale 4, within three decimal places.
        Assert.Equal(151f, godmod.ins.time_mult);
        Assert.Equal(4f, Time.timeScale, 3);
        Do("set input_rank 10"); Do("click ui_godmod Input_rank");
        Assert.Equal(10, (int)player.ins.character.rank);
        // The overlay's rank label follows the new rank.
        Assert.Equal("10", overlay.text_rank.text);
        // Mastery_Max toggles. The first click sets every mastery to its number of levels, and the
        // second resets them all to 0.
        Do("click godmod Mastery_Max");
        Assert.All(data.ins.mastery.dic, m => Assert.Equal(m.Value.levels.Length, (int)player.ins.mastery.dic[m.Key]));
        Do("click godmod Mastery_Max");
        Assert.All(player.ins.mastery.dic.Values, lv => Assert.Equal(0, (int)lv));
        Do("click godmod Add_Currency cur_gem");
        // Add_Currency fills gems up to the maximum given in the currency data.
        Assert.Equal((double)data.ins.currecny.Get_Dic("cur_gem").max, Gem);
        Do("click ui_godmod UnityAds_Block_OnClick");
        Assert.True(godmod.ins.block_unity_ads && overlay.unityads_block_text.text == "UnityAds Blocked");
        Assert.True(player.ins.setting.godmod);                    // the trace that keeps such saves off the cloud
    }

    [Fact]
    public void ReleaseBuild_NoTesterTools()
    {
        Assert.True(Scene.Get<ui_godmod>() == null);               // destroyed at its start
        // In a release build these calls change nothing, since the tools and their trace flag stay
        // untouched.
        Do("click godmod Set_AllLvMax"); Do("click godmod Set_Rank 10"); Do("click godmod Add_Currency cur_gem");
        Assert.True(player.ins.character.lv == 1 && player.ins.character.rank == 0 && Gem == 0 && !player.ins.setting.godmod);
        // The time multiplier stays at 1, so game speed is untouched.
        Assert.Equal(1f, godmod.ins.time_mult);
    }

    // Tutorials and helper hints
    [Fact]
    public void Tutorial_FirstStart()
    {
        Do("tap"); Do("release");
        var popup = ui.ins.popup.tutorial;
        Assert.True(Until(() => popup.gameObject.activeSelf, 10));
        // The print joins each text field as "name: text", followed by a visibility line.
        Assert.Equal("text_title: Getting started\ntext_info: Welcome aboard! Tap to wake up and start fishing.\ntutorial is shown", Do("print tutorial"));
        // On the first page there is nothing before it, so the Before button is disabled.
        Assert.False(popup.button_before.interactable);
        Do("click tutorial Next"); Do("click tutorial Next");
        Assert.Equal("When a fish bites, tap fast to reel it in.", popup.text_info.text);
        // The third page is the last one, so Next gives way to Close.
        Assert.True(popup.button_close.activeSelf && !popup.button_next.activeSelf);
        Do("click tutorial Next");                                 // no page after the last
        Do("click tutorial Before");
        Assert.Equal("Hold to charge the cast, release to throw.", popup.text_info.text);
        Assert.True(popup.button_before.interactable && popup.button_next.activeSelf);
        Do("click tutorial Close");
        // Closing also removes the popup from the popup queue.
        Assert.True(Until(() => !popup.gameObject.activeSelf, 1) && ui.ins.popup.list.Count == 0);
    }

    [Fact]
    public void Tutorial_AtRankUp()
    {
        var popup = ui.ins.popup.tutorial;
        Do("click addon_setting Set_popup 0");                     // rank popups off: the tutorial alone
        Rank(1);
        // Raising the rank from 1 to 2 shows rank 2's tutorial.
        Do("click player_character Add_Rank");
        Assert.True(Until(() => popup.gameObject.activeSelf, 2));
        Assert.Equal("text_title: Rank 2\ntext_info: A second turret joins your ship.\ntutorial is shown", Do("print tutorial"));
        Do("click tutorial Next");
        // After one Next the rank 2 tutorial offers Close, so it has two pages.
        Assert.True(popup.button_close.activeSelf);
        Do("click tutorial Close");
        Do("click player_character Add_Rank");                     // rank 3: the sonar
        Assert.True(Until(() => popup.text_title.text == "Sonar", 2));
        Do("click tutorial Close");
        Do("click player_character Add_Rank");                     // rank 4 has none: the queue goes on to the next popup
        Do("frames 2");
        Assert.True(!popup.gameObject.activeSelf && ui.ins.popup.journal.gameObject.activeSelf);   // the rank quests' journal next
    }

    [Fact]
    public void HelperHint_AfterCatchesOutOfPlace()
    {
        var helper = Scene.Get<ui_side_helper>();
        // Hints are switched off before the first cast, to show that nothing is counted while they
        // are off.
        Do("click addon_setting Set_tip 0");
        Do("tap"); Do("release");
        Assert.True(Until(() => ui.ins.popup.tutorial.gameObject.activeSelf, 10));
        Do("click tutorial Close");
        // This is a cast held for one second.
        Do("tap"); Do("seconds 1"); Do("release");
        Do("seconds 12");
        Assert.Equal(0, game.ins.helper.stat_needMove);            // hints off: nothing counted
        Do("click addon_setting Set_tip 1");
        // Once hints are on, repeated catches at a place too easy for the player raise the counter
        // to 3, which raises the side hint.
        Assert.True(Until(() => game.ins.helper.stat_needMove == 3, 40));
        Assert.True(Until(() => helper.panel.activeSelf, 2));
        Do("click ui_side_helper Click");
        Assert.True(Until(() => ui.ins.popup.tutorial.text_title.text == "Time to sail", 2));
        Assert.Equal("The fish here are easy for you now. Sail to a new place for better catches.", ui.ins.popup.tutorial.text_info.text);
        // Opening the hint resets the counter and hides the side panel.
        Assert.Equal(0, game.ins.helper.stat_needMove);
        Assert.False(helper.panel.activeSelf);
    }

    // Leaderboards and achievements
    [Fact]
    public void LeaderboardsAndAchievements()
    {
        Do("tap"); Do("release");
        // Each phase waits for its state change: sleep to idle, idle to found, then found to
        // fight.
        Assert.True(Until(() => game.ins.state_now == game.state.idle));
        Do("tap"); Do("seconds 1"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.found));
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.fight));
        // Taps continue until the fight ends.
        while (game.ins.state_now == game.state.fight) { Do("tap"); Do("release"); Do("frames 3"); }
        Assert.Contains("achievement GPGS_ACHIEVEMENT_ID progress 100", log.ToString());   // the first catch
        Assert.Contains("achievement CgkIh--s0tQMEAIQAQ progress 100", log.ToString());    // fish_nor_000's
        Do("click addon_social SignOut");
        // The leaderboard call reconnects first when signed out, then reports scores and opens the
        // board.
        Do("click addon_social Leaderboard_ui");                    // signs in again first
        Assert.True(addon.ins.social.isConnected);
        // The trailing newline pins the whole number, so "score 1" cannot match a longer score
        // such as 12.
        Assert.Contains("leaderboard CgkIh--s0tQMEAIQMA score 1\n", log.ToString());
        Assert.Contains($"leaderboard CgkIh--s0tQMEAIQOA score {(long)player.ins.time.passed}\n", log.ToString());
        Assert.Contains($"leaderboard CgkIh--s0tQMEAIQOQ score {player.ins.fish.bestRecord_base}\n", log.ToString());
        Assert.Contains("shows the leaderboards", log.ToString());
        // Clearing the log means the next checks see only what Achievement_ui reported.
        log.Clear();
        Do("click addon_social Achievement_ui");
        Assert.Contains("achievement CgkIh--s0tQMEAIQAQ progress 100", log.ToString());
        Assert.Contains("shows the achievements", log.ToString());
    }

    // Ambient and looks
    [Fact]
    public void DayCycleAndWeather()
    {
        var ambient = anim.ins.ambient;
        Do("seconds 3");
        // The animator's time is the fraction of an 1800-unit cycle. For example, 900 passed gives
        // 0.5, and 2700 passed also gives 0.5.
        Assert.Equal((float)(player.ins.time.passed % 1800 / 1800), ambient.myAnim.GetFloat("time"), 3);
        Assert.True(ambient.myAnim.GetFloat("time") > 0 && !ambient.myAnim.GetBool("foggy") && !ambient.particle_dark.isPlaying);
        // Rank 40 opens the far places, and 100 mana pays for the portal trips.
        Rank(40); player.ins.currency.mana.Add(100);
        Do("click player_ship Portal place_field_016");               // the foggy seas
        Assert.True(Until(() => ambient.myAnim.GetBool("foggy"), 2));
        Do("click player_ship Portal place_field_032");               // the dark seas
        Assert.True(Until(() => ambient.myAnim.GetBool("dark"), 2));
        Assert.True(!ambient.myAnim.GetBool("foggy") && ambient.particle_dark.isPlaying && !ambient.particle_coldfog.isPlaying);
        // The two trips used up all 100 mana.
        Assert.Equal(0, (double)player.ins.currency.mana.num);
        Do("click player_ship Portal place_field_040");               // no mana left: the weather stays
        Do("seconds 1.1");
        // The refused trip leaves the dark weather in place.
        Assert.True(Alerted("Not enough currency.") && ambient.myAnim.GetBool("dark"));
    }

    [Fact]
    public void SkinsOnScreen_AndInCutscene()
    {
        // A tester build is needed to unlock every skin through the tools.
        Start(tester: true);
        Do("click godmod Set_AllSkin");
        foreach (var skin in new[] { "skin_hat_001", "skin_body_002", "skin_ship_001", "skin_rod_001" }) Do("click player_skin Set_Skin " + skin);
        var character = anim.ins.character;
        Assert.Equal("prefab_skin_hat_001(Clone)", character.hat_parent.GetChild(0).name);
        Assert.Equal("mat_skin_rod_001", character.rod_front.material.name);
        // The front body carries three materials in this order, and the body skin takes the third
        // slot.
        Assert.Equal(new[] { "mat_skin", "mat_skin_hair_000", "mat_skin_body_002" }, character.body_front.materials.Select(m => m.name));
        // The back body uses a matching back material in the same slot.
        Assert.Equal("mat_skin_body_002_back", character.body_back.materials[2].name);
        Assert.Equal("prefab_skin_ship_001(Clone)", anim.ins.ship.myObj_prefab.name);
        Do("click player_cutscene Godmod_Show cutscene_00");
        Assert.True(Until(() => cam.ins.mode_now == cam.mode.cutscene, 6));
        Do("frames 2");
        var cut = Object.FindObjectOfType<cutscene_skin>();
        // Inactive children are included, and only layer 11 parts are kept, which are the
        // cutscene's skinned pieces.
        var parts = cut.GetComponentsInChildren<Transform>(true).Where(t => t.gameObject.layer == 11).Select(t => t.name).ToList();
        Assert.Contains("prefab_skin_ship_001(Clone)", parts);
        Assert.Contains("prefab_skin_hat_001(Clone)", parts);
        // Skins that were not chosen still appear, with their default turret model.
        Assert.Contains("prefab_skin_turret_03_000(Clone)", parts);
        Assert.Equal("mat_skin_rod_001", cut.rod_front.material.name);
        Assert.Equal("mat_skin_body_002", cut.body_front.materials[2].name);
    }

    [Fact]
    public void LanguageObjects()
    {
        var krOnly = Scene.Find("ActivateBySystemLanguage_krOnly");
        var infos = Scene.Get<ActivateBySystemLanguage>().activation_infos;
        // At start only the first activation target is active.
        Assert.Equal(new[] { true, false, false, false, false }, infos.Select(i => i.obj_to_activate.activeSelf));
        Assert.False(krOnly.activeSelf);
        Do("click addon_setting Set_language 2"); Do("click win_setting Refreshser");
        // The language index picks the logo: 0 is en, 1 kr, 2 jp, matching this array's order.
        Assert.Equal(new[] { false, false, true, false, false }, new[] { "en", "kr", "jp", "ch", "tw" }.Select(l => Scene.Find("logo_" + l).activeSelf));
        Do("click addon_setting Set_language 1"); Do("click win_setting Refreshser");
        // Korean turns on its activation target and the kr-only object.
        Assert.True(infos[1].obj_to_activate.activeSelf && krOnly.activeSelf);
        Do("click addon_setting Set_language 0"); Do("click win_setting Refreshser");
        Assert.Equal("logo_en is shown", Do("print logo_en"));
        int listeners = Refresher.UI.GetListenerCount();
        // Object.Destroy takes effect at the end of the frame, so a frame passes before the
        // listeners are counted again.
        Object.Destroy(krOnly); Do("frames 1");                   // the kr-only object goes (as at a scene change): its listener with it
        Do("click addon_setting Set_language 1"); Do("click win_setting Refreshser");
        Assert.Equal(listeners - 1, Refresher.UI.GetListenerCount());
        Assert.False(krOnly.activeSelf);                          // the refresh no longer reaches the destroyed object
    }

    [Fact]
    public void Stardust()
    {
        var spawner = Scene.Get<StardustSpawner>();
        Do("seconds 6");
        var dust = spawner.GetComponentsInChildren<Stardust_Mover>();
        Assert.NotEmpty(dust);
        var box = spawner.GetComponent<BoxCollider>().bounds;
        // Every mote stays below the spawner box's top and has a positive scale.
        Assert.All(dust, d => Assert.True(d.transform.position.y < box.max.y && d.transform.localScale.x > 0));
        Do("click StardustSpawner off");
        // This counts children after switching off, so the next 6 seconds show that no motes are
        // added.
        int made = spawner.transform.childCount;
        Do("seconds 6");
        Assert.Equal(made, spawner.transform.childCount);
        Do("click StardustSpawner on");
        // Switching back on resumes spawning within 4 seconds.
        Assert.True(Until(() => spawner.transform.childCount > made, 4));
    }

    // The fishing prototype scene
    [Fact]
    public void PlayTest_Prototype()
    {
        // The prototype rejects plain taps with this message, so it is driven through its
        // PointerDown and PointerUp handlers instead.
        Assert.Equal("nothing to touch on Play_Test", Assert.Throws<System.ArgumentException>(() => Do("tap Play_Test")).Message);
        Do("click Play_Test PointerDown"); Do("seconds 1");
        Do("click Play_Test PointerUp");                             // shot, then wait
        Do("seconds 1.5"); Do("click Play_Test PointerUp");          // lifting the finger while waiting calls it off
        // The first print line is split on spaces, and its second word is the state name.
        Assert.Equal("idle", Do("print Play_Test").Split('\n')[0].Split(' ')[1]);
        Do("click Play_Test PointerDown"); Do("click Play_Test PointerUp");
        // A fish is found 4.2 seconds after the cast.
        Do("seconds 4.2");
        Assert.StartsWith("text_state: found", Do("print Play_Test"));
        Do("click Play_Test PointerDown"); Do("seconds 1");          // initiate, then fight
        // Ten presses, each dealing 10 hits.
        for (int i = 0; i < 10; i++) Do("click Play_Test PointerDown");
        Do("frames 1");
        Assert.Contains("time_left:", Do("print Play_Test"));
        Assert.Contains("life_left:0", Do("print Play_Test"));       // ten hits of 10 end the fight
        Do("seconds 1.6");
        // After 1.6 seconds the prototype returns to the shot state.
        Assert.StartsWith("text_state: shot", Do("print Play_Test"));
    }
}
