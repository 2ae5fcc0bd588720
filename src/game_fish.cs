using UnityEngine;
using System.Linq;

using CodeStage.AntiCheat.ObscuredTypes;

public class game_fish : MonoBehaviour
{
	// legend bonus time
	public const float TIME_LEGEND_BONUS_MAX = 60;
	public ObscuredFloat time_legend_bonus;

	private void Awake()
	{
		Refresher.Initiate.AddListener(Refresh_Init);
	}

	private void Refresh_Init()
	{
		Reset_Fish();
	}



	/* property */
	public ObscuredBool rank_add	{ get; private set; }
	
	public ObscuredInt lv			{ get; private set; }

	public data_fish_element fish	{ get; private set; }

	public ObscuredFloat time		{ get; private set; }	// seconds

	public ObscuredDouble life	    { get; private set; }	// hp

    public data_place_element now_place { get; private set; }

	public data_hidden_element now_hidden { get; private set; }

	public ObscuredBool canAuto		{ get; private set; }


	void Update()
	{
		if (time_legend_bonus > 0)
		{
			time_legend_bonus -= Time.deltaTime;
		}
	}


	// called at game
	public void Set_Fish (float charge)
	{
		fish = null;

		if (game.ins.sonar.isActive)
		{
			var list_hidden = player.ins.hidden.Get_elements_inReach();
			if (list_hidden.Count > 0)
			{
				now_hidden = list_hidden.First();
				fish = now_hidden.fish;

				rank_add = false;
				lv = player.ins.fish.bestRecord;
				time = 0.0f;
				life = 0;
				now_place = null;
				canAuto = false;
			}
		}

		if (fish == null)
		{
			now_place = player.ins.ship.place_now;

			/* type */
			data_fish.Type type = data_fish.Type.nor;
			rank_add = false;
			
			if (now_place == null)
			{
				type = data_fish.Type.nor;
				rank_add = false;
			}
			else
			if (now_place.type == data_place.Type.field)
			{
				var element_field = now_place as data_place_element_field;
				
	            // rank up : boss
	            if (now_place.rank == player.ins.character.rank)
	            {
	                var rank_rand = Random.Range(0, 100);
	                if (rank_rand < 80)
	                {
	                    type = data_fish.Type.boss;
	                    rank_add = true;
	                }
				}
	            else
	            // charge ready : boss
	            if (player.ins.place.Get_dic(now_place).charge_isReady)
	            {
					bool exist;
					if (player.ins.quest.Has_Task(element_field.fish_boss.name, out exist) && !exist)
					{
						type = data_fish.Type.boss;
					}
					else						
					if (player.ins.quest.Has_Task(element_field.fish_rare.name, out exist) && !exist)
					{
						type = data_fish.Type.rare;
					}
					else					
					if (element_field.boss_once)
					{
						type = data_fish.Type.rare;
					}
					else
					{
						var mult =  1 + player.ins.skin.Get_Stat(data_skin.Type.body).multSum;
						float rand = Random.Range(0, 100f);
						
						Debug.Log(string.Format("num:{0} / place:{1}", rand, player.ins.place.Get_dic(now_place).rand));
						
						if (rand <= 30f * mult)
						{
							if (player.ins.place.Get_dic(now_place).rand >= 100f - 10f * mult)
							{
								type = data_fish.Type.boss;
							}
							else
							{
								type = data_fish.Type.rare;
							}
						}
					}
	            }
            	else
	            // multiple boss : another fish
	            if (element_field.multiple_boss && element_field.another_avaliable_boss!= null)
	            {
	                type = element_field.another_avaliable_boss.type;
	            }
	        }
			else
	        // legend
	        if (now_place.type == data_place.Type.legend && player.ins.place.place_legend == now_place)
	        {
	            type = data_fish.Type.legend;
	        }

			// lv
			// common normal list lv
			var lv_new = Mathf.RoundToInt(Mathf.Lerp(
									data.ins.setting.Get_lvMin(player.ins.character.rank),
									data.ins.setting.Get_lvMax(player.ins.character.rank), 
									charge));

			// level difference min
			var lv_diff_min = data.ins.setting.Get_lvMin(player.ins.character.rank);

			// check fish
			switch (type)
			{
				/**** NORMAL FISH ****/
				case data_fish.Type.nor:
					var fish_nors = data.ins.fish.list.Where(normals => 
					{
						return normals.rank_min <= player.ins.character.rank && 
						normals.type == data_fish.Type.nor && 
						normals.resides_in_right_dimension;
					}).ToList();
					fish = fish_nors[Random.Range(0, fish_nors.Count)];
					break;
				/**** BOSS FISH ****/
				case data_fish.Type.boss:
					var element_field_boss = now_place as data_place_element_field;
					// another fish_boss;
					if (element_field_boss.multiple_boss && element_field_boss.another_avaliable_boss != null)
					{
						fish = element_field_boss.another_avaliable_boss;
					}
					else
					{
						fish = element_field_boss.fish_boss;
					}
					lv_diff_min = Mathf.Max(data.ins.setting.Get_lvMax(now_place.rank), lv_diff_min);
					break;
				/**** RARE FISH ****/
				case data_fish.Type.rare:
					var element_field_rare = now_place as data_place_element_field;
					fish = element_field_rare.fish_rare;
					lv_diff_min = Mathf.Max(data.ins.setting.Get_lvMax(element_field_rare.rank), lv_diff_min);
					break;
				/**** LEGEND FISH ****/
				case data_fish.Type.legend:
					if (player.ins.place.place_legend_upgrade)
					{
						fish = data.ins.fish.dic["fish_legend_essence"];
					}
					else
					{
						fish = data.ins.fish.dic["fish_legend_mermaid"];
					}
					break;
				/**** INFINITY ****/
				case data_fish.Type.infinite:
					var element_field_infinity = now_place as data_place_element_field;
					// another fish_boss;
					if (element_field_infinity.multiple_boss && element_field_infinity.another_avaliable_boss != null)
					{
						fish = element_field_infinity.another_avaliable_boss;
					}
					else
					{
						fish = element_field_infinity.fish_boss;
					}
					break;
			}

			// time
			time = fish.time;

			// life & chance
			if ((type == data_fish.Type.legend) || (type == data_fish.Type.infinite))
			{
				// special
				lv = 1;
				life = 0;
				canAuto = false;
			}
			else
			{
				if (lv_new < lv_diff_min)
				{
					lv_new = lv_diff_min;
				}

				lv = Mathf.RoundToInt(lv_diff_min 
							+ (lv_new - lv_diff_min) 
							* (1f - Mathf.Pow(1f - Random.Range(0,1f), 1 + player.ins.skin.Get_Stat(data_skin.Type.rod).multSum)));

				if (lv < 1)
				{
					lv = 1;
				}

				life = data.ins.setting.Get_fish_life_base(lv) * player.ins.dimension.get_fish_hp_mult(lv) * time;
				if (life <= 0)
				{
					life = 1;
				}

				canAuto = player.ins.fish.Auto_Success(fish, lv);
					
				// decrease hp for common
				if (fish.type == data_fish.Type.nor)
				{
					life *= 0.92f;
				}
				else
				if (fish.type == data_fish.Type.rare)
				{
					life *= 0.96f;
				}
			}
		}

		anim.ins.fish.Set_Fish(fish);
	}


