/*
 * Downloads the notice JSON through addon_ralvaren and turns new gift entries into mail.
 * parse_notice picks the section for the current build mode. receive_gift then mails each reward
 * of every gift whose numeric key is above the last received key, and records the highest key
 * delivered.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON_Ex;


public class addon_ralvaren_notice
{
    public void Connect()
    {
        addon.ins.ralvaren.Get_Notice(parse_notice, null);
    }

    public void parse_notice(JSONNode notice_root)
    {
        JSONNode notice = get_platform_notice(notice_root);
        receive_gift(notice);
    }

    JSONNode get_platform_notice(JSONNode notice_root)
    {
        // Tester mode takes precedence over godmod; otherwise the live section is used.
        if (Main.ins.BuildOptions.TesterMod)
            return notice_root["testermod"];

        if (godmod.ins.isGodmod)
            return notice_root["godmod"];

        return notice_root["live"];
    }

    void receive_gift(JSONNode notice)
    {
        JSONNode gifts = notice["gift"];

        int last_received_key;
        // Read once before the loop, so every key above the stored value is delivered whatever
        // order the keys come in; e.g. stored 3 with keys 2, 4, 5 mails gifts 4 and 5 and stores
        // 5.
        last_received_key = player.ins.www.last_gift_received;

        foreach (string key in gifts.Keys)
        {
            int current_key = int.Parse(key);

            //gift상에 항목이 한개만 있고 이미 보낸 기프트라면 적용하지 않게 한다
            if (current_key > last_received_key)
            {
                //Message
                string message = gifts[key]["info"][addon_setting.lang_type_string];
                foreach (string item in gifts[key]["reward"].Keys)
                {
                    //Compensation
                    int num = gifts[key]["reward"][item].AsInt;

                    // Each reward item becomes its own mail carrying the gift's message in the
                    // current language.
                    player.ins.mail.Add(new CurNumPair(data.ins.currecny.Get_Dic(item), num), message);
                }

                player.ins.www.last_gift_received = System.Math.Max(current_key, (int)player.ins.www.last_gift_received);
                Refresher.UI.Invoke();
            }
        }
    }
}
