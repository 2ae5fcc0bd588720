/*
 * Base window whose Close reactivates the parent window, if one is set, before hiding itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_base : MonoBehaviour 
{
    public GameObject win_parent;

    public void Close()
    {
        if (win_parent != null)
        {
            win_parent.SetActive(true);
        }

        gameObject.SetActive(false);
    }
}
