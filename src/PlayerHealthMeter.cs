using UnityEngine;

/// <summary>
/// A player's energy meter (energy 0..100).
/// </summary>
public class PlayerHealthMeter : HealthMeter
{
	public void SetData(NFLPlayer player)
	{
		if (player != null)
		{
			SetData(Mathf.RoundToInt(player.Energy), 100);
		}
	}
}
