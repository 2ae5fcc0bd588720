/*
 * Keeps the player's item inventory: a list of slots, each holding one item definition, a lock
 * flag and a counter of extra stacked copies. Load and Save run through the shared Refresher
 * events and read or write the "inven" section of player.ins.json. Add places new items by
 * stacking or by taking a slot. Sell, Sell_All and Consume take them out, and the outcome depends
 * on where the ship is docked. Slot count and stack size both grow with mastery levels.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using SimpleJSON_Ex;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class player_inven : MonoBehaviour {
	const int SIZE_BASE = 6;
#region interface
#region awake
	/// <summary>
	/// Registers with the shared Refresher events so the inventory loads and saves in step with the
	/// other player components.
	/// </summary>
	void Awake() {
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}
	public List<player_inven_element> item_list { get; protected set; }
	/// <summary>
	/// The slot count is 6 plus the mastery_inven level, so a level of 4 gives 10 slots. isFull
	/// counts elements rather than copies, so a stack of many copies takes one slot.
	/// </summary>
	public int size_max { get { return SIZE_BASE + (int)player.ins.mastery.dic["mastery_inven"]; } }
	public bool isFull { get { return item_list.Count >= size_max; } }
	/// <summary>
	/// Caps the extra-copies counter of one element, so an element holds up to stack_max + 1
	/// copies. With 3, an element holds 4.
	/// </summary>
	public int stack_max { get { return (int)player.ins.mastery.dic["mastery_inven_stack"]; } }
	public bool autolock;
	public void Load() {
		// The list is rebuilt from scratch. A missing "item" array leaves it empty, and autolock
		// defaults to true when it was never saved.
		item_list = new List<player_inven_element>();
		if (player.ins.json["inven"]["item"] != null) {
			int size = player.ins.json["inven"]["item"].Count;
			
			for (int n = 0; n < size; n++) {
				item_list.Add(new player_inven_element(player.ins.json["inven"]["item"][n]));
			}
		}
		autolock = true;
		if (player.ins.json["inven"]["autolock"] != null) {
			autolock = player.ins.json["inven"]["autolock"].AsBool;
		}
	}
	public void Save() {
		JSONNode json_item_list = new JSONArray();
		int size = item_list.Count;
		for (int n = 0; n < size; n++) {
			// In SimpleJSON, index -1 appends, so elements are written in list order.
			json_item_list[-1] = item_list[n].json;
		}
		player.ins.json["inven"]["item"] = json_item_list;
		player.ins.json["inven"]["autolock"].AsBool = autolock;
	}
	/// <summary>
	/// Non-stackable items always take a new slot. Stackable items first join an existing element
	/// that has room, and take a new slot only when none has. When a new slot is needed and the
	/// inventory is full, only the alert is shown and the item is dropped. A null effect_pos skips
	/// the visual effect.
	/// </summary>
	public void Add(data_item_element item_add, Vector3? effect_pos, bool isWorldPos) {
		if (item_add.stackable == false) {
			if (isFull) {
				ui.ins.alert.alert("alert_max_item", true);
				return;
			}
			item_list.Add(new player_inven_element(item_add, (bool)item_add.stackable & autolock));
			if (effect_pos != null) ui.Effect(item_add, ((Vector3)effect_pos), isWorldPos);
		} else {
			player_inven_element item_add_first = Get_first_Stackable(item_add);
			if (item_add_first == null) { // stackable not found
				if (isFull) {
					ui.ins.alert.alert("alert_max_item", true);
					return;
				}
				// New stackable entries start locked when autolock is on.
				item_list.Add(new player_inven_element(item_add, (bool)item_add.stackable && autolock));
				if (effect_pos != null) ui.Effect(item_add, ((Vector3)effect_pos), isWorldPos);
			} else {
				// Joining an existing stack needs no free slot, so a full inventory still accepts
				// stackable copies.
				item_add_first.stack ++;
				if (effect_pos != null) ui.Effect(item_add, ((Vector3)effect_pos), isWorldPos);
			}
		}
	}
	/// <summary>
	/// The branch depends on the ship's current place, checked in this order: the special_002
	/// place, a harbor, any place with a craft, a farm, then anywhere else. Each path that removes
	/// something takes a single copy through Consume.
	/// </summary>
	public void Sell(player_inven_element item, Vector3? effect_pos, bool isWorldPos) {
		if (item == null) return;
		data_place_element place_now = player.ins.ship.place_now;
		if (place_now != null && place_now == player.ins.place.special_002.place) {
			var place = player.ins.place.Get_dic("place_special_002");
			if (place.charge_isReady) {
				// With a reward sum of 40 and a rate of 0.25, the player gets 10 mastery.
				double mastery_num = Math.Round(item.element.Get_Reward_NumSum * data.ins.setting.place_special_002_rate);
				// This runs only when the player confirms the warning. The charge is checked now
				// but spent on confirmation.
				Action warning_continue = () => {
					player.ins.currency.mastery.Add(mastery_num, effect_pos, isWorldPos);
					Consume(item);
					place.Set_Rand_int(0, 21);
					place.Use_charge();
					player.ins.record.Add_num("record_place_special_002", 1);
					Refresher.UI.Invoke();
				};
				ui.ins.warning.Add("warning_place_special_002", "continue", "cancel", warning_continue, mastery_num);
			} else {
				ui.ins.alert.alert("alert_no_charge", true);
			}
		} else if (place_now != null && place_now.type == data_place.Type.harbor) {
			// Locked items can't be sold at a harbor. The craft branch below doesn't check the
			// lock.
			if (item.locked) {
				ui.ins.alert.alert("alert_inven_islocked", true);
				return;
			}
			player.ins.currency.Adds(item.element.reward, effect_pos, isWorldPos);
			Consume(item);
			player.ins.record.Add_num("record_item_sold", 1);
			Refresher.UI.Invoke();
		} else if (place_now != null && player.ins.place.Get_dic(place_now).craft != null) {
			player_craft_element craft = player.ins.craft.Get_element(player.ins.place.Get_dic(place_now).craft);
			if (craft.Need_item(item.element)) {
				Consume(item);
				craft.Add_item(item.element);
				sound.ins.Play_Sfx("sfx_pop_pos");
				Refresher.UI.Invoke();
			} else {
				ui.ins.alert.alert("alert_item_notNeed", true);
			}
		} else if (place_now != null && place_now.type == data_place.Type.farm) {
			// On a farm the item is kept, and a hint appears only when tips are enabled.
			if (addon.ins.setting.tip > 0) ui.ins.alert.alert("alert_item_needCraft", true);
		} else {
			List<string> price_texts = new List<string>();
			for (int n = 0; n < item.element.reward.Count; n++) price_texts.Add(item.element.reward[n].currency.quad + " " + item.element.reward[n].num);
			ui.ins.alert.alert("alert_need_harbor_price", true, String.Join("  ", price_texts.ToArray()));
		}
	}
	public void Sell_All_Button_Clicked(Vector3? effect_pos, bool isWorldPos) {
		// The interstitial is shown only after Sell_All actually sold something at a harbor.
		if (Sell_All(effect_pos, isWorldPos)) addon.ins.admob_interstitial.ShowInterstitial();
	}
	public void Sell_All_Autosell(Vector3? effect_pos, bool isWorldPos) {
		Sell_All(effect_pos, isWorldPos);
	}
	/// <summary>
	/// Collects every unlocked element and totals its rewards over the whole stack. At a harbor it
	/// pays everything and removes those elements. Elsewhere it only shows per-currency totals and
	/// keeps the items. It returns true only when a sale happened. For example, unlocked elements
	/// with stack 2 at 5 gold and stack 0 at 3 gold give rewards of 15 and 3, and temp_itemNum is
	/// 4.
	/// </summary>
	bool Sell_All(Vector3? effect_pos, bool isWorldPos) {
		List<player_inven_element> toRemove = item_list.Where(i => i.locked == false).ToList();
		int toRemoveSize = toRemove.Count;
		if (toRemoveSize <= 0) {
			ui.ins.alert.alert("alert_no_item", true);
			return false;
		}
		int temp_itemNum = 0;
		List<CurNumPair> rewards = new List<CurNumPair>();
		for (int n = 0; n < toRemoveSize; n++) {
			rewards.AddRange(toRemove[n].Get_Reward_sum());
			temp_itemNum += toRemove[n].Get_num();
		}
		if (player.ins.ship.isHarbor) {
			player.ins.currency.Adds(rewards, effect_pos, isWorldPos);
			// Except drops whole elements including their stacked copies, which is why the record
			// counts Get_num per element instead of counting elements.
			item_list = item_list.Except(toRemove).ToList();
			player.ins.record.Add_num("record_item_sold", temp_itemNum);
			Refresher.UI.Invoke();
			return true;
		} else {
			Dictionary<data_currency_element, double> currency_sum = new Dictionary<data_currency_element, double>();
			foreach (CurNumPair reward in rewards) {
				if (!currency_sum.ContainsKey(reward.currency)) currency_sum.Add(reward.currency, reward.num);
				else currency_sum[reward.currency] += reward.num;
			}
			List<string> price_texts = new List<string>();
			foreach (KeyValuePair<data_currency_element, double> pair in currency_sum) price_texts.Add(pair.Key.quad + " " + pair.Value);
			ui.ins.alert.alert("alert_need_harbor_sum", true, String.Join("  ", price_texts.ToArray()));
			return false;
		}
	}
	/// <summary>
	/// Removes one copy: a stacked element loses one from its counter, and an element with stack 0
	/// leaves the list.
	/// </summary>
	public void Consume(player_inven_element item) {
		if (item.stack > 0) item.stack --;
		else item_list.Remove(item);
	}
	public void Consume(ItemNumPair itemNumPair) {
		// All or nothing: if fewer copies than requested are held, nothing is consumed.
		if (!Can_Consume(itemNumPair)) return;
		// Each call takes one copy from the last matching element, so later entries drain first.
		for (int n = itemNumPair.num; n > 0; n--) Consume(itemNumPair.element);
	}
	public void Consume(data_item_element item) {
		Consume(Get_Last(item));
	}
	public bool Can_Consume(ItemNumPair itemNumPair) {
		return Get_num(itemNumPair.element) >= itemNumPair.num;
	}
	public bool Can_SellAnyItems() {
		List<player_inven_element> itemList = item_list.Where(i => i.locked == false).ToList();
		return itemList.Count > 0;
	}
	#endregion
	public List<data_item_element> item_list_itemOnly { get { return item_list.Select(item => item.element).ToList(); } }
	public player_inven_element Get_Last(data_item_element item) {
		// Returns null when no element holds this item.
		return item_list.Where(i => i.element == item).LastOrDefault();
	}
	public player_inven_element Get_first_Stackable(data_item_element item) {
		if (item.stackable == false) return null;
		// Returns the first matching element still below stack_max, so new copies fill earlier
		// entries before later ones.
		return item_list.Where(i => i.element == item && i.stack < stack_max).FirstOrDefault();
	}
	public int Get_num (data_item_element item) {
		// Total copies across every matching element, each counting 1 + stack. Returns 0 when none
		// match.
		List<int> numOfItem = item_list.Where(i => i.element == item).Select(i => i.Get_num()).ToList();
		return numOfItem.Sum();
	}
	public void Godmod_ItemRand() {
		if (godmod.ins.isGodmod == false) return;
		int size = size_max;
		// Tries to add one random item per slot. Once full, further non-stacking adds only raise
		// the alert.
		for (int n = 0; n < size; n++) {
			Add(data.ins.item.list[UnityEngine.Random.Range(0, data.ins.item.list.Count)], Vector3.zero, true);
		}
		Refresher.UI.Invoke();
	}
	public void Godmod_RemoveAll() {
		if (godmod.ins.isGodmod == false) return;
		item_list.Clear();
		Refresher.UI.Invoke();
	}
#endregion
}
/// <summary>
/// One inventory slot. The JSON constructor and the json getter use the same short keys, so a saved
/// element loads back with its lock and stack.
/// </summary>
public class player_inven_element {
	public const string KEY_ELEMENT = "e";
	public const string KEY_LOCKED = "l";
	public const string KEY_STACK = "s";
	public bool locked;
	public data_item_element element;
	public ObscuredInt stack;
	public player_inven_element(JSONNode json) {
		// Looked up by the unprefixed name, matching name_noPrefix written on save.
		element = data.ins.item.Get_element(json[KEY_ELEMENT].Value, false);
		locked = json[KEY_LOCKED].AsBool;
		stack = json[KEY_STACK].AsInt;
	}
	public player_inven_element(data_item_element item) {
		element = item;
		locked = false;
		stack = 0;
	}
	public player_inven_element(data_item_element item, bool locked) {
		element = item;
		this.locked = locked;
		stack = 0;
	}
	public player_inven_element(data_item_element item, bool locked, int stack) {
		element = item;
		this.locked = locked;
		this.stack = stack;
	}

	public void Set_Locked () {
		locked = !locked;
	}
	public JSONNode json { get { 
		JSONNode json = new JSONClass();
		json[KEY_ELEMENT] = element.name_noPrefix;
		json[KEY_LOCKED].AsBool = locked;
		json[KEY_STACK].AsInt = stack;
		return json;
		}
	}
	public List<CurNumPair> Get_Reward_sum() {
		List<CurNumPair> reward_sum = new List<CurNumPair>();
		foreach (CurNumPair reward in element.reward) {
			// The per-unit reward is multiplied by the copy count, so 5 gold with stack 2 gives
			// 15.
			CurNumPair temp = new CurNumPair(reward.currency, reward.num * (stack + 1));
			reward_sum.Add(temp);
		}
		return reward_sum;
	}

	public int Get_num () {
		return 1 + stack;
	}
}
