/*
 * Spawns bursts of pooled stardust at random points inside this object's BoxCollider bounds. After
 * each random interval it spawns a random number of items, then picks a new interval. off pauses
 * the timer and on resumes it; a static ins points to the first instance.
 */
using System;
using UnityEngine;

public class StardustSpawner : MonoBehaviour {
	public GameObject stardust_prefab;
	
	public int min_spawn_count = 1;
	public int max_spawn_count = 5;
	public float min_spawn_interval = 1.0f;
	public float max_spawn_interval = 3.0f;

	public static StardustSpawner ins;

	BoxCollider spawnBox;
	SimplePool<Vector3> pool;
	float spawn_time_count;
	float next_spawn_time_interval;
	bool isOn;

    void Awake()
    {
		// Later copies destroy only this component, not their GameObject.
		if (StardustSpawner.ins == null) {
			StardustSpawner.ins = this;
		} else {
	        Destroy(this);
		}
		this.pool = new SimplePool<Vector3>(stardust_prefab,this.transform,true);
    }

	// Use this for initialization
	void Start () {
		spawnBox = GetComponent<BoxCollider>();
		spawn_time_count = 0f;
		next_spawn_time_interval = UnityEngine.Random.Range(min_spawn_interval,max_spawn_interval);
		isOn = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isOn) {
            return;
        }
		
		spawn_time_count += Time.deltaTime;
		if (spawn_time_count >= next_spawn_time_interval) {
			// Integer Random.Range excludes its upper bound, so the +1 makes max_spawn_count
			// reachable: with 1 and 5, a burst is 1 to 5 items.
			int spawn_count = UnityEngine.Random.Range(min_spawn_count,max_spawn_count + 1);
			spawn_dust(spawn_count);

			// The timer restarts from zero, so any time past the interval is dropped rather than
			// carried over.
			spawn_time_count = 0;
			next_spawn_time_interval = UnityEngine.Random.Range(min_spawn_interval,max_spawn_interval);
		}
	}

	void spawn_dust(int spawn_count) {
		for (int i = 0; i < spawn_count; i++) {
			Vector3 spawn_pos = new Vector3(UnityEngine.Random.Range(spawnBox.bounds.min.x, spawnBox.bounds.max.x),
											UnityEngine.Random.Range(spawnBox.bounds.min.y,spawnBox.bounds.max.y),
											UnityEngine.Random.Range(spawnBox.bounds.min.z,spawnBox.bounds.max.z));
			pool.Add_Use(spawn_pos);
		}
	}

	public void on () {
		isOn = true;
    }

	public void off () {
		isOn = false;
		// Resetting the count means that after on(), a full interval passes before the next burst;
		// the previously chosen interval length is kept.
		spawn_time_count = 0f;
    }
}
