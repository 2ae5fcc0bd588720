/*
 * Loads every enhance asset from the Resources folder SO/enhance and keeps them as a list sorted
 * by each asset's order value, which sets the sequence they are shown in.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class data_enhance {
    public List<data_enhance_element> list {get; private set;}

    public void LoadAll() {
        list = Resources.LoadAll("SO/enhance", typeof(data_enhance_element)).Cast<data_enhance_element>().ToList();
        // OrderBy is a stable sort, so assets that share an order value keep the sequence LoadAll
        // returned them in.
        list = list.OrderBy(x => x.order).ToList();
    }
}

[System.Serializable]
public class data_enhance_element : ScriptableObject {
    public string info_editorOnly;
    public Sprite icon;

    /// <summary> enhance_container 화면 상에서 나타나는 순서 </summary>
    public int order;

    /// <summary> enhance 기능 담당 </summary>
    public UpgradeManager upgrade_manager;

    public string name_withoutPrefix {get {return name.Replace("enhance_", string.Empty);}}
}
