// Mastery, enhance, relics, skills, the time buff and the inventory, driven through the
// bottom tab's pages (ui.tab_bottom: 1 mastery, 2 skill, 3 inven, 4 gem, 5 dimension) and their windows.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Host;
using SimpleJSON_Ex;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test rewrites the save with Saved and then drives the game through host command lines with
/// Do. It checks three things: page text, the "[warning]"/"[alert]" lines in the log, and live
/// player state. Play's constructor has already built and started a fresh game for each test.
/// </summary>
public class ProgressTests : Play
{
    /// <summary>A player who has come this far: the save changed, then loaded as the game loads a save.</summary>
    void Saved(Action<JSONNode> change)
    {
        // Saving first makes player.ins.json match the live state. The change then edits a whole
        // current save rather than a partial one, so earlier Saved calls in the same test carry
        // over.
        player.ins.Save();
        var json = player.ins.json;
        change(json);
        // The key follows the tester flag, so Load reads back this save in either build.
        // Relics_MaxOnlyInTesterBuild depends on this after Start(tester: true).
        ObscuredPrefs.SetString(Main.ins.BuildOptions.TesterMod ? "player_data_tester" : "player_data", json.ToString());
        ObscuredPrefs.Save();
        // The changed save is loaded the way the game loads one. Two frames then run before the
        // test goes on.
        player.ins.Load();
        Loop.Frames(2);
    }

    /// <summary>
    /// Rank is the gate for most content here. For example, rank 10 opens the first enhance levels
    /// and rank 4 opens relic_002.
    /// </summary>
    static void Rank(JSONNode json, int rank) => json["character"]["base"]["rank"].AsInt = rank;
    static void Currency(JSONNode json, string name, double num) => json["currency"][name].AsDouble = num;
    /// <summary>
    /// Reads the live currency, not the save, so it shows what clicks have spent or earned.
    /// </summary>
    static double Num(string currency) => player.ins.currency.Get_dic(currency).num;
    /// <summary>
    /// The log is never cleared during a test. A Contains check only proves the message appeared at
    /// some point since the test started.
    /// </summary>
    string Log => log.ToString();

    // ---- Mastery ----

    [Fact]
    public void Mastery_BuyALevel()
    {
        // At rank 3 with 10 points, the first mastery cell is auto fishing. Per the warning text,
        // its first level costs 1 point.
        Saved(j => { Rank(j, 3); Currency(j, "cur_mastery", 10); });
        Do("click ui_global_tab Open 1");
        Assert.Contains("text_title: Auto fishing", Do("print ui_bottom_page_mastery"));
        // The cell's click opens win_mastery on that mastery.
        Do("click ui_bottom_page_mastery_cell OnClick");
        Assert.True(ui.ins.window.mastery.gameObject.activeSelf);
        Assert.Contains("text_info: Boss fish are caught automatically.", Do("print win_mastery"));
        // Upgrading only raises a warning. Nothing is spent until Click_Yes answers it.
        Do("click win_mastery OnClick_upgrade");
        Assert.Contains("[warning] Learn this for 1 mastery points?", Log);
        Do("click ui_warning Click_Yes");
        Assert.Equal(1, (int)player.ins.mastery.dic["mastery_auto"]);
        // 10 points minus the 1-point cost leaves 9.
        Assert.Equal(9, Num("cur_mastery"));
        Assert.Contains("text_lv: <green>LV</green> <size=20>1</size>", Do("print win_mastery"));
        Assert.Contains("text_lv: Lv.1", Do("print ui_bottom_page_mastery"));
        // After quit, the stored non-tester save is read directly, which checks that the level
        // reached storage.
        Do("quit");
        Assert.Equal(1, JSON.Parse(ObscuredPrefs.GetString("player_data"))["mastery"]["mastery_auto"].AsInt);
    }

