/*
 * Loads skin assets from Resources SO/skin and groups them by skin Type, keyed by full asset name.
 * Assets flagged prevent_load are dropped from both the list and the dictionary. Get_dic builds
 * the full key from a type and a short name, and falls back to that type's DEFAULT skin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_skin {
    public enum Type {
        body,
        hair,
        hat,
        inven,
        pet,
        rod,
        ship,
        skill,
        turret_00,
        turret_01,
        turret_02,
        turret_03
    }

    /// <summary> 처음부터 가지고 있는 스킨의 이름 (skin_{type}_000) </summary>
    public const string DEFAULT = "000";

    public List<data_skin_element> list {get; private set;}

    public Dictionary<Type, Dictionary<string, data_skin_element>> dic {get; private set;}

    public void Set_Dic() {
        list = Resources.LoadAll("SO/skin", typeof(data_skin_element)).Cast<data_skin_element>().Where(element => !element.prevent_load).ToList();

        dic = new Dictionary<Type, Dictionary<string, data_skin_element>>();
        // Creates an inner dictionary for every Type first, so dic[type] lookups succeed even for
        // types with no loaded skins.
        foreach (Type type in System.Enum.GetValues(typeof(Type))) {
            dic.Add(type, new Dictionary<string, data_skin_element>());
        }

        foreach (data_skin_element element in list) {
            // A duplicate name within a type keeps the first asset loaded.
            if (!dic[element.type].ContainsKey(element.name))
                dic[element.type].Add(element.name, element);
        }
    }

    /// <summary> name : prefix(skin_{type}_)가 없는 이름. 없는 스킨이면 기본 스킨 </summary>
    public data_skin_element Get_dic(Type type, string name) {
        // For example, Type.hat with name "003" gives the key "skin_hat_003". If that key is
        // absent, "skin_hat_000" is returned.
        string key = string.Format("{0}{1}", data_skin_element.Get_Prefix(type), name);
        if (dic[type].ContainsKey(key))
            return dic[type][key];
        return Get_Default(type);
    }

    public data_skin_element Get_Default(Type type) {
        // Indexes directly, so it throws if the default skin for that type is missing or was
        // filtered out by prevent_load.
        return dic[type][string.Format("{0}{1}", data_skin_element.Get_Prefix(type), DEFAULT)];
    }

    /// <summary> name : prefix가 있는 이름 </summary>
    public data_skin_element Get_item(string name) {
        return list.Where(element => element.name == name).FirstOrDefault();
    }
}
