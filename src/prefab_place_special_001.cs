/*
 * Runs a timed tap minigame on a grid of cells. button_start checks the charge and starts IE_Play.
 * IE_Play builds a schedule with Get_Keymap and shows a ready/start countdown. Then, each frame,
 * it takes the next scheduled entry once its time arrives and raises that mole type on a random
 * idle cell. button_cell adds the tapped cell's type score, floored at zero. When total_play_time
 * runs out, the cells stop, the charge is spent, and the score, scaled by craft level, is paid as
 * mastery. The playing flag, the alert pause and the balloon pause are held for the whole game and
 * reset on disable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class prefab_place_special_001 : MonoBehaviour
{
    player_place_element _myplace;
    public player_place_element myPlace
    {
        get
        {
            if (_myplace == null)
            {
                _myplace = player.ins.place.dic["place_special_001"];
            }
            return _myplace;
        }
    }

    public enum State
    {
        idle,
        running
    }

    public prefab_place_special_001_cell[] cells;
    public prefab_place_special_001_time timer_text;
    public Candlelight.UI.HyperText text_score; 

    //play
    ObscuredBool playing;
    ObscuredFloat play_time_count;
    ObscuredFloat play_turn_max;
    ObscuredInt play_score;
    /// <summary>
    /// One scheduled appearance: turn is its schedule slot after shifting so that the earliest is
    /// 0, and type indexes mole_types.
    /// </summary>
    class Keymap
    {
        public Keymap(int turn, int type)
        {
            this.turn = turn;
            this.type = type;
        }
        public int turn;
        public int type;
    }

    [System.Serializable]
    public struct mole_type
    {
        /// <summary>
        /// How many appearances of this type each game schedules.
        /// </summary>
        public ObscuredInt num;
        /// <summary>
        /// Added to the running score when a cell of this type is tapped; the total is floored at
        /// zero afterwards.
        /// </summary>
        public ObscuredInt score;
    }
    public mole_type[] mole_types;
    
    //data
    public ObscuredInt total_turns;
    /// <summary>
    /// Game length in seconds; the schedule is stretched so that its last entry falls at this time.
    /// </summary>
    public ObscuredFloat total_play_time;

    IEnumerator IE_Play()
    {
        playing = true;
        // Alerts and balloons are paused so that nothing overlays the board until the payout.
        ui.ins.alert.pause = true;
        game.ins.balloon.pause = true;

        List<Keymap> play_keys = Get_Keymap();
        play_time_count = 0;
        // Get_Keymap sorts the entries, so the last one holds the largest turn.
        play_turn_max = play_keys.Last().turn;
        play_score = 0;

        timer_text.Set_timer_text(true, (int)total_play_time);
        text_score.text = stringFormat.get_language("ready");
        yield return new WaitForSeconds(1f);
        text_score.text = stringFormat.get_language("start"); 
        sound.ins.Play_Sfx("sfx_fx_bell");
        yield return new WaitForSeconds(1f);
        sound.ins.Play_Channel("special_001", "bgm_special");
        text_score.text = "0";
        
        // Example: 30 seconds and a last turn of 60 give 0.5 s per turn, so an entry at turn 10
        // appears 5 s into play.
        float secondsPerTurn = (float)total_play_time / (float)play_turn_max;

        while (play_time_count <= total_play_time)
        {
            yield return null;
            play_time_count += Time.deltaTime;
            timer_text.Set_timer_text(true, (int)(total_play_time-play_time_count));
            // At most one entry is handled per frame, so entries due together appear on
            // consecutive frames; if every cell is busy, the entry is dropped rather than delayed.
            if (play_keys.Count>0 && play_keys[0].turn*secondsPerTurn <= play_time_count)
            {
                List<prefab_place_special_001_cell> cells_waiting
                    = cells.Where(s=>!s.isPlaying).ToList();

                if (cells_waiting.Count>0)
                {
                    int rand = Random.Range(0, cells_waiting.Count);
                    cells_waiting[rand].Play(play_keys[0].type);
                }
                play_keys.RemoveAt(0);
            }
        }
        // The one-second grace lets the last raised cells finish before all cells are forced down.
        yield return new WaitForSeconds(1);
        foreach (var p in cells)
            p.Stop();

        sound.ins.Stop_Channel("special_001");

        myPlace.Use_charge();
        
        text_score.text = stringFormat.get_language("finish"); 
        sound.ins.Play_Sfx("sfx_fx_event");
        yield return new WaitForSeconds(3);
        text_score.text = stringFormat.get_language("score") + " : " + play_score.ToString();

        player.ins.record.Add_num("record_place_special_001");

        // Example: score 50, craft level 2 and multiplier 0.1 give 50 × 1.2 = 60 mastery.
        double num = (int)play_score * (1f + myPlace.craft_lv * (myPlace.craft as data_craft_element_special).mult);
        // Alerts are unpaused just before this call so that the reward message can show.
        ui.ins.alert.pause = false;
        ui.ins.alert.alert("alert_currency_get",false, data.ins.currecny.mastery.toStringFormat(num, true));
        player.ins.currency.mastery.Add(num, text_score.transform.position);
        Refresher.UI.Invoke();
        yield return new WaitForSeconds(2);

        playing = false;
        game.ins.balloon.pause = false;
        player.ins.Save();
        Refresh_Sec();

        addon.ins.admob_interstitial.ShowInterstitial();
    }

    /// <summary>
    /// Draws a random turn in [0, total_turns) for each appearance of each type, sorts by turn and
    /// subtracts the earliest, so play starts at once; for example, turns 4, 9 and 17 become 0, 5
    /// and 13.
    /// </summary>
    List<Keymap> Get_Keymap()
    {
        List<Keymap> k = new List<Keymap>();
        int type_cnt = mole_types.Length;
        for(int type = 0; type < type_cnt; type++)
        {
            for (int i = 0; i < mole_types[type].num; i++)
            {
                k.Add(new Keymap(Random.Range(0, total_turns), type));
            }
        }

        k = k.OrderBy(s => s.turn).ToList();
        int cnt = k.Count;
        int minus = k[0].turn;
        for (int i = 0; i < cnt; i++)
            k[i].turn -= minus;
        return k;
    }

    void OnEnable()
    {
        Refresher.Sec.AddListener(Refresh_Sec);
        Refresh_Sec();
    }
    void OnDisable()
    {
        sound.ins.Stop_Channel("special_001");
        Refresher.Sec.RemoveListener(Refresh_Sec);
        ui.ins.alert.pause = false;
        playing = false;
        game.ins.balloon.pause = false;
    }

    void Refresh_Sec()
    {
        // During a game the score text is in use, so the recharge display is skipped.
        if (playing)
            return;

        int charge_time = myPlace.charge_time_left;
        if (charge_time > 0)
            text_score.text = stringFormat.get_language("waiting");
        else
            text_score.text = string.Empty;

        // With playing false, the timer panel flips to show the time only while a recharge is
        // pending.
        timer_text.Set_timer_text(playing , charge_time);
    }
    
    public void button_start()
    {
        if (playing)
            return;

        if (!myPlace.charge_isReady)
            return;

        StartCoroutine(IE_Play());
    }
    public void button_help()
    {
        if (playing)
            return;
        ui.ins.popup.Add_tutorial("tutorial_special_001");
    }

    /// <summary>
    /// no is a cell index; taps on cells that are not currently up are ignored.
    /// </summary>
    public void button_cell(int no)
    {
        if (!playing)
            return;
        if (!cells[no].isPlaying)
            return;
        play_score += mole_types[cells[no].type].score;
        if (play_score <= 0)
            play_score = 0;
        text_score.text = play_score.ToString();
        cells[no].Click();
    }
}
