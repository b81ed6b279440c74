/// <summary>
/// Internal sort keys; skillPoints is zero and thus the default value.
/// </summary>
internal enum PlayerSort
{
	skillPoints = 0,
	Energy = 1,
	Intensity = 2,
	Name = 3,
	Position = 4,
}
