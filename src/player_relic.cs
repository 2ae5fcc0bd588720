/*
 * Keeps a level and a progress counter for each relic in data, read from and written to the relic
 * section of the player JSON under each relic's name without prefix. A relic's stat is its level
 * times its stat multiplier, and lookups go by data element or by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON_Ex;

public class player_relic : MonoBehaviour
{
    void Awake()
    {
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }
    public List<player_relic_element> list { get; private set; }
    public void Load()
    {
        this.list = new List<player_relic_element>();
        foreach (var item in data.ins.relic.list)
        {
            // Built from the data list, so every relic gets an entry, starting at level 0 when the
            // save lacks it.
            this.list.Add(new player_relic_element(item, player.ins.json["relic"][item.name_withoutPrefix]));
        }
    }
    public void Save()
    {
        player.ins.json["relic"] = new JSONClass();
        foreach (var item in this.list)
        {
            player.ins.json["relic"][item.element.name_withoutPrefix] = item.toJson();
        }
    }

    public float Get_stat_now(data_relic_element element)
    {
        return this.Get_element(element).Get_stat_now();
    }
    public float Get_stat_now(string element)
    {
        return this.Get_element(element).Get_stat_now();
    }
    public player_relic_element Get_element(data_relic_element element)
    {
        // Returns null when no entry holds this data element.
        return this.list.Where(el => el.element == element).FirstOrDefault();
    }
    public player_relic_element Get_element(string name)
    {
        // Matches the full name rather than the unprefixed save key, and First throws when nothing
        // matches.
        return this.list.Where(el => el.element.name == name).First();
    }
}

public class player_relic_element
{
    public player_relic_element(data_relic_element data, JSONNode json)
    {
        this.element = data;
        this.lv = 0;
        if (json["lv"] != null)
            this.lv = json["lv"].AsInt;
        this.num = 0;
        if (json["num"] != null)
            this.num = json["num"].AsInt;
    }
    public data_relic_element element { get; private set; }
    // 레벨
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv;
    // 다음 레벨까지 모은 수
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt num;
    public JSONNode toJson()
    {
        JSONNode j = new JSONClass();
        j["lv"].AsInt = this.lv;
        j["num"].AsInt = this.num;
        return j;
    }

    public bool isLvMax
    {
        get { return this.lv >= element.lv_max; }
    }

    public float Get_stat_now()
    {
        // Linear in level: level 3 with multiplier 0.05 gives 0.15, and level 0 gives 0.
        return (int)lv * (float)element.stat_mult;
    }

    #region Godmod
    public void godmod_set_max_level()
    {
        if (godmod.ins.isGodmod == false)
            return;
        // Progress toward the next level is cleared along with the level change.
        this.lv = element.lv_max;
        this.num = 0;
    }
    public void godmod_reset_level()
    {
        if (godmod.ins.isGodmod == false)
            return;
        this.lv = 0;
        this.num = 0;
    }
    #endregion
}
