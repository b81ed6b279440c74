using System.Collections.Generic;

/// <summary>
/// The user's depth chart: for each position the user player ids, starter first.
/// </summary>
public class DepthChart
{
	private Dictionary<string, List<string>> m_positions = new Dictionary<string, List<string>>();

	public DepthChart(Dictionary<string, object> data)
	{
		if (data != null)
		{
			foreach (string position in data.Keys)
			{
				m_positions[position] = data.GetList<string>(position) ?? new List<string>();
			}
		}
	}

	public List<string> GetPlayerIds(string position)
	{
		List<string> ids;
		return m_positions.TryGetValue(position, out ids) ? ids : new List<string>();
	}

	/// <summary>
	/// One change of the depth chart: the player takes the other player's place at the position.
	/// </summary>
	public class PlayerSwapData
	{
		public string position;
		public string playerId;
		public string swapPlayerId;

		public PlayerSwapData(string position, string playerId, string swapPlayerId)
		{
			this.position = position;
			this.playerId = playerId;
			this.swapPlayerId = swapPlayerId;
		}

		public Dictionary<string, string> ToDictionary()
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict["position"] = position;
			dict["playerId"] = playerId;
			dict["swapPlayerId"] = swapPlayerId;
			return dict;
		}
	}
}
