// Quests, the fish collection, skins, the in-app shop, ads, daily rewards and events.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Host;
using Xunit;

public class ShopQuestTests : Play
{
    static data_quest_element Quest(string name) => data.ins.quest.Get_Quest_Element(name, true);
    static data_skin_element Skin(string name) => data.ins.skin.Get_item(name);
    /// <summary>
    /// The whole log of the test is searched, so a message written by an earlier step also matches.
    /// Put a check for a repeated message only where it cannot have appeared before.
    /// </summary>
    bool Logged(string text) => log.ToString().Contains(text);

    /// <summary>The player's hand on the water: wakes, casts, hooks and fights until the condition holds.</summary>
    void Fish(Func<bool> until)
    {
        // At most 5000 rounds, so a condition that never holds fails at the assert below instead
        // of hanging. The condition is checked before each round, so no tap is made once it
        // already holds.
        for (int i = 0; i < 5000 && !until(); i++)
        {
            var s = game.ins.state_now;
            // Taps only in these states, and every round releases and runs 3 frames, so a tap is
            // never held across rounds.
            if (s == game.state.sleep || s == game.state.idle || s == game.state.found || s == game.state.fight) Do("tap");
            Do("release"); Do("frames 3");
        }
        Assert.True(until(), "fishing did not get there: " + game.ins.state_now);
    }

    /// <summary>The timer server's clock at that moment (UTC), and the game reconnecting to it.</summary>
    void Clock(int month, int day, int hour)
    {
        GameServers.Clock = () => new DateTimeOffset(2100, month, day, hour, 0, 0, TimeSpan.Zero); // later than Play's Moment
        addon.ins.www.Connect(false, true);
        // Only month and day are compared, so this waits for the server's day, not its hour.
        Assert.True(Until(() => addon.ins.www.time.Month == month && addon.ins.www.time.Day == day, 5));
    }

    // A quest from the first catch, its cell and popup, its task by fishing, finish and reward, the next quest's shortcut
    [Fact]
    public void Quest_FromCatchToReward()
    {
        var main0 = Quest("quest_main_000");
        Fish(() => player.ins.quest.doing.ContainsKey(main0));
        Assert.Single(Scene.Find("ui_quest").GetComponentsInChildren<ui_quest_cell>());
        Do("click ui_quest_cell OnClick");
        Assert.True(Until(() => ui.ins.popup.quest.gameObject.activeSelf, 1));
        Assert.Contains("(0/3)", Do("print option_task"));
        Assert.False(ui.ins.popup.quest.button_done.interactable);

        Fish(() => player.ins.quest.Get_task_num(main0) > 0);
        Do("click ui_quest_cell OnClick");
        Assert.Contains("(1/3)", Do("print option_task"));
        player.ins.quest.Add_Task("fish_nor_000", 2); // two more catches of it, as above
        // One catch plus the two added makes 3 of 3, which makes the finish button clickable.
        Assert.Contains("(3/3)", Do("print option_task"));
        Assert.True(ui.ins.popup.quest.button_done.interactable);
        double gold = player.ins.currency.gold.num;
        Do("click ui_popup_quest Click_Finish");
        // The reward is 50 gold, compared to 3 decimal places.
        Assert.Equal(gold + 50, (double)player.ins.currency.gold.num, 3);
        Assert.Contains(main0, player.ins.quest.done);
        Assert.True(player.ins.quest.doing.ContainsKey(Quest("quest_main_001")));

        // the next quest's task is at a place: its shortcut sends the ship there
        Do("click ui_quest_cell OnClick");
        Assert.True(Until(() => ui.ins.popup.quest.option_task.button_shortcut.activeSelf, 1));
        Do("click option_task Click_shortcut");
        Assert.Equal("place_field_000", player.ins.ship.place.name);
    }

