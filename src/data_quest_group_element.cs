/*
 * Quest group assets whose status is derived from their child quests and from the player's
 * finished group set. Children are found once, by scanning the loaded quest list for quests whose
 * parent_group is this group. That cached list feeds isActivated, the child counts and
 * currentStatus.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

[System.Serializable]
public class data_quest_group_element : ScriptableObject
{
    public enum Status
    {
        Hidden, Doing, Completed, Done
    }

    public enum Type{
        Main, Story, Parallel, Journal, Contents_Unlock
    }
    // Serionalized
    public Type type;
    public int order;

    public CurNumPair quest_group_reward;

    public ObscuredFloat reward_status_mult;

    #region isActivated
    /// <summary>
    /// True as soon as any child is in progress or finished.
    /// </summary>
    public bool isActivated
    {
        get
        {
            for (int i = 0; i < child_quest_elements.Count; i++)
            {
                if (player.ins.quest.doing.ContainsKey(child_quest_elements[i]) ||
                player.ins.quest.done.Contains(child_quest_elements[i]))
                    return true;
            }
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Cached on first access and never rebuilt, so quest data must be loaded before then;
    /// NonSerialized keeps the cache out of the asset. Sorting by info_type descending gives
    /// journal, encount, sub, then main.
    /// </summary>
    [System.NonSerialized] private List<data_quest_element> _child_quest_elements;
    public List<data_quest_element> child_quest_elements{
        get{
            if(_child_quest_elements == null){
                _child_quest_elements = data.ins.quest.quest_list.Where(quest => quest.parent_group == this)
                .OrderByDescending(quest => quest.info_type).ToList();
            }
            return _child_quest_elements;
        }
    }
    public int total_child_quest_count{
        get{
            return child_quest_elements.Count;
        }
    }
    /// <summary>
    /// Counts the children that the player's quest component reports as completed, rescanning on
    /// every read.
    /// </summary>
    public int completed_child_quest_count{
        get{
            int count = 0;
            foreach(var quest in child_quest_elements)
            {
                if(player.ins.quest.Is_Completed_Quest(quest))
                    count++;
            }
            return count;
        }
    }
    public string name_withoutPrefix{
        
		get{ return this.name.Replace("questgroup_", string.Empty); }
    }
    /// <summary>
    /// The group's own done entry wins and skips the child scan. Otherwise an active child makes
    /// the group Completed once completed children reach the total, and Doing until then. With no
    /// active child, or no children at all, it stays Hidden.
    /// </summary>
    public Status currentStatus
    {
        get
        {
            // (미시작 : 노출x) / (시작 : 진행중) / (완료 : 진행중) / (종료 : 완료)
            bool isDoing = false;
            bool isDone = false;

            isDone = player.ins.quest_group.done.Contains(this);
            if(isDone == false){
                for (int i = 0; i < child_quest_elements.Count; i++)
                {
                    if (player.ins.quest.doing.ContainsKey(child_quest_elements[i]) ||
                    player.ins.quest.done.Contains(child_quest_elements[i]))
                    {
                        isDoing = true;
                        break;
                    }
                }
            }
            
            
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
                    if(completed_child_quest_count >= total_child_quest_count){
                        return Status.Completed;
                    }else{
                        return Status.Doing;
                    }
                    
                }
                else // 명시적으로 완료함 (보상 수령)
                    return Status.Done;
            }
        }
    }
}
