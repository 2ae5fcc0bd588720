/*
 * Runs the fishing loop as a state machine, where each value of the state enum has one coroutine
 * and Set_State stops the running coroutine before starting the next. Input comes in through
 * PointerDown and PointerUp, and through the Force_Idle and Force_Shot flags that the loops poll
 * each frame. A normal cycle goes idle, charge, shot, wait, found, initiate, fight, fightDone,
 * done, and then recasts. Most timed steps share one countdown, time_left, which each state sets
 * and then decrements by Time.deltaTime. The fish, turret, animation, sound, camera and player
 * singletons are driven along the way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

/// <summary>
/// Holds the fishing states, tap throttling, crit buildup and fight life for the scene's singleton
/// instance.
/// </summary>
public class game : MonoBehaviour
{
    /// <summary>
    /// Set_State has one case for each value, so adding a value needs a matching coroutine and case
    /// there.
    /// </summary>
    public enum state
    {
        sleep,
        sleepToIdle,
        idle,
        charge,
        shot,
        wait,
        waitToIdle,
        found,
        initiate,
        fight,
        fightDone,
        done
    }
    /// <summary>
    /// Singleton handle set in Awake; PointerDown and the other public calls are reached through
    /// it.
    /// </summary>
    public static game ins;

    /// <summary>
    /// Recorded by Start_Game; nothing in this class reads it to gate the state machine.
    /// </summary>
    public bool started
    {
        get; private set;
    }

    private bool _fish_notice;
    public bool fish_notice
    {
        get
        {
            return _fish_notice;
        }
        set
        {
            _fish_notice = value;
        }
    }

    public game_fish fish;
    public game_fish_legend fish_legend;
    public game_fish_infinite fish_infinite;
    public game_turret[] turret;
    public game_character character;
    public game_balloon balloon;
    public game_sonar sonar;
    public game_automove automove;
    public game_helper helper;
    /// <summary>
    /// Flags that the state coroutines poll each frame; Force_Idle, Force_Shot and their cancel set
    /// or clear them, and IE_Idle clears both when it consumes them.
    /// </summary>
    private bool forceIdle, forceShot;
    private void Awake()
    {
        // Only the first instance becomes ins; a later one destroys this component.
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(this);
        }
        // Each new game refresh puts the loop back to sleep and resets the crit buildup.
        Refresher.Initiate.AddListener(Refresh_Initiate);
    }
    private void Update()
    {
        // When godmod is on, a tap is simulated every frame of a fight, so the tps cap in
        // PointerDown still limits it to 7 hits in any one second.
        if (godmod.ins.isGodmod && state_now == state.fight)
        {
            PointerDown();
        }
    }
    /*  START */
    private void Refresh_Initiate()
    {
        Set_State(state.sleep);
        crit_now = 0;
    }
    /*  TPS  */
    public ObscuredInt tps
    {
        get; private set;
    }
    public float tps_rate
    {
        get
        {
            // Normalised against the cap of 7 used in PointerDown, so 3 recent taps give 3 / 7 ≈
            // 0.43 for the character animation.
            return (int)tps / 7f;
        }
    }
    IEnumerator IE_Add_tps()
    {
        tps++;
        anim.ins.character.Anim_Set_tps(tps_rate);
        anim.ins.fish.Anim_Touch();
        sound.ins.Play_Sfx("sfx_pop_neg");
        yield return new WaitForSeconds(1);
        tps--;
        anim.ins.character.Anim_Set_tps(tps_rate);
        // Clamped so the count never goes negative if a refresh or other change lowered it while
        // the timer ran.
        if ((int)tps < 0) tps = 0;
    }
    /*  CENTER */
    [HideInInspector]
    public ObscuredFloat time_left;
    /// <summary>
    /// True when the catch resolves without a manual tap; set by IE_Found on timeout, or cleared by
    /// a tap in PointerDown.
    /// </summary>
    public ObscuredBool auto
    {
        get; private set;
    }
    /// <summary>
    /// Result of the current catch, set in IE_Initiate and IE_Fight or by Fight_Giveup, and read by
    /// IE_FightDone and IE_Done.
    /// </summary>
    public ObscuredBool success
    {
        get; private set;
    }
    /// <summary>
    /// Cast strength from 0 up to charge_max. It carries into fish.Set_Fish when a fish is found.
    /// Only IE_Sleep, IE_SleepToIdle, IE_Idle and IE_Charge reset it, so the automatic recast after
    /// IE_Done reuses the last value.
    /// </summary>
    public float charge_now
    {
        get; private set;
    }
    public float charge_max
    {
        get
        {
            // Without at least one level of mastery_chargepin the cap is always a full 1; with it,
            // the pin slider position (0 to 1) sets the cap.
            if ((int)player.ins.mastery.dic["mastery_chargepin"] < 1) return 1;
            return ui.ins.center.pin.slider_pin.normalizedValue;
        }
    }
    /// <summary>
    /// For normal fish this is the fish's remaining life and counts down to 0; for legend and
    /// infinite fish Fight_Attack adds damage to it instead.
    /// </summary>
    public double life_left
    {
        get; private set;
    }

    /*  STATE  */
    public state state_now
    {
        get; private set;
    }
    /// <summary>
    /// Crit buildup: each fight tap adds crit_rate, and a tap crits when the stored value is above
    /// 1, then spends 1.
    /// </summary>
    private ObscuredFloat crit_now;

    public bool Is_Fighting_Legend
    {
        get
        {
            // Same set of states as isFighting, narrowed to a current fish of legend type.
            if(fish.fish!=null && fish.fish.type == data_fish.Type.legend)
            {
                return (state_now == state.found
                    || state_now == state.fight
                    || state_now == state.initiate
                    || state_now == state.fightDone
                    || state_now == state.done);
            }
            return false;
        }
    }

    public bool isFighting
    {
        get
        {
            return (state_now == state.found
                || state_now == state.fight
                || state_now == state.initiate
                || state_now == state.fightDone
                || state_now == state.done);
        }
    }
    private IEnumerator coroutine;
    private void Set_State(state targetState)
    {
        // Stopping the previous coroutine first keeps two state loops from ever running together
        // and both driving time_left.
        if (coroutine != null) StopCoroutine(coroutine);
        switch (targetState)
        {
            case state.sleep:
                coroutine = IE_Sleep();
                break;
            case state.sleepToIdle:
                coroutine = IE_SleepToIdle();
                break;
            case state.idle:
                coroutine = IE_Idle();
                break;
            case state.charge:
                coroutine = IE_Charge();
                break;
            case state.shot:
                coroutine = IE_Shot();
                break;
            case state.wait:
                coroutine = IE_Wait();
                break;
            case state.waitToIdle:
                coroutine = IE_WaitToIdle();
                break;
            case state.found:
                coroutine = IE_Found();
                break;
            case state.initiate:
                coroutine = IE_Initiate();
                break;
            case state.fight:
                coroutine = IE_Fight();
                break;
            case state.fightDone:
                coroutine = IE_FightDone();
                break;
            case state.done:
                coroutine = IE_Done();
                break;
        }

        // state_now is set before StartCoroutine because the new coroutine runs synchronously up
        // to its first yield and may read the state or call Set_State itself.
        state_now = targetState;
        StartCoroutine(coroutine);

        // Every transition tells the UI to redraw, so any UI that depends on state_now updates
        // here.
        Refresher.UI.Invoke();
    }

    /*  STATE FUNC */
    IEnumerator IE_Sleep()
    {
        charge_now = 0;

        anim.ins.character.Anim_Play(anim_character.state.sleep);
        anim.ins.pet.ResetAndSleep();
        // Sleep plays its animation and then ends; it stays in sleep until a tap in PointerDown
        // moves it to sleepToIdle.
        yield return null;
    }

    IEnumerator IE_SleepToIdle()
    {
        charge_now = 0;

        anim.ins.character.Anim_Play(anim_character.state.sleep_to_idle);
        anim.ins.pet.sleeping = false;
        anim.ins.pet.fighting = false;
        // A frame is yielded before reading Anim_Length, so the length read is that of the
        // animation just started.
        yield return null;

        time_left = anim.ins.character.Anim_Length;
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
        }

        // The start tutorial is offered only while no fish has ever been caught and the ship is
        // still at its start position.
        if (player.ins.record.Get_Dic("record_fish_success").isZero && player.ins.ship.isStartPos)
        {
            ui.ins.popup.Add_tutorial("tutorial_start");
        }
        player.ins.quest.Add_Quest_List(data.ins.quest.Get_Uncleared_Quest_List());
        Set_State(state.idle);
    }

    IEnumerator IE_Idle()
    {
        forceIdle = false;
        charge_now = 0;

        anim.ins.character.Anim_Play(anim_character.state.idle);
        anim.ins.fish.Anim_Play(anim_fish.state.idle);
        anim.ins.pet.sleeping = false;
        anim.ins.pet.fighting = false;



        // Idle waits for taps through PointerDown; the only thing it does itself is consume a
        // Force_Shot request.
        while (true)
        {
            if (forceShot)
            {
                // Mastery is checked again here because the request may have been queued before
                // the mastery changed; either way the flag is cleared so it fires once.
                if ((int)player.ins.mastery.dic["mastery_chargepin"] >= 2)
                {
                    // A forced shot skips charging and casts at the full allowed charge.
                    charge_now = charge_max;
                    Set_State(state.shot);
                }
                forceShot = false;
            }
            yield return null;
        }
    }

    IEnumerator IE_Charge()
    {
        if (addon.ins.setting.tip == 1)
        {
            ui.ins.alert.alert("alert_tip_fish_charge", 4);
        }

        anim.ins.character.Anim_Play(anim_character.state.charge);
        anim.ins.pet.sleeping = false;
        anim.ins.pet.fighting = false;

        charge_now = 0;
        sound.ins.Play_Channel("fishing", "sfx_fish_charge", false, sound.group_type.sfx);
        while (true)
        {
            anim.ins.character.Anim_Set_charge(charge_now);

            // Fills at half a unit per second, so a full 1 takes 2 seconds and a pin cap of 0.5 is
            // reached after 1 second.
            charge_now += Time.deltaTime / 2;
            charge_now = Mathf.Clamp(charge_now, 0, charge_max);

            // The charging sound stops once the cap is reached, but the state stays in charge
            // until PointerUp casts.
            if (charge_now >= charge_max) sound.ins.Stop_Channel("fishing");

            // A Force_Idle request cancels the charge and drops back to idle without casting.
            if (forceIdle)
            {
                Set_State(state.idle);
            }

            yield return null;
        }
    }

    IEnumerator IE_Shot()
    {
        // Stops the charging sound, which is still playing if the button was released before the
        // cap.
        sound.ins.Stop_Channel("fishing");
        anim.ins.character.Anim_Play(anim_character.state.shot);
        anim.ins.fish.Anim_Play(anim_fish.state.idle);
        anim.ins.pet.sleeping = false;
        anim.ins.pet.fighting = false;
        yield return null;

        time_left = anim.ins.character.Anim_Length;
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
        }

        // The shot state lasts exactly as long as the character's cast animation, then waiting for
        // a bite starts.
        Set_State(state.wait);
    }

    IEnumerator IE_Wait()
    {
        // The bite delay is a random value in the configured range, divided by the fish skill
        // multiplier; a roll of 6 seconds with a multiplier of 2 waits 3 seconds.
        time_left = Random.Range(data.ins.setting.time_wait_min, data.ins.setting.time_wait_max);
        time_left /= player.ins.skill.Get_mult_now(data.ins.skill.fish);
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
            // Force_Idle during the wait reels in through waitToIdle instead of waiting for a
            // fish.
            if (forceIdle)
            {
                Set_State(state.waitToIdle);
            }
        }

        Set_State(state.found);
    }

    IEnumerator IE_WaitToIdle()
    {
        if (addon.ins.setting.tip == 1)
        {
            ui.ins.alert.alert("alert_tip_fish_waitToIdle", 4);
        }

        anim.ins.character.Anim_Play(anim_character.state.wait_to_idle);
        yield return null;

        time_left = anim.ins.character.Anim_Length;
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
        }

        Set_State(state.idle);
    }

    IEnumerator IE_Found()
    {
        if (addon.ins.setting.tip == 1)
        {
            ui.ins.alert.alert("alert_tip_fish_found", 7);
        }

        // The fish is picked using the charge reached before the cast.
        fish.Set_Fish(charge_now);
        player.ins.dimension.onEnterFakeDimension();
        // The bell and vibration only play when the catch will not resolve on its own, that is
        // without mastery_auto level 2 or for a fish that can't be auto-caught.
        if ((int)player.ins.mastery.dic["mastery_auto"] < 2 || !fish.canAuto)
        {
            addon.ins.setting.Vibrate_Play();
            sound.ins.Play_Sfx("sfx_fx_bell");
        }
        anim.ins.character.Anim_Play(anim_character.state.found);

        time_left = data.ins.setting.time_found;
        // The reaction window shrinks with the fish skill multiplier: a time_found of 3 seconds
        // with a multiplier of 2 gives 1.5 seconds.
        time_left /= player.ins.skill.Get_mult_now(data.ins.skill.fish);
        // A manual reaction gets at least 2 seconds, unless the fish will be auto-caught or the
        // skill boost is on; in the 1.5 second example above it is raised to 2.
        if (time_left <= 2f)
        {
            bool canAuto = (int)player.ins.mastery.dic["mastery_auto"] >= 2 && fish.canAuto;

            if (!canAuto && !player.ins.skill.dic[data.ins.skill.fish].boost_enabled)
            {
                time_left = 2f;
            }
        }
        while (time_left > 0)
        {
            yield return null;


            // 장소제한 생긴경우
            if (fish.fish.need_place != null && !player.ins.ship.isPlace(fish.fish.need_place))
            {
                ui.ins.alert.alert("alert_fish_needPlace", true);
                break;
            }

            time_left -= Time.deltaTime;
            if (forceIdle)
            {
                Set_State(state.waitToIdle);
            }

        }



        // Letting the window expire normally means an automatic catch; only a fish that can't be
        // auto-caught with the character's autofight on goes to a manual fight instead.
        if (!fish.canAuto && character.autofight == true)
        {
            auto = false;
            Set_State(state.initiate);
        }
        else
        {
            auto = true;
            Set_State(state.initiate);
        }
    }

    IEnumerator IE_Initiate()
    {
        // Hidden, legend and infinite fish succeed only through a manual tap (auto false); an
        // automatic attempt on them always fails.
        if (fish.fish.type == data_fish.Type.hidden)
        {
            success = !auto;
            if (success)
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_success);
                anim.ins.fish.Anim_Play(anim_fish.state.auto_success);
                yield return null;
                time_left = anim.ins.fish.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }
                // A hidden fish is caught straight away, with no fight, after the fish's success
                // animation.
                Set_State(state.done);
            }
            else
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_fail);
                anim.ins.fish.Anim_Play(anim_fish.state.auto_fail);
                yield return null;
                time_left = anim.ins.character.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }
                Set_State(state.done);
            }
        }
        else if (fish.fish.type == data_fish.Type.legend)
        {
            success = !auto;
            if (success)
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_success);
                anim.ins.fish.Anim_Play(anim_fish.state.initiate_fight);
                yield return null;
                time_left = anim.ins.fish.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }

                // Legend and infinite fish use the legend camera for their fight.
                cam.ins.game.Set_State(cam_game.State.fight_legend);
                Set_State(state.fight);
            }
            else
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_fail);
                anim.ins.fish.Anim_Play(anim_fish.state.auto_fail);
                yield return null;
                time_left = anim.ins.character.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }
                Set_State(state.done);
            }
        }
        else if (fish.fish.type == data_fish.Type.infinite)
        {
            success = !auto;
            if (success)
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_success);
                anim.ins.fish.Anim_Play(anim_fish.state.initiate_fight);
                yield return null;
                time_left = anim.ins.fish.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }

                cam.ins.game.Set_State(cam_game.State.fight_legend);
                Set_State(state.fight);
            }
            else
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_fail);
                anim.ins.fish.Anim_Play(anim_fish.state.auto_fail);
                yield return null;
                time_left = anim.ins.character.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }
                Set_State(state.done);
            }
        }
        else
        {
            if (auto)
            {
                if (fish.fish.type == data_fish.Type.hidden)
                {
                    success = true;
                }
                else
                {
                    // Ordinary automatic catches roll their success from the fish data and the
                    // fish level.
                    success = player.ins.fish.Auto_Success(fish.fish, (int)fish.lv);
                }
                
                if (success)
                {
                    anim.ins.character.Anim_Play(anim_character.state.initiate_success);
                    anim.ins.fish.Anim_Play(anim_fish.state.auto_success);
                }
                else
                {
                    anim.ins.character.Anim_Play(anim_character.state.initiate_fail);
                    anim.ins.fish.Anim_Play(anim_fish.state.auto_fail);
                }

                yield return null;

                time_left = anim.ins.character.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }



                Set_State(state.done);
            }
            else
            {
                anim.ins.character.Anim_Play(anim_character.state.initiate_success);
                anim.ins.fish.Anim_Play(anim_fish.state.initiate_fight);

                if (fish.fish.type == data_fish.Type.boss)
                {
                    cam.ins.game.Set_State(cam_game.State.fight_boss);
                }

                yield return null;

                time_left = anim.ins.character.Anim_Length;
                while (time_left > 0)
                {
                    yield return null;
                    time_left -= Time.deltaTime;
                }

                Set_State(state.fight);
            }
        }
    }

    IEnumerator IE_Fight()
    {
        if (addon.ins.setting.tip == 1)
        {
            ui.ins.alert.alert("alert_tip_fish_fight", 7);
        }

        anim.ins.character.Anim_Play(anim_character.state.fight);
        anim.ins.fish.Anim_Play(anim_fish.state.fight);
        anim.ins.pet.sleeping = false;
        anim.ins.pet.fighting = true;
        // Each turret is prepared for the new fight before the timer starts.
        int cnt = turret.Length;
        for (int i = 0; i < cnt; i++)
        {
            turret[i].Init_Fight();
        }

        // The fight timer and life both come from the fish that Set_Fish chose in IE_Found.
        time_left = fish.time;
        life_left = fish.life;

        sound.ins.Play_Channel("fish_fight", "ambient_fish_fight", true, sound.group_type.ambient);


        // A fish with no BGM of its own plays the track named after its type, for example
        // "bgm_fish_fight_boss" for a boss.
        if (fish.fish.bgm == null)
        {
            sound.ins.Play_Channel("fish_fight_2", "bgm_fish_fight_" + fish.fish.type.ToString(), true, sound.group_type.bgm);
        }
        else
        {
            sound.ins.Play_Channel("fish_fight_2", fish.fish.bgm, true, sound.group_type.bgm);
        }



        anim.ins.fish.Play_Particle_Water(true);
        if (fish.fish.type == data_fish.Type.legend)
        {
            // Legend fights can't be lost by timing out: they run for the full time, taps build up
            // life_left as a score, and success is set to true at the end.
            fish_legend.Play();
            while (time_left > 0)
            {
                yield return null;


                // 장소제한 생긴경우
                if (fish.fish.need_place != null && !player.ins.ship.isPlace(fish.fish.need_place))
                {
                    ui.ins.alert.alert("alert_fish_needPlace", true);
                    break;
                }

                time_left -= Time.deltaTime;
                if (time_left < 0) time_left = 0;
            }
            // This is reached after the place check breaks the loop as well, so leaving the
            // required place still ends a legend fight as a success.
            success = true;
        }
        else if(fish.fish.type == data_fish.Type.infinite)
        {
            fish_infinite.Play();
            while (time_left > 0)
            {
                yield return null;
                // 장소제한 생긴경우
                if (fish.fish.need_place != null && !player.ins.ship.isPlace(fish.fish.need_place))
                {
                    ui.ins.alert.alert("alert_fish_needPlace", true);
                    break;
                }

                time_left -= Time.deltaTime;
                if (time_left < 0) time_left = 0;
            }
            success = true;
        }
        else
        {
            // Ordinary fights end when either the timer or the fish's life reaches 0, whichever
            // comes first.
            while (time_left > 0 && life_left > 0)
            {
                yield return null;
                // 장소제한 생긴경우
                if (fish.fish.need_place!=null && !player.ins.ship.isPlace(fish.fish.need_place))
                {
                    ui.ins.alert.alert("alert_fish_needPlace", true);
                    break;
                }

                time_left -= Time.deltaTime;
                if (time_left < 0) time_left = 0;
            }

            // Success depends only on the life being used up; running out of time or leaving the
            // required place with life left is a failure.
            success = life_left <= 0;
        }


        

        
        Set_State(state.fightDone);
    }

    IEnumerator IE_FightDone()
    {
        // The camera, fight sounds and water particles set up for the fight are reset here,
        // whatever the result.
        cam.ins.game.Set_State(cam_game.State.idle);
        sound.ins.Stop_Channel("fish_fight");
        sound.ins.Stop_Channel("fish_fight_2");
        anim.ins.fish.Play_Particle_Water(false);

        if (success) // success
        {
            anim.ins.character.Anim_Play(anim_character.state.fight_success);
            anim.ins.fish.Anim_Play(anim_fish.state.fight_success);
        }
        else
        {
            anim.ins.character.Anim_Play(anim_character.state.fight_fail);
            anim.ins.fish.Anim_Play(anim_fish.state.fight_fail);
        }

        yield return null;
        // The wait covers the longer of the two result animations so neither is cut short.
        time_left = Mathf.Max(anim.ins.character.Anim_Length, anim.ins.fish.Anim_Length);
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
        }

        Set_State(state.done);
    }

    IEnumerator IE_Done()
    {
        // The fish is settled with the final result before the fish visual is removed and the fake
        // dimension is left.
        fish.Finish_Fish(success);
        anim.ins.fish.UnSet_Fish();
        player.ins.dimension.onExitFakeDimension();
        if (success)
        {
            sound.ins.Play_Sfx("sfx_fx_success");
            anim.ins.character.Anim_Play(anim_character.state.done_success);
            if (anim.ins.pet.fighting) anim.ins.pet.fighting_success();
        }
        else
        {
            sound.ins.Play_Sfx("sfx_fx_fail");
            anim.ins.character.Anim_Play(anim_character.state.done_fail);
            if (anim.ins.pet.fighting) anim.ins.pet.fighting_fail();
        }

        // The pause after a catch also shrinks with the fish skill multiplier.
        time_left = data.ins.setting.time_done;
        time_left /= player.ins.skill.Get_mult_now(data.ins.skill.fish);
        while (time_left > 0)
        {
            yield return null;
            time_left -= Time.deltaTime;
        }

        // Fishing recasts on its own by jumping straight to shot, without charging, unless the
        // ship is somewhere it can't fish.
        if (!player.ins.ship.isUnFishable) Set_State(state.shot);
        else Set_State(state.idle);
    }

    /*  PUBLIC FUNC */
    public void PointerDown()
    {
        // Taps are ignored until player data has loaded.
        if (!player.isLoaded) return;
        switch (state_now)
        {
            case state.sleep:
                Set_State(state.sleepToIdle);
                break;
            case state.idle:
                // Harbor, special, farm and monument places block casting and only show an alert
                // when tips are on; any other place, or no place, starts charging.
                var place = player.ins.ship.place_now;
                if (place != null)
                {
                    switch (place.type)
                    {
                        case data_place.Type.harbor:
                            if (addon.ins.setting.tip > 0) ui.ins.alert.alert("alert_is_harbor", true);
                            break;
                        case data_place.Type.special:
                            if (addon.ins.setting.tip > 0) ui.ins.alert.alert("alert_is_special", true);
                            break;
                        case data_place.Type.farm:
                            if (addon.ins.setting.tip > 0) ui.ins.alert.alert("alert_is_farm", true);
                            break;
                        case data_place.Type.monument:
                            if (addon.ins.setting.tip > 0) ui.ins.alert.alert("alert_is_monument", true);
                            break;
                        default:
                            Set_State(state.charge);
                            break;
                    }
                }
                else
                {
                    Set_State(state.charge);
                }
                break;
            // Tapping during the found window starts a manual catch.
            case state.found:
                auto = false;
                Set_State(state.initiate);
                break;
            case state.fight:
                // At most 7 hits count in any one second; taps past that are dropped without
                // attacking or counting.
                if ((int)tps < 7)
                {
                    bool isCrit = false;

                    // With a crit_rate of 0.3 the stored value goes 0.3, 0.6, 0.9, 1.2, so the
                    // fifth tap crits and leaves 0.2 + 0.3 = 0.5.
                    if (crit_now > 1)
                    {
                        isCrit = true;
                        crit_now -= 1;
                    }
                    crit_now += player.ins.status.crit_rate;

                    // Each tap deals a fifth of the character's total DPS.
                    Fight_Attack(player.ins.character.dps_total/5, isCrit);
                    StartCoroutine(IE_Add_tps());
                }
                break;
        }
    }

    public void PointerUp()
    {
        if (!player.isLoaded) return;
        switch (state_now)
        {
            // Releasing the button ends charging and casts; a release in any other state does
            // nothing.
            case state.charge:
                Set_State(state.shot);
                break;
        }
    }

    public void Fight_Attack(double damage, bool isCrit)
    {
        // Calls from turrets or taps outside a fight are ignored.
        if (state_now != state.fight) return;
        if (isCrit) damage *= player.ins.status.crit_mult;

        // Damage to legend and infinite fish adds to life_left, so it builds a score instead of
        // counting down.
        if (fish.fish.type == data_fish.Type.legend || fish.fish.type == data_fish.Type.infinite)
        {
            life_left += damage;
        }
        else if (life_left <= damage)
        {
            // The damage shown is capped at the remaining life: 50 against 30 left shows 30 and
            // leaves 0.
            damage = life_left;
            life_left = 0;
        }
        else
        {
            life_left -= damage;
        }
        ui.FishDmg(damage, isCrit);
    }

    public void Fight_Giveup()
    {
        // Giving up only works during a fight and goes straight to the fail result.
        if (state_now != state.fight) return;
        success = false;
        Set_State(state.fightDone);
    }

    public void Force_Idle()
    {
        // The flag is only read by the charge, wait and found loops; it stays set until IE_Idle
        // starts or Force_Idle_cancel clears it.
        if (state_now != state.idle) forceIdle = true;
    }

    public void Force_Idle_cancel()
    {
        forceIdle = false;
    }

    public void Start_Game(bool started)
    {
        ui.ins.warning.Close();
        ui.ins.window.CloseAll();
        ui.ins.tab_bottom.Close_All();
        cam.ins.Set_Mod(cam.mode.main);
        // The UI animator and camera are switched between the start screen and the main game view.
        ui.ins.myAnim.SetBool("started", started);
        if (started)
        {
            cam.ins.game.Set_State(cam_game.State.idle);
        }
        else
        {
            cam.ins.game.Set_State(cam_game.State.start);
        }

        // The null checks let this run before the animation objects exist.
        if(anim.ins!=null&& anim.ins.fish != null)
        {
            anim.ins.fish.Play_Particle_Water(false);
        }

        this.started = started;

    }

    public void Force_Shot()
    {
        // Requires mastery_chargepin level 2 and clears any pending Force_Idle. A request made
        // during waitToIdle stays set until IE_Idle starts and consumes it.
        if ((int)player.ins.mastery.dic["mastery_chargepin"] >= 2)
        {
            forceIdle = false;
            if(state_now == state.waitToIdle || state_now == state.idle)
            {
                forceShot = true;
            }
        }
    }
}
