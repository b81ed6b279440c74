/// <summary>
/// Holds first, last and display names and image, each defaulting to empty.
/// </summary>
public class SocialData
{
	public string first = string.Empty;
	public string last = string.Empty;
	public string name = string.Empty;
	public string image = string.Empty;
}