    // No reward before the task (or away from the reward place); shortcut refusals; journal, quest group, records; save
    [Fact]
    public void Quest_Rules()
    {
        var main1 = Quest("quest_main_001");
        player.ins.quest.Add_Quest(main1);
        Do("click ui_quest_cell OnClick");
        double gem = player.ins.currency.gem.num;
        Do("click ui_popup_quest Click_Finish");
        Assert.Equal(gem, (double)player.ins.currency.gem.num);
        Assert.True(player.ins.quest.doing.ContainsKey(main1));

        // the task counts only at its place
        player.ins.quest.Add_Task("fish_boss_000", 1);
        Assert.Equal(0, player.ins.quest.Get_task_num(main1));

        // the reward waits for the reward place
        var main4 = Quest("quest_main_004");
        player.ins.quest.Add_Quest(main4);
        player.ins.quest.Add_Task("skill_fish", 1);
        Assert.True(player.ins.quest.Get_task_Finished(main4));
        Assert.False(player.ins.quest.Get_Can_Reward(main4));
        // The task is finished but the reward place is not reached, so the rate stops at half:
        // 0.5.
        Assert.Equal(0.5f, player.ins.quest.Get_task_Finish_rate(main4));

        // shortcut to a place not open yet
        var locked = data.ins.place.dic.Values.First(p => !p.isInteractable);
        // The shortcut is pointed at a locked place directly, with no quest needing it.
        ui.ins.popup.quest.option_task.Refresh("", false, locked, true);
        Do("click option_task Click_shortcut");
        Assert.True(Logged("This place is not open yet."));

        // the journal: its popup, and it finishes by itself when its task is full; its group is then completed
        var journal = Quest("quest_journal_000");
        player.ins.quest.Add_Quest(journal);
        Assert.True(Until(() => ui.ins.popup.journal.gameObject.activeSelf, 1));
        double potion = player.ins.currency.potion.num;
        // Five catches fill the journal's task. It then finishes without Click_Finish and pays 3
        // potions.
        player.ins.quest.Add_Task("fish_nor_001", 5);
        Assert.Contains(journal, player.ins.quest.done);
        Assert.Equal(potion + 3, (double)player.ins.currency.potion.num);
        Assert.True(player.ins.quest_group.Has_completedGroup());

        // records: a reward step reached lights the rewards window
        player.ins.record.Add_num("record_fish_success", 10);
        Do("open win_rewards");
        var rewards = Scene.Get<ui_win_rewards>();
        Assert.True(rewards.icon_questgroup_new.activeSelf);
        Assert.True(rewards.icon_records_new.activeSelf);

        // saved and loaded under the same names
        Do("pause");
        // Pause saves and Start loads. Quests are looked up again by name, so the check compares
        // what the save gave back.
        Start();
        Assert.Contains(Quest("quest_journal_000"), player.ins.quest.done);
        Assert.True(player.ins.quest.doing.ContainsKey(Quest("quest_main_004")));
        Assert.Equal(10, (double)player.ins.record.Get_Dic("record_fish_success").num);
    }

    // The collection shows caught fish by type; a caught fish's cell opens its popup, others are locked
    [Fact]
    public void FishCollection()
    {
        Fish(() => player.ins.fish.dic[data.ins.fish.dic["fish_nor_000"]] > 0);
        Do("open win_rewards");
        // Type 2 holds no caught fish, so every cell is locked. Type 0 lists the caught fish first
        // and the next cell locked.
        Do("click ui_win_rewards_fish Set_Type 2");
        var cells = Scene.Find("ui_win_rewards_fish").GetComponentsInChildren<ui_win_rewards_fish_cell>();
        Assert.All(cells, c => Assert.False(c.GetComponent<ui_button>().interactable));
        Do("click ui_win_rewards_fish Set_Type 0");
        cells = Scene.Find("ui_win_rewards_fish").GetComponentsInChildren<ui_win_rewards_fish_cell>();
        Assert.True(cells[0].GetComponent<ui_button>().interactable);
        Assert.False(cells[1].GetComponent<ui_button>().interactable);
        Do("click ui_win_rewards_fish_cell OnClick");
        Assert.True(Until(() => ui.ins.popup.fish.gameObject.activeSelf, 1));
        Assert.Equal("Bluegill", ui.ins.popup.fish.text_name.text);
    }

