/*
 * Loads quest and quest group assets from Resources and answers lookups over them. Set_Dic fills
 * quest_dic keyed by asset name and quest_group_list sorted by group type and then order. Every
 * getter reads these, so Set_Dic must run first or they hit null. The list queries filter quests
 * by start condition type and a live check, then sort them by kind through Quest_Enum_Order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class data_quest
{
    public data_quest() {
    }

    public List<data_quest_group_element> quest_group_list { get; protected set; }

    public Dictionary<string, data_quest_element> quest_dic { get; protected set; }
    public IEnumerable<data_quest_element> quest_list { get { return quest_dic.Values; } }

    public void Set_Dic(){
        Set_Quest_Dic ();
        Set_Quest_Group_List ();
    }

    /// <summary>
    /// When two assets share a name, the first one loaded is kept and later ones are dropped.
    /// </summary>
    private void Set_Quest_Dic(){
        Object[] list = Resources.LoadAll ( "SO/quest", typeof(data_quest_element));
        quest_dic = new Dictionary<string, data_quest_element> ();

        foreach (data_quest_element ele in list) {
            if (!quest_dic.ContainsKey (ele.name)) {
                quest_dic.Add (ele.name, ele);
            }
        }
    }
    private void Set_Quest_Group_List(){
        quest_group_list = Resources.LoadAll ("SO/quest_group", typeof(data_quest_group_element)).Cast<data_quest_group_element> ().ToList ();

        // Sorting by the enum value of type and then by order puts every Main group (order 1, 2,
        // 3…) before any Story group.
        quest_group_list = quest_group_list
            .OrderBy (quest_group => quest_group.type)
            .ThenBy (quest_group => quest_group.order)
            .ToList ();
    }

    /// <summary>
    /// Without the prefix, "quest_" is prepended and the call repeats with the prefix, so "abc" is
    /// looked up as "quest_abc". Unknown names give null.
    /// </summary>
    public data_quest_element Get_Quest_Element(string name, bool withprefix){
        if (withprefix) {
            return quest_dic.ContainsKey (name) ? quest_dic [name] : null;
        } else {
            return Get_Quest_Element ("quest_" + name, true);
        }
    }


    /// <summary>
    /// Linear scan of the sorted group list by exact name, returning null when nothing matches.
    /// </summary>
    public data_quest_group_element Get_Quest_Group_Element(string name, bool withprefix){
        if (!withprefix)
            name = "questgroup_" + name; //prefix복원하고 하기
        foreach (data_quest_group_element quest_group in quest_group_list) {
            if (quest_group.name.Equals (name))
                return quest_group;
        }
        return null;
    }
    /// <summary>
    /// Keeps quests that start after a previous quest and whose condition holds now. They are
    /// sorted by Quest_Enum_Order descending: encount (3), sub (2), main (1), journal (0), with any
    /// other kind (-1) last.
    /// </summary>
    public List<data_quest_element> Get_Next_Quest_list(data_quest_element quest_done)
    {
        return quest_list
            .Where (
                (quest) => {
                    return quest.init_condition.init_type == QuestInitCondition.QuestInitType.Prev_Quest
                        && quest.init_condition.checkCondition();})
            .OrderByDescending((quest) => {
                return Quest_Enum_Order(quest.info_type);
            }).ToList<data_quest_element>();
    }

	/// <summary>
	/// Same filter and order as above, for quests that start on arriving at a place.
	/// </summary>
	public List<data_quest_element> Get_Place_Quest_List(data_place_element place){
		return quest_list
            .Where (
                (quest) => {
                    return quest.init_condition.init_type == QuestInitCondition.QuestInitType.Arrive_Place
                        && quest.init_condition.checkCondition();})
            .OrderByDescending((quest) => {
                return Quest_Enum_Order(quest.info_type);
			}).ToList<data_quest_element>();
	}
    public List<data_quest_element> Get_Current_Rank_Quest_List(){
        return quest_list
            .Where(quest => quest.init_condition.init_type == QuestInitCondition.QuestInitType.Achieve_Rank 
                && quest.init_condition.checkCondition())
            .OrderByDescending((quest) => { return Quest_Enum_Order(quest.info_type); }).ToList();
    }
    /// <summary>
    /// Returns exactly the rank-started list from Get_Current_Rank_Quest_List.
    /// </summary>
    public List<data_quest_element> Get_Uncleared_Quest_List(){
        return Get_Current_Rank_Quest_List();
    }

    /// <summary>
    /// Sort priority per kind, separate from the enum's declared values; journal is declared last
    /// but ranks lowest here.
    /// </summary>
    private static int Quest_Enum_Order(data_quest.Type type){
        switch (type) {
        case data_quest.Type.journal:
            return 0;
        case data_quest.Type.main:
            return 1;
        case data_quest.Type.sub:
            return 2;
        case data_quest.Type.encount:
            return 3;
        default:
            return -1;
        }
    }

	public enum Type{
		main,
		sub, 
		encount, 
		journal
	};
}
