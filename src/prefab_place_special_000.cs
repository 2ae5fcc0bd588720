/*
 * Runs a spinning wheel minigame. Run checks that player data is loaded and that the place's
 * charge is ready, then IE_Run spins the circle transform frame by frame from its current angle to
 * a stored random angle plus extra full turns. The final angle picks an entry of scores, which is
 * scaled by craft level and paid out as mastery currency. The charge is then spent, a new random
 * angle from 0 to 360 is stored for the next spin, and the game is saved. isRunning blocks
 * overlapping spins, and Refresh_Sec, driven by the Sec event, shows the recharge countdown or
 * Ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class prefab_place_special_000 : MonoBehaviour
{
    public enum State
    {
        idle,
        running
    }

    public Transform circle;
    public int[] scores;
    public float move_round_mult, move_speed_div, move_speed_min;

    /// <summary>
    /// Cached on first access from the player's place dictionary, whose indexer throws if the key
    /// is absent.
    /// </summary>
    player_place_element _myplace;
    player_place_element myPlace
    {
        get
        {
            if( _myplace==null)
            {
                _myplace = player.ins.place.dic["place_special_000"];
            }
            return _myplace;
        }
    }
    bool isRunning;

    public Candlelight.UI.HyperText text_time;
    int time_left;

    public void Run()
    {
        if (isRunning)
            return;
        if (!player.isLoaded)
            return;

        if (!myPlace.charge_isReady)
        {
            ui.ins.alert.alert("alert_no_charge", true);
            return;
        }

        StartCoroutine(IE_Run((int)myPlace.rand));
    }
    IEnumerator IE_Run(float target)
    {
        isRunning = true;
        Refresh_Sec();

        Vector3 origin = circle.localEulerAngles;
        float now = origin.z % 360;
        // The target is absolute, so the added whole turns make the wheel spin forward several
        // times before it lands on the stored angle.
        target += 360 * move_round_mult;

        sound.ins.Play_Sfx("sfx_swing_down");

        float sound_rot = 0;
        while (now != target)
        {
            // Eases toward the target but never advances less than move_speed_min per frame, so
            // the end of the spin does not crawl.
            float next = Mathf.Lerp(now, target, Time.deltaTime / move_speed_div);
            if (next - now < move_speed_min)
                next = now + Mathf.Min(target - now, move_speed_min);

            sound_rot += (next - now);
            // Accumulated rotation plays one tick for roughly every 30 degrees turned.
            if(sound_rot > 30)
            {
                sound.ins.Play_Sfx("sfx_tic_pos");
                sound_rot = 0;
            }

            now = next;

            // Snapping to the target once within move_speed_min is what lets the exact comparison
            // in the loop condition end the spin.
            if (Mathf.Abs(now - target) < move_speed_min)
                now = target;

            origin.z = now;
            circle.localEulerAngles = origin;

            yield return null;
        }

        sound.ins.Play_Sfx("sfx_fx_event");

        // Example: stored angle 100, three extra turns and eight scores give a target of 1180;
        // 1180 % 360 = 100, and 100 / 45 = 2.2, so scores[2] is paid.
        int score = (int)((Mathf.Abs(target) % 360) / (360f / scores.Length));
        double num = scores[score] * (1f + myPlace.craft_lv * (myPlace.craft as data_craft_element_special).mult);

        ui.ins.alert.alert("alert_currency_get",false, data.ins.currecny.mastery.toStringFormat(num, true));
        player.ins.currency.mastery.Add(num,circle.position);

        player.ins.record.Add_num("record_place_special_000");
        
        myPlace.Use_charge();
        myPlace.Set_Rand_int(0, 360);

        player.ins.Save();
        Refresher.UI.Invoke();

        isRunning = false;
    }

    void OnEnable()
    {
        Refresher.Sec.AddListener(Refresh_Sec);
        Refresh_Sec();
    }
    void OnDisable()
    {
        Refresher.Sec.RemoveListener(Refresh_Sec);
        // Clears the flag so that a spin cut off by deactivation does not block later runs.
        isRunning = false;
    }
    void Refresh_Sec()
    {
        time_left = myPlace.charge_time_left;
        if (time_left > 0)
            text_time.text = stringFormat.sec_toTime(time_left);
        else
        {
            if (isRunning)
                text_time.text = string.Empty;
            else
            {
                text_time.text = string.Empty;
                text_time.text = "Ready";
            }
        }
    }
    public void Help()
    {
        ui.ins.popup.Add_tutorial("tutorial_special_000");
    }
}
