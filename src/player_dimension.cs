/*
 * Tracks which of two worlds the player is in (solid_current_dimension: 0 for base, non-zero for
 * parallel), the selected parallel difficulty, clear counts per difficulty, the highest difficulty
 * cleared, and whether the portal door is active; all of these are saved and loaded through
 * Refresher. dimension_state combines the world index with the ship's fake-base flag, and
 * is_base_dimension and is_in_target_dimension expose it to other code. When the door opens while
 * inactive, every parallel copy is reset and saved. Each world switch saves first, then fires
 * AfterDimensionChanged and a UI refresh. The current difficulty also scales fish HP and dimension
 * currency rewards.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using scene;

public class player_dimension : MonoBehaviour
{
    public enum Dimension_State {Base, Parallel, Fake_Base}
    [HideInInspector] public int solid_current_dimension;
    /// <summary>
    /// Toggles between 0 and 1; any non-zero current index gives 0.
    /// </summary>
    public int solid_other_dimension { get {return (this.solid_current_dimension == 0 ? 1 : 0); } }
    
    public bool is_base_dimension(bool deceived_by_fake_dimension = false)
    {
        // With the flag set, Fake_Base counts as base.
        return deceived_by_fake_dimension? (this.dimension_state == Dimension_State.Base || this.dimension_state == Dimension_State.Fake_Base) : (this.dimension_state == Dimension_State.Base);
    }
    public bool is_in_target_dimension(Dimension_Type target, int target_dimension_difficulty)
    {
        return is_in_target_dimension(target, false, target_dimension_difficulty);
    }
    /// <summary>
    /// For Parallel, a difficulty of 0 (ANY_DIMENSION_DIFFICULTY) matches any difficulty; otherwise
    /// the current difficulty must equal it exactly. Both always matches, and other values never
    /// match.
    /// </summary>
    public bool is_in_target_dimension(Dimension_Type target, bool deceived_by_fake_dimension = false, int target_dimension_difficulty = 0)
    {
        switch (target)
        {
            case Dimension_Type.Base:
                return is_base_dimension(deceived_by_fake_dimension);
            case Dimension_Type.Parallel:
            {
                if (0 == target_dimension_difficulty)
                    return (is_base_dimension(deceived_by_fake_dimension) == false);
                else
                    return (is_base_dimension(deceived_by_fake_dimension) == false) && (this.current_dimension_difficulty == target_dimension_difficulty);
            }
            case Dimension_Type.Both:
                return true;
            default:
                return false;
        }
    }
    public const int ANY_DIMENSION_DIFFICULTY = 0;
    [HideInInspector] public int current_dimension_difficulty;
    public const int MAX_DIFFICULTY = 8;
    [HideInInspector] public int highest_cleared_dimension; 
    /// <summary>
    /// Takes the highest difficulty whose condition holds (at least 1) and caps it at highest
    /// cleared plus 1. For example, conditions met up to 5 with highest cleared 2 gives 3. It reads
    /// the first MAX_DIFFICULTY entries of difficulty_unlock_conditions.
    /// </summary>
    public int max_possible_difficulty 
    {
        get
        {
            int max = 1;
            for (int i = 0; i < MAX_DIFFICULTY; ++i)
            {
                if (this.difficulty_unlock_conditions[i].conditionChecker.check_condition() && (max <= this.difficulty_unlock_conditions[i].difficulty))
                {
                    max = this.difficulty_unlock_conditions[i].difficulty;
                }
            }
            return Mathf.Min(this.highest_cleared_dimension + 1, max);
        }
    }
    /// <summary>
    /// Created only in Load, so it is null until Load runs.
    /// </summary>
    private Dictionary<int, int> dimension_cleared_count;
    public int get_dimension_cleared_count(int difficulty)
    {
        if (dimension_cleared_count.ContainsKey(difficulty))
            return dimension_cleared_count[difficulty];
        else
            return 0;
    }
    /// <summary>
    /// Worked out on every read, never stored.
    /// </summary>
    public Dimension_State dimension_state 
    {
        get 
        {
            if (this.solid_current_dimension == 0)
            {
                return Dimension_State.Base;
            }
            else
            {
                if (player.ins.ship.Entered_Fake_Base_Dimension)
                    return Dimension_State.Fake_Base;
                else
                    return Dimension_State.Parallel;
            }
        }
    }

    public List<Dimension_Difficulty_Unlock_Pair> difficulty_unlock_conditions;  // set in inspector, length 8(1~8)

    public bool dimension_door_active { get; protected set; }
    public const float fish_hp_mult_factor = 1.00023f;
    private float dimension_currency_factor_a = 2f;
    private float dimension_currency_factor_b = 1.001f;

    public data_quest_element portal_quest_need;

    /// <summary>
    /// Base and Fake_Base give 1. Otherwise the result is 1.00023^((d-1)*lv) * 2^(d-1); for
    /// example, d 3 and lv 100 give about 1.047 * 4, or about 4.19.
    /// </summary>
    public float get_fish_hp_mult(int lv)
    {
        if (this.is_base_dimension(true)) 
            return 1;
        var lv_factor = Mathf.Pow( fish_hp_mult_factor, (this.current_dimension_difficulty-1));
        var lv_mult = Mathf.Pow(lv_factor, lv);
        var difficulty_mult = Mathf.Pow(2, this.current_dimension_difficulty-1);
        return lv_mult * difficulty_mult;
    }
    /// <summary>
    /// Only true Base gives 0; Fake_Base is treated as parallel here, unlike in get_fish_hp_mult.
    /// Example: d 2 and lv 50 give 50 * 2 * 1.001^50, about 105.1. A level of 0 always gives 0.
    /// </summary>
    public float get_dimension_currency_mult(int boss_fish_lv)
    {
        if (is_base_dimension() == true)
            return 0;
        var difficulty_mult = Mathf.Pow( dimension_currency_factor_a, (this.current_dimension_difficulty-1));
        var lv_mult = Mathf.Pow( dimension_currency_factor_b, boss_fish_lv);
        return boss_fish_lv * difficulty_mult * lv_mult;
    }

    void Awake()
    {
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }
    void Save()
    {
        player.ins.json["dimension"]["current"].AsInt = this.solid_current_dimension;
        player.ins.json["dimension"]["current_difficulty"].AsInt = this.current_dimension_difficulty;
        // The array is rebuilt on every save, in dictionary enumeration order.
        player.ins.json["dimension"]["clear_info"] = new SimpleJSON_Ex.JSONArray();
        int i = 0;
        foreach (int key in this.dimension_cleared_count.Keys)
        {
            player.ins.json["dimension"]["clear_info"][i]["difficulty"].AsInt = key;
            player.ins.json["dimension"]["clear_info"][i]["clear_count"].AsInt = this.dimension_cleared_count[key];
            ++i;
        }
        player.ins.json["dimension"]["highest_cleared_dimension"].AsInt = this.highest_cleared_dimension;
        player.ins.json["dimension"]["door_active"].AsBool = this.dimension_door_active;
    }

    void Load()
    {
        // Without a "dimension" node, every field gets its default.
        if (player.ins.json["dimension"] != null) 
        {
            this.solid_current_dimension = player.ins.json["dimension"]["current"].AsInt;
            this.dimension_cleared_count = new Dictionary<int, int>();
            if (player.ins.json["dimension"]["clear_info"] != null)
            {
                var count = player.ins.json["dimension"]["clear_info"].Count;
                for (int i = 0; i < count; ++i)
                {
                    int key = player.ins.json["dimension"]["clear_info"][i]["difficulty"].AsInt;
                    int value = player.ins.json["dimension"]["clear_info"][i]["clear_count"].AsInt;
                    // A difficulty that appears twice in clear_info makes Add throw.
                    this.dimension_cleared_count.Add(key, value);
                }
            }
            this.current_dimension_difficulty = player.ins.json["dimension"]["current_difficulty"].AsInt;
            this.highest_cleared_dimension = player.ins.json["dimension"]["highest_cleared_dimension"].AsInt;
            this.dimension_door_active = player.ins.json["dimension"]["door_active"].AsBool;
        }
        else
        {
            this.solid_current_dimension = 0;
            this.dimension_cleared_count = new Dictionary<int, int>();
            this.current_dimension_difficulty = 0;
            this.highest_cleared_dimension = 0;
            this.dimension_door_active = false;
        }
    }

    private void move_dimension(int nextDimension)
    {
        this.solid_current_dimension = nextDimension;
    }
    public void set_difficulty(int target_difficulty)
    {
        this.current_dimension_difficulty = target_difficulty;    
    }

    /// <summary>
    /// The final Save writes the reset parallel values straight to the save data.
    /// </summary>
    public void init_parallel_infos()
    {
        player.ins.fish.reset_parallel_fish();
        player.ins.ship.reset_parallel_ship();
        foreach (player_turret turret in player.ins.turret)
        {
            turret.reset_parallel_turret();
        }
        player.ins.currency.reset_parallel_currency();
        player.ins.character.reset_parallel_character();
        player.ins.pet.reset_parallel_pet();

        Refresher.Save.Invoke();
    }

    private void open_dimension_door(int target_difficulty)
    {
        // close_portal clears this flag, so every opening after a close runs init_parallel_infos
        // again.
        if (player.ins.dimension.dimension_door_active == false)          // 포탈이 최초로 개방됐을 때 -> 평행세계가 최초로 개방되었을 때
        {
            this.dimension_door_active = true;
            init_parallel_infos();
        }
        this.current_dimension_difficulty = target_difficulty;
    }

    /// <summary>
    /// The branch tests only for 0, so any non-zero index moves back to base.
    /// </summary>
    public void switch_dimension()
    {
        if( this.solid_current_dimension == 0 )
        {
            moveto_parallel_dimension();
        }
        else
        {
            moveto_base_dimension();
        }
    }
    public void moveto_parallel_dimension()
    {
        // 가면 돌아올 수 있으니까 저장해놓고
        player.ins.Save();
        // 평행 세계로 이동시킨다.
        player.ins.dimension.move_dimension(1);
        Refresher.AfterDimensionChanged.Invoke();
        Refresher.UI.Invoke();
    }
    public void moveto_base_dimension()
    {
        // 가면 돌아올 수 있으니까 저장해놓고
        player.ins.Save();
        // 평행 세계에서 돌아온다.
        player.ins.dimension.move_dimension(0);
        Refresher.AfterDimensionChanged.Invoke();
        Refresher.UI.Invoke();
    }

    /// <summary>
    /// Example: clearing difficulty 4 with highest 2 raises highest to 4. The portal then closes.
    /// </summary>
    public void clear_dimension()
    {
        add_clear_count();
        if(this.current_dimension_difficulty > this.highest_cleared_dimension)
        {
            this.highest_cleared_dimension = this.current_dimension_difficulty;
        }
        close_portal();
    }

    private void add_clear_count()
    {
        if (this.dimension_cleared_count.ContainsKey(this.current_dimension_difficulty))
        {
            ++this.dimension_cleared_count[this.current_dimension_difficulty];
        }
        else
        {
            this.dimension_cleared_count.Add(this.current_dimension_difficulty, 1);
        }
    }

    /// <summary>
    /// A UI refresh happens only in the parallel world, since only there does the state change
    /// between Parallel and Fake_Base.
    /// </summary>
    public void onEnterFakeDimension()
    {
        if (this.solid_current_dimension != 0)
            Refresher.UI.Invoke();
    }
    public void onExitFakeDimension()
    {
        if (this.solid_current_dimension != 0)
            Refresher.UI.Invoke();
    }
    public bool portal_unlocked
    {
        get {
            return portal_quest_need!=null && player.ins.quest.done.Contains(portal_quest_need);
        }
    }
    public void enter_portal()
    {
        // Only the target world index is passed to the ship.
        player.ins.ship.Portal(player.ins.dimension.solid_other_dimension);
    }
    public void open_portal()
    {
        // Example: highest cleared 2 with max possible 5 selects 3. The clamp keeps the result at
        // 1 or more.
        int selected_difficulty = player.ins.dimension.highest_cleared_dimension + 1;
        selected_difficulty = Mathf.Clamp(selected_difficulty, 1, max_possible_difficulty);
        open_dimension_door(selected_difficulty);
        Refresher.UI.Invoke();
    }
    public void lower_difficulty()
    {
        // Lowering from difficulty 1 stays at 1 because of the clamp.
        int selected_difficulty = player.ins.dimension.current_dimension_difficulty - 1;
        selected_difficulty = Mathf.Clamp(selected_difficulty, 1, max_possible_difficulty);
        set_difficulty(selected_difficulty);
        Refresher.UI.Invoke();
        Refresher.Save.Invoke();
    }
    public void close_portal()
    {
        this.dimension_door_active = false;
        Refresher.UI.Invoke();
    }
}

/// <summary>
/// Inspector-serialized pair linking a difficulty to the condition that unlocks it.
/// </summary>
[Serializable]
public class Dimension_Difficulty_Unlock_Pair
{
    public int difficulty;
    public DimensionalConditionChecker conditionChecker;
}
