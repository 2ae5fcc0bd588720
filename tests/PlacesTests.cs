// Mail, the map and places, the place mini-games, the parallel dimension, the farm.
using System.Linq;
using Host;
using Xunit;

/// <summary>
/// log is appended to as the game runs. Tests take its length as a mark, so each check sees only
/// the text written after one step.
/// </summary>
public class PlacesTests : Play
{
    /// <summary>
    /// Returns the log text written since mark, keeping alerts from earlier steps out of the check.
    /// </summary>
    string Since(int mark) => log.ToString(mark, log.Length - mark);
    static player_currency_element Cur(string name) => player.ins.currency.Get_dic(name);

    /// <summary>A tester build at a rank, with the ship sailing fast (the tester overlay's speed slider).</summary>
    void Tester(int rank)
    {
        Start(tester: true);
        // The rank is set through the godmod command once the tester build has started.
        Do($"click godmod Set_Rank {rank}");
        godmod.ins.speed_mult = 1;
    }

    void Sail(string place)
    {
        // Clicks the place's map marker, then waits up to 30 seconds for the ship to arrive. On
        // failure the whole log is the message.
        Do($"click map_place:{place} Click");
        Assert.True(Until(() => player.ins.ship.place_now?.name == place, 30), log.ToString());
    }

    // ---- Mail

    [Fact]
    public void Mail_ListAndClaim()
    {
        // Mail is added directly to the player's list: 150 gems with a message.
        player.ins.mail.Add(new CurNumPair(data.ins.currecny.gem, 150), "Sorry for the wait");
        Do("open win_rewards");
        Assert.Contains("text_info: Sorry for the wait", Do("print win_rewards"));
        // Claiming moves all 150 gems in, empties the list and hides the cell's text, leaving the
        // empty panel shown.
        Do("click ui_win_rewards_mail_cell Click");
        Assert.Equal(150, (double)Cur("cur_gem").num);
        Assert.Empty(player.ins.mail.list);
        Assert.Contains("text_info: Sorry for the wait (hidden)", Do("print win_rewards"));
        Assert.True(Scene.Get<ui_win_rewards_mail>().panel_empty.activeSelf);
    }

    [Fact]
    public void Mail_OverflowFullAndSave()
    {
        var gem = Cur("cur_gem");
        // Gems are brought to 50 below the maximum, so a 150-gem mail overflows by 100.
        gem.Add(gem.element.max - 50);
        player.ins.mail.Add(new CurNumPair(data.ins.currecny.gem, 150), "gift");
        Do("open win_rewards");
        Do("click ui_win_rewards_mail_cell Click");          // 50 fit, the other 100 come back as mail
        Assert.True(gem.isFull);
        var rest = Assert.Single(player.ins.mail.list);
        Assert.Equal(100, rest.reward.num);
        // The returned remainder carries its own fixed text, not the original message.
        Assert.Equal("Mail reward overflow", rest.text);
        // The mark is taken just before the second click, so only that click's alert is searched.
        int mark = log.Length;
        Do("click ui_win_rewards_mail_cell Click");          // full: refused, the mail stays
        Assert.Contains("You cannot hold any more of that.", Since(mark));
        Assert.Single(player.ins.mail.list);

        // After quitting and starting again, the overflow mail must come back from the save with
        // the same currency, amount and text.
        Do("quit");
        Start();
        rest = Assert.Single(player.ins.mail.list);
        Assert.Equal(("cur_gem", 100.0, "Mail reward overflow"), (rest.reward.currency.name, (double)rest.reward.num, rest.text));
    }

    // ---- Map and places

