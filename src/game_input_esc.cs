/*
 * Makes Escape act as a back key that closes one layer per press: warning, popup queue, window,
 * camera mode, bottom tabs, and finally a quit confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class game_input_esc : MonoBehaviour
{
	void Update ()
	{
		if (!player.isLoaded)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape does nothing while a cutscene plays.
            if (cam.ins.mode_now == cam.mode.cutscene)
            {
                return;
            }
			else
			if (ui.ins.warning.isOpened)
			{
				ui.ins.warning.Close();
			}
			else
			if (ui.ins.popup.list.Count > 0)
			{
				ui.ins.popup.Next();
			}
			else
			if (ui.ins.window.isOpening)
			{
				ui.ins.window.Close();
			}
			else
			if (cam.ins.mode_now != cam.mode.main)
			{
				cam.ins.Set_Mod(cam.mode.main);
			}
			else
			if (ui.ins.tab_bottom.page_opened >= 0)
			{
				ui.ins.tab_bottom.Close_All();
			}
			else
			{
				// Reached only on the main camera with nothing open. Application.Quit runs only if
				// the player confirms.
				ui.ins.warning.Add("warning_closeApp", "close", "cancel", () => {
					Application.Quit();
					return;
				});
			}
		}
	}
}
