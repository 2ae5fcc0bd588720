/*
 * Forwards presses on this UI surface to game.ins as one down/up pair. A press first closes the
 * bottom tabs or snaps the camera back to main.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class game_input_touch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private bool isTouching;

    public void OnPointerDown(PointerEventData eventData)
	{
  		if (!player.isLoaded)
		{
			return;
		}

		// Unity gives touches ids from zero and mouse buttons negative ids, so this drops the
		// third and later fingers.
		if (eventData.pointerId >= 2)
		{
			return;
		}

		// isTouching blocks a second down before an up. A press that only closes tabs still sets
		// it, so its release reaches PointerUp.
		if (!isTouching)
		{
			isTouching = true;

			if (ui.ins.tab_bottom.page_opened >= 0)
			{
				ui.ins.tab_bottom.Close_All();
			}
			else
			{
				if (cam.ins.mode_now != cam.mode.main)
				{
					cam.ins.Set_Mod(cam.mode.main);
				}

				game.ins.PointerDown();
			}
		}
	}

    public void OnPointerUp(PointerEventData eventData)
	{
  		if (!player.isLoaded)
		{
			return;
		}

		if (eventData.pointerId >= 2)
		{
			return;
		}
		
		if (isTouching)
		{
			isTouching = false;

			if (cam.ins.mode_now != cam.mode.main)
			{
				cam.ins.Set_Mod(cam.mode.main);
			}

			game.ins.PointerUp();
		}
	}
}