    // The screens show every fish, quest, skin, mastery and relic in words, never a data name or key
    [Fact]
    public void Screens_ShowNoDataNames()
    {
        Fish(() => player.ins.quest.doing.Count > 0);                 // a catch: its popup, the first quest
        for (int i = 0; i < 7; i++) player.ins.character.Add_Rank();  // rank-up popups, the pet's quest, every relic open
        Do("open win_rewards"); Do("click ui_win_rewards_fish_cell OnClick");
        string Print(string screen) => Do("print " + screen) + "\n";
        var texts = Print("ui_popup") + Print("win_rewards");
        // Each entry of every list is shown in its popup and printed, so an entry with no words
        // fails even if no player has reached it.
        foreach (var f in data.ins.fish.list) texts += Do($"click ui_popup Add_Fish {f.name} none 1") + Print("ui_popup_fish");
        foreach (var q in data.ins.quest.quest_list) texts += Do($"click ui_popup Add_Quest {q.name} none") + Print("ui_popup");
        foreach (var s in data.ins.skin.list) texts += Do($"click ui_popup Add_Skin {s.name} none") + Print("ui_popup_skin");
        Do("open win_skin"); Do("open win_mastery"); Do("click ui_global_tab Open 4");
        foreach (var m in data.ins.mastery.dic.Keys) texts += Do($"click win_mastery Open {m}") + Print("win_mastery");
        texts += Print("win_skin") + Print("ui_bottom_page_gem");
        // Three patterns are removed: rich-text tags, the object name before the first ": " on
        // each line, and whole lines that only say an object is shown or hidden. What is left is
        // the text a player reads.
        var words = Regex.Replace(texts, @"<[^>]*>|(?m)^[^:\n]*: |(?m)^\S+ is (shown|hidden)$", "");   // the shown texts, without tags and object names
        // Data names are lowercase words joined by underscores, as in fish_nor_000, so any such
        // word left over fails the test. Distinct lists each leftover only once in the failure
        // message.
        Assert.Empty(Regex.Matches(words, @"[a-z]+_\w+").Select(m => m.Value).Distinct());
    }

    // A store skin bought with diamonds in its popup, worn from the skin window, previewed; saved and loaded
    [Fact]
    public void Skin_BuySelectPreview()
    {
        player.ins.currency.diamond.Add(500);
        Do("open win_shop");
        var store = Scene.Get<ui_win_shop_special>().button_store_skins;
        var skin = player.ins.www.skin_store[0];
        Assert.Contains(skin.price.num.ToString(), store[0].text_currency.text);
        Do("click button_store_skins_0 Click");
        Assert.True(Until(() => ui.ins.popup.skin.button_buy.activeSelf, 1));
        Do("click ui_popup_skin Click_Buy");
        Assert.Contains(skin, player.ins.skin.dic[skin.type]);
        // Bought for diamonds only: 500 minus the price, and the store cell can no longer be
        // clicked.
        Assert.Equal(500 - skin.price.num, (double)player.ins.currency.diamond.num);
        Assert.False(store[0].button.interactable);

        Do("open win_skin");
        Do("click ui_win_skin Set_Type " + skin.type);
        var cells = Scene.Find("win_skin").GetComponentsInChildren<ui_win_skin_cell>();
        // The window lists every skin of the type, owned or not.
        Assert.Equal(data.ins.skin.list.Count(s => s.type == skin.type), cells.Length);
        var cell = cells[1]; // owned skins first: the first one, then the one bought
        Assert.Equal(skin, cell.Data);
        cell.OnClick(); Do("frames 1");
        Assert.True(ui.ins.popup.skin.button_select.activeSelf);
        Do("click ui_popup_skin Click_Preview");
        Assert.True(Until(() => ui.ins.popup.preview.gameObject.activeSelf, 1));
        // Previewing wears the skin for the moment. Closing clears the preview and puts back the
        // skin worn before.
        Assert.Equal(skin, player.ins.skin.selected[skin.type]);
        Assert.Equal(cam.mode.preview, cam.ins.mode_now);
        Do("click ui_popup_preview Close");
        Assert.Null(player.ins.skin.preview);
        Assert.NotEqual(skin, player.ins.skin.selected[skin.type]);
        cell.OnClick(); Do("frames 1");
        Do("click ui_popup_skin Click_Select");
        Assert.Equal(skin, player.ins.skin.selected[skin.type]);

        Do("pause");
        Start();
        // Compared by name, as these are read back from the save after Start.
        Assert.Equal(skin.name, player.ins.skin.selected[skin.type].name);
        Assert.Contains(skin.name, player.ins.skin.dic[skin.type].Select(s => s.name));
    }