    [Fact]
    public void Mastery_RankPointsAndMax()
    {
        // rank 0: nothing to learn; "show all" lists every mastery with the rank it needs
        Do("click ui_global_tab Open 1");
        // A fresh save is at rank 0, so the page lists no mastery at all.
        Assert.DoesNotContain("text_title", Do("print ui_bottom_page_mastery"));
        // The toggle's value and its handler are separate commands. The test does both so the page
        // rebuilds with "show all" on.
        Do("set toggle_showAll true"); Do("click ui_bottom_page_mastery OnClick_Toggle");
        Assert.Contains("text_needRank: <size=11><green>Rank</green></size> 10", Do("print ui_bottom_page_mastery"));
        Do("set toggle_showAll false"); Do("click ui_bottom_page_mastery OnClick_Toggle");

        // rank 4, 10 points: the one-level auto skills mastery costs 5; two upgrades queued: the second finds it at max
        Saved(j => { Rank(j, 4); Currency(j, "cur_mastery", 10); j["mastery"]["mastery_auto"].AsInt = 5; });
        // mastery_auto is set to 5 in the save, which hides its cell.
        Assert.DoesNotContain("Auto fishing", Do("print ui_bottom_page_mastery"));   // maxed ones are hidden
        Do("open win_mastery"); Do("click win_mastery Open mastery_skill_auto");   // what its cell's click does
        // Both upgrade clicks queue their warnings before either is answered. The second Yes runs
        // after the first has taken the one-level mastery to max, so it only alerts: 10 - 5 leaves
        // 5 points.
        Do("click win_mastery OnClick_upgrade"); Do("click win_mastery OnClick_upgrade");
        Do("click ui_warning Click_Yes"); Do("click ui_warning Click_Yes");
        Assert.Equal(1, (int)player.ins.mastery.dic["mastery_skill_auto"]);
        Assert.Equal(5, Num("cur_mastery"));
        Assert.Contains("[alert] This mastery is at its maximum level.", Log);
        // At max the upgrade button is hidden.
        Assert.False(ui.ins.window.mastery.button_upgrade.gameObject.activeSelf);

        // not enough points; cancel leaves everything
        Do("click win_mastery Open mastery_skill_boost");
        Do("click win_mastery OnClick_upgrade"); Do("click ui_warning Click_No");
        Assert.Equal(0, (int)player.ins.mastery.dic["mastery_skill_boost"]);
        // The window stays on mastery_skill_boost across this reload. A second try is then made
        // with only 1 point, which is too few.
        Saved(j => Currency(j, "cur_mastery", 1));
        Do("click win_mastery OnClick_upgrade"); Do("click ui_warning Click_Yes");
        Assert.Contains("[alert] Not enough mastery points.", Log);
        Assert.Equal(0, (int)player.ins.mastery.dic["mastery_skill_boost"]);
        Assert.Equal(1, Num("cur_mastery"));
    }

    // ---- Enhance (dimension page) ----

    [Fact]
    public void Enhance_Upgrade()
    {
        // Rank 10 opens the first enhance levels. 5 dimension currency is enough for one.
        Saved(j => { Rank(j, 10); Currency(j, "cur_dimension", 5); });
        // The rod multiplier is taken before the upgrade, so the check is relative: one level
        // multiplies it by 1.1, to 4 digits.
        float rod_before = player.ins.character.dps_rod_mult(1);
        Do("click ui_global_tab Open 5");
        Do("click ui_bottom_page_dimension_cell OnClick_Upgrade");
        Assert.Equal(1, (int)player.ins.enhance.Get_element("enhance_rod").lv);
        // One level costs 1: 5 becomes 4.
        Assert.Equal(4, Num("cur_dimension"));
        Assert.Equal(rod_before * 1.1f, player.ins.character.dps_rod_mult(1), 4);
        var page = Do("print ui_bottom_page_dimension");
        Assert.Contains("text_lv: <quad class=\"lv\"> 1", page);
        Assert.Contains("text_info: Rod damage +10% a level", page);
    }

    [Fact]
    public void Enhance_RankCurrencyAndMax()
    {
        // Only currency is set, so rank stays at the fresh save's 0.
        Saved(j => Currency(j, "cur_dimension", 100));
        Do("click ui_global_tab Open 5");
        Assert.Contains("Rank 10 required", Do("print ui_bottom_page_dimension"));
        Do("click ui_bottom_page_dimension_cell OnClick_Upgrade");
        Assert.Equal(0, (int)player.ins.enhance.Get_element("enhance_rod").lv);   // rank 0: no level open

        // Rank 10 now, but with zero currency the click alerts and the level stays 0.
        Saved(j => { Rank(j, 10); Currency(j, "cur_dimension", 0); });
        Do("click ui_bottom_page_dimension_cell OnClick_Upgrade");
        Assert.Contains("[alert] Not enough currency.", Log);
        Assert.Equal(0, (int)player.ins.enhance.Get_element("enhance_rod").lv);

        // Saved keeps rank 10 from the previous call. Level 10 is the last that rank opens, and
        // the next needs rank 20, so 100 currency buys nothing.
        Saved(j => { Currency(j, "cur_dimension", 100); j["enhance"]["rod"]["lv"].AsInt = 10; });
        Assert.Contains("Rank 20 required", Do("print ui_bottom_page_dimension"));
        Do("click ui_bottom_page_dimension_cell OnClick_Upgrade");
        Assert.Equal(10, (int)player.ins.enhance.Get_element("enhance_rod").lv);
        Assert.Equal(100, Num("cur_dimension"));
    }

