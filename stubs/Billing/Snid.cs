// Stand-in for the store SDK's social network ids.
namespace Snuid
{
	public enum Snid
	{
		None
	}
}
