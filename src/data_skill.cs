/*
 * Loads skill assets from Resources/SO/skill into both list and dic; Set_Dic must run before any
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;


public class data_skill
{
    public List<data_skill_element> list;

    public data_skill() {
    }

    public Dictionary<string, data_skill_element> dic { get; protected set; }

    public void Set_Dic()
    {
        Object[] array = Resources.LoadAll ("SO/skill", typeof(data_skill_element));

        this.list = new List<data_skill_element> ();
        dic = new Dictionary<string, data_skill_element> ();

        // list keeps every loaded asset, duplicates included, while dic keeps only the first per
        // name.
        foreach (data_skill_element skill in array) {
            this.list.Add (skill);
            if (!dic.ContainsKey (skill.name)) {
                dic.Add (skill.name, skill);
            }
        }
    }

    public data_skill_element Get_Dic(string name)
    {
        return dic.ContainsKey (name) ? dic [name] : null;
    }

    /// <summary>
    /// Named shortcuts through Get_Dic, giving null when that asset was not loaded.
    /// </summary>
    public data_skill_element fish
    {
        get { return Get_Dic("skill_fish"); }
    }

    public data_skill_element speed
    {
        get { return Get_Dic("skill_speed"); }
    }

    public data_skill_element haste
    {
        get { return Get_Dic("skill_haste"); }
    }
}