    // ---- Relics (gem page) ----

    [Fact]
    public void Relics_GemPageLevels()
    {
        // relic_000 gets level 2 and 1 item toward the next level.
        Saved(j => { Rank(j, 3); j["relic"]["000"]["lv"].AsInt = 2; j["relic"]["000"]["num"].AsInt = 1; });
        Do("click ui_global_tab Open 4");
        var page = Do("print ui_bottom_page_gem");
        Assert.Contains("text_title: Relic of wisdom", page);
        Assert.Contains("text_lv: <quad class=\"lv\"> 2", page);
        Assert.Contains("text_num: 1/5", page);           // 2 * 1.5^2 items for the next level
        // Per level the relic gives Exp +5%. At level 2 that is 1 + 2 × 0.05 = 1.1, the multiplier
        // checked at the end.
        Assert.Contains("text_info: Exp +5%", page);
        Assert.Contains("Rank 4 required", page);          // relic_002 still locked
        Assert.Equal(1.1f, player.ins.status.exp_mult_relic, 4);
    }

    [Fact]
    public void Relics_MaxOnlyInTesterBuild()
    {
        // In the normal build Relic_Max changes nothing.
        Do("click godmod Relic_Max");
        Assert.Equal(0, (int)player.ins.relic.Get_element("relic_000").lv);
        // Restarting as tester means Saved now writes the tester key.
        Start(tester: true);
        Saved(j => Rank(j, 3));
        Do("click ui_global_tab Open 4");
        Do("click godmod Relic_Max");
        // The first call maxes every relic. The page then shows "Max" instead of a count.
        Assert.All(player.ins.relic.list, r => Assert.True(r.isLvMax));
        Assert.Contains("text_num: Max", Do("print ui_bottom_page_gem"));
        Do("click godmod Relic_Max");                        // all at max: back to zero
        Assert.All(player.ins.relic.list, r => Assert.Equal(0, (int)r.lv));
    }

    // ---- Skills ----

    static player_skill_element Lure => player.ins.skill.dic[data.ins.skill.fish];

    [Fact]
    public void Skills_ChargeAndPotion()
    {
        Do("click ui_global_tab Open 2");
        // Starting mana is 0, so a potion is spent: 30 - 20 leaves 10 mana and 4 potions.
        Do("click player_skill Charge_skill skill_fish");      // no mana: a potion's 30 mana pays the 20 needed
        // After a charge, the lure's time equals the full amount one charge adds.
        Assert.Equal(player.ins.skill.Get_time_add(data.ins.skill.fish), (double)Lure.time_now, 0);   // 300 s and the skill skins
        Assert.Equal(10, Num("cur_mana"), 1);
        Assert.Equal(4, Num("cur_potion"));
        Assert.Equal(1.5f, player.ins.skill.Get_mult_now(data.ins.skill.fish));
        Do("click ui_bottom_page_skill Click_PotionUse");
        Assert.Contains("[warning] Use a potion to get 30 mana?", Log);
        Do("click ui_warning Click_Yes");
        // The earlier 10 plus the potion's 30 gives 40.
        Assert.Equal(40, Num("cur_mana"), 1);
        var page = Do("print ui_bottom_page_skill");
        Assert.Contains("text_mana: 40 / 100", page);
        Assert.Contains("text_potion: 3", page);
    }

