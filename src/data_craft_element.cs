using System.Collections.Generic;
using UnityEngine;

/// <summary> 아이템을 모아서 레벨을 올리는 제작 </summary>
[System.Serializable]
public class data_craft_element : ScriptableObject {
    public const string PREFIX = "craft_";
    /// <summary>
    /// Replace removes every occurrence of "craft_" in the name, not only a leading one.
    /// </summary>
    public string name_withoutPrefix {get {return name.Replace(PREFIX, string.Empty);}}

    /// <summary> 레벨별 필요한 아이템 (needs[lv] : lv -> lv+1) </summary>
    public List<ItemNumPair_List> needs = new List<ItemNumPair_List>();
}
