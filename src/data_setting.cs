/*
 * Game balance asset: serialized tuning values plus constant-driven curves for damage, gold,
 * experience, level caps and fish life. Several members read live player state through player.ins,
 * so they only work once the player exists.
 */
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_setting : ScriptableObject
{
    const float dps_base = 30, dps_mult = 1.01f;
    const float gold_base = 10, gold_mult = 1.02f;
    public const float EXP_NEED_BASE = 4.8f;
    public const float EXP_NEED_MULT = 1.005f;

    const float rod_gold_base = 8, rod_gold_mult = 1.008f;

    const float lvMax_mult = 1.1f;
    const float fish_life_mult_base = 0.8f, fish_life_mult = 1.006f;

	public const int TPS_MAX = 5;
	public const int TPS_OVER = 2;

	const double skill_potion_mana_base = 30;

    public const int MAX_RANK = 47;

    public ObscuredFloat rod_dps_mult;

    public data_setting_turret[] turret;

    public ObscuredFloat time_wait_min, time_wait_max, time_found, time_done;

    public ObscuredInt rampage_need_rank;
	public ObscuredInt mastery_need_rank;
    public ObscuredInt amber_need_rank;

    public ObscuredFloat place_special_002_min, place_special_002_mult;

    public data_quest_element pet_need_quest;
    public ObscuredFloat pet_dps_mult;

	public ObscuredFloat sonar_distance_base;
	public ObscuredFloat sonar_distance_mult;
    public ObscuredInt sonar_rank;
	public ObscuredFloat sonar_reach_base;
	public ObscuredFloat sonar_reach_mult;

	public ObscuredFloat portal_need_mana_rate;
	public ObscuredInt portal_rank;

    [HideInInspector]
    public ObscuredVector2 default_position = new Vector2(401, 176);

    /// <summary>
    /// Linear times exponential growth; at level 10 it is 30 × 10 × 1.01^10, about 331.
    /// </summary>
    public double Get_dps_base(int lv){
        return dps_base * lv * Mathf.Pow(dps_mult, lv);
    }

    public double Get_gold(int lv){
        return gold_base * Mathf.Pow (gold_mult, lv);
    }

	public int exp_lvDiff_max{
		get{
			// Three quarters of the current rank's level span, but never below 20. At rank 10 the
			// span is 31 − 24 = 7, which gives 5, so 20 is used.
			int lv_diff_max = Mathf.RoundToInt((Get_lvMax(player.ins.character.rank) - Get_lvMin(player.ins.character.rank)) * 0.75f);
            int decisevie_lv = 20;
            return Mathf.Max(lv_diff_max, decisevie_lv);
		}
	}
	/// <summary>
	/// Experience factor that falls from 1 to 0 as the character's level exceeds the target level,
	/// then is squared. With a cap of 20, a gap of 10 gives 0.5² = 0.25 and a gap beyond 20 gives
	/// 0. A target level above the character's counts as no gap.
	/// </summary>
	public float Get_exp(int lv, int lv_character){
        int diff = lv_character - lv;
        if (diff < 0)
            diff = 0;
        int diff_max = exp_lvDiff_max;
        float exp = 0;
        if (diff > diff_max)
            exp = 0;
        else
            exp = Mathf.Pow(Mathf.Lerp(1, 0, (float)diff / diff_max), 2);
        
        return exp;
	}

    public double rod_gold_need(int lv){
        return data.ins.setting.Get_gold(lv) * (rod_gold_base * Mathf.Pow(rod_gold_mult, lv));
    }

    /// <summary>
    /// Below MAX_RANK the cap uses the next rank, so rank 10 gives floor(11 × 1.1^11) = 31, while
    /// rank 47 uses 47 itself.
    /// </summary>
    public int Get_lvMax(int rank){
        if (rank < MAX_RANK)
            rank++;
        return Mathf.FloorToInt(rank * Mathf.Pow(lvMax_mult, rank));
    }
    public int Get_lvMin(int rank){
        return Mathf.FloorToInt(rank * Mathf.Pow(lvMax_mult, rank) * 0.95f);
    }

    public double Get_fish_life_base(int lv){
        return Get_dps_base(lv) * Mathf.Pow(fish_life_mult, lv) * fish_life_mult_base;
    }

	/// <summary>
	/// Grows by 0.0002 per potion used and stops at 1 after 5000 uses, so skill_potion_mana ranges
	/// from 30 to 60.
	/// </summary>
	public double skill_potion_correction{
		get{
            return Mathf.Clamp01((float)(0.0002 * player.ins.currency.potion.num_used));
		}
	}
	public double skill_potion_mana{
		get{
			return skill_potion_mana_base * (1 + skill_potion_correction);
		}
	}
    public int max_lv
    {
        get { return Get_lvMax(player.ins.character.rank); }
    }

    public float place_special_002_rate
    {
        get
        {
            // Reads the player's "place_special_002" entry, which must exist, and truncates its
            // rand to an integer before scaling.
            return  place_special_002_min + (int)player.ins.place.dic["place_special_002"].rand * place_special_002_mult;
        }
    }
}