    [Fact]
    public void Skills_ManaPotionLimitsAndRunOut()
    {
        // mastery lowers the mana a charge needs; mana is used before potions
        Saved(j => { Rank(j, 3); Currency(j, "cur_mana", 100); Currency(j, "cur_potion", 0); j["mastery"]["mastery_skill_fish"].AsInt = 5; });
        Do("click ui_global_tab Open 2");
        Do("click player_skill Charge_skill skill_fish");
        Assert.Equal(85, Num("cur_mana"));
        // Potions were set to 0, so using one alerts.
        Do("click ui_bottom_page_skill Click_PotionUse");
        Assert.Contains("[alert] Not enough potions.", Log);

        // no mana, no potion: no charge; a skill over a day long takes no more
        Saved(j => { Currency(j, "cur_mana", 0); j["skill"]["speed"]["time"].AsDouble = 86401; j["skill"]["haste"]["time"].AsDouble = 0.5; });
        double lure = Lure.time_now;
        Do("click player_skill Charge_skill skill_fish");
        // With no mana and no potion nothing is added. The lure's time has only run down since it
        // was read.
        Assert.True(Lure.time_now < lure);
        Do("click player_skill Charge_skill skill_speed");
        Assert.Contains("[alert] The skill is already fully charged.", Log);

        // full mana: a potion is kept
        Saved(j => { Currency(j, "cur_mana", 100); Currency(j, "cur_potion", 2); });
        // 100 is the mana cap shown on the page ("40 / 100"), so the potion is kept.
        Do("click player_skill Use_Potion");
        Assert.Contains("[alert] You cannot hold any more mana.", Log);
        Assert.Equal(2, Num("cur_potion"));

        // time runs out
        var haste = player.ins.skill.dic[data.ins.skill.haste];
        Assert.True(haste.isOn);
        // One second outlasts haste's 0.5 s, so it turns off and its multiplier returns to 1.
        Do("seconds 1");
        Assert.False(haste.isOn);
        Assert.Equal(1f, player.ins.skill.Get_mult_now(data.ins.skill.haste));
    }

    [Fact]
    public void Skills_Boost()
    {
        // With 100 s the lure is on, but the boost mastery is at 0, so the boost is refused.
        Saved(j => j["skill"]["fish"]["time"].AsDouble = 100);
        Do("click player_skill Use_Boost skill_fish");          // no boost mastery yet
        Assert.False((bool)Lure.boost_enabled);

        Saved(j => { j["skill"]["fish"]["time"].AsDouble = 100; j["mastery"]["mastery_skill_boost"].AsInt = 2; });
        Do("click player_skill Use_Boost skill_fish");
        Assert.True((bool)Lure.boost_enabled);
        // With boost mastery 2 the expected multiplier is 1.5 × (1 + 0.5 + 0.25) = 2.625.
        Assert.Equal(1.5f * (1 + 0.5f + 0.25f), player.ins.skill.Get_mult_now(data.ins.skill.fish), 4);
        double before = Lure.time_now;
        Do("seconds 2");
        // Two seconds of play drain about 4 s of skill time.
        Assert.InRange(before - Lure.time_now, 3.9, 4.1);          // twice as fast
        Do("click player_skill Use_Boost skill_fish");
        // A second boost while one is running is refused, and the running boost stays on.
        Assert.Contains("[alert] Skill boost is not available yet.", Log);
        Assert.True((bool)Lure.boost_enabled);
    }

    // ---- Time buff ----

    static double BuffHours => (player.ins.www.time_buff - addon.ins.www.time).TotalHours;

    [Fact]
    public void TimeBuff_MasteryDiamondsAndShop()
    {
        Saved(j => { Rank(j, 2); Currency(j, "cur_mastery", 300); Currency(j, "cur_diamond", 1000); });
        Assert.Equal(1f, player.ins.status.buff_mult_now);
        Do("click ui_global_tab Open 2");
        // Buying with mastery costs 200 (300 becomes 100) for one buff hour.
        Do("click ui_bottom_page_skill_buff Click_mastery"); Do("click ui_warning Click_Yes");
        Assert.Equal(100, Num("cur_mastery"));
        Assert.Equal(1, BuffHours, 3);
        // Diamonds cost 200 (1000 becomes 800) for 8 more hours: 1 + 8 = 9.
        Do("click ui_bottom_page_skill_buff Click_diamond"); Do("click ui_warning Click_Yes");
        Assert.Equal(800, Num("cur_diamond"));
        Assert.Equal(9, BuffHours, 3);
        // The shop buff adds 24 h for 300 diamonds: 9 + 24 = 33 h, shown as "1d 9h", and the
        // multiplier is 1.5 while it runs.
        Do("click ui_win_shop_special_buff Click");
        Assert.Contains("[warning] Buy a 24:00:00 buff for <quad class=\"diamond\"> 300?", Log);
        Do("click ui_warning Click_Yes");
        Assert.Equal(500, Num("cur_diamond"));
        Assert.Equal(33, BuffHours, 3);
        Assert.Contains("text_time_left: 1d 9h", Do("print ui_bottom_page_skill_buff"));
        Assert.Equal(1.5f, player.ins.status.buff_mult_now);
    }

