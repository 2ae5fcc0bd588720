/*
 * Shows the loading panel whenever num_loadRequest is above zero, checked in LateUpdate after the
 * frame's other updates.
 */
using UnityEngine;

using Candlelight.UI;

public class ui_loading : MonoBehaviour
{
    public GameObject Panel_Load;
    public GameObject Panel_Fader;

    [HideInInspector]
    public int num_loadRequest;

    void LateUpdate ()
    {
        Panel_Load.SetActive(num_loadRequest > 0);
    }
}
