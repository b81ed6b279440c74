/// <summary>
/// Eight menu states with implicit values zero to seven; default is none.
/// </summary>
public enum BottomMenuConfigurations
{
	none,
	league,
	team,
	players,
	connect,
	store,
	hidden,
	more,
}
