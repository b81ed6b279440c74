using System.Collections.Generic;

/// <summary>
/// Routes each server event to the handler registered under its type and name joined with no
/// separator; events with no handler are ignored.
/// </summary>
public static class ServerEventManager
{
	public delegate bool ServerEventHandler(Dictionary<string, object> eventParams);

	private static Dictionary<string, ServerEventHandler> m_handlers = new Dictionary<string, ServerEventHandler>();

	public static void RegisterEventHandler(string eventKey, ServerEventHandler handler)
	{
		m_handlers[eventKey] = handler;
	}

	public static void ClearHandlers()
	{
		m_handlers.Clear();
	}

	public static bool HandleEvent(string eventKey, Dictionary<string, object> eventParams)
	{
		ServerEventHandler handler;
		return m_handlers.TryGetValue(eventKey, out handler) && handler(eventParams);
	}
}
