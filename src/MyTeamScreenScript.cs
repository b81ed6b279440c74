using UnityEngine;

/// <summary>
/// The my-team hub screen; its tiles are blue unless a feature colours them.
/// </summary>
public class MyTeamScreenScript : MonoBehaviour
{
	public static readonly Color DEFAULT_TILE_COLOR = new Color(0.12f, 0.35f, 0.65f, 1f);
}
