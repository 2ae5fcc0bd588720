/*
 * Quest definitions as ScriptableObject assets, plus the serialized start condition and task they
 * embed. data_quest_element derives its live status and current target place from the player's
 * quest state. In that state, doing maps a quest to its progress count and done holds finished
 * quests. QuestInitCondition decides whether a quest may start. data_quest_element_task describes
 * what must be gathered or reached and builds its progress text.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

[System.Serializable]
public class data_quest_element : ScriptableObject
{
    public enum Status
    {
        Hidden, Doing, Completed, Done
    }

    /// <summary>
    /// Back reference that data_quest_group_element uses to collect its child quests.
    /// </summary>
    public data_quest_group_element parent_group;

    public QuestInitCondition init_condition;

    public data_quest.Type info_type;
    public data_npc_element info_npc;

    public data_quest_element_task task;
    public data_tutorial_element tutorial_after_quest_done;

    public data_place_element reward_place;
    public Dimension_Type reward_dimension;
    [ConditionalEnumShowAttribute("reward_dimension", true, Dimension_Type.Parallel)]
    public int reward_dimension_difficulty;
    
    public List<CurNumPair> reward;
    public List<data_skin_element> reward_skin;
    public ObscuredBool reward_disabled;
    public data_cutscene_element reward_cutscene;

    public bool player_in_target_dimension
    {
        get
        { return player.ins.dimension.is_in_target_dimension(reward_dimension, reward_dimension_difficulty); }
    }

    /// <summary>
    /// While progress is below task.num the target is the task place, and after that the reward
    /// place. With num 3, progress 2 points to task.place and progress 3 to reward_place. Quests
    /// not in progress have no target.
    /// </summary>
    public data_place_element target_now
    {
        get
        {
            if (!player.ins.quest.doing.ContainsKey(this))
                return null;
            if (player.ins.quest.doing[this] < task.num)
                return task.place;
            else
                return reward_place;
        }
    }

	/// <summary>
	/// Replace removes every occurrence of "quest_", not only a leading one.
	/// </summary>
	public string name_withoutPrefix{
		get{ return this.name.Replace("quest_", string.Empty); }
	}

	/// <summary>
	/// A quest in done reports Done even if it is still in doing. Otherwise, being in doing gives
	/// Completed once the reward can be claimed and Doing until then. Being in neither gives
	/// Hidden.
	/// </summary>
	public Status currentStatus
	{
		get
		{
			bool isDoing = player.ins.quest.doing.ContainsKey(this);
			bool isDone = player.ins.quest.done.Contains(this);

			if (!isDoing) // 진행중일 수 없음
			{
				if (!isDone) // 완료 하지도 않음
					return Status.Hidden;
				else // 완료 했음
					return Status.Done;
			}
			else // 진행중이거나 완료
			{
				if (!isDone) // 아직 완료하지 않음
				{
					if (player.ins.quest.Get_Can_Reward(this)) {
						return Status.Completed;
					} else {
						return Status.Doing;
					}
                    
				}
				else // 명시적으로 완료함 (보상 수령)
					return Status.Done;
			}
		}
	}
}

/// <summary>
/// Serialized rule for when a quest begins; the data_quest list queries match on init_type and then
/// call checkCondition.
/// </summary>
[System.Serializable]
public class QuestInitCondition
{
    public enum QuestInitType
    {
        Manual, Achieve_Rank, Arrive_Place, Prev_Quest, Random_Encount, Server_Event
    };

    public QuestInitType init_type;

    [ConditionalEnumShowAttribute("init_type", true, QuestInitType.Achieve_Rank, QuestInitType.Arrive_Place, QuestInitType.Prev_Quest, QuestInitType.Random_Encount)]
    public DimensionalConditionChecker condition_checker;

    /// <summary>
    /// Only for quests started by a previous quest: returns the target of the first Clear_Quest
    /// condition. Gives null when the type differs or no such condition exists.
    /// </summary>
    public data_quest_element init_quest
    {
        get
        {
            if (init_type != QuestInitType.Prev_Quest)
                return null;
            foreach (var condition in condition_checker.conditions)
            {
                if (condition.type == DimensionalConditionChecker.Condition.Condition_Type.Clear_Quest)
                    return condition.target_quest;
            }
            return null;
        }
    }

    /// <summary>
    /// Same lookup for Arrive_Place quests, returning the place of the first Arrive_Place
    /// condition.
    /// </summary>
    public data_place_element init_place {
        get {
            if (init_type != QuestInitType.Arrive_Place)
                return null;

            foreach (var condition in condition_checker.conditions)
            {
                if (condition.type == DimensionalConditionChecker.Condition.Condition_Type.Arrive_Place)
                    return condition.target_place;
            }

            return null;
        }
    }

    /// <summary>
    /// Manual quests never pass here, so the automatic list queries never pick them up. Every other
    /// type defers to condition_checker, which must then be set.
    /// </summary>
    public bool checkCondition()
    {
        if (init_type == QuestInitType.Manual)
            return false;
        return condition_checker.check_condition();
    }
}

[System.Serializable]
public class data_quest_element_task
{
    public ScriptableObject so; // 이 퀘스트에서 가져와야 하는 리소스
    public ObscuredInt num;     // 수량 
    public data_place_element place;    // 이 퀘스트에서 특정 장소로 가야 하는 경우

    public Dimension_Type task_active_dimension;
    [ConditionalEnumShowAttribute("task_active_dimension", true, Dimension_Type.Parallel)]
    public int task_active_dimension_difficulty;

    public bool isExist
    {
        get { return so != null; }
    }

    /// <summary>
    /// Picks a localized format by the runtime type of so; the first matching type wins. Most keys
    /// receive now and num as progress plus the localized name. Fish use a key built from the fish
    /// type, currencies also pass quad, and skin and place tasks show only the name. Any other so,
    /// including none, yields just now as text.
    /// </summary>
    public string Get_Language(int now)
    {
        if (so is data_fish_element)
        {
            data_fish_element fish = (data_fish_element)so;
            return stringFormat.get_language("task_fish_" + fish.type.ToString(), new object[] { now, num, stringFormat.get_language(fish.name) });
        }
        else if (so is data_currency_element)
        {
            data_currency_element cur = (data_currency_element)so;
            return stringFormat.get_language("task_cur", new object[] { now, num, stringFormat.get_language(cur.name), cur.quad });
        }
        else if (so is data_skin_element)
        {
            data_skin_element skin = (data_skin_element)so;
            return stringFormat.get_language("task_skin_set", new object[] { stringFormat.get_language(skin.name) });
        }
		else if (so is data_place_element)
		{
			data_place_element place = (data_place_element)so;
			return stringFormat.get_language("task_place", new object[] { stringFormat.get_language(place.name) });
		}
        else if (so is data_record_element)
        {
            data_record_element recortd = (data_record_element)so;
            return stringFormat.get_language("task_record", new object[] { now, num, stringFormat.get_language(recortd.name) });
        }
        else if (so is data_skill_element)
        {
            data_skill_element skill = (data_skill_element)so;
            return stringFormat.get_language("task_skill", new object[] { now, num, stringFormat.get_language(skill.name) });
        }
        else
            return now.ToString();
    }
    
    /// <summary>
    /// Whether the player is in the dimension and difficulty where this task counts, as judged by
    /// the player's dimension component.
    /// </summary>
    public bool player_in_target_dimension
    {
        get
        { return player.ins.dimension.is_in_target_dimension(task_active_dimension, task_active_dimension_difficulty); }
    }
}
