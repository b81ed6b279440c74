/// <summary>
/// StartPlayback takes a match event; IsPlaybackDone returns whether playback is done.
/// </summary>
public interface IMatchEventPlaybackHandler
{
	void StartPlayback( ProtoMatchEvent matchEvent );
	bool IsPlaybackDone();
}
