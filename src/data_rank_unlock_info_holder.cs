/*
 * Builds a rank-keyed table of what becomes available at each rank: places, turrets, skills,
 * currencies and manual entries listed in the inspector. Awake creates the table and registers
 * initiate_datas on Refresher.Initiate, which refills the table whenever that event fires. Keys
 * stay in ascending order because the table is a SortedDictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class data_rank_unlock_info_holder : MonoBehaviour
{
    [System.NonSerialized]
    public SortedDictionary<int, List<RankUnlockObject>> rank_contents_pair;

    public List<ManualRankUnlockObject> unlockables_manual;

    void Awake()
    {
        rank_contents_pair = new SortedDictionary<int, List<RankUnlockObject>>();
        Refresher.Initiate.AddListener(initiate_datas);
    }

    /// <summary>
    /// Clearing first lets the event fire repeatedly without duplicating entries. The call order
    /// fixes the order within each rank, with places first and manual entries last.
    /// </summary>
    void initiate_datas()
    {
        MyDebug.Log("RankUnlockInfo Init");
        // 데이터 중복 복사 방지
        rank_contents_pair?.Clear();
        init_place_datas();
        init_turret_datas();
        init_skill_datas();
        init_currency_datas();
        init_manuals();
    }

    /// <summary>
    /// Debug dump per rank; an entry with no asset, such as a turret, prints its turret_no.
    /// </summary>
    void LogRankContentsData(){
        foreach(var rank_key in rank_contents_pair.Keys){
            List<RankUnlockObject> rank_contents = rank_contents_pair[rank_key];
            MyDebug.Log("Rank Key : " + rank_key);
            foreach(var rank_content in rank_contents){
                MyDebug.Log("Obj : " + rank_content.type 
                + " / " + (rank_content.obj == null ? rank_content.turret_no.ToString() : rank_content.obj.name));
            }
        }
    }

    /// <summary>
    /// Field and legend places are skipped; every other place is listed under its own rank.
    /// </summary>
    void init_place_datas()
    {
        foreach (data_place_element place in data.ins.place.list)
        {
            if (place.type == data_place.Type.field) // 자신의 낚시터는 제외
                continue;
            else if(place.type == data_place.Type.legend)
                continue;

            List<RankUnlockObject> rank_contents = get_or_init_dict_by_rank(place.rank);
            rank_contents.Add(new RankUnlockObject(RankUnlockObject.Type.Place, place, place.icon));
        }
    }

    /// <summary>
    /// Turrets are stored by array index i, matching data_setting_turret.no, and grouped by
    /// need_rank.
    /// </summary>
    void init_turret_datas()
    {
        for (int i = 0; i < data.ins.setting.turret.Length; i++)
        {
            data_setting_turret turret_data = data.ins.setting.turret[i];

            List<RankUnlockObject> rank_contents = get_or_init_dict_by_rank(turret_data.need_rank);
            rank_contents.Add(new RankUnlockObject(RankUnlockObject.Type.Turret, i, turret_data.icon));
        }
    }

    /// <summary>
    /// Skills come from the keys of the player's skill dictionary, not from the static skill data.
    /// </summary>
    void init_skill_datas()
    {
        foreach (data_skill_element skill in player.ins.skill.dic.Keys)
        {
            int rank = skill.need_rank;

            List<RankUnlockObject> rank_contents = get_or_init_dict_by_rank(rank);
            rank_contents.Add(new RankUnlockObject(RankUnlockObject.Type.Skill, skill, skill.icon));
        }
    }
    /// <summary>
    /// Currencies tied to an event, or of rank 0, are skipped; every other currency goes under its
    /// rank.
    /// </summary>
    void init_currency_datas()
    {
        foreach (data_currency_element currency in data.ins.currecny.dic.Values)
        {
            if (currency.event_need != null || (int)currency.rank == 0) // 이벤트로 얻어지거나, 기초 화폐
                continue;

            int rank = currency.rank;

            List<RankUnlockObject> rank_contents = get_or_init_dict_by_rank(rank);
            rank_contents.Add(new RankUnlockObject(RankUnlockObject.Type.Currency, currency, currency.icon));
        }
    }

    void init_manuals()
    {
        foreach (var unlockable in unlockables_manual)
        {
            List<RankUnlockObject> rank_contents = get_or_init_dict_by_rank(unlockable.target_rank);
            rank_contents.Add(new RankUnlockObject(RankUnlockObject.Type.Manual, unlockable.icon));
        }
    }

    /// <summary>
    /// Creates the list for a rank the first time it is requested, so each rank key maps to one
    /// shared list.
    /// </summary>
    List<RankUnlockObject> get_or_init_dict_by_rank(int rank_key)
    {
        if (!rank_contents_pair.ContainsKey(rank_key))
            rank_contents_pair[rank_key] = new List<RankUnlockObject>();
        return rank_contents_pair[rank_key];
    }

    [System.Serializable]
    public class ManualRankUnlockObject
    {
        public int target_rank;
        public Sprite icon;
    }
}