    // Refusals (no currency, owned, type locked), the rank window's upgrade with gems, the store refill, the VIP login skin
    [Fact]
    public void Skin_Rules()
    {
        var hat = Skin("skin_hat_001");
        ui.ins.popup.Add_Skin(hat, ui_popup_skin.State.buy);
        Assert.True(Until(() => ui.ins.popup.skin.gameObject.activeSelf, 1));
        Do("click ui_popup_skin Click_Buy");
        Assert.True(Logged("Not enough currency."));
        Assert.DoesNotContain(hat, player.ins.skin.dic[hat.type]);

        player.ins.currency.gem.Add(100);
        player.ins.skin.Buy(hat);
        player.ins.skin.Buy(hat);
        Assert.True(Logged("You already own this skin."));
        // The first purchase costs 30 gems (100 to 70). The second is refused and takes nothing.
        Assert.Equal(70, (double)player.ins.currency.gem.num);

        Do("open win_skin");
        Do("click ui_win_skin Set_Type turret_03");
        Assert.True(Logged("Not available yet."));

        // rank window: the hat's rank goes up for gems (30 for rank 0 -> 1, 60 for 1 -> 2), then there are too few
        Do("open win_skinrank");
        Assert.Contains("Owned", Do("print win_skinrank"));
        Do("click ui_win_skinrank_cell OnClick_Upgrade");
        Assert.Equal(1, player.ins.skin.Get_Rank(hat));
        // 70 - 30 = 40 for rank 1. The next step costs 60, more than 40, so the rank stays 1 and
        // the record counts one upgrade.
        Assert.Equal(40, (double)player.ins.currency.gem.num);
        Do("click ui_win_skinrank_cell OnClick_Upgrade");
        Assert.Equal(1, player.ins.skin.Get_Rank(hat));
        Assert.Equal(1, (double)player.ins.record.Get_Dic("record_skin_rank").num);

        // the store refills for diamonds before its time
        var before = player.ins.www.skin_store.ToList();
        player.ins.www.store_refill();
        Do("click ui_warning Click_Yes");
        Assert.True(Logged("Not enough currency."));
        // Exactly the refill price, so the balance ends at 0 and the store is full again.
        player.ins.currency.diamond.Add(player_www.STORE_DIAMOND_REFILL);
        player.ins.www.store_refill();
        Do("click ui_warning Click_Yes");
        Assert.Equal(0, (double)player.ins.currency.diamond.num);
        Assert.Equal(player_www.STORE_MAX, player.ins.www.skin_store.Count);

        // the VIP login skin: its popup before 7 daily rewards, the skin itself after
        var vip = Skin("skin_ship_vip");
        Do("open win_shop");
        Do("click ui_win_shop_special_vip_skin Click");
        Assert.True(Until(() => ui.ins.popup.skin.panel_from.activeSelf, 1));
        // One claim a day at noon for days 1 to 7. Each Clock call moves the server to the next
        // day, so each claim counts.
        for (int day = 1; day <= 7; day++)
        {
            Clock(11, day, 12);
            Do("click ui_win_shop_special Click_Daily_Reward");
        }
        Assert.Equal(7, (int)player.ins.www.daily_date_num);
        Do("click ui_win_shop_special_vip_skin Click");
        Assert.Contains(vip, player.ins.skin.dic[vip.type]);
    }

