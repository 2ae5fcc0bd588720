/*
 * Keeps a push on/off flag in PlayerPrefs, on by default, and only writes log lines for
 * initialisation, the popup and push changes.
 */
using UnityEngine;

// IGAWorks (푸시, 프로모션 팝업) : 보낼 내용을 로그로 남김
public class addon_igaworks : MonoBehaviour
{
    const string KEY_PUSH = "igaworks_push";

    public bool push_enabled
    {
        get { return PlayerPrefs.GetInt(KEY_PUSH, 1) == 1; }
    }

    public void Initialize()
    {
        MyDebug.Log("IGAWorks:Initialize");
        MyDebug.Log("IGAWorks:Push " + (push_enabled ? "on" : "off"));
    }

    public void Popup()
    {
        MyDebug.Log("IGAWorks:Popup");
    }

    public void Set_Push()
    {
        // Flips the stored flag; the log below reads it again, so it reports the new state.
        PlayerPrefs.SetInt(KEY_PUSH, push_enabled ? 0 : 1);
        PlayerPrefs.Save();
        MyDebug.Log("IGAWorks:Push " + (push_enabled ? "on" : "off"));
    }
}
