/*
 * Shows a quest: title, description, NPC portrait, a task line, a reward-place line once the task
 * is finished, the currency rewards and a finish button. Open stores the quest and state and calls
 * Refresh_UI, which also reruns on every Refresher.UI event while the panel is enabled, so
 * progress and button state follow the player's quest data. Both option lines are
 * ui_popup_quest_option rows that can offer a shortcut to their place.
 */
using Ricimi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class ui_popup_quest : MonoBehaviour
{
    public Text text_title;
    public Text text_info;
    public Text text_reward;
    public Image img_npc;
    public Image icon_new;
    public Button button_done;

    public ui_popup_quest_option option_task;
    public ui_popup_quest_option option_place_reward;

    private data_quest_element quest;
    private ui_popup.State state;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    
    public void Open(data_quest_element quest, ui_popup.State state)
    {
        MyDebug.print(quest.name);

        gameObject.SetActive(true);

        this.quest = quest;
        this.state = state;

        Refresh_UI();
    }

    void Refresh_UI()
    {
        // Refreshes that arrive before any Open are ignored.
        if (quest == null) return;

        icon_new.gameObject.SetActive(state == ui_popup.State.isNew);

        text_title.text = stringFormat.get_language(quest.name);
        text_info.text = stringFormat.get_language("info_" + quest.name);
        img_npc.sprite = quest.info_npc.icon_big;


        // One finished flag drives both the task row's tick and whether the reward-place row
        // appears.
        bool isdone = player.ins.quest.Get_task_Finished(quest);

        //task
        option_task.gameObject.SetActive(quest.task.isExist);
        // The task row is hidden when the quest has no task, and its text is then not built.
        if (quest.task.isExist)
        {
            option_task.Refresh(quest.task.Get_Language(player.ins.quest.Get_task_num(quest)),
                isdone,
                quest.task.place, quest.task.player_in_target_dimension);
        }



        //reward_place
        bool isrewardplace = (quest.reward_place != null) && isdone; 
        // The reward-place row appears only when the quest has a reward place and its task is
        // done.
        option_place_reward.gameObject.SetActive(isrewardplace);
        if (isrewardplace)
        {
            bool reward_place_player_at_target_dimension = quest.player_in_target_dimension;


            string reward_string = string.Format("{0} : {1} {2}",
                stringFormat.get_language("arrive"),
                stringFormat.get_quad("map_" + quest.reward_place.type.ToString()),
                stringFormat.get_language(quest.reward_place.name)
                );

            // (ex. Arrive : Deep Basin <quad class="map_special_portal">20)    
            bool isParallelReward = (quest.reward_dimension_difficulty != 0) && (quest.reward_dimension == Dimension_Type.Parallel);
            // The portal quad is appended when the player is outside the quest's target dimension
            // or the reward is in a parallel dimension with a nonzero difficulty; only in the
            // parallel case is the difficulty number added after it.
            if ((!reward_place_player_at_target_dimension) || isParallelReward)
            {
                reward_string += " <quad class=\"map_special_portal\">";
            }
            //depth
            if (isParallelReward)
            {
                reward_string += quest.reward_dimension_difficulty.ToString();
            }

            // The tick on this row comes from whether the player is already at the reward place,
            // not from the task.
            option_place_reward.Refresh(
                reward_string,
                player.ins.quest.Player_At_Quest_Reward_Place(quest),
                quest.reward_place,
                reward_place_player_at_target_dimension);
        }

        //coin
        List<string> returns = new List<string>();
        // Each reward becomes its currency quad and amount; the entries are joined with two
        // spaces, and with no rewards the line is hidden.
        foreach(CurNumPair p in quest.reward)
        {
            returns.Add(string.Format("{0} {1}", p.currency.quad, p.num));             
        }
        if (returns.Count > 0)
        {
            text_reward.gameObject.SetActive(true);
            text_reward.text = string.Format("{0} : {1}", stringFormat.get_language("reward"), string.Join("  ", returns.ToArray()));
        }
        else
        {
            text_reward.gameObject.SetActive(false);
        }

        // Finishing is enabled by the player quest data's own check, separate from the done flags
        // above.
        button_done.interactable = player.ins.quest.Get_Can_Reward(quest);
        

    }

    /// <summary>
    /// The popup is popped before the quest is finished, and the panel's position is passed to
    /// Finish_Quest.
    /// </summary>
    public void Click_Finish()
    {
        ui.ins.popup.Next();
        player.ins.quest.Finish_Quest(quest, transform.position);
    }

    public void Click_Godmod()
    {
        godmod.ins.Quest_Dond(quest);
    }
}
