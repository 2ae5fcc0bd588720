using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> 낚시터 </summary>
[System.Serializable]
public class data_place_element_field : data_place_element {
    public data_fish_element fish_boss;
    public data_fish_element fish_rare;

    /// <summary> 보스는 퀘스트나 rank up에서만 나오고, charge로는 rare만 나온다 </summary>
    public ObscuredBool boss_once;

    /// <summary> fish_boss 외에 다른 보스가 있는 낚시터 </summary>
    public ObscuredBool multiple_boss;
    public List<data_fish_element> fish_boss_another = new List<data_fish_element>();

    /// <summary> 지금 나올 수 있는 다른 보스 (rank와 차원이 맞는 것) </summary>
    public data_fish_element another_avaliable_boss {
        get {
            // Takes the first match in list order, using the current rank rather than base_rank.
            // Returns null when no boss fits.
            return fish_boss_another.Where(fish => fish.rank_min <= player.ins.character.rank && fish.resides_in_right_dimension).FirstOrDefault();
        }
    }
}