    [Fact]
    public void TimeBuff_NoCurrencyCancelOffline()
    {
        // 100 mastery is below the 200 the mastery buff costs.
        Saved(j => { Rank(j, 2); Currency(j, "cur_mastery", 100); Currency(j, "cur_diamond", 1000); });
        Do("click ui_bottom_page_skill_buff Click_mastery"); Do("click ui_warning Click_Yes");
        Assert.Contains("[alert] Not enough currency.", Log);
        Do("click ui_bottom_page_skill_buff Click_diamond"); Do("click ui_warning Click_No");
        Assert.Equal(100, Num("cur_mastery"));
        Assert.Equal(1000, Num("cur_diamond"));
        // Both attempts failed or were cancelled, so no buff time exists.
        Assert.False(player.ins.www.Check_Buff());

        // With the servers stopped the restarted game cannot connect. The buff panel is covered
        // and the shop buy alerts.
        GameServers.Stop(); Start();                           // no time server: no buff to buy
        Assert.False(addon.ins.www.isConnected);
        Do("click ui_global_tab Open 2");
        Assert.True(Scene.Get<ui_bottom_page_skill_buff>().panel_disabled.activeSelf);
        Do("click ui_win_shop_special_buff Click"); Do("click ui_warning Click_Yes");
        Assert.Contains("[alert] Not connected to the server.", Log);
        Assert.False(player.ins.www.Check_Buff());
    }

    // ---- Inventory ----

    static void Items(JSONNode j, params (string e, bool locked, int stack)[] items)
    {
        // Replaces the whole inventory with exactly the given items. "e", "l" and "s" are the id,
        // lock and stack fields.
        j["inven"]["item"] = new JSONArray();
        foreach (var (e, locked, stack) in items)
        {
            var item = new JSONClass();
            item["e"] = e; item["l"].AsBool = locked; item["s"].AsInt = stack;
            // Index -1 appends in SimpleJSON.
            j["inven"]["item"][-1] = item;
        }
    }

    static void At(JSONNode j, string place)
    {
        // Both the ship's position and its place name are written, taken from the place's data.
        Vector2 position = data.ins.place.dic[place].position;
        j["ship"]["base"]["position"]["x"].AsFloat = position.x;
        j["ship"]["base"]["position"]["y"].AsFloat = position.y;
        j["ship"]["base"]["place"] = place;
    }

    static int Count => player.ins.inven.item_list.Count;
    /// <summary>
    /// A tap is a press and an immediate release. Holding a second between the two, as at 374,
    /// locks the item instead of selling it.
    /// </summary>
    void Tap(string target = "ui_bottom_page_inven_cell") { Do("tap " + target); Do("release " + target); }

    [Fact]
    public void Inventory_SellLockSellAllAtHarbour()
    {
        // A stack counts items beyond the first, so ("000", false, 1) is two item_000. item_001
        // starts locked.
        Saved(j => { At(j, "place_harbor_000"); Items(j, ("000", false, 1), ("002", false, 0), ("001", true, 0)); });
        Do("click ui_global_tab Open 3");
        Assert.Contains("text_num: 2", Do("print ui_bottom_page_inven"));
        Tap();                                                  // one of the two item_000: 20 gold
        Assert.Equal(20, Num("cur_gold"));
        // Selling one item_000 drops its stack from 1 to 0 and keeps the cell.
        Assert.Equal(0, (int)player.ins.inven.item_list[0].stack);
        Do("tap ui_bottom_page_inven_cell"); Do("seconds 1"); Do("release ui_bottom_page_inven_cell");
        Assert.True(player.ins.inven.item_list[0].locked);
        Assert.Contains("[alert] Item locked.", Log);
        Tap();
        Assert.Contains("[alert] This item is locked.", Log);
        // item_000 was just locked by the hold.
        Do("click ui_bottom_page_inven button_SellAll");        // only item_002 is unlocked
        // Gold is 20 + 200 = 220. item_000 and item_001 remain, and the sold record counts the
        // tap's item plus this one.
        Assert.Equal(220, Num("cur_gold"));
        Assert.Equal(2, Count);
        Assert.Equal(2, (double)player.ins.record.Get_Dic("record_item_sold").num);
        // Only locked items are left, so there is nothing to sell.
        Do("click ui_bottom_page_inven button_SellAll");
        Assert.Contains("[alert] No items to sell.", Log);
    }

