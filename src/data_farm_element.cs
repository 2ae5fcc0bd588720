using UnityEngine;

/// <summary> 농장 장식. craft로 만들고 레벨을 올린다 </summary>
[System.Serializable]
public class data_farm_element : ScriptableObject {
    public const string PREFIX = "farm_";
    /// <summary>
    /// Removes every "farm_" in the name.
    /// </summary>
    public string name_withoutPrefix {get {return name.Replace(PREFIX, string.Empty);}}

    public data_farm.Type type;
    public data_craft_element craft;
    public GameObject prefab;
}
