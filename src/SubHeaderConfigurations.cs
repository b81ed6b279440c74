/// <summary>
/// Six configurations with implicit values zero to five; none is the default.
/// </summary>
public enum SubHeaderConfigurations
{
	none,
	training,
	hidden,
	auction,
	bidInfo,
	roster,
}
