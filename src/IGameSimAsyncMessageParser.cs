/*
 * One method that turns a string-keyed dictionary into a GameSimAsyncMessage.
 */
using System.Collections.Generic;

public interface IGameSimAsyncMessageParser
{
	GameSimAsyncMessage Parse( Dictionary<string, object> source );
}
