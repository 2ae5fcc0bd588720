// Jobs 33-41: coupon, cloud save/load, server tasks, settings, tester tools, tutorials, social, looks, Play_Test.
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesSettingsTests : Play
{
    static void Rank(int rank) => typeof(player_character).GetProperty("rank").SetValue(player.ins.character, (ObscuredInt)rank);
    bool Alerted(string text) => log.ToString().Contains("[alert] " + text);
    string Server(params string[] path) => Path.Combine(new[] { folder, "server" }.Concat(path).ToArray());
    static double Gem => player.ins.currency.gem.num;

    // 33. Coupon
    [Fact]
    public void Coupon()
    {
        Do("open win_coupon");
        Do("set inputfield_coupon WELCOME");
        Do("click win_coupon Submit");
        Assert.True(Until(() => Gem == 100, 10), log.ToString());
        Assert.Contains("WELCOME", File.ReadAllText(Server("coupons_used.json")));
        Assert.Equal("", Scene.Find("inputfield_coupon").GetComponent<InputField>().text);
        Assert.True(Until(() => Alerted("Your rank is too low to save to the server."), 5));   // then it offers a cloud save
    }

    [Fact]
    public void Coupon_UsedUnknownEmpty()
    {
        Do("open win_coupon");
        foreach (var code in new[] { "goldrush", "GOLDRUSH", "NOSUCH" }) { Do("set inputfield_coupon " + code); Do("click win_coupon Submit"); Assert.True(Until(() => ui.ins.loading.num_loadRequest == 0, 10)); }
        Assert.Equal(50000, (double)player.ins.currency.gold.num);
        Assert.True(Alerted("This coupon was already used.") && Alerted("This coupon does not exist."), log.ToString());
        int posted = log.ToString().Split("Posting").Length;
        Do("set inputfield_coupon \"\""); Do("click win_coupon Submit"); Do("seconds 1");
        Assert.Equal(posted, log.ToString().Split("Posting").Length);
    }

    // 34. Cloud save and load on the game's server
    [Fact]
    public void CloudSave_Load()
    {
        Rank(5);
        Do("click ui_button_savedata OnClick");
        Assert.True(Scene.Find("win_ralvarenSave").activeSelf);
        Do("click win_ralvarenSave cloud_save_clicked");
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => Alerted("Saved to the server."), 10), log.ToString());
        Assert.Contains("\"rank\":5", File.ReadAllText(Server("backup", "local_player.json")));
        Rank(9);
        Do("click win_ralvarenSave cloud_load_clicked");
        Assert.True(Until(() => ui.ins.warning.isOpened, 10), log.ToString());
        Do("click ui_warning Click_Yes");
        Assert.Equal(5, (int)player.ins.character.base_rank);
        Assert.Contains("\"rank\":5", PlayerPrefs.GetString("player_data"));
    }

    [Fact]
    public void CloudSave_RankNoBackupNewerVersion()
    {
        Rank(4);
        Do("click win_ralvarenSave cloud_save_clicked");
        Assert.True(Alerted("Your rank is too low to save to the server.") && !ui.ins.warning.isOpened);
        Do("click win_ralvarenSave cloud_load_clicked");
        Assert.True(Until(() => Alerted("Loading the save failed."), 10), log.ToString());
        File.WriteAllText(Server("backup", "local_player.json"), "{\"version\":99,\"savetime\":\"x\"}");
        Do("click win_ralvarenSave cloud_load_clicked");
        Assert.True(Until(() => Alerted("The save is from a newer version (99). This version is 1.31. Please update."), 10), log.ToString());
        Assert.False(ui.ins.warning.isOpened);
    }

    [Fact]
    public void GooglePlaySavedGames()
    {
        Rank(6);
        Do("click addon_social Savedgames_ui"); Do("click ui_warning Click_Yes");
        Assert.True(Alerted("Saved to the cloud."), log.ToString());
        Rank(1);
        Do("click addon_social Savedgames_ui"); Do("click ui_warning Click_Yes");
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
        File.Move(Server("backup", "local_player.json"), Server("backup", "player_42.json"));
        Start(tester: true);
        Do("click ui_button_savedata OnClick");
        Assert.True(Scene.Find("win_ralvarenSave_testerLoad").activeSelf);
        Assert.Equal("local_player", Scene.Find("inputfield_userid").GetComponent<InputField>().text);
        Do("set inputfield_userid player_42");
        Do("click win_ralvarenSave_testerLoad Submit");
        Assert.True(Until(() => ui.ins.warning.isOpened, 10), log.ToString());
        Do("click ui_warning Click_Yes");
        Assert.Equal(5, (int)player.ins.character.base_rank);
        Assert.Contains("\"rank\":5", PlayerPrefs.GetString("player_data_tester"));
    }

    // 33, 34, 39 in a tester build: the server services and the social reports stay shut
    [Fact]
    public void TesterBuild_NoCouponCloudSaveOrReports()
    {
        Start(tester: true);
        Rank(9);
        Do("set inputfield_coupon WELCOME"); Do("click win_coupon Submit");
        Do("click win_ralvarenSave cloud_save_clicked");
        Do("click addon_social Leaderboard_ui");
        Do("seconds 1");
        Assert.True(Alerted("Not available in tester mode.") && !ui.ins.warning.isOpened);
        Assert.Equal(0, Gem);
        Assert.False(File.Exists(Server("coupons_used.json")));
        Assert.DoesNotContain("leaderboard Cg", log.ToString());
    }

    // 35. Server tasks: mail, notice gifts, ban check
    [Fact]
    public void ServerTasks()
    {
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"Sorry for the downtime\"}]");
        Rank(5);
        Assert.True(Until(() => player.ins.mail.list.Count == 2, 10), log.ToString());
        Assert.Equal(new[] { "Welcome aboard! A gift from the crew.", "Sorry for the downtime" }, player.ins.mail.list.Select(m => m.text).OrderBy(t => t[0]).Reverse());
        Assert.Equal("[]", File.ReadAllText(Server("mail", "local_player.json")).Trim());
        Assert.Equal(1, (int)player.ins.www.last_gift_received);
        Assert.Contains("Ban_Request", log.ToString());
        Assert.True(ui.ins.warning.isOpened);                     // the mail's reward offers a cloud save
        Do("click ui_warning Click_No");
        Do("seconds 5");
        Assert.False(ui.ins.warning.isOpened);                    // nobody is banned
        Assert.Equal(2, player.ins.mail.list.Count);
    }

    [Fact]
    public void ServerTasks_WaitForRankAndCooltime()
    {
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"m\"}]");
        Rank(2);
        Do("seconds 3");
        Assert.Empty(player.ins.mail.list);
        Rank(3);
        Assert.True(Until(() => player.ins.mail.list.Count == 2, 10));
        File.WriteAllText(Server("mail", "local_player.json"), "[{\"item\":{\"cur_gem\":40},\"message\":\"m2\"}]");
        Do("seconds 10");
        Assert.Equal(2, player.ins.mail.list.Count);            // asked again only after the cool time; the gift is never given twice
    }

    // 36. Settings window, credits, back key, screensaver
    [Fact]
    public void Settings()
    {
        Do("open win_setting");
        Assert.Contains("text_gpgs_id_now: Signed-in ID : local_player", Do("print win_setting"));
        Do("set toggle_mute true"); Do("click win_setting toggle_changed_mute");
        Do("set toggle_autosave false"); Do("click win_setting toggle_changed_autosave");
        Do("set volume_bgm 0.25"); Do("click volume_bgm Change_volume");
        Do("set volume_sfx 0.5"); Do("click volume_sfx Change_volume");
        Do("click addon_setting Set_language 1"); Do("click win_setting Refreshser");
        var win = Scene.Get<ui_win_setting>();
        Assert.True(addon.ins.setting.mute && AudioListener.volume == 0 && !addon.ins.setting.autosave);
        Assert.Equal(0.25f, win.slider_volume_bgm.value);
        Assert.Equal(0.5f, addon.ins.setting.Get_volume(sound.group_type.sfx));
        Assert.Equal(1f, addon.ins.setting.Get_volume(sound.group_type.ambient));
        Assert.False(win.button_lang_kr.interactable);
        Assert.True(win.button_lang_en.interactable);
        Start();                                                   // the next start keeps them
        Assert.True(addon.ins.setting.mute && addon_setting.language == stringFormat.lang_type.kr);
        Assert.Equal(0.25f, addon.ins.setting.Get_volume(sound.group_type.bgm));
    }

    [Fact]
    public void Credits_RewardOnce()
    {
        Do("open win_credit");
        Do("click win_credit OnClick_Twitter"); Do("click win_credit OnClick_Twitter");
        Assert.Equal(20, (double)player.ins.currency.diamond.num);
        Assert.True(player.ins.setting.reward_twitter && Scene.Get<ui_win_credit>().button_twitter.selected);
        Assert.False(Scene.Get<ui_win_credit>().button_facebook.selected);
        Do("click win_credit OnClick_Facebook");
        Assert.Equal(40, (double)player.ins.currency.diamond.num);
        Assert.Equal(2, log.ToString().Split("OpenURL https://twitter.com/ExampleStudio").Length - 1);
        Do("quit");
        Assert.Contains("\"reward_facebook\":true", PlayerPrefs.GetString("player_data"));
    }

    [Fact]
    public void BackKey_ClosesInOrder()
    {
        Do("tap"); Do("release");
        Assert.True(Until(() => ui.ins.popup.list.Count > 0, 10));   // the first tutorial
        Do("open win_setting");
        Do("click ui_top_screensaver OnClick");
        Do("click tab_bottom Open 0");
        Rank(5); Do("click win_ralvarenSave cloud_save_clicked");
        Do("key Escape"); Assert.False(ui.ins.warning.isOpened);
        Do("key Escape"); Assert.Empty(ui.ins.popup.list);
        Assert.True(Scene.Find("win_setting").activeSelf);
        Do("key Escape"); Assert.False(ui.ins.window.isOpening);
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Do("key Escape"); Assert.Equal(cam.mode.main, cam.ins.mode_now);
        Assert.Equal(0, ui.ins.tab_bottom.page_opened);
        Do("key Escape"); Assert.Equal(-1, ui.ins.tab_bottom.page_opened);
        Assert.False(ui.ins.warning.isOpened);
        Do("key Escape"); Assert.True(ui.ins.warning.isOpened);
        Do("click ui_warning Click_Yes");
        Assert.True(Application.quitRequested && Loop.quitting);
    }

    [Fact]
    public void Screensaver()
    {
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Assert.True(cam.ins.obj_screensaver.activeSelf && cam.ins.canvas_ui.alpha == 1);
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_hideAll, cam.ins.mode_now);
        Assert.True(cam.ins.canvas_ui.alpha == 0 && !cam.ins.game.myCam.enabled);
        Do("click ui_top_screensaver OnClick");
        Assert.Equal(cam.mode.screensaver_uiOnly, cam.ins.mode_now);
        Do("key Escape");
        Assert.Equal(cam.mode.main, cam.ins.mode_now);
        Assert.True(!cam.ins.obj_screensaver.activeSelf && cam.ins.game.myCam.enabled);
    }
}