    [Fact]
    public void Map_MoveShortcutPortal()
    {
        // Rank 10 opens monuments (rank 5) and portals (rank 10), as the locked test below shows.
        Tester(10);
        // Switches the camera to the map view.
        Do("click cam Set_Mod map");
        Assert.True(Scene.Get<ui_map>().Panel.activeSelf);
        Assert.Contains("text_place: Choose a fishing place on the map", Do("print ui_top_place"));
        var top = Scene.Get<ui_top_place>().GetComponent<UnityEngine.UI.Button>();
        Assert.False(top.interactable);                       // at the start, before the first catch
        // Moving starts at once. One second later, the place bar shows the target and "Moving..".
        Do("click map_place:place_monument_dps Click");
        Assert.True(player.ins.ship.moving);
        Do("seconds 1");
        var bar = Do("print ui_top_place");
        Assert.Contains("text_place: Monument of damage", bar);
        Assert.Contains("text_timeLeft: Moving..", bar);
        Assert.True(Until(() => player.ins.ship.place_now?.name == "place_monument_dps", 30));
        Assert.Contains("text_timeLeft: ...", Do("print ui_top_place"));
        Assert.True(top.interactable);                        // away from the start

        Do("open ui_bottom_page_amber");                      // the monument cell's shortcut
        // The shortcut sets the target and starts sailing. Only place is checked here, since the
        // ship is still on its way.
        Do("click amber_monument_gold Click_ShortCut");
        Assert.Equal("place_monument_gold", player.ins.ship.place.name);
        Assert.True(player.ins.ship.moving);

        Cur("cur_mana").Add(100);                             // the map's portal: a warp for half the mana
        // Click_Portal puts the map in portal state, so the next place click warps there at once
        // instead of sailing.
        Do("click ui_map Click_Portal");
        Assert.Equal(map.State.portal, map.ins.state);
        Do("click map_place:place_harbor_000 Click");
        Assert.Equal("place_harbor_000", player.ins.ship.place_now?.name);
        // 100 mana added, 50 spent on the warp, 50 left; the map then returns to its normal state.
        Assert.Equal(50, (double)Cur("cur_mana").num);
        Assert.Equal(map.State.normal, map.ins.state);
    }

    [Fact]
    public void Map_LockedPortalRulesAndSave()
    {
        // Rank 4 is below rank 5, which monuments need.
        Tester(4);
        Do("open ui_bottom_page_amber");
        int mark = log.Length;
        Do("click amber_monument_dps Click_ShortCut");        // monuments open at rank 5
        Do("click map_place:place_field_005 Click");          // visible on the map, not open yet
        // Neither refused click sets a target, so place stays null.
        Assert.Null(player.ins.ship.place);
        Assert.Contains("This place is not open yet.", Since(mark));
        // Rank 9 opens the monument but not its portal.
        Do("click godmod Set_Rank 9");
        Do("seconds 3");                                      // the same alert shows once at a time
        mark = log.Length;
        Do("click amber_monument_dps Click_Portal");          // portals from rank 10
        Assert.Contains("This place is not open yet.", Since(mark));

        Do("click godmod Set_Rank 10");
        mark = log.Length;
        Do("click amber_monument_dps Click_Portal");          // no mana
        Assert.Contains("Not enough currency.", Since(mark));
        // The refused portal leaves the ship without a target.
        Assert.Null(player.ins.ship.place);
        Cur("cur_mana").Add(100);
        // With 100 mana the portal warps at once, so place_now is set with no waiting.
        Do("click amber_monument_dps Click_Portal");
        Assert.Equal("place_monument_dps", player.ins.ship.place_now?.name);
        mark = log.Length;
        Do("click amber_monument_dps Click_Portal");
        Do("seconds 3");
        Do("click amber_monument_dps Click_ShortCut");
        // Split on the alert gives one more part than there are alerts, so 2 means both the portal
        // and the shortcut were refused.
        Assert.Equal(2, Since(mark).Split("You are already here.").Length - 1);
        // Only the single successful warp cost mana: 100 − 50 = 50. The refused portal charged
        // nothing.
        Assert.Equal(50, (double)Cur("cur_mana").num);

        Do("quit");                                           // the ship's place is kept
        Start(tester: true);
        Assert.Equal("place_monument_dps", player.ins.ship.place_now?.name);
    }

