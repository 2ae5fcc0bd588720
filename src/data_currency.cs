/*
 * Indexes every data_currency_element under Resources SO/currency by asset name. Each named
 * accessor below looks up its fixed key through Get_Dic at every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class data_currency {
    public Dictionary<string, data_currency_element> dic {get; private set;}

    public void Set_Dic() {
        Object[] array = Resources.LoadAll("SO/currency", typeof(data_currency_element));

        dic = new Dictionary<string, data_currency_element>();

        // When two assets share a name, the first one loaded is kept and later ones are skipped.
        foreach (data_currency_element element in array) {
            if (!dic.ContainsKey(element.name))
                dic.Add(element.name, element);
        }
    }

    /// <summary>
    /// Returns null for an unknown name rather than throwing. So an accessor whose asset is missing
    /// returns null, and its callers must allow for that.
    /// </summary>
    public data_currency_element Get_Dic(string name) {
        if (dic.ContainsKey(name))
            return dic[name];
        return null;
    }

    /// <summary>
    /// Keys include the cur_ prefix, because the dictionary uses full asset names.
    /// </summary>
    public data_currency_element gold {get {return Get_Dic("cur_gold");}}
    public data_currency_element gem {get {return Get_Dic("cur_gem");}}
    public data_currency_element diamond {get {return Get_Dic("cur_diamond");}}
    public data_currency_element potion {get {return Get_Dic("cur_potion");}}
    public data_currency_element mana {get {return Get_Dic("cur_mana");}}
    public data_currency_element mastery {get {return Get_Dic("cur_mastery");}}
    public data_currency_element amber {get {return Get_Dic("cur_amber");}}
    public data_currency_element essence {get {return Get_Dic("cur_essence");}}
    public data_currency_element autosell {get {return Get_Dic("cur_autosell");}}
    public data_currency_element trace {get {return Get_Dic("cur_trace");}}
    public data_currency_element dimension {get {return Get_Dic("cur_dimension");}}
    public data_currency_element vip {get {return Get_Dic("cur_vip");}}
}
