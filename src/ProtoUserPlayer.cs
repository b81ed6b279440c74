using System.Collections.Generic;

/// <summary>
/// One player the user owns, as the server sends it (userPlayerId, playerId, ovr, skills, ...).
/// </summary>
public class ProtoUserPlayer
{
	public Dictionary<string, object> properties;

	public ProtoUserPlayer(Dictionary<string, object> properties)
	{
		this.properties = properties;
	}
}
