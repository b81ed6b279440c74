/// <summary>
/// Values rise from rest at zero to high at three, so numeric comparison orders intensity.
/// </summary>
public enum TrainingIntensity
{
	rest = 0,
	low = 1,
	medium = 2,
	high = 3,
}