    [Fact]
    public void Map_PlaceCellRefund()
    {
        Tester(10);
        // The place object is kept, so its level can be set and read directly.
        var place = player.ins.place.dic["place_monument_dps"];
        Do("open ui_bottom_page_amber");
        var cell = Scene.Find("amber_monument_dps").GetComponent<ui_bottom_page_amber_cell>();
        // A cell at level 1 shows no refund button.
        Assert.False(cell.button_refund.gameObject.activeSelf);
        place.lv = 3;                                          // upgraded before (a save, or the tester's level max)
        // Closing and reopening redraws the cell with the new level.
        Do("close ui_bottom_page_amber"); Do("open ui_bottom_page_amber");
        Assert.True(cell.button_refund.gameObject.activeSelf);
        Assert.Contains("text_lv: 3", Do("print amber_monument_dps"));
        Do("click amber_monument_dps Click_Refund");
        // The confirmation names a refund of 1 amber before anything changes.
        Assert.Contains("<quad class=\"amber\"> 1?", ui.ins.warning.text_info.text);
        Do("click ui_warning Click_Yes");
        Assert.Equal(2, (int)place.lv);
        Assert.Equal(1, (double)Cur("cur_amber").num);        // floor(1 * 1.15^2)
        Assert.Contains("text_lv: 2", Do("print amber_monument_dps"));

        Cur("cur_amber").Add(Cur("cur_amber").element.max);   // no room for the refund
        // Three seconds pass so the alert below is not held back by an earlier one.
        Do("seconds 3");
        int mark = log.Length;
        Do("click amber_monument_dps Click_Refund");
        Do("click ui_warning Click_Yes");
        Assert.Contains("You cannot hold any more amber.", Since(mark));
        // The refund fails without losing the level.
        Assert.Equal(2, (int)place.lv);
    }

    // ---- Place mini-games

    [Fact]
    public void Roulette()
    {
        Tester(10);
        Sail("place_special_000");
        // The roulette starts out charged.
        Assert.Contains("text_time: Ready", Do("print prefab_place_special_000"));
        Do("click prefab_place_special_000 Run");             // hidden mid-spin and shown again: the next spin still runs
        Do("frames 5");
        Do("close prefab_place_special_000"); Do("open prefab_place_special_000");
        Do("click prefab_place_special_000 Run");
        Assert.True(Until(() => Cur("cur_mastery").num > 0, 30));
        Assert.Equal(100, (double)Cur("cur_mastery").num);    // the first spin stops on scores[0]
        var place = player.ins.place.dic["place_special_000"];
        // The spin used up the charge and wrote the place's record.
        Assert.False(place.charge_isReady);
        Assert.False(player.ins.record.Get_Dic("record_place_special_000").isZero);
        int mark = log.Length;
        // A spin before recharging is refused with an alert, and mastery is still 100 ten seconds
        // later.
        Do("click prefab_place_special_000 Run");
        Do("seconds 10");
        Assert.Contains("Not charged yet.", Since(mark));
        Assert.Equal(100, (double)Cur("cur_mastery").num);
        Do("click prefab_place_special_000 Help");
        Assert.Contains("text_title: Roulette", Do("print ui_popup"));
    }

    [Fact]
    public void WhackAMole()
    {
        Tester(10);
        Sail("place_special_001");
        // The component is held so the test can read its cells, mole types and place charge.
        var whackAMole = Scene.Find("prefab_place_special_001").GetComponent<prefab_place_special_001>();
        Do("click prefab_place_special_001 button_cell 0");   // not playing: nothing
        Do("click prefab_place_special_001 button_start");
        // score mirrors the game's: each hit adds its mole type's score, floored at 0 after every
        // hit. The paid mastery must equal it.
        int score = 0, hits = 0;
        // Runs at most 30 × 25 = 750 frames, stopping early once the place is no longer charged.
        for (int frame = 0; frame < 30 * 25 && whackAMole.myPlace.charge_isReady; frame++)
        {
            for (int i = 0; i < whackAMole.cells.Length; i++)
                if (whackAMole.cells[i].myAnim.GetBool("active"))
                {
                    score = System.Math.Max(0, score + whackAMole.mole_types[whackAMole.cells[i].type].score);
                    Do($"click prefab_place_special_001 button_cell {i}");
                    Do($"click prefab_place_special_001 button_cell {i}");   // a hit mole scores once
                    hits++;
                }
            // One frame per pass, so moles can rise and hide between clicks.
            Do("frames 1");
        }
        for (int i = 0; i < whackAMole.cells.Length; i++) Do($"click prefab_place_special_001 button_cell {i}");   // "Finish!": empty holes
        Assert.True(hits > 0 && score > 0);
        // Waits up to 10 seconds for the payout, shown by either mastery or the place's record.
        Assert.True(Until(() => Cur("cur_mastery").num > 0 || player.ins.record.Get_Dic("record_place_special_001").num > 0, 10));
        Assert.Equal(score, (double)Cur("cur_mastery").num);
        Assert.Contains("text_score: Score : " + score, Do("print prefab_place_special_001"));
        Do("seconds 3");
        Do("click prefab_place_special_001 button_start");    // not charged again
        // Two frames later, the score line must read Waiting.
        Do("frames 2");
        Assert.Contains("text_score: Waiting", Do("print prefab_place_special_001"));
        godmod.ins.time_mult = 1;                              // the tester overlay's time slider (x301): a second game
        // With the sped-up time, the charge must return within 10 seconds.
        Assert.True(Until(() => whackAMole.myPlace.charge_isReady, 10));
        Do("click prefab_place_special_001 button_start");
        // Waits for a mole, so the game is surely running before it is hidden.
        Assert.True(Until(() => whackAMole.cells.Any(c => c.myAnim.GetBool("active")), 10));
        Do("close prefab_place_special_001"); Do("open prefab_place_special_001");   // hidden mid-game: reset
        // The interrupted game must not leave the balloons paused.
        Assert.False(game.ins.balloon.pause);
        Do("click prefab_place_special_001 button_start");    // still charged: a new game starts
        Assert.Contains("text_score: Ready", Do("print prefab_place_special_001"));
        Sail("place_special_000");                            // left mid-game (the object goes): balloons free too
        Assert.False(game.ins.balloon.pause);
    }

