/*
 * Holds one player's name and four stat strings for a stats table, with a numeric comparison on
 * any one column, plus a row component that writes text into its labels by column index.
 */
using System;
using UnityEngine;

public class PlayerStatsHolder{
	
	private const int MAX_LENGTH = 14;
	
	public String name;
	public String [] vals;
	
	public PlayerStatsHolder(String _name, String _val0, String _val1, String _val2, String _val3)
	{
		name = _name;
		
		// truncate the name.
		if(!string.IsNullOrEmpty(name) && name.Length > MAX_LENGTH)
		{
			// Longer names are cut and given a suffix. For example, a 20-character name becomes
			// its first 14 characters plus "...", which is 17 characters.
			name = name.Substring(0, MAX_LENGTH);
			name += "...";
		}
		
	
		vals = new String[4];
		
		vals[0] = _val0;
		vals[1] = _val1;
		vals[2] = _val2;
		vals[3] = _val3;
	}
	
	public int CompareTo(PlayerStatsHolder o, int indexToCompare)
	{
		float otherValue = 0;
		float thisValue = 0;

		// TryParse leaves the value at 0 when parsing fails, so for example "12.5" compared with
		// "n/a" gives 12.5 against 0 and returns 1. indexToCompare must be 0 to 3.
		float.TryParse(vals[indexToCompare], out thisValue);
		float.TryParse(o.vals[indexToCompare], out otherValue);
	
	return thisValue.CompareTo(otherValue);
	}
	
	
	
}


public class PlayerStatsRow : MonoBehaviour 
{
	public UILabel[] labels;
	
	public void SetLabelTextByIndex(String labelText, int index)
	{
		// An out-of-range index is silently ignored.
		if (index >= 0 && index < labels.Length)
			labels[index].text = labelText;
	}
}
