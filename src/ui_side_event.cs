/*
 * Keeps a button from the current event skin under this object. It destroys the old button and
 * instantiates the new prefab only when the event reference changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_event : MonoBehaviour
{
    public GameObject win_events;
    private data_events_element events;
    private GameObject obj_prefab;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        data_events_element events_now = addon.ins.www.events_skin;
        if (events_now != events)
        {
            if (obj_prefab != null)
            {
                Destroy(obj_prefab);
            }
            events = events_now;
            if (events != null)
            {
                if (events.prefab_button == null)
                {
                    // The event is already stored as current here, so no button appears until the
                    // event changes again.
                    return;
                }
                obj_prefab = Instantiate(events.prefab_button);
                obj_prefab.transform.SetParent(transform, false);
            }
        }
    }
}
