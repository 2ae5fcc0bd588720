/*
 * While active, pings every time_sonar seconds, playing a sound if enabled and calling the static
 * Refresh_Sonar listeners.
 */
using UnityEngine;

public class game_sonar : MonoBehaviour
{
	public float time_sonar = 4;

	private float time_sonar_now;

	public static System.Action Refresh_Sonar;

	private bool _isActive;
	/// <summary>
	/// True only when both the stored flag and the player's sonar_enabled status are on.
	/// </summary>
	public bool isActive
	{
		get
		{
			return _isActive && player.ins.status.sonar_enabled;
		}

		set
		{
			_isActive = value;
		}
    }

	/// <summary>
	/// The timer starts full, so the first ping waits one whole interval.
	/// </summary>
	void Awake()
	{
		time_sonar_now = time_sonar;
	}

	void Update()
	{
		if (!player.isLoaded)
		{
			return;
		}

		if (!isActive)
		{
			return;
		}

		if (time_sonar_now <= 0)
		{
			if (addon.ins.setting.sound_sonar)
			{
				sound.ins.Play_Sfx("sfx_sonar");
			}

			if (Refresh_Sonar != null)
			{
				Refresh_Sonar();
			}
			
			time_sonar_now = time_sonar;
		}
		
		// The countdown pauses while inactive or unloaded, since those returns come first.
		time_sonar_now -= Time.deltaTime;
   }
}
