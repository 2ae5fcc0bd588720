/*
 * Loads all place assets from SO/place into list, including those flagged prevent_load. The
 * name-keyed dictionary skips flagged assets and keeps only the first asset of each name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_place {
    public enum Type {harbor, field, special, monument, legend, farm}

    /// <summary>언락되지 않을 place도 list에 포함된다</summary>
    public List<data_place_element> list {get; private set;}

    public Dictionary<string, data_place_element> dic {get; private set;}

    public void Set_Dic() {
        list = Resources.LoadAll("SO/place", typeof(data_place_element)).Cast<data_place_element>().ToList();

        dic = new Dictionary<string, data_place_element>();

        foreach (data_place_element element in list) {
            if (element.prevent_load) continue;
            if (!dic.ContainsKey(element.name)) dic.Add(element.name, element);
        }
    }
}