	// open window fish calc
	// nomal fish
    // legend fish text
    // called by effect_fish -> rod down motion
	public void Finish_Fish(bool success)
	{
		if (fish == null)
		{
			return;
		}
		
		if (fish.type == data_fish.Type.hidden)
		{	
			if (success)
			{
				player.ins.hidden.Use_element(now_hidden);

				// multipler
				var mult = player.ins.status.rampage_mult_now;

				// add combo rampage
				game.ins.character.Add_rampage();

				// character exp
				player.ins.character.Add_Exp(data.ins.setting.Get_exp(lv, player.ins.character.lv) 
					* player.ins.status.exp_mult * mult);

				// pet exp
				player.ins.pet.Add_Exp(data.ins.setting.Get_exp(lv, player.ins.pet.lv) 
					* player.ins.status.exp_mult * mult);

				// gold
				var currency_add = data.ins.setting.Get_gold(lv) * player.ins.status.gold_mult * mult;
				player.ins.currency.gold.Add(currency_add, anim.ins.fish.prefab.pos_rod.position);

				// essence
				if (player.ins.currency.essence.num < player.ins.currency.essence.element.max)
				{
					player.ins.currency.essence.Add(1 * player.ins.status.trace_mult, anim.ins.fish.prefab.pos_rod.position);
				}

				// trace
				if (player.ins.character.base_rank >= data.ins.setting.amber_need_rank 
						&& player.ins.currency.trace.num < player.ins.currency.trace.element.max)
				{
					player.ins.currency.trace.Add(1 * player.ins.status.trace_mult, anim.ins.fish.prefab.pos_rod.position);
					if (player.ins.currency.trace.num > 0)
					{
						player.ins.quest.Add_Quest(data.ins.quest.Get_Quest_Element("quest_sub_legend_000", true));
					}
					
					if (player.ins.currency.trace.num >= player.ins.currency.trace.element.max)
					{
						addon.ins.setting.Vibrate_Play();
						sound.ins.Play_Sfx("sfx_fx_bell");
					}
				}

				// quest currency
				if (addon.ins.www.events_skin != null)
				{
					var element = addon.ins.www.events_skin.currency;
					if (element != null)
					{
						player.ins.currency.Get_dic(element.name).Add(Random.Range(1, 3), anim.ins.fish.prefab.pos_rod.position);
					}
				}
				
				// quest
				if (player.ins.character.rank > 1)
				{
					var element = addon.ins.www.events_quest;
					if (element != null)
					{
						player.ins.quest.Add_Quest(element);
					}
				}

				// record		
				player.ins.record.Add_num("record_fish_hidden_success");

				// item
				if (fish.reward_item != null)
				{
					player.ins.inven.Add(fish.reward_item, anim.ins.fish.prefab.pos_rod.position, true);
				}

				player.ins.quest.Add_Quest(data.ins.quest.Get_Quest_Element("quest_sub_farm_000", true));
			}
			else
			{
				ui.ins.alert.alert("alert_hidden_noauto");
			}
		}
		else
		if (fish.type == data_fish.Type.legend)
		{
			if (success)
			{
				player.ins.currency.trace.Use(player.ins.currency.trace.num);
				
				// multipler
				var mult = 10f;

				// add combo rampage
				game.ins.character.Add_rampage();

				// about play level
				var mult_lv = 1f;
				// upgraded
				if (player.ins.place.place_legend_upgrade)
				{
					mult_lv = 3f;
				}
				mult *= mult_lv;

				// character exp
				player.ins.character.Add_Exp(data.ins.setting.Get_exp(game.ins.fish_legend.lv_now, player.ins.character.lv) 
					* player.ins.status.exp_mult * mult);

				// pet exp
				player.ins.pet.Add_Exp(data.ins.setting.Get_exp(game.ins.fish_legend.lv_now, player.ins.pet.lv) 
					* player.ins.status.exp_mult * mult);

				// gold
				var currency_add = data.ins.setting.Get_gold(game.ins.fish_legend.lv_now) * player.ins.status.gold_mult * mult;
				player.ins.currency.gold.Add(currency_add, anim.ins.fish.prefab.pos_rod.position);

				var amber_num = game.ins.fish_legend.amber_num;

				ui.ins.alert.alert("alert_currency_get", true, data.ins.currecny.amber.toStringFormat(amber_num));
				
				player.ins.currency.amber.Add(amber_num, anim.ins.fish.prefab.pos_rod.position);

				// quest currency
				if (addon.ins.www.events_skin != null)
				{
					var element = addon.ins.www.events_skin.currency;
					if (element != null)
					{
						player.ins.currency.Get_dic(element.name).Add(Random.Range(1, 3), anim.ins.fish.prefab.pos_rod.position);
					}
				}
				
				// quest
				if (player.ins.character.rank > 1)
				{
					var element = addon.ins.www.events_quest;
					if (element != null)
					{
						player.ins.quest.Add_Quest(element);
					}
				}
				
				// record		
				player.ins.record.Add_num("record_fish_legend_success");

				// time bonus
				time_legend_bonus = TIME_LEGEND_BONUS_MAX;

				// #_ text popup
				ui.ins.popup.Add_legend(amber_num, anim.ins.fish.prefab.pos_rod.position);

				// autosave
				if (addon.ins.setting.autosave)
				{
					addon.ins.ralvaren.Cloud_Save_Auto();
				}
			}
			else
			{
				ui.ins.alert.alert("alert_legend_noauto");
			}
		}
		else
		if (fish.type == data_fish.Type.infinite)
		{
			if (success)
			{
				// check reward
				var fish_infinite = fish as data_fish_infinite_element;

				// add combo rampage
				game.ins.character.Add_rampage();

				// quest
				if (player.ins.character.rank > 1)
				{
					var element = addon.ins.www.events_quest;
					if (element != null)
					{
						player.ins.quest.Add_Quest(element);
					}
				}
				
				ui.ins.popup.Add_infinite(player.ins.fish.get_fish_bestrecord(fish.name), game.ins.fish_infinite.lv_now);
				fish_infinite.check_reward();
				player.ins.fish.Add_fish(fish_infinite, game.ins.fish_infinite.lv_now, false);
			}
			else
			{
				ui.ins.alert.alert("alert_infinite_noauto");
			}
		}
		else
		{
			if (success)
			{
				if (fish.type == data_fish.Type.boss)
				{
					if (rank_add)
					{
						// rank up
						player.ins.character.Add_Rank();

						// currency dimension	
						if (!player.ins.dimension.is_base_dimension())
						{
							player.ins.currency.dimension.Add(1 * player.ins.dimension.get_dimension_currency_mult(lv), anim.ins.fish.prefab.pos_rod.position);
						}
						
						// charge : get charge
						player.ins.place.Get_dic(now_place).Use_charge(true);
						player.ins.place.Get_dic(now_place).Set_Rand_int(0, 100);
					}
					else
					{
						// charge : not useup
						player.ins.place.Get_dic(now_place).Use_charge(false);
						player.ins.place.Get_dic(now_place).Set_Rand_int(0, 100);
					}
				}
				else
				if (fish.type == data_fish.Type.rare)
				{
					// charge : not useup
					player.ins.place.Get_dic(now_place).Use_charge(false);
					player.ins.place.Get_dic(now_place).Set_Rand_int(0, 100);
				}

				if (addon.ins.setting.tip == 1)
				{
					// on-boarding tip messege
					if (!game.ins.auto)
					{
		        		ui.ins.alert.alert("alert_tip_fish_success", 7, false);
					}
					else
					{
		        		ui.ins.alert.alert("alert_tip_fish_success_auto", 4, false);
					}
				}

				var mult = player.ins.status.rampage_mult_now;

				if (!game.ins.auto || game.ins.auto && player.ins.mastery.dic["mastery_auto"] >= 3)
				{
					game.ins.character.Add_rampage();
				}
				
				// character exp
				player.ins.character.Add_Exp(data.ins.setting.Get_exp(lv, player.ins.character.lv) 
					* player.ins.status.exp_mult * mult);

				// pet exp
				player.ins.pet.Add_Exp(data.ins.setting.Get_exp(lv, player.ins.pet.lv) 
					* player.ins.status.exp_mult * mult);

				// gold
				var currency_add = data.ins.setting.Get_gold(lv) * player.ins.status.gold_mult * mult;
				player.ins.currency.gold.Add(currency_add, anim.ins.fish.prefab.pos_rod.position);

				// item
				if (fish.reward_item != null)
				{
					player.ins.inven.Add(fish.reward_item, anim.ins.fish.prefab.pos_rod.position, true);
				}

				// trace
				if (player.ins.character.base_rank >= data.ins.setting.amber_need_rank 
						&& player.ins.currency.trace.num < player.ins.currency.trace.element.max)
				{
					player.ins.currency.trace.Add((Random.Range(0, 3)) * player.ins.status.trace_mult, anim.ins.fish.prefab.pos_rod.position);
					
					if (player.ins.currency.trace.num > 0)
					{
						player.ins.quest.Add_Quest(data.ins.quest.Get_Quest_Element("quest_sub_legend_000", true));
					}
					
					if (player.ins.currency.trace.num >= player.ins.currency.trace.element.max)
					{
						addon.ins.setting.Vibrate_Play();
						sound.ins.Play_Sfx("sfx_fx_bell");
					}
				}
				
				// essence
				if (Random.Range(0, 3) == 0)
				{
					if (player.ins.currency.essence.num < player.ins.currency.essence.element.max)
					{
						player.ins.currency.essence.Add(1 * player.ins.status.trace_mult, anim.ins.fish.prefab.pos_rod.position);
					}
				}

		        // quest currency
				if (addon.ins.www.events_skin != null)
				{
					var element = addon.ins.www.events_skin.currency;
					if (element != null)
					{
						player.ins.currency.Get_dic(element.name).Add(Random.Range(1, 3), anim.ins.fish.prefab.pos_rod.position);
					}
				}

				// quest
				if (player.ins.character.rank > 1)
				{
					var element = addon.ins.www.events_quest;
					if (element != null)
					{
						player.ins.quest.Add_Quest(element);
					}
				}

				player.ins.fish.Add_fish(fish, lv, true);

				player.ins.quest.Add_Quest(data.ins.quest.Get_Quest_Element("quest_main_000", true));
				player.ins.quest_group.tryInitialize();
				
				if (Random.Range(0, 20) < 1)
				{
					player.ins.quest.Add_Encount_Quest();
				}
				
				if (player.ins.record.Get_Dic("record_fish_success").isZero && player.ins.ship.isStartPos)
				{
					ui.ins.popup.Add_tutorial("tutorial_move");
					
					addon.ins.social.Achievement_progress("GPGS_ACHIEVEMENT_ID", "IOS", 100);
				}
				
				if (!game.ins.auto)
				{
					// record
					player.ins.record.Add_num("record_fish_success");
				}
				else
				{
					player.ins.record.Add_num("record_fish_success_auto");
				}
				player.ins.record.Add_num(string.Format("record_fish_{0}_success", fish.type.ToString()));
				
				
				if (!string.IsNullOrEmpty(fish.gpgs_acheivement))
				{
					addon.ins.social.Achievement_progress(fish.gpgs_acheivement, fish.gc_acheivement, 100);
				}

				#if UNITY_ANDROID
				// review
				addon.ins.review.Show();
				#endif

				// cutscene
				player.ins.cutscene.Show(fish.cutscene);
			}
			else
			{
				if (!game.ins.auto)
				{
					// record
					player.ins.record.Add_num("record_fish_fail");
				}
                
				if (addon.ins.setting.tip == 1)
				{
					// on-boarding tip messege
					if (!game.ins.auto)
					{
						if (fish.type == data_fish.Type.boss)
						{
			        		ui.ins.alert.alert("alert_tip_fish_fail_boss", 7, false);
						}
						else
						if (lv > player.ins.character.lv)
						{
			        		ui.ins.alert.alert("alert_tip_fish_fail_lv", 7, false);
						}
						else
						{
			        		ui.ins.alert.alert("alert_tip_fish_fail_tap", 7, false);
						}
					}
					else
					{
						if ((fish.type == data_fish.Type.nor && player.ins.mastery.dic["mastery_auto"] < 1) || 
							(fish.type == data_fish.Type.rare && player.ins.mastery.dic["mastery_auto"] < 4) || 
							(fish.type == data_fish.Type.boss && player.ins.mastery.dic["mastery_auto"] < 5))
						{
			        		ui.ins.alert.alert("alert_tip_fish_fail_auto_rare", 7, false);
						}
						else
						{
			        		ui.ins.alert.alert("alert_tip_fish_fail_auto_lv", 7, false);
						}
					}
				}
			}
		}

		if (addon.ins.setting.tip == 1)
		{
			// helper
			if (game.ins.charge_now < 0.08f && lv < player.ins.character.lv)
			{
				game.ins.helper.stat_charge_low++;
			}
			else
			{
				game.ins.helper.stat_charge_low = 0;
			}
			
			if (!success && game.ins.auto)
			{
				game.ins.helper.stat_autoFail++;
			}
			else
			{
				game.ins.helper.stat_autoFail = 0;
			}
			
			if (!success && !game.ins.auto)
			{
				game.ins.helper.stat_hard++;
			}
			else
			{
				game.ins.helper.stat_hard = 0;
			}
			
			if (!player.ins.ship.isUseful)
			{
				game.ins.helper.stat_needMove++;
			}
			else
			{
				game.ins.helper.stat_needMove = 0;
			}
		}

		// game count
		addon.ins.gc.fish_num++;
		
		Reset_Fish();

		Refresher.UI.Invoke();
	}

    // reset
    private void Reset_Fish()
    {
		rank_add = false;

		lv = 0;

		fish = null;

		time = 0.0f;
		life = 0;

		now_place = null;
    }
}
