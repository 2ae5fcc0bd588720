/*
 * Fills one quest row with its NPC icon, a done marker when the reward can be claimed, and a
 * progress bar, and opens the quest popup on click.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ui_quest_cell : MonoBehaviour
{
    public GameObject obj_progress;
    public GameObject obj_done;
    public Image img_npc;
    public Image img_progress;
    private data_quest_element quest;

    public void Refresh(data_quest_element quest)
    {
        this.quest = quest;

        // A quest without an NPC falls back to the default NPC's small icon.
        if (quest.info_npc != null) img_npc.sprite = quest.info_npc.icon_small;
        else img_npc.sprite = data.ins.npc.Get_Default.icon_small;

        obj_done.SetActive(player.ins.quest.Get_Can_Reward(quest));

        // The bar is hidden only when the quest has neither a task nor a reward place.
        if (!quest.task.isExist && quest.reward_place == null)
        {
            obj_progress.SetActive(false);
        }
        else
        {
            obj_progress.SetActive(true);
            img_progress.fillAmount = player.ins.quest.Get_task_Finish_rate(quest);
        }
    }

    public void OnClick()
    {
        if (quest == null) return;
        ui.ins.popup.Add_Quest(quest, ui_popup.State.none);
    }
}
