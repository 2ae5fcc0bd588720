/*
 * Accumulates in-game elapsed time, scaled by godmod and haste, and raises Refresher.Sec about
 * once per second of that time. It also saves a wall-clock stamp in seconds since a fixed epoch
 * that does not move backward between saves.
 */
using UnityEngine;

using System;

public class player_time : MonoBehaviour {
    float sec;

    void Awake() {
        //--------------------------------
        // refresher 
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
        //--------------------------------
    }
    // update
    void Update() {
        if(!player.isLoaded) {
            return;
        }
        Update_time();
    }

    //----------------------------------------------------------------------
    //  time base
    //----------------------------------------------------------------------
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble passed {
        get; 
        protected set; 
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble saved {
        get;
        protected set;
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble loaded {
        get;
        protected set;
    }
    float realtime_saved;   // Time.realtimeSinceStartup at the last save

    public double dateTime_now {
        get {
            // Clamped so a device clock set before the epoch cannot give a negative stamp.
            double now = DateTime.Now.Subtract(new DateTime(2016, 07, 01)).TotalSeconds;
            if(now < 0) {
                now = 0;
            }
            return now;
        }
    }

    void Load() {
        passed = 0;
        if(player.ins.json["time"]["passed"] != null) {
            passed = player.ins.json["time"]["passed"].AsDouble;
        }

        // Defaults to now when the save has no stamp.
        saved = dateTime_now;
        if(player.ins.json["time"]["saved"] != null) {
            saved = player.ins.json["time"]["saved"].AsDouble;
        }
    }

    void Save() {
        //----------------------------------------
        // save time
        if(dateTime_now > saved) {
            saved = dateTime_now;
        } else {
            // If the device clock is not past the last stamp, the stamp instead advances by real
            // time since the previous save, so it never goes backward.
            saved += Time.realtimeSinceStartup - realtime_saved;
        }
        realtime_saved = Time.realtimeSinceStartup;
        
        //----------------------------------------
        // save
        player.ins.json["time"]["passed"].AsDouble = passed;
        player.ins.json["time"]["saved"].AsDouble = saved;
    }

    // time
    void Update_time() {
        // compute time
        float time_delta = Time.deltaTime * godmod.ins.time_mult;
        // haste
        if(player.ins.skill.dic[data.ins.skill.haste].isOn) {
            // The haste multiplier applies only while the haste skill is on.
            time_delta *= player.ins.skill.Get_mult_now(data.ins.skill.haste);
        }

        //----------------------------------------
        // add time_delta
        if(double.MaxValue - passed < time_delta) {
            // Stops at double.MaxValue rather than adding past it.
            passed = double.MaxValue;
        } else {
            passed += time_delta;
        }

        //----------------------------------------
        // sec action 
        sec += time_delta;
        if(sec >= 1) {
            // Subtracting one keeps the remainder, so 1.3 leaves 0.3; at most one Sec event fires
            // per frame.
            sec--;
            Refresher.Sec.Invoke();
        }
    }
}
