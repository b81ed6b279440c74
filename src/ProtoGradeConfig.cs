/*
 * Turns a number into a grade name using thresholds deserialized as name-to-threshold pairs. On
 * first use, GetGrade builds a list of threshold/name pairs sorted from highest threshold down and
 * caches it in gradeList.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

[ProtoDerivedFromData(274, typeof(ProtoData))]
[ProtoContract]
public class ProtoGradeConfig : ProtoData
{
	[ProtoMember(2, IsRequired = false)]
	public Dictionary<string, float> grades;

	private List<KeyValuePair<float, string>> gradeList;

	public ProtoGradeConfig()
	{
	}

	public string GetGrade(float value)
	{
		this.gradeList = this.GetList();
		string empty = string.Empty;
		for (int i = 0; i < this.gradeList.Count; i++)
		{
			empty = this.gradeList[i].Value;
			// Returns the name of the first threshold strictly below value. If none is, it returns
			// the lowest threshold's name, or empty when there are no grades. With A=90 and B=80,
			// 85 gives B, 95 gives A, and 50 gives B.
			if (value > this.gradeList[i].Key)
			{
				break;
			}
		}
		return empty;
	}

	private List<KeyValuePair<float, string>> GetList()
	{
		// The list is built once, so later changes to grades are not seen.
		if (this.gradeList == null)
		{
			this.gradeList = new List<KeyValuePair<float, string>>();
			foreach (KeyValuePair<string, float> grade in this.grades)
			{
				this.gradeList.Add(new KeyValuePair<float, string>(grade.Value, grade.Key));
			}
			List<KeyValuePair<float, string>> keyValuePairs = this.gradeList;
			keyValuePairs.Sort((KeyValuePair<float, string> a, KeyValuePair<float, string> b) => b.Key.CompareTo(a.Key));
		}
		return this.gradeList;
	}
}
