// Jobs 27-32: quests, the fish collection, skins, the in-app shop, ads, daily rewards and events.
using System;
using System.Linq;
using UnityEngine;
using Host;
using Xunit;

public class ShopQuestTests : Play
{
    static data_quest_element Quest(string name) => data.ins.quest.Get_Quest_Element(name, true);
    static data_skin_element Skin(string name) => data.ins.skin.Get_item(name);
    bool Logged(string text) => log.ToString().Contains(text);

    /// <summary>The player's hand on the water: wakes, casts, hooks and fights until the condition holds.</summary>
    void Fish(Func<bool> until)
    {
        for (int i = 0; i < 5000 && !until(); i++)
        {
            var s = game.ins.state_now;
            if (s == game.state.sleep || s == game.state.idle || s == game.state.found || s == game.state.fight) Do("tap");
            Do("release"); Do("frames 3");
        }
        Assert.True(until(), "fishing did not get there: " + game.ins.state_now);
    }

    /// <summary>The timer server's clock at that moment (UTC), and the game reconnecting to it.</summary>
    void Clock(int month, int day, int hour)
    {
        GameServers.Clock = () => new DateTimeOffset(2026, month, day, hour, 0, 0, TimeSpan.Zero);
        addon.ins.www.Connect(false, true);
        Assert.True(Until(() => addon.ins.www.time.Month == month && addon.ins.www.time.Day == day, 5));
    }

    // 27: a quest from the first catch, its cell and popup, its task by fishing, finish and reward, the next quest's shortcut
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
        Assert.Contains("(3/3)", Do("print option_task"));
        Assert.True(ui.ins.popup.quest.button_done.interactable);
        double gold = player.ins.currency.gold.num;
        Do("click ui_popup_quest Click_Finish");
        Assert.Equal(gold + 50, (double)player.ins.currency.gold.num, 3);
        Assert.Contains(main0, player.ins.quest.done);
        Assert.True(player.ins.quest.doing.ContainsKey(Quest("quest_main_001")));

        // the next quest's task is at a place: its shortcut sends the ship there
        Do("click ui_quest_cell OnClick");
        Assert.True(Until(() => ui.ins.popup.quest.option_task.button_shortcut.activeSelf, 1));
        Do("click option_task Click_shortcut");
        Assert.Equal("place_field_000", player.ins.ship.place.name);
    }

    // 27: no reward before the task (or away from the reward place); shortcut refusals; journal, quest group, records; save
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
        Assert.Equal(0.5f, player.ins.quest.Get_task_Finish_rate(main4));

        // shortcut to a place not open yet
        var locked = data.ins.place.dic.Values.First(p => !p.isInteractable);
        ui.ins.popup.quest.option_task.Refresh("", false, locked, true);
        Do("click option_task Click_shortcut");
        Assert.True(Logged("This place is not open yet."));

        // the journal: its popup, and it finishes by itself when its task is full; its group is then completed
        var journal = Quest("quest_journal_000");
        player.ins.quest.Add_Quest(journal);
        Assert.True(Until(() => ui.ins.popup.journal.gameObject.activeSelf, 1));
        double potion = player.ins.currency.potion.num;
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
        Start();
        Assert.Contains(Quest("quest_journal_000"), player.ins.quest.done);
        Assert.True(player.ins.quest.doing.ContainsKey(Quest("quest_main_004")));
        Assert.Equal(10, (double)player.ins.record.Get_Dic("record_fish_success").num);
    }

    // 28: the collection shows caught fish by type; a caught fish's cell opens its popup, others are locked
    [Fact]
    public void FishCollection()
    {
        Fish(() => player.ins.fish.dic[data.ins.fish.dic["fish_nor_000"]] > 0);
        Do("open win_rewards");
        Do("click ui_win_rewards_fish Set_Type 2");
        var cells = Scene.Find("ui_win_rewards_fish").GetComponentsInChildren<ui_win_rewards_fish_cell>();
        Assert.All(cells, c => Assert.False(c.GetComponent<ui_button>().interactable));
        Do("click ui_win_rewards_fish Set_Type 0");
        cells = Scene.Find("ui_win_rewards_fish").GetComponentsInChildren<ui_win_rewards_fish_cell>();
        Assert.True(cells[0].GetComponent<ui_button>().interactable);
        Assert.False(cells[1].GetComponent<ui_button>().interactable);
        Do("click ui_win_rewards_fish_cell OnClick");
        Assert.True(Until(() => ui.ins.popup.fish.gameObject.activeSelf, 1));
        Assert.Equal("fish_nor_000", ui.ins.popup.fish.text_name.text);
    }
}
