/// <summary>
/// The league's player catalogue (ProtoPlayer records).
/// </summary>
public class PlayerManager
{
	public static readonly PlayerManager Instance = new PlayerManager();

	public ProtoPlayer GetPlayerById(string playerId)
	{
		return SVProtoDatabase.GetDataByTypeAndId<ProtoPlayer>(playerId);
	}

	/// <summary>True for the kick and punt returner spots of the special teams.</summary>
	public static bool IsKickOrPuntReturner(string position)
	{
		return position == "KR" || position == "PR";
	}
}
