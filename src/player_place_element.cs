/*
 * Holds the player's runtime state for one data_place_element: its upgrade level, a random value
 * and when its next charge is ready. Charge timing is measured in whole seconds of
 * player.ins.time.passed. Craft and stat getters read the place's upgrade_manager and the player's
 * craft data. Refund trades one level back for currency when that currency can be added.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class player_place_element {
	// 충전 시간 (초, 게임 시간)
	public const int CHARGE_TIME = 30 * 60;
#region interface
	public player_place_element(string name, int time_charge_next, int rand, int lv) {
		// name must be a key in data.ins.place.dic.
		place = data.ins.place.dic[name];
		this.time_charge_next = time_charge_next;
		this.rand = rand;
		this.lv = lv;
	}
	public data_place_element place { get; private set; }
	public ObscuredInt lv;
	public ObscuredInt rand;
	public ObscuredInt time_charge_next;
	/// <summary>
	/// Caps the stored level at the current maximum. For example, lv 7 with lv_max_now 5 gives 5.
	/// </summary>
	public int lv_now { get { return Mathf.Min((int)lv, place.upgrade_manager.lv_max_now); } }
	#region charge
	/// <summary>
	/// Game time passed, truncated to whole seconds.
	/// </summary>
	int time_now { get { return (int)(double)player.ins.time.passed; } }
	public bool charge_isReady { get { return time_now >= time_charge_next; } }
	public int charge_time_left { get { return Mathf.Max(0, time_charge_next - time_now); } }
	// true : 바로 충전됨, false : 충전을 쓰고 다시 충전 대기
	public void Use_charge(bool charge_now = false) {
		// Using a charge at time 1000 makes the next charge ready at 2800. With charge_now it is
		// ready again at once.
		time_charge_next = charge_now ? time_now : time_now + CHARGE_TIME;
	}
	public void Set_Rand_int(int min, int max) {
		// The integer Random.Range excludes max.
		rand = Random.Range(min, max);
	}
	#endregion
	#region craft
	// 제작 : 특수 장소는 업그레이드 제작, 농장은 고른 제작
	public data_craft_element craft {
		get {
			// Special places come first, then farms use the player's chosen craft, and every other
			// type has no craft, so craft_lv is 0.
			data_place_element_special special = place as data_place_element_special;
			if (special != null) return special.crafts_for_upgrade;
			if (place.type == data_place.Type.farm) return player.ins.farm.craft;
			return null;
		}
	}
	public int craft_lv {
		get {
			if (craft == null) return 0;
			player_craft_element element = player.ins.craft.Get_element(craft);
			return element == null ? 0 : (int)element.lv;
		}
	}
	#endregion
	#region stat
	public float Get_Stat_Sum() {
		return place.upgrade_manager.buff_stat_formular.Calculate(lv_now);
	}
	public string Get_Stat_Info() {
		float percent = 0f;
		// An Increase sum is read as a fraction, so 0.25 gives 25. Otherwise it is read as a
		// multiplier, so 1.25 gives 25.
		if (place.upgrade_manager.buff_stat_formular.op_type == Data_Enhance_Upgrade_Effect.OpType.Increase) percent = Get_Stat_Sum() * 100;
		else percent = (Get_Stat_Sum() - 1) * 100;
		return stringFormat.get_language("info_" + place.name, percent.ToString("0.##"));
	}
	#endregion
	#region refund
	public CurNumPair Refund_need { get { return place.upgrade_manager.upgrade_cost_formular.getRefundCost(lv); } }
	public void Refund() {
		// The cost is read for the stored lv, and the level drops by one only after the currency
		// is added. If it cannot be added, the alert shows and lv is unchanged.
		if (lv <= 0) return;
		CurNumPair pair = Refund_need;
		if (player.ins.currency.Can_Add(pair)) {
			player.ins.currency.Add(pair, Vector3.zero, true);
			lv--;
		} else {
			ui.ins.alert.alert("alert_max_amber", true);
		}
	}
	#endregion
	public void Godmod_LvMax() {
		if (godmod.ins.isGodmod == false) return;
		if (place.upgrade_manager == null) return;
		// Sets the stored level to the current maximum, and only while godmod is on.
		lv = place.upgrade_manager.lv_max_now;
	}
#endregion
}
