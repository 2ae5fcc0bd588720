using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_place_element : ScriptableObject {
    public data_place.Type type;

    /// <summary> 이 장소가 열리는 rank </summary>
    public ObscuredInt rank;

    public Sprite icon;

    /// <summary> 지도 위 위치 </summary>
    public ObscuredVector2 position;

    /// <summary> true면 평행세계와 공유되는 장소. false면 평행세계에서 따로 가진다. </summary>
    public ObscuredBool constant;

    public ObscuredBool prevent_load;

    /// <summary> 장소 업그레이드 (monument 등) </summary>
    public UpgradeManager upgrade_manager = new UpgradeManager();

    /// <summary> 장소가 열렸는지 볼 때 쓰는 rank. 공유되는 장소는 기본 세계의 rank </summary>
    int rank_now {
        get {
            // Shared places use the base world's rank. All other places use the current rank.
            if (constant) return player.ins.character.base_rank;
            return player.ins.character.rank;
        }
    }

    /// <summary> 지도에 보임 : 열렸거나 다음에 열릴 장소 </summary>
    public bool isVisible {get {return rank_now + 1 >= rank;}}

    /// <summary> 갈 수 있음 : 열린 장소 </summary>
    public bool isInteractable {get {return rank_now >= rank;}}
}
