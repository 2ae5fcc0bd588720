/*
 * Loads hidden-fish entries and hidden groups from the same folder, SO/hidden, separating them by
 * asset type. Each entry points to its group. A group finds its members by scanning the global
 * entry list for that reference, optionally keeping only members whose rank is at or below a given
 * rank.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class data_hidden {
    public List<data_hidden_element> elements;
    public List<data_hidden_group> groups;

    public void LoadAll() {
        elements = Resources.LoadAll("SO/hidden", typeof(data_hidden_element)).Cast<data_hidden_element>().ToList();
        groups = Resources.LoadAll("SO/hidden", typeof(data_hidden_group)).Cast<data_hidden_group>().ToList();
    }
    public data_hidden_element Get_element(string name, bool withPrefix) {
        if (withPrefix) {
            return Get_element(name);
        }
        // Unlike the events lookup, a missing name returns null here through FirstOrDefault
        // instead of throwing.
        return Get_element("hidden_" + name);
    }
    public data_hidden_element Get_element(string name) {
        return elements.Where(l => l.name == name).FirstOrDefault();
    }
}

[System.Serializable]
public class data_hidden_element : ScriptableObject {
    public const string PREFIX = "hidden_";
    public string name_withoutPrefix {get {return name.Replace(PREFIX, string.Empty);}}
    public data_fish_element fish;
    public data_hidden_group group;
    public ObscuredInt rank;
    public ObscuredVector2 position;
}

[System.Serializable]
public class data_hidden_group : ScriptableObject {
    public string name_withoutPrefix {get {return name.Replace("hidden_group_", string.Empty);}}

    public List<data_hidden_element>elements {
        get {
            return data.ins.hidden.elements.Where(el => (el.group == this)).ToList();
        }
    }

    public List<data_hidden_element>elements_canUse(int rank) {
        // The rank is inclusive: with rank 3, members of rank 3 and below are returned, in load
        // order.
        return data.ins.hidden.elements.Where(el => (el.group == this) && el.rank <= rank).ToList();
    }

    public ObscuredFloat num_mult_inGroup;
}
