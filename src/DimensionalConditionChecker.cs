/*
 * Evaluates a list of conditions as a logical AND: check_condition walks them in order and stops
 * at the first whose check fails, and an empty list yields true. Each Condition reads live player
 * state through player.ins, so the result reflects the moment it is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 차원(기본/평행 세계)을 고려한 조건들. 모든 조건을 만족하면 true.
/// </summary>
[System.Serializable]
public class DimensionalConditionChecker
{
    [System.Serializable]
    public class Condition
    {
        public enum Condition_Type
        {
            Achieve_Rank, Arrive_Place, Clear_Quest
        }

        public Condition_Type type;

        /// <summary> 조건을 보는 차원 </summary>
        public Dimension_Type dimension = Dimension_Type.Both;
        /// <summary> 평행 세계의 난이도, 0이면 아무 난이도 </summary>
        public int dimension_difficulty;

        public int target_rank;
        public data_place_element target_place;
        public data_quest_element target_quest;

        public bool check()
        {
            switch (type)
            {
                case Condition_Type.Achieve_Rank:
                    // The rank compared is the one for the dimension picked in rank_in_dimension;
                    // dimension_difficulty plays no part for this type.
                    return rank_in_dimension >= target_rank;
                case Condition_Type.Arrive_Place:
                    // Both the dimension and difficulty check and the place check must pass; a
                    // null place_now fails before the comparison with target_place.
                    return player.ins.dimension.is_in_target_dimension(dimension, dimension_difficulty)
                        && player.ins.ship.place_now != null && player.ins.ship.place_now == target_place;
                case Condition_Type.Clear_Quest:
                    // Quest conditions ignore dimension and difficulty entirely.
                    return player.ins.quest.done.Contains(target_quest);
                default:
                    return false;
            }
        }

        /// <summary> 조건 차원의 rank (Both면 지금 차원의 rank) </summary>
        int rank_in_dimension
        {
            get
            {
                switch (dimension)
                {
                    case Dimension_Type.Base:
                        return player.ins.character.base_rank;
                    case Dimension_Type.Parallel:
                        return player.ins.character.parallel_rank;
                    // Both, and any value not listed above, falls back to the character's current
                    // rank.
                    default:
                        return player.ins.character.rank;
                }
            }
        }
    }

    public List<Condition> conditions = new List<Condition>();

    public bool check_condition()
    {
        foreach (var condition in conditions)
        {
            if (!condition.check())
                return false;
        }
        return true;
    }
}
