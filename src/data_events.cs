/*
 * Loads event assets from SO/events, drops those flagged prevent_load, and looks them up by asset
 * name or by calendar date. Each event's month-and-day window is rebuilt in the year of the tested
 * date, so one asset recurs every year. Skins are gathered from the global skin list on each read.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using System;

public class data_events {
    public List<data_events_element> list;

    public void LoadAll() {
        list = Resources.LoadAll("SO/events", typeof(data_events_element)).Cast<data_events_element>().ToList();
        list = list.Where(element => !element.prevent_load).ToList();
    }

    public data_events_element Get_element(string name, bool withPrefix) {
        if (withPrefix) return Get_element(name);
        // Without the prefix flag, "events_" is prepended, so "x" is looked up as "events_x".
        return Get_element(string.Format("events_{0}",name));
    }
    public data_events_element Get_element(string name) {
        // First throws InvalidOperationException when no asset has the name.
        return list.Where(l => l.name == name).First();
    }

    public List<data_events_element>Get_element_byDate(DateTime datetime) {
        return list.Where(l => l.isOn(datetime)).ToList();
    }
}

[System.Serializable]
public class data_events_element : ScriptableObject {
    /// <summary>학습용 설명</summary>
    public string discription;

    /// <summary>
    /// editor에서 쓰이며 에디터에서만 쓰임.
    /// </summary>
    public ObscuredDouble skin_price = 2000;

    public GameObject prefab_button {
        get {return Resources.Load(string.Format("Prefab/events/button/{0}",name), typeof(GameObject)) as GameObject;}
    }
    public GameObject prefab_ui {
        get {return Resources.Load(string.Format("Prefab/events/ui/{0}",name), typeof(GameObject)) as GameObject;}
    }

    public string name_withoutPrefix {get {return name.Replace("events_", string.Empty);}}

    public bool prevent_load;

    public MonthDatePair date_start;
    public MonthDatePair date_end;
    
    public bool isOn(DateTime date) {
        DateTime start = date_start.Get_DateTime(date.Year), end = date_end.Get_DateTime(date.Year);
        // When the end falls before the start, for example Dec 20 to Jan 10, the window wraps the
        // new year, so a date matches if it is on or after the start or before the end. The end is
        // exclusive in both branches.
        if (end < start)   // runs over the new year
            return start <= date || end > date;
        return start <= date && end > date;
    }

    /// <summary>보상 quest</summary>
    public data_quest_element quest;
    /// <summary>보상 currency</summary>
    public data_currency_element currency;

    public List<data_skin_element>skins {
        get {
            // Because _skins is set to null on every read, the list is always rebuilt: skins whose
            // events field is this asset, sorted by type.
            _skins = null; //null로 해두자.  2020/10/22
            if (_skins == null || _skins.Count <= 0) {
                _skins = data.ins.skin.list.Where(skin => skin.events == this).OrderBy(skin => skin.type).ToList();
            }
            return _skins;
        }
    }
    private List<data_skin_element> _skins;

    public data_tutorial_element tutorial;
}
