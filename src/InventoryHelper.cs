using System.Collections.Generic;

/// <summary>
/// The user's flags (named numbers the server and the game set) and inventory item counts.
/// </summary>
public static class InventoryHelper
{
	private static Dictionary<string, int> s_flags = new Dictionary<string, int>();
	private static Dictionary<string, int> s_items = new Dictionary<string, int>();

	public static int GetFlag(string name)
	{
		return s_flags.GetOrDefault(name, 0);
	}

	public static void SetFlag(string name, int value)
	{
		s_flags[name] = value;
	}

	public static int GetItemCount(string item)
	{
		return s_items.GetOrDefault(item, 0);
	}

	public static void ApplyReward(string item, int count)
	{
		s_items[item] = GetItemCount(item) + count;
	}

	/// <summary>Takes the server's flags and items in place of the ones held; a part not given stays.</summary>
	public static void Restore(Dictionary<string, object> flags, Dictionary<string, object> items)
	{
		s_flags = flags != null ? ToCounts(flags) : s_flags;
		s_items = items != null ? ToCounts(items) : s_items;
	}

	private static Dictionary<string, int> ToCounts(Dictionary<string, object> values)
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		foreach (string key in values.Keys)
		{
			counts[key] = values.GetOrDefault(key, 0);
		}
		return counts;
	}
}
