using UnityEngine;
using UnityEngine.Events;

using System;
using System.Collections.Generic;

using System.Linq;

using Ex;
using SimpleJSON_Ex;
using Object = UnityEngine.Object;


public class player_www : MonoBehaviour {
    //--------------------------------------
    // ads
    public enum Ads_Type {
        potion = 0,
        buff = 1,
    }

    //--------------------------------------
    // buff
    // (1h)
    public const double DAILY_BUFF = 1 * 60 * 60;
    /// <summary>
    /// Buff lengths are in seconds, because Add_Buff uses AddSeconds: 1 * 60 * 60 is 3600, one
    /// hour.
    /// </summary>
    public const double DAILY_VIP_BUFF = 1 * 60 * 60;

    // time_offset
    public const double HOTTIME_OFFSET = 4; // (4h)

    // store
    public const int STORE_TIME = 12; // (12h)
    /// <summary>
    /// Number of skins the special store offers at once, and the count Get_store_skin_target tries
    /// to reach.
    /// </summary>
    public const int STORE_MAX = 4;
    public const int STORE_DIAMOND_REFILL = 50;
    public const int ADS_BUFF_NUM_MAX = 10;
    /// <summary>
    /// Ad cooldowns are in seconds, matching the AddSeconds checks in Can_Get_Ads.
    /// </summary>
    public const int ADS_BUFF_COOLTIME = 20 * 60; // 20 min
    public const int ADS_POTION_NUM_MAX = 40;
    public const int ADS_POTION_COOLTIME = 5 * 60; // 5 min

    /// <summary>
    /// -1 means no gift received yet. It is set in Awake and again in Load when no saved index
    /// exists.
    /// </summary>
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt last_gift_received;
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt daily_date;
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt daily_date_num;
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt daily_vip_date;
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ads_potion_num;
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ads_buff_num;
    /// <summary>
    /// Server date of the last counted ad. When it is older than today, Can_Get_Ads zeroes both ad
    /// counters.
    /// </summary>
    [HideInInspector] public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ads_date;
    public List<CurNumPair> daily_reward, daily_vip_reward;

    public DateTime time_hottime {
        get; private set;
    }

    public DateTime time_store {
        get; private set;
    }

    /// <summary>
    /// Moment the buff ends. Check_Buff reports the buff active while this is later than server
    /// time.
    /// </summary>
    public DateTime time_buff {
        get; private set;
    }

    public DateTime ads_buff_time {
        get; set;
    }
    public DateTime ads_potion_time {
        get; set;
    }

    /// <summary>
    /// Skins currently on offer. Save writes them by name and Load rebuilds them through
    /// data.ins.skin.Get_item.
    /// </summary>
    public List<data_skin_element> skin_store {
        get; private set;
    }
    /// <summary>
    /// Cache for store_skin_all, filled on first access.
    /// </summary>
    List<data_skin_element> _store_skin_all;
    
    /// <summary>
    /// Hot-time slots: reward_hottime reads only Hour, Minute and Second from these entries.
    /// </summary>
    DateTime[] time_hottime_reward = new DateTime[]{
        new DateTime(1, 1, 1, 4, 0, 0),
        new DateTime(1, 1, 1, 10, 30, 0),
    };

    /// <summary>
    /// Subscribing here means any later Refresher.Load or Save broadcast reaches this component.
    /// </summary>
    void Awake() {
        //--------------------------------
        // refresher 
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
        Refresher.UI.AddListener(Refresh_UI);
        //--------------------------------

        last_gift_received = -1;
    }

