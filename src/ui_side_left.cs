/*
 * Lets the player collapse or expand the left quest panel. On flips on each toggle and a UI
 * refresh applies it; an empty quest list hides the panel and both icons regardless of On.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_left : MonoBehaviour
{
    public GameObject panel_quest;
    public GameObject icon_isOn;
    public GameObject icon_isOff;
    public bool On { get; private set; }

    private void Start()
    {
        Refresher.UI.AddListener(Refresh_UI);
        // On is set after the listener is added, so it starts expanded.
        On = true;
    }

    private void Refresh_UI()
    {
        if (!player.isLoaded) return;
        if (player.ins.quest.doing.Count > 0)
        {
            panel_quest.SetActive(On);
            icon_isOn.SetActive(On);
            icon_isOff.SetActive(!On);
        }
        else
        {
            panel_quest.SetActive(false);
            icon_isOn.SetActive(false);
            icon_isOff.SetActive(false);
        }
    }

    public void OnOff()
    {
        On = !On;
        Refresher.UI.Invoke();
    }
}