    [Fact]
    public void Alchemy()
    {
        Tester(10);
        Sail("place_special_alchemy");
        Assert.Contains("text_time: Free", Do("print prefab_place_special_alchemy"));
        Do("click prefab_place_special_alchemy Play_all cur_mastery");  // hidden during the wait and shown again: playable anew
        Do("close prefab_place_special_alchemy"); Do("open prefab_place_special_alchemy");
        Do("click prefab_place_special_alchemy Play_all cur_mastery");  // charged: three potions' worth, free
        // Six seconds are allowed for the play to pay out.
        Do("seconds 6");
        Assert.Equal(60, (double)Cur("cur_mastery").num);
        Assert.Equal(5, (double)Cur("cur_potion").num);

        Do("click prefab_place_special_alchemy Play_all cur_mastery");  // not charged: pay with potions
        Assert.True(Scene.Find("win_alchemy").activeSelf);
        // The slider's maximum equals the 5 potions held.
        Assert.Equal(5f, ui.ins.window.alchemy.slider_potion.maxValue);
        Do("set slider_potion 4");
        Do("click win_alchemy OnSlider_potion");
        // Choosing 4 potions previews 80 mastery: 60 + 80 = 140 afterwards, and 5 − 4 = 1 potion
        // left.
        Assert.Contains("text_reward: You got 80", Do("print win_alchemy"));
        Do("click win_alchemy OnClick_play");
        // Paying with potions asks for confirmation first.
        Do("click ui_warning Click_Yes");
        Do("seconds 6");
        Assert.Equal(140, (double)Cur("cur_mastery").num);
        Assert.Equal(1, (double)Cur("cur_potion").num);

        var gem = Cur("cur_gem");                              // the reward beyond the maximum goes to mail
        // Gems are set 5 below the maximum, so the next reward overflows.
        gem.Add(gem.element.max - 5);
        Do("click prefab_place_special_alchemy Play_all cur_gem");
        // Spends the one remaining potion.
        Do("set slider_potion 1");
        Do("click win_alchemy OnClick_play");
        Do("click ui_warning Click_Yes");
        Do("seconds 6");
        Assert.True(gem.isFull);
        Assert.Equal(0, (double)Cur("cur_potion").num);
        // Exactly one overflow mail. The expected amount works out to 10 × 1.0008 − 5 = 5.008
        // gems.
        var mail = player.ins.mail.list.Single();
        Assert.Equal("cur_gem", mail.reward.currency.name);
        Assert.Equal(10 * (1 + 0.0002 * 4) - 5, mail.reward.num, 4);   // 10 gems a potion, +0.02% per potion used
        int mark = log.Length;
        Do("click prefab_place_special_alchemy Play_all cur_gem"); // full: refused
        Assert.Contains("You cannot hold any more of that.", Since(mark));
    }

