/*
 * Loads every cutscene asset under Resources SO/cutscene into a list and finds one by name. The
 * caller can pass the name with or without the prefix.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_cutscene {
    public List<data_cutscene_element> list {get; private set;}

    public void LoadAll() {
        list = Resources.LoadAll("SO/cutscene", typeof(data_cutscene_element)).Cast<data_cutscene_element>().ToList();
    }

    public data_cutscene_element Get_element(string name, bool withPrefix) {
        if (withPrefix) return Get_element(name);
        // Without a prefix, PREFIX is prepended before the search, so "x" is looked up as
        // "cutscene_x".
        return Get_element(data_cutscene_element.PREFIX + name);
    }
    public data_cutscene_element Get_element(string name) {
        return list.Where(element => element.name == name).FirstOrDefault();
    }
}
