/*
 * Loads every data_craft_element under Resources SO/craft into a list. Get_element searches it by
 * prefix-less name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_craft {
    public List<data_craft_element> elements {get; private set;}

    public void LoadAll() {
        elements = Resources.LoadAll("SO/craft", typeof(data_craft_element)).Cast<data_craft_element>().ToList();
    }

    /// <summary> name : prefix(craft_)가 없는 이름 </summary>
    public data_craft_element Get_element(string name) {
        // Linear scan that returns the first match, or null when no name matches.
        return elements.Where(element => element.name_withoutPrefix == name).FirstOrDefault();
    }
}
