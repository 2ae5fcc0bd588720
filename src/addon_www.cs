/*
 * Polls a timer server for the current time, an update flag and date-based events, and keeps the
 * result in its properties. Connect starts IE_Connect, which fetches the build's endpoint (a test
 * one inside the editor), parses the reply and sets isConnected, time, updateState and events.
 * Once the player is loaded, Update re-runs the poll every COOLTIME seconds. A change in
 * connection state or a refresh request then triggers the UI refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class addon_www : MonoBehaviour
{
    public ObscuredBool isConnected { get; private set; }
    public System.DateTime time { get; private set; }
    public ObscuredFloat version { get; private set; }
    public UpdateState updateState { get; private set; }
    public enum UpdateState { none, soft, hard }

    private string url
    {
        get
        {
            if (Application.isEditor) return @"http://timer.example/ocn/timer_test.php";
            return string.Format(@"http://timer.example/ocn/timer_{0}.php", Main.ins.BuildOptions.Version);
        }
    }

    /// <summary>
    /// Seconds between automatic polls.
    /// </summary>
    public const float COOLTIME = 60f;
    /// <summary>
    /// Stays true after the first update prompt, so each instance shows that prompt at most once.
    /// </summary>
    private bool updateCanceled = false;
    private float cooltime = 0f;
    /// <summary>
    /// Packs the server date as a yyyymmdd integer, so later days give larger numbers.
    /// </summary>
    public int date { get { return time.Year * 10000 + time.Month * 100 + time.Day; } }

    public List<data_events_element> events = new List<data_events_element>();
    public data_events_element events_skin
    {
        get
        {
            // First event that carries a currency, or null when none does.
            return events.Where(events => events.currency != null).FirstOrDefault();
        }
    }
    public data_quest_element events_quest
    {
        get
        {
            // Quest of the first event that has one, or null.
            return events.Where(events => events.quest != null).Select(events => events.quest).FirstOrDefault();
        }
    }

    public void Connect(bool alert, bool refresh)
    {
        StartCoroutine(IE_Connect(alert, refresh));
        // Resets the countdown so Update does not fire another poll right away.
        cooltime = COOLTIME;
    }

    public IEnumerator IE_Connect(bool alert, bool refresh)
    {
        cooltime = COOLTIME;
        WWW www = new WWW(url);
        yield return www;

        // A reply counts only when there is no error and the body is non-empty.
        bool www_ok = string.IsNullOrEmpty(www.error);
        bool hasValue = !string.IsNullOrEmpty(www.text);

        // Kept so the end of the coroutine can tell whether the connection state changed.
        bool isConnected_before = isConnected;

        if (www_ok && hasValue)
        {
            isConnected = true;
            // The body is read as seconds/state. For example, 86400/1 sets time to one day after
            // the Unix epoch in UTC and updateState to soft (0 none, 1 soft, 2 hard).
            string[] text_arr = www.text.Split('/');
            time = UnixTimeStampToDateTime(double.Parse(text_arr[0]));
            updateState = (UpdateState)(int.Parse(text_arr[1]));
            System.Action action_needUpdate = () =>
            {
                if(!updateCanceled)
                {
                    updateCanceled = true;
                    ui.ins.warning.Add("warning_addon_www_version", "continue", "cancel", () => { addon.ins.url.Open_Market(); });
                }
            };

            System.Action action_Refresh = () =>
            {
                // Events are chosen by the server's time, not the device clock.
                events = data.ins.events.Get_element_byDate(time);

                player.ins.www.reward_hottime();
                player.ins.www.store_refill_auto();
            };

            // soft prompts for an update but still refreshes. hard prompts and clears events
            // without running the hottime or store refresh.
            switch (updateState)
            {
                case UpdateState.none:
                    action_Refresh();
                    break;
                case UpdateState.soft:
                    action_needUpdate();
                    action_Refresh();
                    break;
                case UpdateState.hard:
                    action_needUpdate();
                    events = new List<data_events_element>();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // On failure the server time is reset to DateTime.MinValue and events are cleared, so
            // no stale server time or events remain.
            if (alert)
            {
                ui.ins.alert.alert("alert_www_connect", true);
            }
            MyDebug.Log(www.error);
            isConnected = false;
            time = System.DateTime.MinValue;
            events = new List<data_events_element>();
        }

        if (isConnected_before != isConnected || refresh)
        {
            // Redraws only when a loaded player exists for the UI to read.
            if (player.isLoaded) Refresher.UI.Invoke();
        }
    }

    private void Update()
    {
        if (!player.isLoaded) return;
        // Counts down by frame time. At zero it polls silently with refresh on.
        cooltime -= Time.deltaTime;
        if (cooltime <= 0f)
        {
            Connect(false, true);
            cooltime = COOLTIME;
        }
    }

    public System.DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        // Adds the seconds to the Unix epoch, giving a UTC DateTime.
        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(unixTimeStamp);
        return dateTime;
    }
}
