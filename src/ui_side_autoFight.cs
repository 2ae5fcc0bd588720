/*
 * Toggles auto-fight. The button is visible only when auto-fight is enabled; when interactable, it
 * is opaque with a marker while on and half transparent while off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_autoFight : MonoBehaviour
{
    public ui_button button_cancel;
    public GameObject obj_Enabled;
    public CanvasGroup canvasGroup;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh);
    }


    private void Refresh()
    {
        button_cancel.gameObject.SetActive(game.ins.character.autofight_enabled);
        // While not interactable, the previous alpha and marker are left as they were.
        if(button_cancel.interactable)
        {
            if (game.ins.character.autofight)
            {
                canvasGroup.alpha = 1;
                obj_Enabled.SetActive(true);
            }
            else
            {
                canvasGroup.alpha = 0.5f;
                obj_Enabled.SetActive(false);
            }
        }
    }

    public void OnClick()
    {
        game.ins.character.Set_autofight(!game.ins.character.autofight);
    }
}
