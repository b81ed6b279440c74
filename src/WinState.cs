/// <summary>
/// Unknown is zero and the default; Loss, Tie and Win follow at one to three.
/// </summary>
public enum WinState
{
	Unknown,
	Loss,
	Tie,
	Win,
}