    /// <summary>
    /// Each field is first given a default (0, or DateTime.MinValue for times) and then overwritten
    /// only when its key exists, so a save without the "www" data loads as a fresh player.
    /// </summary>
    void Load() {
        //--------------------------------
        // normal
        //--------------------------------
        {
            daily_date = 0;
            daily_vip_date = 0;
            daily_date_num = 0;
            if(player.ins.json["www"]["daily"]["date"] != null) {
                daily_date = player.ins.json["www"]["daily"]["date"].AsInt;
            }
            if(player.ins.json["www"]["daily"]["date_num"] != null) {
                daily_date_num = player.ins.json["www"]["daily"]["date_num"].AsInt;
            }
            if(player.ins.json["www"]["daily"]["vip_date"] != null) {
                daily_vip_date = player.ins.json["www"]["daily"]["vip_date"].AsInt;
            }

            ads_date = 0;
            if(player.ins.json["www"]["ads"]["date"] != null) {
                ads_date = player.ins.json["www"]["ads"]["date"].AsInt;
            }
            ads_potion_num = 0;
            if(player.ins.json["www"]["ads"]["potion_num"] != null) {
                ads_potion_num = player.ins.json["www"]["ads"]["potion_num"].AsInt;
            }
            ads_buff_num = 0;
            if(player.ins.json["www"]["ads"]["buff_num"] != null) {
                ads_buff_num = player.ins.json["www"]["ads"]["buff_num"].AsInt;
            }
            ads_buff_time = DateTime.MinValue;
            if(player.ins.json["www"]["ads"]["buff_time"] != null) {
                // FromOADate reverses the ToOADate used in Save. An unset MinValue is saved as 0
                // and comes back as the OLE epoch, which is still far earlier than any server
                // time.
                ads_buff_time = DateTime.FromOADate(player.ins.json["www"]["ads"]["buff_time"].AsDouble);
            }
            ads_potion_time = DateTime.MinValue;
            if(player.ins.json["www"]["ads"]["potion_time"] != null) {
                ads_potion_time = DateTime.FromOADate(player.ins.json["www"]["ads"]["potion_time"].AsDouble);
            }

            time_hottime = DateTime.MinValue;
            if(player.ins.json["www"]["hottime"]["time"] != null) {
                time_hottime = DateTime.FromOADate(player.ins.json["www"]["hottime"]["time"].AsDouble);
            }

            time_store = DateTime.MinValue;
            if(player.ins.json["www"]["store"]["time"] != null) {
                time_store = DateTime.FromOADate(player.ins.json["www"]["store"]["time"].AsDouble);
            }
            skin_store = new List<data_skin_element>();
            if(player.ins.json["www"]["store"]["skin"] != null) {
                int skin_store_num = player.ins.json["www"]["store"]["skin"].Count;
                for(int i=0;i<skin_store_num;i++) {
                    // The saved names are looked up in saved order, so the store keeps its order
                    // across a reload.
                    skin_store.Add(data.ins.skin.Get_item(player.ins.json["www"]["store"]["skin"][i].Value));
                }
            }
            
            time_buff = DateTime.MinValue;
            if(player.ins.json["www"]["buff"]["time"] != null) {
                time_buff = DateTime.FromOADate(player.ins.json["www"]["buff"]["time"].AsDouble);
            }
        }

        //--------------------------------
        // gift
        //--------------------------------
        {
            last_gift_received = -1;
            if(player.ins.json["www"]["gift"]["last_received_index"] != null) {
                last_gift_received = player.ins.json["www"]["gift"]["last_received_index"].AsInt;
            }
        }
    }
    /// <summary>
    /// Writes every field back into player.ins.json["www"], in the same keys Load reads.
    /// </summary>
    void Save() {
        //--------------------------------
        // normal
        //--------------------------------
        {
            player.ins.json["www"]["daily"]["date"].AsInt = daily_date;
            player.ins.json["www"]["daily"]["date_num"].AsInt = daily_date_num;
            player.ins.json["www"]["daily"]["vip_date"].AsInt = daily_vip_date;

            player.ins.json["www"]["ads"]["date"].AsInt = ads_date;
            player.ins.json["www"]["ads"]["buff_num"].AsInt = ads_buff_num;
            player.ins.json["www"]["ads"]["potion_num"].AsInt = ads_potion_num;
            player.ins.json["www"]["ads"]["potion_time"].AsDouble = ads_potion_time.ToOADate();
            player.ins.json["www"]["ads"]["buff_time"].AsDouble = ads_buff_time.ToOADate();

            player.ins.json["www"]["hottime"]["time"].AsDouble = time_hottime.ToOADate();
            
            player.ins.json["www"]["store"]["time"].AsDouble = time_store.ToOADate();
            // The array is replaced, not appended to, so names from an earlier save do not remain.
            player.ins.json["www"]["store"]["skin"] = new JSONArray();
            int skin_store_num = skin_store.Count;
            for(int i=0;i<skin_store_num;i++) {
                player.ins.json["www"]["store"]["skin"].Add(skin_store[i].name);
            }
            
            player.ins.json["www"]["buff"]["time"].AsDouble = time_buff.ToOADate();
        }
        //--------------------------------
        // gift
        //--------------------------------
        {
            player.ins.json["www"]["gift"]["last_received_index"].AsInt = last_gift_received;
        }
    }
    
