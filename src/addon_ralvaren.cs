/*
 * Client for the game's HTTPS backend. It encrypts JSON requests, tracks each pending request by
 * the id the HTTP object returns, and routes replies to per-call callbacks. On top of Post and Get
 * it builds cloud save and load, coupon redemption, mailbox fetch and confirm, ban checks and
 * notice download. The save, load and coupon calls raise ui.ins.loading.num_loadRequest before
 * posting and lower it in their callback. Update runs the ban, mail and notice checks on a
 * cooldown once the player is signed in, has a high enough rank and is online.
 */
using UnityEngine;

using MadUtil;
using Mad;
using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON_Ex;

public class addon_ralvaren : MonoBehaviour
{
    const string ralvaren_url = "https://platform.example";

    /// <summary>
    /// Passed as the IV size to every MadCrypt encrypt and decrypt call here.
    /// </summary>
    const int ivSize = 32;

    public const string serviceName = "girlAdrift";
    public const string ralvarenKey = "YOUR_SERVICE_KEY";
    public const string SAVEKEY = "YOUR_SAVE_KEY";

    /// <summary>
    /// Maps each request id from MadHttpsObject to its callback; Result and Result_Notice remove
    /// the entry on reply, and replies with unknown ids are ignored.
    /// </summary>
    Dictionary<int, Action<int, string>> request_dict = new Dictionary<int, Action<int, string>>();

    /// <summary>
    /// Shared request body rebuilt by each request method; Mail_Request's callback also overwrites
    /// it for the confirm call.
    /// </summary>
    JSONNode json;
    JSONNode json_res;

    IEnumerator cor;

    [NonSerialized]
    public addon_ralvaren_notice notice = new addon_ralvaren_notice();
    string Notice_URL = "https://notice.example/serviceNotice/girlAdrift.json";

    static Action<int, string> adr;
    static Action adt;

    const float COOLTIME = 1200; //20분에 한번
    /// <summary>
    /// Seconds left until Update runs the next round of server checks; zero or below means check
    /// this frame.
    /// </summary>
    float cooltime_now;

    public void Post(int id, string funcName, string jsonStr, Action<int, string> action)
    {
        // The body is AES-encrypted with the service key; the length field carries the character
        // count of the unencrypted JSON.
        string encryptData = MadCrypt.AESEncrypt256(jsonStr, addon_ralvaren.ralvarenKey, ivSize);

        string headerStr = "serviceName=" + serviceName;
        string funcStr = "&function=" + funcName;
        string dataStr = "&data=" + encryptData;
        string lengthStr = "&length=" + jsonStr.Length;

        string parameters = headerStr + funcStr + dataStr + lengthStr;

        Mad.MadHttpsObject wc = Mad.MadHttpsObject.Instance;
        Int32 idx = wc.post(ralvaren_url, parameters, Result);

        // Stored under the id that post returns, so Result can find the callback when the reply
        // arrives.
        request_dict[idx] = action;

        MyDebug.Log("Posting id " + idx + " for Action - " + action.Method.Name);
    }

    public void Get(string url, Action<int, string> action)
    {
        Mad.MadHttpsObject wc = Mad.MadHttpsObject.Instance;
        // Replies route to Result_Notice, which passes the text on without decrypting it.
        Int32 i = wc.get(url, Result_Notice);

        request_dict[i] = action;

        MyDebug.Log("Posting id " + i + " for Action - " + action.Method.Name);
    }

    public void Result(int id, int responseStatusCode, string resJson)
    {
        if (!request_dict.ContainsKey(id))
        {
            return;
        }
        var _action = request_dict[id];
        request_dict.Remove(id);

        // An empty or null reply skips decryption and reaches the callback as is, so callbacks
        // check IsNullOrEmpty themselves.
        if (resJson == null || resJson.Length <= 0)
        {
            if (_action != null)
                _action(responseStatusCode, resJson);
            return;
        }

        string jsontext = resJson;
        // Only 200 replies are decrypted; other status codes pass the raw body to the callback.
        if (responseStatusCode == 200)
        {
            jsontext = MadCrypt.AESDecrypt256(resJson, addon_ralvaren.ralvarenKey, ivSize);
            if (_action != null)
                _action(responseStatusCode, jsontext);

        }
        else
        {
            MyDebug.Log(string.Concat("Wrong Response Status Code Error : " + responseStatusCode));
            if (_action != null)
                _action(responseStatusCode, jsontext);
        }

        _action = null;
    }

    public void Result_Notice(int id, int responseStatusCode, string resJson)
    {
        if (!request_dict.ContainsKey(id))
        {
            return;
        }

        var _action = request_dict[id];
        request_dict.Remove(id);

        if (resJson == null || resJson.Length <= 0)
        {
            MyDebug.Log("Result() response fail 1");
            if (_action != null)
                _action(responseStatusCode, resJson);
            return;
        }

        if (_action != null)
            _action(responseStatusCode, resJson);

        _action = null;
    }

