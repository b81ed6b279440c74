using System;

/// <summary>
/// Engine-wide events: the game has loaded, the alert counts changed, the connection changed, a
/// sound should play.
/// </summary>
public static class SVEngineNotifications
{
	public static event Action GameDidLoad;
	public static event Action AlertManagerUpdate;
	public static event Action<bool> ConnectionEvent;
	public static event Action<string, bool> Sound;

	public static void RaiseGameDidLoad()
	{
		if (GameDidLoad != null)
		{
			GameDidLoad();
		}
	}

	public static void RaiseAlertManagerUpdate()
	{
		if (AlertManagerUpdate != null)
		{
			AlertManagerUpdate();
		}
	}

	public static void RaiseConnectionEvent(bool connected)
	{
		if (ConnectionEvent != null)
		{
			ConnectionEvent(connected);
		}
	}

	public static void RaiseSound(string soundName, bool loop = false)
	{
		if (Sound != null)
		{
			Sound(soundName, loop);
		}
	}
}