    [Fact]
    public void ExchangeAndHelpPlaces()
    {
        Tester(10);
        Sail("place_special_002");
        // Shows the exchange place's ready text.
        Assert.Contains("text_ready: 5<size=30>%</size>", Do("print prefab_place_special_002"));
        Do("click prefab_place_special_002 Help");
        Assert.Contains("text_title: Exchange", Do("print ui_popup"));
        Sail("place_special_003");
        Assert.Null(Scene.Find("prefab_place_special_002"));   // only the place the ship is at shows
        // At place_special_003, that place's side button is shown.
        Assert.True(Scene.Get<ui_side_special_003>().button.gameObject.activeSelf);
        // The tutorial popup is closed before Help is clicked.
        Do("click ui_popup_tutorial Close");
        Do("click prefab_place_special_003 Help");
        // Polls up to 5 seconds, since the help popup's title may not be shown at once.
        Assert.True(Until(() => Do("print ui_popup").Contains("text_title: Help"), 5));
    }

    // ---- Parallel dimension

    void AtPortal()
    {
        // Every parallel test starts as a rank-10 tester at the portal place.
        Tester(10);
        Sail("place_special_portal");
    }

    [Fact]
    public void Parallel_OpenEnterClear()
    {
        AtPortal();
        // Quest_All completes the quest the portal button needs, as the locked test checks.
        Do("click godmod Quest_All");
        // The first click, once confirmed, opens the door at difficulty 1. The second click
        // enters.
        Do("click prefab_place_special_portal OnClick_portal");
        Do("click ui_warning Click_Yes");
        Assert.True(player.ins.dimension.dimension_door_active);
        Assert.Contains("text_difficulty: 1", Do("print prefab_place_special_portal"));
        Do("click prefab_place_special_portal OnClick_portal");
        // The player is now in dimension 1, with rank and place starting over.
        Assert.Equal(1, player.ins.dimension.solid_current_dimension);
        Assert.Null(player.ins.ship.place);                    // a new ship in the new world
        Assert.Equal(0, (int)player.ins.character.parallel_rank);

        // Set_Rank 39 followed by one Add_Rank reaches rank 40.
        Do("click godmod Set_Rank 39");
        player.ins.character.Add_Rank();                       // rank 40 in the parallel world clears it
        Assert.Equal(1, player.ins.dimension.highest_cleared_dimension);
        Assert.Equal(1, player.ins.dimension.get_dimension_cleared_count(1));
        // Clearing closes the door and counts one clear of dimension 1.
        Assert.False(player.ins.dimension.dimension_door_active);
        // Two frames pass for the clear popup to show the cleared difficulty.
        Do("frames 2");
        Assert.Contains("text_difficulty: 1", Do("print ui_popup"));
    }

    [Fact]
    public void Parallel_LockedDowngradeClose()
    {
        AtPortal();
        var portal = Scene.Find("prefab_place_special_portal").GetComponent<prefab_place_special_portal>();
        Assert.False(portal.button_portal.interactable);      // the portal's quest is not done
        Do("click prefab_place_special_portal OnClick_portal");
        // The disabled portal opens no warning.
        Assert.False(ui.ins.warning.isOpened);

        Do("click godmod Quest_All");
        Assert.True(portal.button_portal.interactable);
        // OnClick_Alex opens the parallel window, where the open button shows while the door is
        // shut.
        Do("click prefab_place_special_portal OnClick_Alex");
        var win = ui.ins.window.GetComponentsInChildren<ui_win_parallel>(true).Single();
        Assert.True(win.gameObject.activeSelf);
        Assert.True(win.button_open.gameObject.activeSelf);
        Do("click win_parallel OnClick_Close");                // closed already: nothing
        Assert.False(ui.ins.warning.isOpened);
        Do("click win_parallel OnClick_Open");
        Do("click ui_warning Click_Yes");
        // Confirming the open sets difficulty 1 and swaps the open button for close.
        Assert.Equal(1, player.ins.dimension.current_dimension_difficulty);
        Assert.True(win.button_close.gameObject.activeSelf);
        Do("click win_parallel OnClick_Downgrade");            // at 1: nothing
        Assert.False(ui.ins.warning.isOpened);

        Do("click prefab_place_special_portal OnClick_portal");  // clear 1, come back, open at 2
        Do("click godmod Set_Rank 39");
        player.ins.character.Add_Rank();
        // Portal 0 on the ship returns to dimension 0, at the portal place.
        Do("click player_ship Portal 0");
        Assert.Equal(0, player.ins.dimension.solid_current_dimension);
        Assert.Equal("place_special_portal", player.ins.ship.place_now?.name);
        Do("click prefab_place_special_portal OnClick_portal");
        Do("click ui_warning Click_Yes");
        // After a clear of difficulty 1, opening again starts at difficulty 2.
        Assert.Equal(2, player.ins.dimension.current_dimension_difficulty);
        Do("click prefab_place_special_portal OnClick_Alex");
        Assert.True(win.button_downgrade.gameObject.activeSelf);
        Do("click win_parallel OnClick_Close");                // only at difficulty 1
        Assert.False(ui.ins.warning.isOpened);
        Do("click win_parallel OnClick_Downgrade");
        // The downgrade asks before returning to difficulty 1.
        Assert.Contains("Lower the difficulty to 1?", ui.ins.warning.text_info.text);
        Do("click ui_warning Click_Yes");
        Assert.Equal(1, player.ins.dimension.current_dimension_difficulty);
        // Closing at difficulty 1 asks for confirmation, shuts the door and keeps 1 as the best
        // difficulty.
        Do("click win_parallel OnClick_Close");
        Do("click ui_warning Click_Yes");
        Assert.False(player.ins.dimension.dimension_door_active);
        Assert.Contains("text_difficulty_record: Best difficulty: 1", Do("print win_parallel"));
    }

