/*
 * Runs the same per-frame life tracking during the fight state and keeps amber_num current from
 * the two counters. Finish_Fish reads amber_num and lv_now when a legend catch succeeds.
 */
using UnityEngine;
using System;
using System.Collections;

public class game_fish_legend : MonoBehaviour
{
    public const double LV_MULT = 1.0007;

    // rate
    public int rate_now;
	public double life_target_rate_before;
	public double life_target_rate;

    // lv
	public int lv_now;
	public double life_target_lv;

	// reward
	public double amber_num;

	private IEnumerator cor;

	public void Play ()
	{
		if (cor != null)
		{
			StopCoroutine(cor);
			cor = null;
		}
		
		cor = IE_Play();
		StartCoroutine(cor);
	}
	
	private IEnumerator IE_Play ()
	{
	    rate_now = 0;
	    life_target_rate = 1;
	    lv_now = 0;
	    life_target_lv = 1;

		// Each pass sets amber_num to rate_now × 1.0007^lv_now × (1 + place stat sum), times 3 if
		// the place is upgraded, times (highest cleared dimension + 1). For example, rate 5, level
		// 100, no stats, not upgraded and dimension 0 give about 5 × 1.0725 ≈ 5.36.
		while (game.ins.state_now == game.state.fight)
		{
            while (life_target_rate < game.ins.life_left)
            {
                rate_now += 1;
                life_target_rate_before = life_target_rate;
                life_target_rate = data.ins.setting.Get_fish_life_base(rate_now * 10) * game.ins.fish.fish.time;
            }
            
            // lv_now steps one level at a time against the same life_left, so it grows about ten
            // times faster than rate_now.
            while (life_target_lv < game.ins.life_left)
            {
                lv_now += 1;
                life_target_lv = data.ins.setting.Get_fish_life_base(lv_now) * game.ins.fish.fish.time;
            }

            // amber
            amber_num = rate_now * Math.Pow(LV_MULT, lv_now) 
                * (1f + player.ins.place.Get_dic(game.ins.fish.now_place).Get_Stat_Sum()) 
                * (player.ins.place.place_legend_upgrade ? 3f : 1f);

            // dimension bonus
            amber_num *= player.ins.dimension.highest_cleared_dimension + 1;

			yield return null;
		}

		cor = null;
	}
}
