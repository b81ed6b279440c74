using UnityEngine;

/// <summary>
/// A player's portrait: the sprite named after his catalogue player id (the art is a blank placeholder).
/// </summary>
public class PlayerImage : MonoBehaviour
{
	public UISprite portrait;

	public string PlayerId { get; private set; }

	public void SetData(string playerId)
	{
		PlayerId = playerId;
		if (portrait != null)
		{
			portrait.spriteName = playerId;
		}
	}

	public void SetData(BasePlayer player)
	{
		SetData(player != null ? player.PlayerId : null);
	}
}
