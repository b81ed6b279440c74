// Replaces NGUI's UIGrid: lays out the active children in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per row (or column when vertical) before wrapping; 0 keeps them on one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Places each active child in its cell, left to right and top to bottom, from the pivot.</summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		if (sorting == Sorting.Alphabetic)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}

		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in children)
		{
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
				: new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
			maxX = Mathf.Max(maxX, arrangement == Arrangement.Horizontal ? x : y);
			maxY = Mathf.Max(maxY, arrangement == Arrangement.Horizontal ? y : x);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
			float fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
			foreach (Transform t in children)
			{
				Vector3 p = t.localPosition;
				t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
			}
		}
	}
}