    // ---- Farm

    [Fact]
    public void Farm_RewardTimer()
    {
        Tester(16);
        var farm = player.ins.farm;
        // Gold is recorded before any farm reward.
        double gold = Cur("cur_gold").num;
        Do("open ui_bottom_page_amber");
        var page = Scene.Get<ui_bottom_page_amber>();
        Do("click ui_bottom_page_amber Click_Farm");           // the farm image, under a minute: nothing yet
        Assert.Equal(gold, (double)Cur("cur_gold").num);
        godmod.ins.time_mult = 1;                              // the tester overlay's time slider (x301)
        // Fifty seconds at the sped-up time fill the farm's reward to its maximum.
        Do("seconds 50");
        Do("frames 1");
        Assert.True(farm.reward_isFull);
        Assert.True(page.img_farm_glow.gameObject.activeSelf);
        // A full reward shows the glow with a fill of 0.
        Assert.Equal(0, page.img_farm.fillAmount);
        // Expected gold is the gold for the best fish record × gold_mult × the farm's base
        // multiplier × (1 + farm gold bonuses) × the maximum reward time.
        double expected = data.ins.setting.Get_gold(player.ins.fish.bestRecord) * player.ins.status.gold_mult
                          * data.ins.farm.reward_mult_base * (1 + farm.Get_status_sum(data_farm.Type.gold)) * farm.reward_time_max;
        int mark = log.Length;
        // The play time is read before claiming, and the claim must set time_gold to it.
        double now = player.ins.time.passed;
        var character = player.ins.character;
        // Level and exp are taken before the claim, so any exp paid shows as a change in either
        // one.
        var (lv, exp) = ((int)character.lv, (float)character.exp);
        Do("click ui_bottom_page_amber Click_Farm");
        Assert.Equal(gold + expected, (double)Cur("cur_gold").num, 6);   // the time counted is capped at the maximum
        Assert.True(character.lv > lv || character.exp > exp);           // and exp is paid too
        Assert.Contains("You got", Since(mark));
        Assert.Equal(now, (double)farm.time_gold);
        Do("click ui_bottom_page_amber Click_Farm");           // at once again: nothing
        Assert.Equal(gold + expected, (double)Cur("cur_gold").num, 6);
        Assert.Contains("Not charged yet.", Since(mark));
        Do("frames 1");
        Assert.False(page.img_farm_glow.gameObject.activeSelf);
        // Right after the claim the glow is off and the fill is above 0.99, the opposite of the
        // full state.
        Assert.True(page.img_farm.fillAmount > 0.99f);

        Do("click map_place:place_harbor_000 Click");          // the farm portal (cooled down by now)
        // The farm portal warps at once to place_farm_000.
        Do("click ui_map Click_Portal_Farm");
        Assert.Equal("place_farm_000", player.ins.ship.place_now?.name);
        mark = log.Length;
        // A portal at the farm gives "already there". After a new harbor target, the used portal
        // gives "Not charged yet".
        Do("click ui_map Click_Portal_Farm");
        Do("click map_place:place_harbor_000 Click");
        Do("click ui_map Click_Portal_Farm");
        Assert.Contains("You are already there.", Since(mark));
        Assert.Contains("Not charged yet.", Since(mark));
        // The refused warp leaves the ship's target on something other than the farm.
        Assert.NotEqual("place_farm_000", player.ins.ship.place?.name);
    }
}
