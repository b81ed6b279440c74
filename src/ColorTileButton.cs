using UnityEngine;

/// <summary>
/// A HUD tile whose background sprite takes the colour it is given.
/// </summary>
public class ColorTileButton : MonoBehaviour
{
	public UISprite tileSprite;

	public void SetColor(Color color)
	{
		if (tileSprite != null)
		{
			tileSprite.color = color;
		}
	}
}
