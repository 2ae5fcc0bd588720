/*
 * Holds two per-character fight options: the saved autofight toggle and the rampage combo level.
 * Save and Load move autofight through player.ins.json. The Initiate event clears the combo and
 * re-syncs the watched game state. Update watches game.ins.state_now and clears the combo on the
 * frame a failed attempt reaches done.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class game_character : MonoBehaviour
{
	void Awake()
	{
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
		Refresher.Initiate.AddListener(Refresh_Init);
	}

	void Load()
	{
		// Reset before reading, so a save without the key leaves autofight off.
		_autofight = false;
		if (player.ins.json["autofight"] != null) _autofight = player.ins.json["autofight"].AsBool;
	}

	void Save()
	{
		player.ins.json["autofight"].AsBool = _autofight;
	}

	void Refresh_Init()
	{
		rampage_lv = 0;
		state_before = game.ins.state_now;
	}

	/*  AUTO FIGHT  */
	// 자동 공격 : 자동으로 잡을 수 없는 물고기를 만나면 자동으로 싸움을 시작한다 (터렛이 싸움을 맡는다)
	private ObscuredBool _autofight;
	public bool autofight
	{
		// The stored choice only takes effect while the first turret is usable.
		get { return _autofight && autofight_enabled; }
	}

	public bool autofight_enabled
	{
		get { return player.ins.turret[0].canUse; }
	}

	public void Set_autofight(bool autofight)
	{
		// Ignored while turret 0 is unusable, so the stored value cannot change then.
		if (!autofight_enabled) return;

		_autofight = autofight;
		sound.ins.Play_Sfx("sfx_tic_pos");
		Refresher.UI.Invoke();
	}

	/*  RAMPAGE  */
	// 연속 성공 콤보 : 성공할 때마다 오르고, 실패하면 사라진다
	public ObscuredInt rampage_lv { get; private set; }

	private game.state state_before;

	public void Add_rampage()
	{
		if (player.ins.character.base_rank < data.ins.setting.rampage_need_rank) return;
		// The combo grows only from the required base rank upward and stops at rampage_maxLv.
		if (rampage_lv >= player.ins.status.rampage_maxLv) return;

		rampage_lv++;
		Refresher.UI.Invoke();
	}

	void Update()
	{
		if (!player.isLoaded) return;

		var state_now = game.ins.state_now;
		// Clears only on the transition into done, so a failure resets the combo once rather than
		// every frame.
		if (state_now != state_before && state_now == game.state.done && !game.ins.success && rampage_lv > 0)
		{
			rampage_lv = 0;
			Refresher.UI.Invoke();
		}
		state_before = state_now;
	}
}
