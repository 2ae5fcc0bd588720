using UnityEngine;

[System.Serializable]
public class data_cutscene_element : ScriptableObject {
    public const string PREFIX = "cutscene_";
    /// <summary>
    /// Removes every "cutscene_" in the name.
    /// </summary>
    public string name_withoutPrefix {get {return name.Replace(PREFIX, string.Empty);}}

    /// <summary> cutscene_mgr를 가진 컷씬 프리팹 </summary>
    public GameObject prefab;
}
