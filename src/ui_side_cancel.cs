/*
 * Enables the cancel button only in the wait and found states, and forces the game to idle when
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_cancel : MonoBehaviour
{
    public ui_button button_cancel;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void Start()
    {
        // Sets the button state once at start rather than waiting for the first refresh event.
        Refresh_UI();
    }

    private void Refresh_UI()
    {
        button_cancel.interactable = game.ins.state_now == game.state.wait || game.ins.state_now == game.state.found;
    }

    public void OnClick()
    {
        game.ins.Force_Idle();
    }
}
