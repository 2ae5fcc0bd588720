/*
 * Keeps the player's balance and total amount spent for every currency in the data table, plus a
 * second "_parallel" balance for each currency whose constant flag is false, so that the parallel
 * world keeps its own balance. Load and Save are hooked to the Refresher events in Awake: Load
 * rebuilds the dictionary from the save JSON or from the table's init values, and Save writes num
 * and num_used back. Every public add, use and check goes through get_currency, which picks the
 * base or parallel entry from the constant flag and the current dimension state.
 * player_currency_element holds one balance: it clamps additions at the max, mails any overflow,
 * clamps spending at the min, and reports the amounts spent to records and quests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using scene;
using SimpleJSON_Ex;

public class player_currency : MonoBehaviour
{
    /// <summary>
    /// Keys are the data table keys plus "key_parallel" for each non-constant currency. Load
    /// replaces the whole dictionary, so an element fetched before a Load no longer belongs to it
    /// afterwards.
    /// </summary>
    Dictionary<string, player_currency_element> dic = new Dictionary<string, player_currency_element>();

    void Awake()
    {
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }
    /// <summary>
    /// Only the base key is tested here, but get_currency may still return the parallel entry. An
    /// unknown name gives null rather than an exception.
    /// </summary>
    public player_currency_element Get_dic(string name)
    {
        if(dic.ContainsKey(name))
            return get_currency(name);
        return null;
    }
    /// <summary>
    /// Each of these properties is resolved on every read, so the same property returns a different
    /// object after the dimension state changes.
    /// </summary>
    public player_currency_element gold { get { return get_currency("cur_gold"); } }
    public player_currency_element gem { get { return get_currency("cur_gem"); } }
    public player_currency_element diamond { get { return get_currency("cur_diamond"); } }
    public player_currency_element potion { get { return get_currency("cur_potion"); } }
    public player_currency_element mana { get { return get_currency("cur_mana"); } }
    public player_currency_element mastery { get { return get_currency("cur_mastery"); } }
    public player_currency_element amber { get { return get_currency("cur_amber"); } }
    public player_currency_element dimension { get { return get_currency("cur_dimension"); } }
    public player_currency_element autosell { get { return get_currency("cur_autosell"); } }
    public player_currency_element trace { get { return get_currency("cur_trace"); } }
    public player_currency_element essence { get { return get_currency("cur_essence"); } }
    public player_currency_element vip { get { return get_currency("cur_vip"); } }

    private player_currency_element get_currency(string key)
    {
        // Constant currencies always use the base entry. For the others, Base and Fake_Base use
        // the base entry, and Parallel uses the parallel one; for example, a non-constant
        // "cur_gem" read in Parallel looks up "cur_gem_parallel".
        if (data.ins.currecny.Get_Dic(key).constant == true)
            return dic[key];
        else
        {
            if(player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base)
                return dic[key];
            else
                return dic[key+"_parallel"];
        }
    }

    public void Load()
    {
        // A fresh dictionary lets Load run again without dic.Add throwing on duplicate keys.
        dic = new Dictionary<string, player_currency_element>();
        var keys = data.ins.currecny.dic.Keys;
        foreach (string key in keys)
        {
            add_currency_to_dic(key);
            // The element is read back after insertion only to check its constant flag.
            var currency = this.dic[key].element;
            if(currency.constant == false)
                add_parallel_currency_to_dic(key);
        }
    }

    private void add_currency_to_dic(string key)
    {
        // With saved data, both the saved balance and the used total are read. Otherwise the
        // table's init value is used with zero spent.
        if(player.ins.json["currency"][key] != null)
        {
            dic.Add(key, new player_currency_element(key, player.ins.json["currency"][key].AsDouble, player.ins.json["currency_used"][key].AsDouble));
        }
        else
        {
            dic.Add(key, new player_currency_element(key, data.ins.currecny.dic[key].init, 0));
        }
    }
    private void add_parallel_currency_to_dic(string key)
    {
        string parallel_key = key + "_parallel";
        if(player.ins.json["currency"][parallel_key] != null)
        {
            // The element is built with the base key, so the parallel balance shares the base
            // currency's data entry and its min, max and init; only the dictionary key differs.
            dic.Add(parallel_key, new player_currency_element(key, player.ins.json["currency"][parallel_key].AsDouble, player.ins.json["currency_used"][parallel_key].AsDouble));
        }
        else
        {
            dic.Add(parallel_key, new player_currency_element(key, data.ins.currecny.dic[key].init, 0));
        }
    }

    public void Save()
    {
        // Parallel entries are written under their "_parallel" keys, which
        // add_parallel_currency_to_dic reads back.
        foreach (var item in this.dic)
        {
            player.ins.json["currency"][item.Key].AsDouble = item.Value.num;
            player.ins.json["currency_used"][item.Key].AsDouble = item.Value.num_used;
        }
    }

    /// <summary>
    /// Only the parallel entries are returned to init with zero used; base balances stay as they
    /// are.
    /// </summary>
    public void reset_parallel_currency()
    {
        var keys = data.ins.currecny.dic.Keys;
        foreach (string key in keys)
        {
            var currency = this.dic[key].element;
            if (currency.constant == false)
            {
                this.dic[key+"_parallel"].Reset();
            }
        }
    }

    public bool Can_Add(CurNumPair pair)
    {
        return get_currency(pair.currency.name).Can_Add(pair.num);
    }
    public void Add(CurNumPair pair, Vector3? effect_pos, bool isWorldPos)
    {
        get_currency(pair.currency.name).Add(pair.num, effect_pos, isWorldPos);
    }
    public void Add_Mail(CurNumPair pair, Vector3? effect_pos, bool isWorldPos, string overflow)
    {
        get_currency(pair.currency.name).Add_Mail(pair.num, effect_pos, isWorldPos, overflow);
    }

    /// <summary>
    /// Each pair is checked against the current balance on its own, so two pairs for the same
    /// currency are not summed.
    /// </summary>
    public bool Can_Adds(List<CurNumPair> list)
    {
        foreach (CurNumPair pair in list)
        {
            if (Can_Add(pair) == false)
                return false;
        }
        return true;
    }
    /// <summary>
    /// No effect position is given, so no UI effect plays.
    /// </summary>
    public void Adds(List<CurNumPair> pair_list)
    {
        Adds(pair_list, null, false);
    }
    public void Adds(List<CurNumPair> pair_list, Vector3? effect_pos, bool isWorldPos)
    {
        foreach(CurNumPair pair in pair_list)
        {
            get_currency(pair.currency.name).Add(pair.num, effect_pos, isWorldPos);
        }
    }
    public void Adds_Mail(List<CurNumPair> pair_list, Vector3? effect_pos, bool isWorldPos, string overflow)
    {
        foreach(CurNumPair pair in pair_list)
        {
            get_currency(pair.currency.name).Add_Mail(pair.num, effect_pos, isWorldPos, overflow);
        }
    }

    public bool Can_Use(CurNumPair pair)
    {
        return get_currency(pair.currency.name).Can_Use(pair.num);
    }
    public void Use(CurNumPair pair)
    {
        get_currency(pair.currency.name).Use(pair.num);
    }
    public bool Can_Uses(List<CurNumPair> pair_list)
    {
        foreach (var pair in pair_list)
        {
            if (get_currency(pair.currency.name).Can_Use(pair.num) == false)
                return false;
        }
        return true;
    }
    /// <summary>
    /// No affordability check happens here, and Use clamps the balance at the min, so calling
    /// Can_Uses first is what keeps spending within the balance.
    /// </summary>
    public void Uses(List<CurNumPair> pair_list)
    {
        foreach (var pair in pair_list)
        {
            Use(pair);
        }
    }
}

/// <summary>
/// Balance and used total are ObscuredDouble values; the limits come from the currency's data
/// entry.
/// </summary>
public class player_currency_element
{

    public player_currency_element(string element_name, double num, double num_used)
    {
        this.element = data.ins.currecny.dic[element_name];
        this.num = num;
        this.num_used = num_used;
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble num { get; private set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble num_used { get; private set; }
    public data_currency_element element { get; private set; }

    public bool Can_Add(double num)
    {
        // Example: with num 90 and max 100, adding 10 gives true and adding 11 gives false. Add
        // itself never rejects an amount; it clamps it.
        return this.num + num <= this.element.max;
    }
    public void Add(double num)
    {
        Add(num, null, false);
    }
    public void Add(double num, Vector3? effect_pos, bool isWorldPos = true)
    {
        // Additions to a locked currency are dropped without an alert.
        if (this.element.check_currency_unlocked() == false)
            return;
        // Negative amounts become zero, so Add can never lower the balance.
        if (num < 0)
            num = 0;
        // Example: max 100, num 95, add 10 gives remain 5, which is at most 10, so the max alert
        // shows and 5 is added. At num 100, remain is 0 and the method returns without an alert.
        var remain = this.element.max - this.num;
        if (remain <= 0) 
            return;
        else if (remain <= num)
        {
            ui.ins.alert.alert("alert_max_" + this.element.name_withoutPrefix, true);
            num = remain;
        }
        this.num += num;
        // The effect shows the amount actually added, after clamping.
        if (effect_pos != null)
            ui.Effect(this.element, num, (Vector3)effect_pos, isWorldPos);
    }
    public void Add_Mail(double num, Vector3? effect_pos, bool isWorldPos, string overflow)
    {
        // Example: max 100, num 95, num 10 mails 5 and adds 5. If the room equals the amount
        // exactly, nothing is mailed. The overflow is mailed before Add runs its unlock check.
        var remain = this.element.max - this.num;
        if (remain < num)
        {
            var overflow_num = num - remain;
            num = remain;
            player.ins.mail.Add(new CurNumPair(this.element, overflow_num), overflow);
            ui.ins.alert.alert("mail_added", false);
        }
        Add(num, effect_pos, isWorldPos);
    }

    public bool Can_Use(double num)
    {
        return this.num - num >= this.element.min;
    }
    public void Use(double num)
    {
        // num_used grows by the full amount even when the balance is clamped. For example, num 3,
        // min 0, use 5 gives num 0 and num_used plus 5.
        this.num -= num;
        this.num_used += num;
        if (this.num < this.element.min)
            this.num = this.element.min;
        else if (this.num > this.element.max)
            this.num = this.element.max;

        // Records and quests get the floored whole amount; for example, 2.7 is counted as 2.
        var num_int = (int)Math.Floor(num);
        player.ins.record.Add_num($"record_{this.element.name}", num_int);
        player.ins.quest.Add_Task(this.element.name, num_int);
    }
    public void Reset()
    {
        this.num = element.init;
        this.num_used = 0;
    }
    public bool isFull
    {
        get{ return this.num >= this.element.max; }
    }
    public string toStringFormat(bool withIcon)
    {
        return this.element.toStringFormat(this.num, withIcon);
    }
    /// <summary>
    /// Adding max is clamped by Add to the room left, so the balance ends at max if the currency is
    /// unlocked. Vector3.zero is not null, so the effect plays.
    /// </summary>
    public void Godmod_GetMax()
    {
        if (godmod.ins.isGodmod == false)
            return;
        Add((double)element.max, Vector3.zero, true);
    }
    public void Godmod_RemoveAll()
    {
        // Sets the balance straight to zero, skipping the min clamp, num_used and the unlock
        // check.
        this.num = 0;
        ui.ins.alert.alert("!!!!PEARL REMOVED!!!!!!", true);
        Refresher.UI.Invoke();
    }
}
