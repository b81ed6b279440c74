/// <summary>
/// What every player has: his bio from the league catalogue (ProtoPlayer) and his skills.
/// </summary>
public class BasePlayer
{
	public string positionId;

	protected SkillsData m_skillsData = new SkillsData();

	public string PlayerId { get; protected set; }
	public string FirstName { get; protected set; }
	public string LastName { get; protected set; }
	public string College { get; protected set; }
	public int Age { get; protected set; }

	public BasePlayer(ProtoPlayer proto)
	{
		if (proto != null)
		{
			PlayerId = proto.id;
			FirstName = proto.firstName;
			LastName = proto.lastName;
			College = proto.college;
			Age = proto.age;
			positionId = proto.position;
		}
	}

	public string FullName
	{
		get { return FirstName + " " + LastName; }
	}

	public string Position
	{
		get { return positionId; }
	}

	public SkillsData GetSkillsData()
	{
		return m_skillsData;
	}

	/// <summary>Spends the unspent upgrade points on the server's choice of skills.</summary>
	public virtual void AutoAssignSkills(string trackingSource)
	{
	}
}
