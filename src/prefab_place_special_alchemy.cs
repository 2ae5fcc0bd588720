/*
 * Brews a mastery or gem reward. Play_all refuses a currency that is already full. Otherwise it
 * uses the free charge, worth three potions, when ready, or opens the alchemy window with a reward
 * preview so the player picks a potion count. IE_Play disables the buttons, plays the animation
 * and waits five seconds. It then re-checks that the charge or potions are still available, pays
 * the reward through the mail path, spends the charge or potions, saves and refreshes. The cor
 * field allows one brew at a time and is cleared when a brew ends or the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class prefab_place_special_alchemy : MonoBehaviour
{
    public Transform pos_effect;
    public player_place_element myPlace
    {
        get
        {
            return player.ins.place.dic["place_special_alchemy"];
        }
    }
    public List<Button> button_play;
    public Text text_time;
    ObscuredInt potion_num_charge = 3;
    public Animator myAnim;
    public ObscuredInt reward_mastery;
    public ObscuredInt reward_gem;

    /// <summary>
    /// Set by Play_all and read later by calculate_reward, both for the window's preview and for
    /// the payout.
    /// </summary>
    data_currency_element cur_target;

    public void Play_all(data_currency_element cur_target)
    {
        this.cur_target = cur_target;
        if (player.ins.currency.Get_dic(cur_target.name).isFull)
        {
            ui.ins.alert.alert("alert_addon_iap_full", true);
            return;
        }

        if (myPlace.charge_isReady)
            Play(false, potion_num_charge);
        else
        {
            ui.ins.window.alchemy.Open((x) =>
            {
                Play(true, x);
            },
                (x) => calculate_reward(x)
            );
        }
    }

    void Play(bool use_potion, int potion_count)
    {
        if (cor != null)
        {
            ui.ins.alert.alert("pleasewait", true);
            return;
        }
        // cor stays non-null until the coroutine finishes, so a second request during a brew only
        // shows a wait message.
        cor = IE_Play(use_potion, potion_count);
        StartCoroutine(cor);
    }
    IEnumerator cor;
    IEnumerator IE_Play(bool use_potion, int potion_count)
    {
        int cnt_button = button_play.Count;
        for( int i = 0; i < cnt_button;i++)
            button_play[i].interactable = false;

        myAnim.SetTrigger("play");
        yield return new WaitForSeconds(5);

        // The check is repeated after the delay because the charge or the potion count may have
        // changed in the meantime.
        bool CanUse = false;
        if(!use_potion)
            CanUse = myPlace.charge_isReady;
        else
            CanUse = player.ins.currency.potion.Can_Use(potion_count);

        if(CanUse)
        {
            List<CurNumPair> reward = calculate_reward(potion_count);
            if (!use_potion)
                myPlace.Use_charge();
            else
                player.ins.currency.potion.Use(potion_count);

            player.ins.currency.Adds_Mail(reward,pos_effect.position, true, 
                stringFormat.get_language("mail_alchemy"));

            List<string> price_string = new List<string>();
            price_string.Add(string.Format("{0}", reward[0].toStringFormat(true)));
            ui.ins.alert.alert("alert_currency_get", true, string.Join("  ", price_string.ToArray()));

            player.ins.record.Add_num("record_place_special_alchemy");
            player.ins.Save();
            Refresher.UI.Invoke();
            Refresh();

            addon.ins.admob_interstitial.ShowInterstitial();
        }
        else
            ui.ins.alert.alert("alert_special_alchemy_fail", true);

        for (int i = 0; i < cnt_button; i++)
            button_play[i].interactable = true;

        cor = null;
    }

    /// <summary>
    /// Reward per potion times the potion count times one plus the skill correction; for example,
    /// reward_mastery 100, three potions and correction 0.2 give 360. Any other currency yields an
    /// empty list.
    /// </summary>
    List<CurNumPair> calculate_reward(int potion_count)
    {
        List<CurNumPair> p = new List<CurNumPair>();
        if (cur_target == player.ins.currency.mastery.element)
            p.Add(new CurNumPair( cur_target, reward_mastery * (potion_count * (1 + data.ins.setting.skill_potion_correction))));
        else if(cur_target == player.ins.currency.gem.element)
            p.Add(new CurNumPair(cur_target, reward_gem * (potion_count * (1 + data.ins.setting.skill_potion_correction))));
        else
            MyDebug.print("Wrong Currency");
        return p;
    }


    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh);
        Refresher.Sec.AddListener(Refresh);
        Refresh();
    }
    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh);
        Refresher.Sec.RemoveListener(Refresh);
        for (int i = 0; i < button_play.Count; i++)
            button_play[i].interactable = true;
        // A brew cut off by deactivation never reaches its own cleanup, so the buttons and the
        // guard are reset here to keep later brews possible.
        cor = null;
    }

    int time_left;
    void Refresh()
    {
        time_left = myPlace.charge_time_left;
        if (time_left > 0)
        {
            text_time.text = stringFormat.sec_toTime(time_left);
        }
        else
            text_time.text = stringFormat.get_language("freeuse");
    }

    public void Help()
    {
        ui.ins.popup.Add_tutorial("tutorial_special_alchemy");
    }
}
