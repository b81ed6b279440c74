using System.Collections.Generic;

/// <summary>
/// One play of a match reply (match -> events). teamId is the side that had the ball at the snap,
/// the kicking side on kicks: 1 home, 2 away. Player ids are UserPlayerIds.
/// </summary>
public class ProtoMatchEvent
{
	public enum PlayTypes
	{
		pass,
		incomplete,
		rush,
		sack,
		interception,
		fumble,
		punt,
		kickoff,
		fgmade,
		fgmissed,
		pat,
		sub,
		pregamesub,
	}

	public int teamId;
	public PlayTypes type;
	public int down;
	public int distance;
	public int yardLine;
	public int yards;
	public int playTime;
	public string playerId;
	public string passerId;
	public string defenderId;
	public string tacklerId;
	public string returnerId;
	public int kickDistance;
	public int returnYards;
	public bool touchback;
	public bool touchdown;
	public int points;

	/// <summary>
	/// playerId is the ball carrier, receiver, punter or kicker; passerId the quarterback;
	/// defenderId the sacker, interceptor or fumble recoverer. An unknown type reads as sub.
	/// </summary>
	public static ProtoMatchEvent ParseFromDict(Dictionary<string, object> dict)
	{
		ProtoMatchEvent e = new ProtoMatchEvent();
		e.teamId = WellezoUtil.GetOrDefault(dict, "teamId", 0);
		e.type = WellezoUtil.GetOrDefault(dict, "type", PlayTypes.sub);
		e.down = WellezoUtil.GetOrDefault(dict, "down", 0);
		e.distance = WellezoUtil.GetOrDefault(dict, "distance", 0);
		e.yardLine = WellezoUtil.GetOrDefault(dict, "yardLine", 0);
		e.yards = WellezoUtil.GetOrDefault(dict, "yards", 0);
		e.playTime = WellezoUtil.GetOrDefault(dict, "playTime", 0);
		e.playerId = WellezoUtil.GetOrDefault<string>(dict, "playerId", null);
		e.passerId = WellezoUtil.GetOrDefault<string>(dict, "passerId", null);
		e.defenderId = WellezoUtil.GetOrDefault<string>(dict, "defenderId", null);
		e.tacklerId = WellezoUtil.GetOrDefault<string>(dict, "tacklerId", null);
		e.returnerId = WellezoUtil.GetOrDefault<string>(dict, "returnerId", null);
		e.kickDistance = WellezoUtil.GetOrDefault(dict, "kickDistance", 0);
		e.returnYards = WellezoUtil.GetOrDefault(dict, "returnYards", 0);
		e.touchback = WellezoUtil.GetOrDefault(dict, "touchback", false);
		e.touchdown = WellezoUtil.GetOrDefault(dict, "touchdown", false);
		e.points = WellezoUtil.GetOrDefault(dict, "points", 0);
		return e;
	}
}
