/*
 * Shows the latest sendbird chat message, polling each frame but rewriting the text only when the
 * addon's version counter has advanced.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_sendbird : MonoBehaviour
{
    public Text text_message;

    public GameObject win_sendbird;
    /// <summary>
    /// Starts at -1, so the first version of 0 or above is picked up.
    /// </summary>
    private int ver = -1;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Update()
    {
        if (addon.ins.sendbird.ver > ver)
        {
            if (addon.ins.sendbird.isConnected && addon.ins.sendbird.list_message.Count > 0)
            {
                text_message.text = addon.ins.sendbird.list_message[addon.ins.sendbird.list_message.Count - 1].text;
            }
            ver = addon.ins.sendbird.ver;
        }
    }

    private void Refresh_UI()
    {
        if (!addon.ins.sendbird.isConnected)
        {
            // Refreshes overwrite the message with a connect prompt only while disconnected.
            text_message.text = stringFormat.get_language("sendbird_needConnect");
        }
    }

    public void Open_Window()
    {
        // When not signed in, a click starts sign-in instead of opening the window.
        if (!addon.ins.social.isConnected) addon.ins.social.SignIn();
        else win_sendbird.SetActive(true);
    }
}
