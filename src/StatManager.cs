using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics counters: each count or sample is written to the log as counter/kingdom/phylum/class/family/genus = value.
/// </summary>
public class StatManager
{
	public static readonly StatManager Instance = new StatManager();

	public void TrackCount(string counter, string kingdom, string phylum, int value)
	{
		Track(value, counter, kingdom, phylum);
	}

	public void TrackCount(string counter, string kingdom, string phylum, string className, int value)
	{
		Track(value, counter, kingdom, phylum, className);
	}

	public void TrackCount(string counter, string kingdom, string phylum, string className, string family, int value)
	{
		Track(value, counter, kingdom, phylum, className, family);
	}

	public void TrackCount(string counter, string kingdom, string phylum, string className, string family, string genus, int value = 1)
	{
		Track(value, counter, kingdom, phylum, className, family, genus);
	}

	/// <summary>
	/// Tracks the count for the given fraction (0 to 1) of calls.
	/// </summary>
	public void TrackSample(float sampleRate, string counter, string kingdom, string phylum, string className, string family, string genus, int value)
	{
		if (Random.value < sampleRate)
		{
			Track(value, counter, kingdom, phylum, className, family, genus);
		}
	}

	/// <summary>
	/// How this session was reached (source, category, subCategory, trackData). No launch link
	/// reaches this host, so every field keeps its default.
	/// </summary>
	public Dictionary<string, string> GetVisitSourceInfo()
	{
		return new Dictionary<string, string>();
	}

	private void Track(int value, params string[] names)
	{
		Debug.Log("stat " + string.Join("/", names) + " = " + value);
	}
}