    public void Cloud_Save_Warn()
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            ui.ins.alert.alert("alert_unavaliable_in_tester_mode");
            return;
        }

        if (!addon.ins.social.isConnected)
        {
            ui.ins.alert.alert("alert_addon_gpgs_needConnect");
            addon.ins.social.SignIn();
            return;
        }

        // Cloud save needs the ARCHELON rank; Cloud_Save_Auto and Cloud_Save apply the same gate.
        if (player.ins.character.base_rank < Rank.ARCHELON)
        {
            ui.ins.alert.alert("alert_ralvaren_needRank");
            return;
        }

        // The save runs only after the player confirms; true, true alerts on the result and shows
        // an interstitial after a successful save.
        ui.ins.warning.Add("warning_ralvaren_save", "continue", "cancel"
            , () => { Cloud_Save(true, true); });
    }

    /// <summary>
    /// Silent variant: each unmet condition returns without alert or sign-in, and the save runs
    /// with alert false.
    /// </summary>
    public void Cloud_Save_Auto()
    {
        if (!addon.ins.setting.autosave)
            return;

        if (Main.ins.BuildOptions.TesterMod)
        {
            return;
        }

        if (!addon.ins.social.isConnected)
        {
            return;
        }

        if (player.ins.character.base_rank < Rank.ARCHELON)
        {
            return;
        }

        Cloud_Save(false);
    }

    public void Cloud_Save(bool alert, bool show_interstitial_after_save = false)
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            ui.ins.alert.alert("alert_unavaliable_in_tester_mode");
            return;
        }

        if (!addon.ins.social.isConnected)
        {
            if (alert)
                ui.ins.alert.alert("alert_addon_gpgs_needConnect");
            addon.ins.social.SignIn();
            return;
        }

        // Needs a stored gpgs_id, or Check_GPGS_id accepting the current social id when none is
        // stored.
        if (string.IsNullOrEmpty(player.ins.setting.gpgs_id) && !player.ins.setting.Check_GPGS_id(addon.ins.social.id))
        {
            if (alert)
                ui.ins.alert.alert("alert_addon_gpgs_need_rank");
            return;
        }

        if (player.ins.character.base_rank < Rank.ARCHELON)
        {
            if (alert)
                ui.ins.alert.alert("alert_addon_gpgs_need_rank");
            return;
        }

        MyDebug.Log("RALVAREN_SAVE:START");

        // Saving first makes player.ins.json hold the current state before it is uploaded.
        player.ins.Save();

        json = new JSONClass();
        json["uid"] = player.ins.setting.gpgs_id.ToString();
        json["data"] = player.ins.json;

        Action<int, string> action = (response_status_code, www_data) =>
        {
            // A 200 reply with success false shows no alert; only a failed reply shows save_fail.
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                json_res = JSON.Parse(www_data);
                if (json_res["success"].AsBool)
                {
                    if (alert)
                        ui.ins.alert.alert("alert_ralvaren_save_success");
                    if (show_interstitial_after_save)
                    {
                        addon.ins.admob_interstitial.ShowInterstitial();
                    }
                }
            }
            else
            {
                if (alert)
                    ui.ins.alert.alert("alert_ralvaren_save_fail");
            }

            // Runs for every reply, matching the increment made before Post.
            ui.ins.loading.num_loadRequest--;
        };

        ui.ins.loading.num_loadRequest++;
        Post(0, "userDataBackup", json.ToString(), action);
    }

    public void Cloud_Load_Warn(string user_id_to_load)
    {
        if (!addon.ins.social.isConnected)
        {
            ui.ins.alert.alert("alert_addon_gpgs_needConnect");
            addon.ins.social.SignIn();
            return;
        }

        Cloud_Load(user_id_to_load);
    }

    public void Cloud_Load(string user_id_to_load)
    {
        if (!addon.ins.social.isConnected)
        {
            ui.ins.alert.alert("alert_addon_gpgs_needConnect");
            addon.ins.social.SignIn();
            return;
        }

        json = new JSONClass();
        json["uid"] = (JSONNode)user_id_to_load;

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                json_res = JSON.Parse(www_data);

                if (json_res["success"].AsBool)
                {
                    // detail may be plain JSON; if it does not parse, it is treated as Base64 AES
                    // ciphertext and tried with SAVEKEY, then with the service key.
                    string data_load = json_res["detail"].ToString();

                    JSONNode temp_json_res = JSON.Parse(data_load);

                    if (temp_json_res == null)
                    {
                        data_load = MadCrypt.AESDecrypt256(MadCrypt.Base64Decoding(json_res["detail"].Value), addon_ralvaren.SAVEKEY, ivSize);
                        temp_json_res = JSON.Parse(data_load);

                        MyDebug.Log("SAVE KEY");
                    }
                    if (temp_json_res == null)
                    {
                        data_load = MadCrypt.AESDecrypt256(MadCrypt.Base64Decoding(json_res["detail"].Value), addon_ralvaren.ralvarenKey, ivSize);
                        temp_json_res = JSON.Parse(data_load);

                        MyDebug.Log("RALVAREN KEY");
                    }

                    if (temp_json_res == null)
                    {
                        ui.ins.alert.alert("alert_ralvaren_load_fail");

                        MyDebug.Log("fail");
                    }
                    else if (temp_json_res["version"].AsFloat > Main.ins.BuildOptions.Version)
                    {
                        // Saves from a newer build than this one are refused, with both versions
                        // in the alert; equal or older versions go on to confirmation.
                        ui.ins.alert.alert("alert_ralvaren_load_version", true
                            , temp_json_res["version"].AsFloat, Main.ins.BuildOptions.Version);
                    }
                    else
                    {
                        // LoadCloud runs only if the player continues; the dialog shows the save
                        // time.
                        ui.ins.warning.Add("warning_ralvaren_load"
                            , "continue", "cancel", () => player.ins.LoadCloud(data_load), temp_json_res["savetime"].Value);
                    }

                }
                else
                {
                    ui.ins.alert.alert("alert_ralvaren_load_fail");

                    MyDebug.Log("fail");
                }
            }
            else
            {
                ui.ins.alert.alert("alert_ralvaren_load_fail");
                MyDebug.Log("No Data");
            }

            ui.ins.loading.num_loadRequest--;
        };

        ui.ins.loading.num_loadRequest++;
        Post(0, "userDataRestore", json.ToString(), action);
    }

    public void Coupon_Request(string coupon, bool alert)
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            ui.ins.alert.alert("alert_unavaliable_in_tester_mode");
            return;
        }

        if (!addon.ins.social.isConnected)
        {
            if (alert)
                ui.ins.alert.alert("alert_addon_gpgs_needConnect");
            addon.ins.social.SignIn();
            return;
        }
        if (string.IsNullOrEmpty(player.ins.setting.gpgs_id) && !player.ins.setting.Check_GPGS_id(addon.ins.social.id))
        {
            if (alert)
                ui.ins.alert.alert("alert_addon_gpgs_wrongId");
            return;
        }

        json = new JSONClass();
        json["coupon"] = (JSONNode)coupon;
        json["userId"] = player.ins.setting.gpgs_id.ToString();

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                JSONNode json_res = JSON.Parse(www_data);
                if (json_res["success"].AsBool)
                {
                    List<CurNumPair> pair = new List<CurNumPair>();
                    var keys = json_res["item"].Keys;
                    foreach (string key in keys)
                    {
                        // Item keys not found in the currency table are skipped.
                        if (data.ins.currecny.dic.ContainsKey("" + key))
                            pair.Add(new CurNumPair(data.ins.currecny.Get_Dic(key), json_res["item"][key].AsInt));
                    }
                    if (pair.Count > 0)
                        player.ins.currency.Adds(pair, Vector3.zero, true);

                    // Prompts a cloud save so the redeemed items reach the backup.
                    addon.ins.ralvaren.Cloud_Save_Warn();
                }
                else
                {
                    // The server's detail code selects the alert key, e.g. detail 2 shows
                    // ralvaren_coupon_detail_2.
                    if (alert)
                        ui.ins.alert.alert("ralvaren_coupon_detail_" + json_res["detail"].AsInt);
                }
            }
            // Runs for every reply, including failures, matching the increment before Post.
            ui.ins.loading.num_loadRequest--;
        };

        ui.ins.loading.num_loadRequest++;
        Post(0, "confirmCoupon", json.ToString(), action);
    }

    public void Mail_Request()
    {
        if (string.IsNullOrEmpty(player.ins.setting.gpgs_id) && !player.ins.setting.Check_GPGS_id(addon.ins.social.id))
        {
            MyDebug.Log("Ralvaren_Mail : NO Social ID");
            return;
        }
        json = new JSONClass();
        json["userId"] = player.ins.setting.gpgs_id.ToString();

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code != 200 || string.IsNullOrEmpty(www_data))
            {
                MyDebug.Log("error:" + www_data + ((System.Net.HttpStatusCode)response_status_code).ToString());
                return;
            }

            JSONNode www_json = JSON.Parse(www_data);
            if (www_json == null)
            {
                MyDebug.Log("error");
                return;
            }

            // result is an array of mails, each read here for mailId, message and an item map of
            // currency keys to amounts.
            int total_count = www_json["result"].Count;

            Action action_reward = null;

            // Collects every mail id, including mails whose items match no currency, so all of
            // them are confirmed.
            JSONNode temp_json = new JSONArray();

            for (int i = 0; i < total_count; i++)
            {
                temp_json.Add(www_json["result"][i]["mailId"].Value);

                List<string> keys = www_json["result"][i]["item"].Keys.ToList();
                foreach (string key in keys)
                {
                    MyDebug.Log(key);

                    // pair and message_mail are declared inside the loop, so each delegate added
                    // to action_reward keeps its own values.
                    if (data.ins.currecny.dic.ContainsKey("" + key))
                    {
                        //== case : currency
                        CurNumPair pair = new CurNumPair(data.ins.currecny.Get_Dic(key), www_json["result"][i]["item"][key].AsInt);
                        string message_mail = www_json["result"][i]["message"].Value;
                        MyDebug.Log(message_mail);
                        // Rewards are queued here, not granted; they run only after confirmMail
                        // succeeds.
                        action_reward += () => player.ins.mail.Add(pair, message_mail);
                    }

                }
            }

            if (temp_json.Count <= 0)
            {
                return;
            }
            json = new JSONClass();
            json["mailId"] = temp_json;
            json["isDel"].AsBool = true;

            MyDebug.Log(json.ToString());

            Action<int, string> confirm_request_mail = (_response_status_code, www_data2) =>
            {
                if (_response_status_code != 200 || string.IsNullOrEmpty(www_data2))
                {
                    MyDebug.Log("error");
                    return;
                }
                JSONNode confi_json = JSON.Parse(www_data2);
                if (!confi_json["success"].AsBool)
                {
                    MyDebug.Log("error");
                    return;
                }

                // Queued rewards are granted only now, after the server accepted the confirmation.
                if (action_reward != null)
                    action_reward();

                addon.ins.ralvaren.Cloud_Save_Warn();


            };
            // The confirm request is sent from inside the list reply, with the json field holding
            // its body.
            Post(0, "confirmMail", json.ToString(), confirm_request_mail);
        };
        Post(0, "getMailList", json.ToString(), action);
    }

    public void Ban_Request()
    {
        if (!addon.ins.social.isConnected)
        {
            return;
        }

        json = new JSONClass();
        json["userId"] = addon.ins.social.id;

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                JSONNode json_res = JSON.Parse(www_data);

                if (json_res["success"].AsBool)
                {
                    if (json_res["info"].AsInt == 0)//0 - banned   1 - good
                    {
                        // Shows the social id in a quit-only warning.
                        ui.ins.warning.Add("warning_ralvaren_ban", "quit", () => Application.Quit(), addon.ins.social.id);
                    }
                }
            }
        };

        Post(0, "getBannedUser", json.ToString(), action);
    }

    public void Get_Notice(Action<JSONNode> onNoticeReceiveSuccess, Action onNoticeReceiveFail)
    {
        if (!addon.ins.social.isConnected)
        {
            return;
        }

        json = new JSONClass();
        json["userId"] = addon.ins.social.id;

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                JSONNode json_res = JSON.Parse(www_data);

                if (onNoticeReceiveSuccess != null)
                    onNoticeReceiveSuccess.Invoke(json_res);
            }
            else
            {
                MyDebug.Log("Notice GET Failed, response code : " + response_status_code);

                if (onNoticeReceiveFail != null)
                    onNoticeReceiveFail.Invoke();
            }
        };

        // A plain GET to the notice URL; the reply is parsed as JSON without decryption.
        Get(Notice_URL, action);
    }

    void Awake()
    {
        // Refresher.Initiate zeroes the cooldown so the next Update runs the checks.
        Refresher.Initiate.AddListener(Refresh_Init);
    }

    void Refresh_Init()
    {
        cooltime_now = 0;
    }

    void Update()
    {
        if (cooltime_now > 0)
        {
            cooltime_now -= Time.deltaTime;
        }
        else
        {
            // Unmet conditions leave the cooldown at or below zero, so they are tested again next
            // frame.
            if (!addon.ins.social.isConnected)
                return;
            if (player.ins.character.base_rank < Rank.CARINA)
                return;
            if (!addon.ins.www.isConnected)
                return;

            addon.ins.ralvaren.Ban_Request();
            addon.ins.ralvaren.Mail_Request();
            addon.ins.ralvaren.notice.Connect();
            // The checks then wait another 1200 s.
            cooltime_now = COOLTIME;
        }
    }

    void OnApplicationQuit()
    {
        // Disposes the shared HTTP object when the app quits.
        Mad.MadHttpsObject.Instance.Dispose();
    }
}