    // The shop's cells show the store's prices; a purchase is answered unpaid and gives nothing
    [Fact]
    public void Shop_PricesAndUnpaidPurchase()
    {
        Do("open win_shop");
        var texts = Do("print win_shop");
        Assert.Contains("text_price: ₩1,200", texts);
        Assert.Contains("text_price: ₩5,900", texts);
        Do("click shop_diamond_100 OnClick");
        // The store declines the payment. Nothing is paid out, no loading request is left open and
        // no purchase is recorded.
        Assert.True(Until(() => Logged("diamond_100 Failed : PaymentDeclined"), 2));
        Assert.Equal(0, (double)player.ins.currency.diamond.num);
        Assert.Equal(0, ui.ins.loading.num_loadRequest);
        Assert.Empty(player.ins.iap.purchased);
    }

    // A paid product is refused by the platform's verification; its rewards (once only), remove-ads, the VIP product
    [Fact]
    public void Shop_PaidProduct()
    {
        var starter = data.ins.iap.Get_element("starter_000", false);
        Do("open win_shop");
        Do("click shop_starter_000 OnClick");
        Assert.True(Until(() => Logged("starter_000 Failed : PaymentDeclined"), 2));
        // A completed purchase still needs the server to verify it, and unverified it gives no
        // gems.
        UnityEngine.Purchasing.UnityPurchasing.TestOnly_CompletePurchase("starter_000");
        Assert.True(Until(() => Logged("Connect to the server first."), 2));
        Assert.Equal(0, (double)player.ins.currency.gem.num);

        addon.ins.iap.OnPurchaseSuccess(starter); // what a verified purchase does
        // The starter gives 300 gems, 100 diamonds and the removal of ads, which hides the banner.
        // Its cell is then locked and a second purchase is refused.
        Assert.Equal(300, (double)player.ins.currency.gem.num);
        Assert.Equal(100, (double)player.ins.currency.diamond.num);
        Assert.True(player.ins.iap.bought_item(starter));
        Assert.True((bool)player.ins.setting.removeAd);
        Assert.True(Logged("BannerView.Hide"));
        Assert.False(Scene.Get<ui_win_shop_removeAds>().panel.activeSelf);
        Assert.False(Scene.Find("shop_starter_000").GetComponent<ui_button>().interactable);
        Do("click shop_starter_000 OnClick");
        Assert.True(Logged("Cannot Purchase"));

        // the VIP product: its warning shows the price, the store refuses it; paid, it gives VIP days
        Do("click ui_win_shop_special Click_Iap_Vip");
        Assert.True(Logged("for ₩5,900?"));
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => Logged("vip_007 Failed : PaymentDeclined"), 2));
        addon.ins.iap.OnPurchaseSuccess(data.ins.iap.Get_element("vip_007", false));
        Assert.Equal(7, (double)player.ins.currency.vip.num);
        Assert.Contains("VIP left: 7", Do("print win_shop"));

        Do("pause");
        Start();
        Assert.True(player.ins.iap.bought_item(data.ins.iap.Get_element("starter_000", false)));
        Assert.True((bool)player.ins.setting.removeAd);
    }

    // The side ad button: a buff ad first, then a potion ad on the buff's cooltime, then none
    [Fact]
    public void Ads_BuffThenPotion()
    {
        var side = Scene.Get<ui_side_ads>();
        double potion = player.ins.currency.potion.num;
        Assert.True(side.panel_buff.activeSelf);
        Do("click ui_side_ads OnClick");
        Assert.True(Logged("Watch an ad to get a 20m buff?"));
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => !addon.ins.ads.showing, 2));
        Assert.True(player.ins.www.Check_Buff());
        // The buff ad also pays one potion. The potion ad then pays one more, for +2 in all.
        Assert.Equal(potion + 1, (double)player.ins.currency.potion.num);
        Assert.False(player.ins.www.Can_Get_Ads(player_www.Ads_Type.buff));
        Do("click ui_side_ads OnClick");
        Assert.True(Logged("Watch an ad to get potions?"));
        Do("click ui_warning Click_Yes");
        Assert.True(Until(() => !addon.ins.ads.showing, 2));
        Assert.Equal(potion + 2, (double)player.ins.currency.potion.num);
        Assert.False(player.ins.www.Can_Get_Ads());
    }

    // Full potions refuse the potion ad but not the buff ad, the daily ad limit and its reset, the legend bonus ad,
    // interstitials and the banner
    [Fact]
    public void Ads_Rules()
    {
        Clock(11, 20, 9);
        player.ins.currency.potion.Add(player.ins.currency.potion.element.max);
        Do("click ui_side_ads OnClick");
        Assert.Contains("Watch an ad to get a", Do("print ui_warning"));
        Do("click ui_warning Click_No");
        // With the buff on its cooltime the button offers the potion ad. Potions are full, so it
        // is refused and no ad plays.
        player.ins.www.Set_Ads_Cooltime(player_www.Ads_Type.buff);
        Do("click ui_side_ads OnClick");
        Assert.True(Logged("No more potions can be used today."));
        Assert.False(addon.ins.ads.showing);

        player.ins.www.ads_potion_num = player_www.ADS_POTION_NUM_MAX;
        Assert.False(player.ins.www.Can_Get_Ads());
        // The potion ad limit is reset on the next server day.
        Clock(11, 21, 9);
        Assert.True(player.ins.www.Can_Get_Ads(player_www.Ads_Type.potion));

        // interstitials: none up to rank D
        Assert.False(addon.ins.admob_interstitial.ShowInterstitial());
        for (int i = 0; i < 5; i++) player.ins.character.Add_Rank(); // amber opens at rank 5

        // the legend popup's ad doubles the amber while its bonus time lasts
        game.ins.fish.time_legend_bonus = 30;
        ui.ins.popup.Add_legend(100, Vector3.zero);
        Assert.True(Until(() => ui.ins.popup.legend.gameObject.activeSelf, 1));
        Do("click ui_popup_legend Click");
        Assert.True(Until(() => !addon.ins.ads.showing, 2));
        // Only the ad's bonus is counted here: 100 amber. The bonus time is spent, down to 0.
        Assert.Equal(100, (double)player.ins.currency.amber.num);
        Assert.Equal(0, game.ins.fish.time_legend_bonus);

        // above rank D one loads and shows; none once ads are removed
        addon.ins.admob_interstitial.Debug_Force_Interstitial();
        Assert.True(Until(() => Logged("InterstitialAd.Show"), 2));
        player.ins.setting.Set_RemoveAD();
        Assert.True(Logged("BannerView.Hide"));
        Assert.False(addon.ins.admob_interstitial.ShowInterstitial());
    }

    // The daily reward once a day, the VIP daily reward for a VIP day, the hot-time gift in its hours
    [Fact]
    public void Daily_VipAndHottime()
    {
        Clock(11, 20, 9);
        Assert.Empty(player.ins.mail.list);
        Do("open win_shop");
        var special = Scene.Get<ui_win_shop_special>();
        Assert.True(special.button_daily.interactable);
        Do("click ui_win_shop_special Click_Daily_Reward");
        // The daily reward is 10 gems and a buff, once a day. A second click the same day gives
        // nothing.
        Assert.Equal(10, (double)player.ins.currency.gem.num);
        Assert.True(player.ins.www.Check_Buff());
        Assert.False(special.button_daily.interactable);
        Do("click ui_win_shop_special Click_Daily_Reward");
        Assert.Equal(10, (double)player.ins.currency.gem.num);

        Assert.False(special.button_daily_vip.interactable);
        Do("click ui_win_shop_special Click_Daily_Reward_Vip");
        Assert.Equal(0, (double)player.ins.currency.diamond.num);
        player.ins.currency.vip.Add(2);
        Do("click ui_win_shop_special Click_Daily_Reward_Vip");
        // A VIP daily claim uses one VIP day (2 to 1) for 5 diamonds, once a day.
        Assert.Equal(5, (double)player.ins.currency.diamond.num);
        Assert.Equal(1, (double)player.ins.currency.vip.num);
        Assert.True(special.img_daily_vip_done.gameObject.activeSelf);
        Do("click ui_win_shop_special Click_Daily_Reward_Vip");
        Assert.Equal(1, (double)player.ins.currency.vip.num);

        Clock(11, 21, 11); // the 10:30 hot time
        // A new server day, so the daily reward can be claimed again. The hot-time gift comes as
        // one mail, and a later hour in the same day sends no second one.
        Assert.True(special.button_daily.interactable);
        Assert.Single(player.ins.mail.list);
        Assert.Equal("Hot-time gift", player.ins.mail.list[0].text);
        Clock(11, 21, 12);
        Assert.Single(player.ins.mail.list);
    }

    // The event: its currency from catches, the event skin window (potion for candy, the skins' product), the exam event, and its end
    [Fact]
    public void Events_SkinWindow()
    {
        // October 20 falls in the skin event, events_001.
        Clock(10, 20, 9);
        Assert.Equal("events_001", addon.ins.www.events_skin.name);
        var candy = player.ins.currency.Get_dic("cur_candy");
        Fish(() => candy.num > 0);

        Do("open win_events");
        var window = Scene.Find("win_events").GetComponentInChildren<ui_win_events_skin>();
        Assert.Equal("2 skins left", window.text_iap_info.text);
        Assert.Equal("₩6,900", window.text_iap_price.text);
        Do("click ui_win_events_skin Click_potion");
        Do("click ui_warning Click_Yes");
        Assert.True(Logged("Not enough currency."));
        // 500 candy is enough for one potion.
        candy.Add(500);
        double potion = player.ins.currency.potion.num;
        Do("click ui_win_events_skin Click_potion");
        Do("click ui_warning Click_Yes");
        Assert.Equal(potion + 1, (double)player.ins.currency.potion.num);
        Do("click ui_win_events_skin Click_IAP");
        Assert.True(Until(() => Logged("event_002 Failed : PaymentDeclined"), 2));
        // The event skins' product is declined, so the Halloween hat is not given.
        Assert.DoesNotContain(Skin("skin_hat_halloween"), player.ins.skin.dic[data_skin.Type.hat]);

        Clock(11, 20, 9);                                             // the exam event: its side button, its panel's free hat and potions once
        Assert.NotNull(Scene.Get<ui_side_event>().GetComponentInChildren<ui_win_events_002>());
        Assert.NotNull(Scene.Find("win_events").GetComponentInChildren<ui_win_events_002>());
        potion = player.ins.currency.potion.num;
        // Clicked twice: the hat and 10 potions are given only once.
        Do("click ui_win_events_002 Click_Skin"); Do("click ui_win_events_002 Click_Skin");
        Assert.Contains(Skin("skin_hat_exam"), player.ins.skin.dic[data_skin.Type.hat]);
        Assert.Equal(potion + 10, (double)player.ins.currency.potion.num);

        Clock(12, 20, 9);
        Assert.Null(addon.ins.www.events_skin);
        // After the event ends, its skin window is gone within 2 frames.
        Do("frames 2");
        Assert.Null(Scene.Find("win_events").GetComponentInChildren<ui_win_events_skin>());
    }
}
