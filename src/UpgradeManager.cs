using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 레벨을 올리는 것들(enhance, monument 등)의 업그레이드 정보.
/// rank에 따라 열리는 최대 레벨, 레벨별 비용, 레벨별 능력치.
/// </summary>
[System.Serializable]
public class UpgradeManager {
    [System.Serializable]
    public class RankLvPair {
        /// <summary> 기본 세계 rank </summary>
        public int rank;
        /// <summary> 이 rank부터 올릴 수 있는 최대 레벨 </summary>
        public int lv_max;
    }

    /// <summary> rank별로 열리는 최대 레벨 </summary>
    public List<RankLvPair> lv_max_by_rank = new List<RankLvPair>();

    public Data_Enhance_Upgrade_Cost upgrade_cost_formular = new Data_Enhance_Upgrade_Cost();
    public Data_Enhance_Upgrade_Effect buff_stat_formular = new Data_Enhance_Upgrade_Effect();

    /// <summary> 지금 rank로 올릴 수 있는 최대 레벨 </summary>
    public int lv_max_now {
        get {
            int rank = player.ins.character.base_rank;
            // Highest lv_max among reached ranks: entries (0,10) and (5,20) at rank 3 give 10;
            // nothing reached gives 0.
            return lv_max_by_rank.Where(pair => pair.rank <= rank).Select(pair => pair.lv_max).DefaultIfEmpty(0).Max();
        }
    }

    /// <summary> 최대 레벨이 더 열리는 다음 rank. 더 없으면 0 </summary>
    public int next_rank_needed {
        get {
            int rank = player.ins.character.base_rank;
            // Lowest rank above the current one; 0 means no further rank opens more levels.
            return lv_max_by_rank.Where(pair => pair.rank > rank).Select(pair => pair.rank).DefaultIfEmpty(0).Min();
        }
    }
}
