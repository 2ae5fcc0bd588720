/*
 * Keeps the list of quest groups whose reward has been taken, saved by name, and derives the
 * started but unrewarded groups from quest data each time tryInitialize runs. Quest changes call
 * tryInitialize, so the derived list follows quest progress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON_Ex;

public class player_quest_group : MonoBehaviour
{
	// 시작된(자식 퀘스트가 하나라도 시작된) 그룹 중 보상을 받지 않은 것
	public List<data_quest_group_element> doing { get; private set; }
	// 보상까지 받은 그룹
	public List<data_quest_group_element> done { get; private set; }

	void Awake ()
	{
		Refresher.Save.AddListener (Save);
		Refresher.Load.AddListener (Load);
	}

	#region Save & Load
	public void Load ()
	{
		doing = new List<data_quest_group_element> ();
		done = new List<data_quest_group_element> ();

		int cnt = player.ins.json ["quest_group"] ["done"].Count;
		for (int i = 0; i < cnt; i++) {
			data_quest_group_element group = data.ins.quest.Get_Quest_Group_Element (player.ins.json ["quest_group"] ["done"] [i].Value, false);
			if (group != null && !done.Contains (group)) {
				done.Add (group);
			}
		}

		// doing is never saved; it is rebuilt here and again whenever quest state changes.
		tryInitialize ();
	}
	public void Save ()
	{
		player.ins.json ["quest_group"] = new JSONClass ();
		player.ins.json ["quest_group"] ["done"] = new JSONArray ();
		foreach (data_quest_group_element group in done) {
			player.ins.json ["quest_group"] ["done"].Add (group.name_withoutPrefix);
		}
	}
	#endregion

	// 시작된 그룹 목록을 맞춘다 (퀘스트와 그룹 둘 다 불러온 뒤에)
	public void tryInitialize ()
	{
		// Both Load handlers call this, so whichever runs first returns early and the later one
		// builds the list.
		if (done == null || player.ins.quest.doing == null) { return; }

		doing = data.ins.quest.quest_group_list
			.Where (group => !done.Contains (group) && group.isActivated)
			.ToList ();
	}

	public bool Has_completedGroup ()
	{
		return doing.Any (group => group.currentStatus == data_quest_group_element.Status.Completed);
	}

	// 완료한 그룹들의 능력치 보상 합
	public float Get_Buff_Stat_Sum ()
	{
		// Sums the stat multiplier of every rewarded group, so groups worth 0.1 and 0.2 give 0.3,
		// and no groups give 0.
		return done.Sum (group => (float)group.reward_status_mult);
	}
}
