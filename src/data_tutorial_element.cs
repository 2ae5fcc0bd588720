using UnityEngine;

/// <summary>
/// Loaded from SO/tutorial by data_tutorial and keyed by asset name.
/// </summary>
[System.Serializable]
public class data_tutorial_element : ScriptableObject {
    /// <summary> 페이지들을 자식으로 가진 프리팹 </summary>
    public GameObject prefab;

    /// <summary> 이 rank에 도달하면 보여준다. -1이면 rank와 상관없음 </summary>
    public int reached_rank = -1;
}
