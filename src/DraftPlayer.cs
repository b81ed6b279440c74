/// <summary>
/// A rookie of the draft: a catalogue player offered as a draft pick (ProtoDraftPlayer).
/// </summary>
public class DraftPlayer : NFLPlayer
{
	public string RookieId { get; protected set; }
	public int OverallPick { get; protected set; }

	public DraftPlayer(ProtoPlayer protoPlayer, ProtoDraftPlayer protoDraftPlayer) : base(protoPlayer)
	{
		RookieId = protoDraftPlayer.id;
		OverallPick = protoDraftPlayer.overallPick;
	}
}
