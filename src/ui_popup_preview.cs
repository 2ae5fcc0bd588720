/*
 * While this panel is active the camera is in preview mode and the player's preview skin is set;
 * disabling it, as the popup queue's CloseAll does, restores both, each change firing
 * Refresher.Skin.
 */
using UnityEngine;

public class ui_popup_preview : MonoBehaviour
{
    public void Open(data_skin_element skin)
    {
        gameObject.SetActive(true);
        cam.ins.Set_Mod(cam.mode.preview);
        player.ins.skin.preview = skin;

        Refresher.Skin.Invoke();
    }

    void OnDisable()
    {
        cam.ins.Set_Mod(cam.mode.main);
        player.ins.skin.preview = null;

        Refresher.Skin.Invoke();
    }

    public void Close()
    {
        ui.ins.popup.Next();
    }
}
