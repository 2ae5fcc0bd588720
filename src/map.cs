/*
 * Map singleton that owns two pools of markers: place markers filled once in Start from
 * data.ins.place.list, and hidden markers refilled from player data on each Refresh_Hidden call.
 * Setting state invokes Refresher.UI only when the value actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class map : MonoBehaviour {
	public static map ins;

	void Awake() {
		if (ins == null) {
			ins = this;
		} else {
			Destroy(this);
		}
		// The pools are built in Awake so they already exist when Start fills them.
		pool_place = new SimplePool<data_place_element>(prefab_map_place, parent_place, false);
		pool_hidden = new SimplePool<data_hidden_element>(prefab_map_hidden, parent_hidden, false);
	}
	void Start() {
		pool_place.Use_withList(data.ins.place.list);
	}

	public GameObject prefab_map_place;
	public GameObject prefab_map_hidden;

	public Transform parent_place;
	public Transform parent_hidden;
	SimplePool<data_place_element> pool_place;
	SimplePool<data_hidden_element> pool_hidden;

	#region state
	public enum State {
		normal,
		portal,
	}

	State _state;
	public State state {
		get {
			return _state;
		}
		set {
			if (value != _state) {
				_state = value;
				Refresher.UI.Invoke();
			}
		}
	}
	#endregion

	#region hidden
	public void Refresh_Hidden() {
		pool_hidden.Use_withList(player.ins.hidden.elements);
	}

	#endregion
}
