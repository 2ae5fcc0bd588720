/*
 * Shows only the objects paired with the current language setting and hides every other paired
 * object. It reruns on each Refresher.UI event while the component is enabled, and once on enable
 * if the player data is already loaded.
 */
using System;
using UnityEngine;

public class ActivateBySystemLanguage : MonoBehaviour {
    [Serializable]
    public class LanguageGameObjPair
    {
        public stringFormat.lang_type lang_type;
        public GameObject obj_to_activate;
    }

	public LanguageGameObjPair[] activation_infos;

    void OnEnable()
    {
        Refresher.UI.AddListener(this.Refresh_UI);
		if (player.isLoaded) {
            this.Refresh_UI();
        }
    }
    void OnDisable()
    {
        Refresher.UI.RemoveListener(this.Refresh_UI);
    }

	void Refresh_UI () {
        stringFormat.lang_type system_lang = addon_setting.language;

		// Entries whose object is null are skipped, so the array may hold empty slots; a language
		// with no matching entry hides every object.
		for (int i = 0; i < activation_infos.Length; i++) {
            if (activation_infos[i].lang_type == system_lang) {
                if (activation_infos[i].obj_to_activate != null) {
                    activation_infos[i].obj_to_activate.SetActive(true);
                }
            } else {
                if (activation_infos[i].obj_to_activate != null) {
                    activation_infos[i].obj_to_activate.SetActive(false);
                }
            }
        }
	}
}
