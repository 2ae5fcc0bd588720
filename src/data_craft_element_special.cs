using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> 특수 장소의 제작. 레벨당 보상 배수 </summary>
[System.Serializable]
public class data_craft_element_special : data_craft_element {
    /// <summary>
    /// ObscuredFloat keeps the value masked in memory. It converts to and from float implicitly.
    /// </summary>
    public ObscuredFloat mult;
}
