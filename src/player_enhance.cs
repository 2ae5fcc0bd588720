/*
 * Keeps the player's level for each enhancement in the data table, saved under "enhance" and keyed
 * by name_withoutPrefix. Upgrade pays the cost from the cost formula through player_currency and
 * raises lv up to lv_max_now. Refund lowers lv and pays back the refund cost only if it fits under
 * the currency max. Stats come from lv through the buff formula.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine;
using scene;
using SimpleJSON_Ex;

public class player_enhance : MonoBehaviour
{
    void Awake()
    {
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }
    public List<player_enhance_element> list { get; private set; }
    public void Load()
    {
        // One element is made per data entry; an entry with no saved data starts at lv 0.
        this.list = new List<player_enhance_element>();
        foreach (var item in data.ins.enhance.list)
        {
            this.list.Add(new player_enhance_element(item, player.ins.json["enhance"][item.name_withoutPrefix]));
        }
    }
    public void Save()
    {
        // The node is replaced, so saved entries that are no longer in the data table are dropped.
        player.ins.json["enhance"] = new JSONClass();
        foreach (var item in this.list)
        {
            player.ins.json["enhance"][item.element.name_withoutPrefix] = item.toJson();
        }
    }

    public float Get_stat_now(data_enhance_element element)
    {
        return this.Get_element(element).Get_stat_now();
    }
    public float Get_stat_now(string element)
    {
        return this.Get_element(element).Get_stat_now();
    }
    public player_enhance_element Get_element(data_enhance_element element)
    {
        // Gives null when nothing matches, so Get_stat_now(data_enhance_element) then throws a
        // NullReferenceException.
        return this.list.Where(el=>el.element == element).FirstOrDefault();
    }
    public player_enhance_element Get_element(string name)
    {
        // Matches on element.name, not name_withoutPrefix, and First throws when nothing matches.
        return this.list.Where(el=>el.element.name == name).First();
    }

    public void Godmod_AllMax()
    {
        if(godmod.ins.isGodmod == false)
            return;
        foreach (var item in list)
        {
            // Sets the level directly, with no currency spent.
            item.lv = item.element.upgrade_manager.lv_max_now;
        }
    }
}

public class player_enhance_element
{
    public player_enhance_element(data_enhance_element data, JSONNode json)
    {
        this.element = data;
        this.lv = 0;
        if (json["lv"] != null)
            this.lv = json["lv"].AsInt;
    }
    public data_enhance_element element { get; private set; }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv;
    public JSONNode toJson()
    {
        JSONNode j = new JSONClass();
        j["lv"].AsInt = this.lv;
        return j;
    }


    public bool isLvMax
    {
        get{ return this.lv >= element.upgrade_manager.lv_max_now;}
    }

    public CurNumPair Upgrade_need
    {
        get{ return this.element.upgrade_manager.upgrade_cost_formular.getUpgradeCost(lv); }
    }
    public void Upgrade()
    {
        // Both the max check and the cost use the level before the increment.
        if(this.lv >= element.upgrade_manager.lv_max_now)
            return;
        var need = this.Upgrade_need;
        if (player.ins.currency.Can_Use(need) == false)
            ui.ins.alert.alert("alert_no_currency", true);
        else
        {
            player.ins.currency.Use(need);
            sound.ins.Play_Sfx("sfx_fx_upgrade");
            this.lv++;
        }
    }

    public CurNumPair Refund_need
    {
        get { return this.element.upgrade_manager.upgrade_cost_formular.getRefundCost(lv); }
    }
    public void Refund()
    {
        if(this.lv <= 0)
            return;
        var pair = this.Refund_need;
        // The refund is computed at the current level, before the decrement. The alert key names
        // amber whichever currency the refund uses.
        if (player.ins.currency.Can_Add(this.Refund_need))
        {
            player.ins.currency.Add(pair, Vector3.zero, true);
            this.lv--;
        }
        else
            ui.ins.alert.alert("alert_max_amber", true);
    }
    public float Get_stat_now()
    {
        return element.upgrade_manager.buff_stat_formular.Calculate(lv);
    }
    /// <summary>
    /// For Increase, the stat is multiplied by 100; otherwise 1 is subtracted first, so 1.25 shows
    /// as 25. "0.##" keeps up to two decimals.
    /// </summary>
    public string Get_Stat_Info()
    {
        float percent = 0f;
        if (this.element.upgrade_manager.buff_stat_formular.op_type == Data_Enhance_Upgrade_Effect.OpType.Increase)
            percent = Get_stat_now() * 100;
        else
            percent = (Get_stat_now()-1) * 100;
        return stringFormat.get_language("info_"+element.name, percent.ToString("0.##"));
    }
}
