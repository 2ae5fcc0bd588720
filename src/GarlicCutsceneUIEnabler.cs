/*
 * On Awake, activates every object in enabledOnAwake and then deactivates every object in
 * disabledOnAwake, skipping null lists and null entries. An object listed in both ends up
 * inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarlicCutsceneUIEnabler : MonoBehaviour 
{
	public List<GameObject> enabledOnAwake;
	public List<GameObject> disabledOnAwake;

	void Awake()
	{
		GOListSetActive(enabledOnAwake, true);
		GOListSetActive(disabledOnAwake, false);
	}

	void GOListSetActive(List<GameObject> targets, bool active)
	{
		if (targets == null)
		{
			return;	
		}
		foreach (var target in targets)
		{
			if (target != null)
			{
				target.SetActive(active);
			}
		}
	}
}
