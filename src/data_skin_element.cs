using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_skin_element : ScriptableObject {
    public static string Get_Prefix(data_skin.Type type) {
        return string.Format("skin_{0}_", type.ToString());
    }
    /// <summary>
    /// Replace strips every occurrence of the prefix, not only a leading one. For a hat skin,
    /// "skin_hat_007" gives "007".
    /// </summary>
    public string name_withoutPrefix {get {return name.Replace(Get_Prefix(type), string.Empty);}}

    public data_skin.Type type;

    public Sprite icon;
    public GameObject prefab;
    public Material material;
    /// <summary> body 스킨의 뒷면 </summary>
    public Material material_sub;

    public ObscuredInt rank_min;
    public ObscuredInt rank_max;

    public CurNumPair price = new CurNumPair();

    /// <summary> 이벤트 스킨일 경우, 그 이벤트 </summary>
    public data_events_element events;
    /// <summary> 상점에서 살 수 없는 스킨을 얻는 곳 </summary>
    public string from;

    /// <summary>
    /// When set, data_skin.Set_Dic skips this asset entirely.
    /// </summary>
    public ObscuredBool prevent_load;
    /// <summary> 특별 상점에 나오지 않음 </summary>
    public ObscuredBool prevent_shop;

    /// <summary> rank -> rank+1 업그레이드 비용 </summary>
    public CurNumPair price_upgrade(int rank) {
        // Cost grows linearly and keeps the same currency. With price.num 100, rank 0 costs 100
        // and rank 2 costs 300.
        return new CurNumPair(price.currency, (double)price.num * (rank + 1));
    }
}
