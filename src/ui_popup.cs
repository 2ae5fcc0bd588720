/*
 * Queues popup-opening actions and shows them one at a time on a single coroutine, each panel
 * field below being one kind of popup. The queue works as a stack: every Add_* call pushes a
 * closure onto list and restarts IE_Play, which waits for player.isLoaded, hides all panels and
 * runs the newest closure, so a fresh popup interrupts whatever is on screen. The shown panel ends
 * its turn by calling Next, which pops that closure and lets the loop show the one below it. When
 * list is empty, all panels are hidden and isPlaying drops to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup : MonoBehaviour
{
    /// <summary>
    /// Badge flag passed to the fish, quest and journal panels, which show a 'new' marker for
    /// isNew; the fish panel also shows an 'up' marker for isUp.
    /// </summary>
    public enum State
    {
        none = 0,
        isNew,
        isUp
    }

    public ui_popup_fish fish;
    public ui_popup_skin skin;
    public ui_popup_lv lv;
    public ui_popup_rank rank;
    public ui_popup_tutorial tutorial;
    public ui_popup_quest quest;
    public ui_popup_journal journal;
    public ui_popup_preview preview;
    public ui_popup_legend legend;
    public ui_popup_parallel parallel;
    public ui_popup_infinite infinite;
    public bool isPlaying
    {
        get;
        private set;
    }
    /// <summary>
    /// Set by Next to release the wait in IE_Play, and cleared right before each closure runs.
    /// </summary>
    bool next = false;
    /// <summary>
    /// Handle of the running IE_Play, null when idle; Next uses it to tell an active queue from an
    /// idle one.
    /// </summary>
    IEnumerator coroutine = null;
    /// <summary>
    /// Pending open closures; the last element is the one on screen or about to be.
    /// </summary>
    public List<Action> list = new List<Action>();

    void Add(Action action_open)
    {
        if (action_open == null) return;

        list.Add(action_open);
        Play();
    }
    public void Add_lv(int lv)
    {
        Add(()=> {
            this.lv.Open(lv);
        });
    }

    public void Add_Rank(int target_rank)
    {
        Add(() => {
            rank.Open(target_rank);
        });
    }

    public void Add_Skin(data_skin_element skin, ui_popup_skin.State state)
    {
        Add(() => {
            this.skin.Open(skin, state);
        });
    }

    public void Add_Previes(data_skin_element skin)
    {
        Add(() => {
            preview.Open(skin);
        });
    }

    public void Add_Fish(data_fish_element fish, State state, int lv)
    {
        Add(() => {
            this.fish.Open(fish, state, lv);
        });
    }
    public void Add_legend(double amber_num, Vector3 effect_pos)
    {
        Add(() => {
            legend.Open(amber_num, effect_pos);
        });
    }

    public void Add_parallel(int difficulty)
    {
        Add(() => {
            parallel.Open(difficulty);
        });
    }

    public void Add_Quest(data_quest_element quest, State state)
    {
        // Journal-type quests open in the journal panel; every other type opens in the quest
        // panel.
        if(quest.info_type == data_quest.Type.journal)
        {
            Add(() => {
                journal.Open(quest, state);
            });
        }
        else
        {
            Add(() => {
                this.quest.Open(quest, state);
            });
        }
        
    }

    /// <summary>
    /// Tutorials skip Add but behave the same way, except that a null or empty code is dropped.
    /// </summary>
    public void Add_tutorial(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;

        list.Add(() => {
            tutorial.Open(code);
        });
        Play();
    }

    /// <summary>
    /// Pushes a closure that turns the reached rank into tutorial popups when it comes to the top.
    /// </summary>
    public void Add_Rankup_Tutorial(int rank_reached)
    {
        list.Add(() => {
            tutorial.Open_Rank_Reached(rank_reached);
        });
        Play();
    }

    public void Add_infinite(int lv_origin, int lv_target)
    {
        Add(() => {
            infinite.Open(lv_origin, lv_target);
        });
    }

    IEnumerator IE_Play()
    {

        while (true)
        {
            // Nothing opens until the player is loaded; popups added before that just accumulate.
            if (player.isLoaded) break;
            yield return null;
        }

        isPlaying = true;
        while (true)
        {
            int cnt;
            if ((cnt = list.Count)>0)
            {
                // Hiding everything first leaves only the panel opened by the top closure visible,
                // even when a newer popup interrupted an older one.
                CloseAll();
                next = false;
                // The top closure runs but is not removed; it stays until Next pops it, so an
                // interrupted popup is reopened later. Example: with [A, B] showing B, adding C
                // restarts the loop and shows C; Next pops C and B is opened again.
                list[cnt - 1]();

                while (!next) yield return null;
            }
            else
            {
                CloseAll();

                isPlaying = false;
                coroutine = null;
                yield break;
            }
        }
        
    }

    void Play()
    {
        // Restarting instead of reusing the running coroutine makes the newest closure open at
        // once.
        if (coroutine != null) StopCoroutine(coroutine);
        coroutine = IE_Play();
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Called by a panel when it is done: pops the top closure and lets IE_Play advance; with no
    /// loop running it only hides the panels.
    /// </summary>
    public void Next()
    {
        if (coroutine != null)
        {
            int cnt = list.Count;
            if(cnt>0) list.RemoveAt(cnt - 1);
            next = true;
        }
        else
        {
            CloseAll();
        }
    }

    void CloseAll()
    {
        fish.gameObject.SetActive(false);
        skin.gameObject.SetActive(false);
        lv.gameObject.SetActive(false);
        rank.gameObject.SetActive(false);
        tutorial.gameObject.SetActive(false);
        quest.gameObject.SetActive(false);
        journal.gameObject.SetActive(false);
        preview.gameObject.SetActive(false);
        parallel.gameObject.SetActive(false);
        legend.gameObject.SetActive(false);
        infinite.gameObject.SetActive(false);
    }
}