    void Refresh_UI() {

    }
    
    //----------------------------------------------------------------------
    // daily
    //----------------------------------------------------------------------
    public bool can_daily_reward {
        get {
            // One claim per server date: claiming stores the current date, and this stays false
            // until the server date value grows.
            return daily_date < addon.ins.www.date;
        }
    }
    public void Get_daily_reward(Vector3? effect_pos, bool isWorldPos) {
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            return;
        }
        if(daily_date >= addon.ins.www.date) {
            return;
        }
        // Mails the reward, stamps today's date, counts the claim, then adds one hour of buff
        // through Add_Buff.
        player.ins.currency.Adds_Mail(daily_reward, effect_pos, isWorldPos, stringFormat.get_language("mail_www_daily_reward"));
        daily_date = addon.ins.www.date;
        daily_date_num++;
        Add_Buff(DAILY_BUFF);
        Refresher.UI.Invoke();
    }
    public bool can_daily_vip_reward {
        get {
            // Besides the per-date check, the player must hold at least one VIP unit. Claiming
            // consumes one.
            return daily_vip_date < addon.ins.www.date && player.ins.currency.vip.num > 0;
        }
    }
    public void Get_daily_vip_reward(Vector3? effect_pos, bool isWorldPos) {
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            return;
        }
        if(daily_vip_date >= addon.ins.www.date) {
            return;
        }
        if(player.ins.currency.vip.Can_Use(1) == false) {
            return;
        }
        player.ins.currency.vip.Use(1);
        player.ins.currency.Adds_Mail(daily_vip_reward, effect_pos, isWorldPos, stringFormat.get_language("mail_www_daily_reward"));
        daily_vip_date = addon.ins.www.date;
        Add_Buff(DAILY_VIP_BUFF);
        Refresher.UI.Invoke();
    }

    //----------------------------------------------------------------------
    // hottime
    //----------------------------------------------------------------------
    public void reward_hottime() {
        // time list
        List<DateTime> datetimeList = new List<DateTime>();
        // Builds four candidate times: each slot's time of day on yesterday's date and on today's
        // date, so a window that opened the previous day is also checked.
        for(int i=0;i<time_hottime_reward.Length;i++) {
            // yesterday
            DateTime yesterday = addon.ins.www.time.AddDays(-1);
            datetimeList.Add(new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, time_hottime_reward[i].Hour, time_hottime_reward[i].Minute, time_hottime_reward[i].Second));
            // now
            datetimeList.Add(new DateTime(addon.ins.www.time.Year, addon.ins.www.time.Month, addon.ins.www.time.Day, time_hottime_reward[i].Hour, time_hottime_reward[i].Minute, time_hottime_reward[i].Second));
        }
        // grant reward
        int datetimeListNum = datetimeList.Count;
        for(int i=0;i<datetimeListNum;i++) {
            // A candidate qualifies if it is after the last grant, already past, and less than
            // HOTTIME_OFFSET hours old. Example with slots 04:00 and 10:30, server time 12:00 and
            // last grant yesterday at 11:00: today 04:00 is past its 08:00 end, but today 10:30 is
            // open until 14:30, so it grants.
            if(time_hottime < datetimeList[i] && datetimeList[i] < addon.ins.www.time) {
                if(datetimeList[i].AddHours(HOTTIME_OFFSET) > addon.ins.www.time) {
                    player.ins.mail.Add(new CurNumPair(player.ins.currency.potion.element, 3), stringFormat.get_language("mail_hottime"));
                    // Stamping the grant time to now makes the same window fail the first check
                    // next time. The break limits each call to one mail.
                    time_hottime = addon.ins.www.time;
                    break;
                }
            }
        }
    }

    //----------------------------------------------------------------------
    // store
    //----------------------------------------------------------------------
    // store_skin_all
    public List<data_skin_element> store_skin_all {
        // Store candidates are diamond-priced skins without prevent_load or prevent_shop. The list
        // is built once and then reused for this component's lifetime.
        get {
            if(_store_skin_all == null) {
                _store_skin_all = data.ins.skin.list.Where((skin)=> {
                    if(skin.price.currency != data.ins.currecny.diamond) {
                        return false;
                    }
                    if(skin.prevent_load) {
                        return false;
                    }
                    if(skin.prevent_shop) {
                        return false;
                    }
                    return true;
                }).ToList();
            }
            return _store_skin_all;
        }
    }

    /// <summary>
    /// First takes store skins the player does not own, whose stat allows use, and that are not
    /// already on offer. If that gives fewer than STORE_MAX, the shortfall is asked of Pick from
    /// the current offer's still-unowned skins. Example: 1 fresh candidate leaves 3 slots to fill
    /// from the current offer.
    /// </summary>
    public List<data_skin_element> Get_store_skin_target() {
        // pick 
        List<data_skin_element> skin_target = store_skin_all.Where((skin)=> {
            // has skin
            if(player.ins.skin.list.Contains(skin)) {
                return false;
            }
            // not enough status
            if(player.ins.skin.Get_Stat(skin.type).canUse() == false) {
                return false;
            }
            // duplicated
            if(skin_store.Contains(skin)) {
                return false;
            }
            return true;
        }).ToList();

        // sporadic_to_fill
        int noSkinTargetNum = STORE_MAX - skin_target.Count;
        if(noSkinTargetNum > 0) {
            List<data_skin_element> pickableDuplicatedSkinList = skin_store.Where((skin)=> {
                return player.ins.skin.list.Contains(skin) == false;
            }).ToList();
            skin_target.AddRange(pickableDuplicatedSkinList.Pick(noSkinTargetNum));
        }
        return skin_target;
    }

    public DateTime store_time_next {
        get {
            // The next free refill is STORE_TIME (12) hours after the last refill stamp.
            return time_store.AddHours(STORE_TIME);
        }
    }
    public void store_refill() {
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            // alert
            ui.ins.alert.alert("alert_www_notConnected", true);
            // return
            return;
        }

        // get
        List<data_skin_element> skin_target = Get_store_skin_target();
        // With nothing to offer, the player gets an alert and the store and its timer stay
        // unchanged.
        if(skin_target == null || skin_target.Count <= 0) {
            // alert empty skin
            ui.ins.alert.alert("alert_shop_special_store_noSkin", true);
            // return
            return;
        }

        // Refilling takes up to STORE_MAX skins from the targets and stamps the time, which
        // restarts the 12-hour free-refill clock.
        System.Action refill = ()=> {
            skin_store = skin_target.Pick(STORE_MAX);
            time_store = addon.ins.www.time;
            Refresher.UI.Invoke();            
        };
        // Paid path: spends STORE_DIAMOND_REFILL diamonds and refills only if the player can
        // afford it, otherwise alerts.
        System.Action diamond = ()=> {
            if(player.ins.currency.diamond.Can_Use(STORE_DIAMOND_REFILL) == true) {
                player.ins.currency.diamond.Use(STORE_DIAMOND_REFILL);
                refill();
            } else {
                // alert not enough currency
                ui.ins.alert.alert("alert_no_currency", true);
            }
        };

        // Before the free time, a warning is shown with the diamond action and its cost. After
        // that time, the refill is free and immediate.
        if(store_time_next > addon.ins.www.time) {
            // warning
            ui.ins.warning.Add("warning_www_store_refill", "continue", "cancel", diamond, STORE_DIAMOND_REFILL);
        } else {
            refill();
        }
    }

    // refill auto
    public void store_refill_auto() {
        // auto refill
        if(store_time_next < addon.ins.www.time) {
            // get
            List<data_skin_element> skin_target = Get_store_skin_target();
            if(skin_target != null && skin_target.Count > 0) {
                store_refill();
            }
        }
    }

    //----------------------------------------------------------------------
    // Buff
    //----------------------------------------------------------------------
    public void Add_Buff(float time) {
        // Float overload that widens to double and defers to the double version.
        Add_Buff((double)time);
    }
    /// <summary>
    /// Extends an active buff, or starts from server time when it has run out. Example: ends 10:30,
    /// now 10:00, add 3600 gives 11:30. Ends 09:00, now 10:00 gives 11:00.
    /// </summary>
    public void Add_Buff(double time) {
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            // alert
            ui.ins.alert.alert("alert_www_notConnected", true);
            // return
            return;
        }

        if(time_buff <= addon.ins.www.time) {
            time_buff = addon.ins.www.time;
        }
        time_buff = time_buff.AddSeconds(time);
        MyDebug.print(time_buff + " / " + addon.ins.www.time);
    }
    public bool Check_Buff() {
        // Reports false while offline or under a hard update, whatever time_buff holds.
        bool result = false;
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            return result;
        }

        if(time_buff > addon.ins.www.time) {
            result = true;
        }
        return result;
    }

    //----------------------------------------------------------------------
    // Ads
    //----------------------------------------------------------------------
    public bool Can_Get_Ads() {
        // True when at least one ad type can be watched now.
        return Can_Get_Ads(Ads_Type.buff) || Can_Get_Ads(Ads_Type.potion);
    }
    public bool Can_Get_Ads(Ads_Type type) {
        // www not chcek
        if(addon.ins.www.isConnected == false || addon.ins.www.updateState == addon_www.UpdateState.hard) {
            return false;
        }
        // reset date
        if(ads_date < addon.ins.www.date) {
            ads_potion_num = 0;
            ads_buff_num = 0;
        }
        // check cooltime && max
        switch(type) {
            case Ads_Type.potion : 
                // Allowed once the cooldown since the last ad has passed and today's count is
                // below the cap. Example: a potion ad at 10:00 allows the next at 10:05, up to 40
                // per date.
                if(ads_potion_time.AddSeconds(ADS_POTION_COOLTIME) <= addon.ins.www.time) {
                    return ads_potion_num < ADS_POTION_NUM_MAX;
                }
                return false;
            case Ads_Type.buff : 
                if(ads_buff_time.AddSeconds(ADS_BUFF_COOLTIME) <= addon.ins.www.time) {
                    return ads_buff_num < ADS_BUFF_NUM_MAX;
                }
                return false;
        }
        return false;
    }
    /// <summary>
    /// Grants the ad reward only. For potion, num is the potion amount. For buff, num is buff
    /// seconds plus one potion. Counters and cooldowns are left to Set_Ads_Cooltime.
    /// </summary>
    public void Get_Ads(Ads_Type type, double num) {
        switch(type) {
            case Ads_Type.potion : 
                // add potion num
                player.ins.currency.potion.Add(num, Vector3.zero, true);
                // refresh UI
                Refresher.UI.Invoke();
            break;
            case Ads_Type.buff : 
                // buff time 
                Add_Buff(num);
                // add potion num
                player.ins.currency.potion.Add(1, Vector3.zero, true);
                // refresh UI
                Refresher.UI.Invoke();
            break;
        } 
    }
    /// <summary>
    /// Records a watched ad: stamps today's date and the current time for that type and raises its
    /// count, which Can_Get_Ads then checks against the cap and cooldown.
    /// </summary>
    public void Set_Ads_Cooltime(Ads_Type type) {
        switch(type) {
            case Ads_Type.potion : 
                ads_date = addon.ins.www.date;
                ads_potion_time = addon.ins.www.time;
                ads_potion_num++;
            break;
            case Ads_Type.buff : 
                ads_date = addon.ins.www.date;
                ads_buff_time = addon.ins.www.time;
                ads_buff_num++;
            break;
        }
    }
}
