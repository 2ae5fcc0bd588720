/*
 * Clicks switch the camera to UI-only screensaver mode, or to hide-all when already UI-only, so
 * repeated clicks alternate.
 */
using UnityEngine;

public class ui_top_screensaver : MonoBehaviour
{
    public void OnClick()
    {
        if (cam.ins.mode_now != cam.mode.screensaver_uiOnly)
        {
            cam.ins.Set_Mod(cam.mode.screensaver_uiOnly);
        }
        else
        {
            cam.ins.Set_Mod(cam.mode.screensaver_hideAll);
        }
    }
}
