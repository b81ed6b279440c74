/// <summary>
/// What one saved game shows of itself in the blob conflict popup: whose it is and how far it got.
/// </summary>
public class AssociatedBlobData
{
	public string PlayerID;
	public string CoachName;
	public string TeamName;
	public int LegacyLevel;
}
