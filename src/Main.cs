/*
 * Startup singleton: Awake keeps the first instance in ins, and Start runs a coroutine that
 * initializes add-ons, connects, signs in, initializes the UI and loads the player, in that order.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Main : MonoBehaviour {
	public BuildHelper_Asset BuildOptions;

	public static Main ins;

	void Awake() {
		if (ins == null) {
			ins = this;
		} else {
			// Removes only this component, not its GameObject.
			Destroy(this);
		}
	}
	void Start() {
		StartCoroutine(IE_Start());
	}

	IEnumerator IE_Start() {
		addon.ins.Initialize();

		addon.ins.www.Connect(false, false);
		addon.ins.social.SignIn();

		ui.ins.Initialized();
		player.ins.Load();
		yield break;
	}
}
