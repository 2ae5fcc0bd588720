/*
 * Holds one turret's level separately for the base and parallel dimensions, with the field no
 * selecting the turret's entry in data settings. Damage per second scales the character's damage
 * by a level factor and the skin bonus for this turret's skin type. Upgrade spends gold to raise
 * the current dimension's level up to the status level cap, and Load and Save keep both levels in
 * separate JSON sections keyed by no.
 */
using UnityEngine;

public class player_turret : MonoBehaviour {
    //----------------------------  
    // base
    //----------------------------  
    [SerializeField] CodeStage.AntiCheat.ObscuredTypes.ObscuredInt no;

    //----------------------------  
    // lv
    //----------------------------  
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv_base;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv_parallel;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv {
        get {
            // Fake base counts as base, so fighting base fish in the parallel dimension reads and
            // upgrades the base level.
            if(player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) {
                return lv_base;
            } else {
                return lv_parallel;
            }
        }
        set {
            if(player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base) {
                lv_base = value;
            } else {
                lv_parallel = value;
            }
        }
    }  

    //----------------------------  
    // skin
    //----------------------------  
    public data_skin.Type skinType;

    //----------------------------  
    // calc
    //----------------------------  
    public double dps(int lv) {
        if(canUse == false) {
            return 0;
        }
        // Zero while locked; otherwise character dps times the level factor times one plus the
        // skin bonus sum.
        return player.ins.character.dps_character * dps_mult(lv) * (1 + player.ins.skin.Get_Stat(skinType).multSum);
    }
    public float dps_mult(int lv) {
        // Enhancement scales only the per-level part: base 0.5, per level 0.1, level 10 and
        // enhancement 0.2 give 0.5 + 0.1 × 10 × 1.2 = 1.7.
        return (float)data.ins.setting.turret[no].dps_base + (float)data.ins.setting.turret[no].dps_mult * lv * (1 + player.ins.enhance.Get_stat_now(data.ins.setting.turret[no].enhance));
    }

    public double damage {
        get {
            // Damage of one attack: dps at the current level times the attack interval.
            return dps(this.lv) * (float)data.ins.setting.turret[no].attack_term;
        }
    }

    //----------------------------  
    // can
    //----------------------------  
    public bool canUpgrade {
        // Mirrors the checks in Upgrade without alerts, so both agree on whether an upgrade can
        // happen.
        get {
            // check use
            if(canUse == false) {
                return false;
            }
            // check lv max
            if(lv >= player.ins.status.overLv_max_now()) {
                return false;
            }
            // check gold
            if(player.ins.currency.Get_dic("cur_gold").Can_Use(data.ins.setting.turret[no].gold_need(lv)) == false) {
                return false;
            }
            return true;
        }
    }

    public bool canUse {
        get {
            return player.ins.character.base_rank >= data.ins.setting.turret[no].need_rank;
        }
    }

    void Awake() {
        //--------------------------------
        // refresher 
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
        //--------------------------------
    }

    // key of the current dimension
    string turret_key {
        get {
            if(player.ins.dimension.is_base_dimension(false) == false) {
                return "turret_parallel";
            }
            return "turret";
        }
    }

    //----------------------------------------------------------------------
    //
    // data
    //
    //----------------------------------------------------------------------
    public void Load() {
        // Both levels start at 1 when the save has no entry.
        lv_base = lv_parallel = 1;
        if(player.ins.json["turret"][no.ToString()]["lv"] != null) {
            lv_base = player.ins.json["turret"][no.ToString()]["lv"].AsInt;
        }
        if(player.ins.json["turret_parallel"][no.ToString()]["lv"] != null) {
            lv_parallel = player.ins.json["turret_parallel"][no.ToString()]["lv"].AsInt;
        }
    }

    public void Save() {
        // save
        player.ins.json["turret"][no.ToString()]["lv"].AsInt = lv_base;
        player.ins.json["turret_parallel"][no.ToString()]["lv"].AsInt = lv_parallel;
    }

    public void reset_parallel_turret() {
        // Only the parallel level resets; the base level is kept.
        lv_parallel = 1;
    }

    //----------------------------------------------------------------------
    //
    // upgrade
    //
    //----------------------------------------------------------------------
    public void Upgrade() {
        if(canUse == false) {
            return;
        }

        // lv max
        if(lv >= player.ins.status.overLv_max_now()) {
            // alert
            ui.ins.alert.alert("alert_lvMax", true);
            // return
            return;
        }
        // gold
        if(player.ins.currency.Get_dic("cur_gold").Can_Use(data.ins.setting.turret[no].gold_need(lv)) == false) {
            // alert
            ui.ins.alert.alert("alert_no_gold", true);
            // return
            return;
        }
        // The price uses the level before the increment, the same level canUpgrade checked.
        player.ins.currency.Get_dic("cur_gold").Use(data.ins.setting.turret[no].gold_need(lv));
        lv++;
        //---------------------------------
        // anim
        anim.ins.turret[no].Anim_Play(anim_turret.State.upgrade);
        //---------------------------------
        // sound
        sound.ins.Play_Sfx("sfx_fx_upgrade");
        //---------------------------------
        // refresh 
        Refresher.UI.Invoke();
        //---------------------------------
    }
    
    //----------------------------  
    // godmod
    //----------------------------  
    public void Godmod_LvMax() {
        if(godmod.ins.isGodmod == false) {
            return;
        }
        // Sets only the current dimension's level to the cap.
        lv = player.ins.status.overLv_max_now();
    }
}
