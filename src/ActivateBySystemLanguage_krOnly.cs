/*
 * Turns its own GameObject on only when the language setting is kr. It subscribes in Awake and
 * unsubscribes in OnDestroy rather than OnEnable and OnDisable, so it keeps receiving refreshes
 * while inactive and can turn itself back on.
 */
using UnityEngine;

public class ActivateBySystemLanguage_krOnly : MonoBehaviour {
    void Awake()
    {
        Refresher.UI.AddListener(this.Refresh_UI);
		if (player.isLoaded) {
            this.Refresh_UI();
        }
    }
    void OnDestroy()
    {
        Refresher.UI.RemoveListener(this.Refresh_UI);
    }

	void Refresh_UI () {
        if (addon_setting.language == stringFormat.lang_type.kr) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
	}
}
