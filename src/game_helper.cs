/*
 * Holds streak counters that Finish_Fish raises or clears after each catch. When a streak grows
 * long enough, it names the tutorial to offer.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class game_helper : MonoBehaviour
{
	[HideInInspector]
	public int stat_charge_low;

	[HideInInspector]
	public int stat_hard;

	[HideInInspector]
	public int stat_autoFail;

	[HideInInspector]
	public int stat_needMove;

	public data_tutorial_element tuto_charge_low;

	public data_tutorial_element tuto_hard;

	public data_tutorial_element tuto_autoFail;

	public data_tutorial_element tuto_needMove;

	/// <summary>
	/// Checks in fixed priority: five auto fails, then three manual fails, then five low charges,
	/// then three catches needing a move. Returns null when none is reached.
	/// </summary>
	public data_tutorial_element tutorial_now
	{
		get
		{
			if (stat_autoFail >= 5)
			{
				return tuto_autoFail;
			}
			else
			if (stat_hard >= 3)
			{
				return tuto_hard;
			}
			else
			if (stat_charge_low >= 5)
			{
				return tuto_charge_low;
			}
			else
			if (stat_needMove >= 3)
			{
				return tuto_needMove;
			}

			return null;
		}
	}

	/// <summary>
	/// Clears only the counter of the chosen tutorial before queuing its popup, so the other
	/// streaks keep counting.
	/// </summary>
	public void Show_Tutorial()
	{
		var element = tutorial_now;

		if (element == tuto_charge_low)
		{
			stat_charge_low = 0;
		}
		else
		if (element == tuto_hard)
		{
			stat_hard = 0;
		}
		else
		if (element == tuto_autoFail)
		{
			stat_autoFail = 0;
		}
		else
		if (element == tuto_needMove)
		{
			stat_needMove = 0;
		}

		ui.ins.popup.Add_tutorial(element.name);
		
		Refresher.UI.Invoke();
	}
}
