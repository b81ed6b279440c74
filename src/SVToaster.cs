using UnityEngine;

/// <summary>
/// A toast over the screen. Without a renderer it has no slide-in, so it is shown once it wakes;
/// Dismiss takes it away, once, whoever calls first (its timer, a tap, a state change).
/// </summary>
public class SVToaster : MonoBehaviour
{
	public enum SpawnType
	{
		Spawning,
		Shown,
		Dismissed
	}

	public SpawnType spawnType = SpawnType.Spawning;

	private void Awake()
	{
		spawnType = SpawnType.Shown;
	}

	public void Dismiss()
	{
		if (spawnType == SpawnType.Dismissed)
		{
			return;
		}
		spawnType = SpawnType.Dismissed;
		SVUIManager.Instance.CloseDialog(gameObject, true);
	}
}
