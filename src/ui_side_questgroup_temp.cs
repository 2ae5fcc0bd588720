/*
 * Logs each in-progress quest group's status and completed-over-total child quest count on every
 * UI refresh while enabled; nothing is shown on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_side_questgroup_temp : MonoBehaviour
{
    private void DebugQuestGroupStatus(List<data_quest_group_element> quest_group_list)
    {
        foreach (data_quest_group_element item in quest_group_list)
        {
            // One log line per group, for example a status followed by 2 / 5.
            MyDebug.Log("Quest Group Status : " + item.currentStatus + ", " + item.completed_child_quest_count + " / " + item.total_child_quest_count);
        }
    }

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        List<data_quest_group_element> quest_group_list = player.ins.quest_group.doing;
        DebugQuestGroupStatus(quest_group_list);
    }
}
