/*
 * Keeps the list of all window components under this object, inactive ones included, gathered once
 * in Awake, and opens or closes them by activating their objects. CloseAll also runs on
 * Refresher.Initiate. In tester builds each call first drops entries whose objects were destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ui_win : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    //windows
    public ui_win_alchemy alchemy;
    public ui_win_mastery mastery;
    
    private List<ui_win_base> windows = new List<ui_win_base>();

    void Awake()
    {
        Refresher.Initiate.AddListener(CloseAll);
        windows = GetComponentsInChildren<ui_win_base>(true).ToList();
    }

    public bool isOpening
    {
        get
        {
            foreach(ui_win_base win in windows)
            {
                if (win.gameObject.activeSelf)
                {
                    return true;
                }
            }
            return false;
        }
    }

    //Close currently opened window only
    public void Close()
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            windows.RemoveAll(x => x == null);
        }

        // Only the first active window in list order is closed, and its Close may reactivate its
        // parent window.
        foreach (ui_win_base win in windows)
        {
            if (win.gameObject.activeSelf)
            {
                win.Close();
                break;
            }
        }
    }

    //Close everything
    public void CloseAll()
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            windows.RemoveAll(x => x == null);
        }

        foreach (ui_win_base win in windows)
        {
            if (win != null)
            {
                // Deactivates directly instead of calling Close, so parent windows are not
                // reopened.
                win.gameObject.SetActive(false);
            }
        }
    }

    public void Open(string name)
    {
        if (Main.ins.BuildOptions.TesterMod)
        {
            windows.RemoveAll(x => x == null);
        }

        foreach (ui_win_base win in windows)
        {
            // Matches by GameObject name; other open windows stay open, and an unknown name does
            // nothing.
            if (win.name == name)
            {
                win.gameObject.SetActive(true);
                break;
            }
        }
    }
}
