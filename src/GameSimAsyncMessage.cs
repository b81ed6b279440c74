/// <summary>
/// A message pushed during a live match, as an IGameSimAsyncMessageParser reads it.
/// </summary>
public class GameSimAsyncMessage
{
}
