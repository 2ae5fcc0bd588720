/*
 * Shows the sonar toggle only while sonar is enabled for the player: opaque with an active marker
 * when on, half transparent when off. A click flips the sonar state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_sonar : MonoBehaviour
{
    public ui_button button;
    public Image img_active;
    public CanvasGroup canvasGroup;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh);
    }


    private void Refresh()
    {
        button.gameObject.SetActive(player.ins.status.sonar_enabled);
        if (game.ins.sonar.isActive)
        {
            canvasGroup.alpha = 1;
            img_active.gameObject.SetActive(true);
        }
        else
        {
            canvasGroup.alpha = 0.5f;
            img_active.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        game.ins.sonar.isActive = !game.ins.sonar.isActive;
        Refresher.UI.Invoke();
    }
}
