/*
 * Tracks the player's quests as two collections: in-progress quests mapped to a progress count,
 * and quests whose reward has been taken. Load and Save rebuild and write both from the shared
 * player JSON through Refresher listeners. Add_Quest and Add_Task move progress forward, and
 * Finish_Quest moves a quest from doing to done, pays its rewards and starts follow-up quests.
 * Journal quests are finished automatically by Finish_Journal after progress changes. Changes to
 * which quests are in play call quest_group.tryInitialize so group state follows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON_Ex;
using CodeStage.AntiCheat.ObscuredTypes;

public class player_quest : MonoBehaviour
{
	// 진행중인 퀘스트 : 과제 진행 수
	public Dictionary<data_quest_element, ObscuredInt> doing { get; private set; }
	// 보상까지 받은 퀘스트
	public List<data_quest_element> done { get; private set; }

	// 진행중인 퀘스트들이 가야 할 장소
	public List<data_place_element> doing_place
	{
		get {
			// Collects the current target place of every in-progress quest, dropping nulls and
			// duplicates, so two quests aiming at one place give one entry.
			return doing.Keys.Select (quest => quest.target_now).Where (place => place != null).Distinct ().ToList ();
		}
	}

	void Awake ()
	{
		// Both collections stay null until the first Load event, and every member that reads doing
		// or done relies on that having run.
		Refresher.Save.AddListener (Save);
		Refresher.Load.AddListener (Load);
	}

	#region Save & Load
	public void Load ()
	{
		doing = new Dictionary<data_quest_element, ObscuredInt> ();
		done = new List<data_quest_element> ();

		foreach (string key in player.ins.json ["quest"] ["doing"].Keys) {
			data_quest_element quest = data.ins.quest.Get_Quest_Element (key, false);
			if (quest != null && !doing.ContainsKey (quest)) {
				// Saved names missing from quest data, or resolving to a quest already added, are
				// skipped rather than throwing.
				doing.Add (quest, player.ins.json ["quest"] ["doing"] [key].AsInt);
			}
		}

		int cnt = player.ins.json ["quest"] ["done"].Count;
		for (int i = 0; i < cnt; i++) {
			data_quest_element quest = data.ins.quest.Get_Quest_Element (player.ins.json ["quest"] ["done"] [i].Value, false);
			if (quest != null && !done.Contains (quest)) {
				done.Add (quest);
				// A quest listed in both sections ends up only in done, so done wins over doing
				// after loading.
				doing.Remove (quest);
			}
		}

		player.ins.quest_group.tryInitialize ();
	}
	public void Save ()
	{
		// The whole quest section is replaced, so nothing stale from an earlier save survives.
		player.ins.json ["quest"] = new JSONClass ();
		player.ins.json ["quest"] ["doing"] = new JSONClass ();
		foreach (KeyValuePair<data_quest_element, ObscuredInt> pair in doing) {
			// Keyed by the name without prefix, the same key Load passes to Get_Quest_Element.
			player.ins.json ["quest"] ["doing"] [pair.Key.name_withoutPrefix].AsInt = pair.Value;
		}
		player.ins.json ["quest"] ["done"] = new JSONArray ();
		foreach (data_quest_element quest in done) {
			player.ins.json ["quest"] ["done"].Add (quest.name_withoutPrefix);
		}
	}
	#endregion

	#region Add
	public void Add_Quest (data_quest_element quest)
	{
		if (quest == null) { return; }
		// A quest can be started once; a finished quest is never restarted.
		if (doing.ContainsKey (quest) || done.Contains (quest)) { return; }

		// Must come before Add_Task below, which ignores quests that are not in doing.
		doing.Add (quest, 0);

		// 이미 와 있는 장소가 과제
		data_place_element place_task = quest.task.so as data_place_element;
		// A place task whose place the ship already rests at gets one unit at once, because
		// arrival there will not fire again.
		if (place_task != null && player.ins.ship.isPlace (place_task)) {
			Add_Task (quest, 1);
		}

		ui.ins.popup.Add_Quest (quest, ui_popup.State.isNew);

		// Runs after the place credit, so a journal quest that it just filled is completed
		// immediately.
		Finish_Journal ();
		player.ins.quest_group.tryInitialize ();
		Refresher.UI.Invoke ();
	}
	public void Add_Quest_List (List<data_quest_element> list)
	{
		if (list == null) { return; }
		foreach (data_quest_element quest in list) {
			Add_Quest (quest);
		}
	}
	// 우연히 만나는 퀘스트
	public void Add_Encount_Quest ()
	{
		// Candidates are random-encounter quests neither started nor finished whose start
		// condition holds now; one is picked uniformly.
		List<data_quest_element> list = data.ins.quest.quest_list
			.Where (quest => quest.init_condition.init_type == QuestInitCondition.QuestInitType.Random_Encount
				&& !doing.ContainsKey (quest) && !done.Contains (quest)
				&& quest.init_condition.checkCondition ())
			.ToList ();
		if (list.Count <= 0) { return; }

		Add_Quest (list [Random.Range (0, list.Count)]);
	}
	#endregion

	#region Task
	// 과제 진행 : 물고기, 재화, 스킨, 장소, 기록, 스킬의 이름
	public void Add_Task (string name, int num)
	{
		if (num <= 0) { return; }

		bool changed = false;
		// Enumerates a copy of the keys because doing is written to inside the loop.
		foreach (data_quest_element quest in doing.Keys.ToList ()) {
			if (quest.task.so == null || quest.task.so.name != name) { continue; }
			// Matches by the task object's name, so one name advances every in-progress quest that
			// targets it.
			changed |= Add_Task (quest, num);
		}

		if (changed) {
			Finish_Journal ();
			Refresher.UI.Invoke ();
		}
	}
	/// <summary>
	/// Returns true only when progress was written, so the caller refreshes only on a real change.
	/// </summary>
	bool Add_Task (data_quest_element quest, int num)
	{
		if (!doing.ContainsKey (quest)) { return false; }
		if (doing [quest] >= quest.task.num) { return false; }
		// Progress is refused outside the task's dimension or away from the task's required place.
		if (!quest.task.player_in_target_dimension) { return false; }
		if (quest.task.place != null && !player.ins.ship.isPlace (quest.task.place)) { return false; }

		// Clamped to the target: with 8 of 10 done and num 5, the count becomes 10, not 13.
		doing [quest] = Mathf.Min ((int)doing [quest] + num, (int)quest.task.num);
		return true;
	}
	// 과제가 있는지, 있으면 이미 채웠는지
	public bool Has_Task (string name, out bool exist)
	{
		// Returns false when no in-progress task has this name; otherwise returns true, with exist
		// false as soon as one matching task is unfilled, or true when every matching task is
		// already filled.
		exist = false;
		foreach (KeyValuePair<data_quest_element, ObscuredInt> pair in doing) {
			if (pair.Key.task.so == null || pair.Key.task.so.name != name) { continue; }
			exist = pair.Value >= pair.Key.task.num;
			if (!exist) { return true; }
		}
		return exist;
	}

	public int Get_task_num (data_quest_element quest)
	{
		if (doing.ContainsKey (quest)) { return doing [quest]; }
		if (done.Contains (quest)) { return quest.task.num; }
		return 0;
	}
	public bool Get_task_Finished (data_quest_element quest)
	{
		if (done.Contains (quest)) { return true; }
		if (!doing.ContainsKey (quest)) { return false; }
		// A quest without a task counts as finished as soon as it is started.
		if (!quest.task.isExist) { return true; }
		return doing [quest] >= quest.task.num;
	}
	public float Get_task_Finish_rate (data_quest_element quest)
	{
		if (done.Contains (quest)) { return 1f; }

		// Averages up to two equal parts, task progress and standing at the reward place once the
		// task is done: target 10, progress 4, reward place not reached gives (0.4 + 0) / 2 = 0.2.
		int parts = 0;
		float rate = 0;
		if (quest.task.isExist) {
			parts++;
			if ((int)quest.task.num > 0) {
				rate += Mathf.Clamp01 ((float)Get_task_num (quest) / (int)quest.task.num);
			} else {
				// A zero target counts as a full part instead of dividing by zero.
				rate += 1f;
			}
		}
		if (quest.reward_place != null) {
			parts++;
			if (Get_task_Finished (quest) && Player_At_Quest_Reward_Place (quest)) {
				rate += 1f;
			}
		}
		return parts > 0 ? rate / parts : 1f;
	}
	public bool Player_At_Quest_Reward_Place (data_quest_element quest)
	{
		if (quest.reward_place == null) { return true; }
		// Standing at the reward place only counts inside the quest's target dimension.
		return player.ins.ship.isPlace (quest.reward_place) && quest.player_in_target_dimension;
	}
	#endregion

	#region Finish
	public bool Get_Can_Reward (data_quest_element quest)
	{
		if (quest == null) { return false; }
		// Only in-progress, unrewarded quests qualify, which keeps a quest from being paid twice.
		if (!doing.ContainsKey (quest) || done.Contains (quest)) { return false; }
		return Get_task_Finished (quest) && Player_At_Quest_Reward_Place (quest);
	}
	public bool Is_Completed_Quest (data_quest_element quest)
	{
		return done.Contains (quest);
	}

	public void Finish_Quest (data_quest_element quest, Vector3 effect_pos)
	{
		Finish_Quest (quest, effect_pos, false);
	}
	void Finish_Quest (data_quest_element quest, Vector3? effect_pos, bool isWorldPos)
	{
		// The same guard covers the journal path, so each quest finishes once.
		if (!Get_Can_Reward (quest)) { return; }

		// Moved to done before rewards and follow-ups, so Add_Quest_List cannot restart it and
		// nested Finish_Journal calls see it as finished.
		doing.Remove (quest);
		done.Add (quest);

		// 보상
		if (!quest.reward_disabled) {
			if (quest.reward != null && quest.reward.Count > 0) {
				// A null effect position comes from the journal path, which has no screen
				// position.
				player.ins.currency.Adds (quest.reward, effect_pos, isWorldPos);
			}
			if (quest.reward_skin != null && quest.reward_skin.Count > 0) {
				player.ins.skin.Adds (quest.reward_skin, effect_pos, isWorldPos);
			}
		}
		sound.ins.Play_Sfx ("sfx_fx_event");

		// 다음 퀘스트
		Add_Quest_List (data.ins.quest.Get_Next_Quest_list (quest));
		// Follow-ups from the line above pass through Add_Quest, which can finish further journal
		// quests recursively before group state is rebuilt here.
		player.ins.quest_group.tryInitialize ();

		if (quest.tutorial_after_quest_done != null) {
			ui.ins.popup.Add_tutorial (quest.tutorial_after_quest_done.name);
		}
		if (quest.reward_cutscene != null) {
			player.ins.cutscene.Show (quest.reward_cutscene);
		}

		Refresher.UI.Invoke ();
		Refresher.Skin.Invoke ();
	}

	// 일지는 완료 버튼이 없다 : 채워지면 바로 완료
	void Finish_Journal ()
	{
		// Works on a copy of the keys because Finish_Quest removes from doing and may add new
		// quests during the loop.
		foreach (data_quest_element quest in doing.Keys.ToList ()) {
			if (quest.info_type == data_quest.Type.journal && Get_Can_Reward (quest)) {
				Finish_Quest (quest, null, false);
			}
		}
	}
	#endregion

	#region Godmod
	public void Godmod_TaskDone (data_quest_element quest)
	{
		if (!godmod.ins.isGodmod) { return; }
		if (quest == null) { return; }

		if (!doing.ContainsKey (quest) && !done.Contains (quest)) {
			doing.Add (quest, 0);
		}
		if (doing.ContainsKey (quest)) {
			// A quest already in done is left alone; otherwise its progress jumps to the target so
			// Finish_Journal can complete journal quests at once.
			doing [quest] = quest.task.num;
		}

		Finish_Journal ();
		Refresher.UI.Invoke ();
	}
	public void Godmod_QuestAll ()
	{
		if (!godmod.ins.isGodmod) { return; }

		foreach (data_quest_element quest in data.ins.quest.quest_list) {
			// Marks every quest in data as done without paying rewards or starting follow-ups.
			doing.Remove (quest);
			if (!done.Contains (quest)) { done.Add (quest); }
		}
		player.ins.quest_group.tryInitialize ();

		Refresher.UI.Invoke ();
	}
	#endregion
}