    [Fact]
    public void Inventory_TapTheThirdCell()
    {
        Saved(j => { At(j, "place_harbor_000"); Items(j, ("000", false, 0), ("001", false, 0), ("002", false, 0)); });
        Do("click ui_global_tab Open 3");
        // "#3" picks the third cell, item_002.
        Tap("ui_bottom_page_inven_cell#3");                     // item_002: 200 gold
        Assert.Equal(200, Num("cur_gold"));
        // The cells before it keep their order.
        Assert.Equal(new[] { "item_000", "item_001" }, System.Linq.Enumerable.Select(player.ins.inven.item_list, i => i.element.name));
    }

    [Fact]
    public void Inventory_AwayFromHarbourAndAutolock()
    {
        // Without At the ship is not at a harbour. Stack 1 is two item_004, so selling all quotes
        // twice one item's price: 120 gold and 2 potions.
        Saved(j => Items(j, ("004", false, 1)));
        Do("click ui_global_tab Open 3");
        Tap();
        Assert.Contains("[alert] Sell at a harbour for <quad class=\"gold\"> 60  <quad class=\"potion\"> 1", Log);
        Do("click ui_bottom_page_inven button_SellAll");
        Assert.Contains("[alert] Sell everything at a harbour for <quad class=\"gold\"> 120  <quad class=\"potion\"> 2", Log);
        // Away from a harbour only the quote is shown; nothing is sold.
        Assert.Equal(1, (int)player.ins.inven.item_list[0].stack);
        // A fresh save has autolock on.
        Assert.True(player.ins.inven.autolock);
        Do("set toggle_autolock false"); Do("click ui_bottom_page_inven On_Toogle_autolock");
        Assert.False(player.ins.inven.autolock);
        // Save alone refreshes player.ins.json, enough to check that the toggle is written.
        player.ins.Save();
        Assert.False(player.ins.json["inven"]["autolock"].AsBool);
    }

    [Fact]
    public void Inventory_ExchangeAtPlaceSpecial002()
    {
        Saved(j => { Rank(j, 2); At(j, "place_special_002"); Items(j, ("004", true, 0), ("000", false, 0)); });
        // The expected amount follows the setting's rate rather than a fixed number.
        double mastery = Math.Round(61 * data.ins.setting.place_special_002_rate);
        Do("click ui_global_tab Open 3");
        // The first cell is the locked item_004; the exchange is offered in spite of the lock.
        Tap();
        Assert.Contains($"[warning] Exchange this item for {mastery} mastery?", Log);
        Do("click ui_warning Click_Yes");
        Assert.Equal(mastery, Num("cur_mastery"));
        Assert.Equal(1, Count);
        // The exchange uses up the place's charge, so the next tap is refused and the item stays.
        Assert.False(player.ins.place.special_002.charge_isReady);
        Tap();
        Assert.Contains("[alert] Not charged yet.", Log);
        Assert.Equal(1, Count);
    }

    [Fact]
    public void Inventory_DonateToCraft()
    {
        Saved(j => { Rank(j, 3); At(j, "place_special_000"); Items(j, ("000", false, 2), ("001", false, 0)); });
        var craft = player.ins.craft.Get_element("craft_special_000");
        Do("click ui_global_tab Open 3");
        // The arrow marks an item the craft at this place takes.
        Assert.True(Scene.Find("ui_bottom_page_inven_cell").GetComponent<ui_bottom_page_inven_cell>().img_arrow.gameObject.activeSelf);
        Tap();
        // One tap donates one item_000 rather than selling it.
        Assert.Equal(1, craft.items.Get_num(data.ins.item.Get_element("000", false)));
        Assert.True(Scene.Get<ui_side_farm>().button.interactable);
        Do("click ui_side_farm Click");                        // level 1 needs 3 item_000
        Assert.Contains("[alert] The craft still needs items.", Log);
        // Stack 2 is three item_000. Two more taps finish the three level 1 needs, which leaves
        // item_001 first.
        Tap(); Tap();
        Tap();                                                  // item_001 is not needed for level 1
        Assert.Contains("[alert] This item is not needed here.", Log);
        Do("click ui_side_farm Click");
        // With the items in, the farm click raises the craft to level 1.
        Assert.Equal(1, (int)craft.lv);
        Tap();                                                  // level 2 needs it
        // Level 2 takes item_001, so the inventory is empty.
        Assert.Equal(0, Count);
        Do("click prefab_place_special_000 Run");
        // Runs frames until mastery arrives, giving up after 30 s of game time.
        Assert.True(Until(() => Num("cur_mastery") > 0, 30));
        Assert.Equal(100 * 1.1, Num("cur_mastery"), 4);         // scores[0], +10% a craft level
    }
}
