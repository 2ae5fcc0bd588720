/*
 * Record assets whose reward tiers are looked up by rank. reward_need_now and reward_now share one
 * rule and give -1 or null past the last tier.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


[System.Serializable]
public class data_record_element : ScriptableObject
{
    public NeedRewardPair[] reward;
    public NeedRewardPair reward_term;
    public ObscuredInt reward_term_rank_max;
    
    // Serialized

    public int reward_need_now(int rank)
    {
        if (rank < 0)
            rank = 0;

        // Negative ranks count as 0, and ranks inside reward use their own entry. Beyond that,
        // reward_term applies for reward_term_rank_max more ranks, or without end when that is 0
        // or less. With 3 entries and a max of 2, ranks 3 and 4 use the term and rank 5 gives -1.
        if (reward.Length > rank){
            return reward[rank].need;
        }else if (reward_term_rank_max <= 0 || reward_term_rank_max + reward.Length > rank){
            return reward_term.need;
        }
        
        return -1;
    }

    public int reward_need_max
    {
        get { return reward_term.need * 2 - 1; }
    }
    public CurNumPair reward_now(int rank)
    {
        if (rank < 0)
            rank = 0;
        
        if (reward.Length > rank){
            return reward[rank].reward;
        }else if (reward_term_rank_max <= 0 || reward_term_rank_max + reward.Length > rank){
            return reward_term.reward;
        }
        return null;
    }

    [System.Serializable]
    public struct NeedRewardPair
    {
        public ObscuredInt need;
        public CurNumPair reward;
    }
}
