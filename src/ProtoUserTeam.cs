using System.Collections.Generic;

/// <summary>
/// The user's team as the server sends it: the team code, the roster and the depth chart
/// (position to user player ids, starter first).
/// </summary>
public class ProtoUserTeam
{
	public string teamId;
	public List<ProtoUserPlayer> roster;
	public Dictionary<string, object> depthChart;
}
