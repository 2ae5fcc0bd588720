/*
 * Hosts the UI prefab of the current event skin data and rebuilds it only when the reference held
 * in the web data changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_events : ui_win_base {
    public Transform event_parent;

    data_events_element events;
    GameObject event_prefab;

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    void Refresh_UI() {
        var event_temp = addon.ins.www.events_skin;
        // This is a reference comparison: the old instance is destroyed before a new one is made,
        // and a null event leaves the parent empty.
        if (events != event_temp) {
            events = event_temp;

            if (event_prefab != null) Destroy(event_prefab);
            if (events != null) {
                event_prefab = Instantiate(events.prefab_ui);
                event_prefab.transform.SetParent(event_parent, false);
            }

        }

    }
}
