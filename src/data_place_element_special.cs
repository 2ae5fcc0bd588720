using UnityEngine;

/// <summary> 특수 장소 (미니게임, 연금술, 포탈) </summary>
[System.Serializable]
public class data_place_element_special : data_place_element {
    /// <summary> 아이템을 기부해서 장소를 업그레이드 하는 제작. 없으면 null </summary>
    public data_craft_element crafts_for_upgrade;
}
