using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a row (rowPrefab, a UIDataRow) per item under its UIGrid, or only numRealRowsToDisplay rows
/// that a UIWrapGrid beside it moves over the items.
/// </summary>
[RequireComponent(typeof(UIGrid))]
public class DataGrid : MonoBehaviour
{
	public GameObject rowPrefab;
	/// <summary>
	/// The size of the row pool; 0 builds one row per item.
	/// </summary>
	public int numRealRowsToDisplay;

	private IList m_items;
	private readonly List<UIDataRow> m_rows = new List<UIDataRow>();

	public int Count
	{
		get { return m_items != null ? m_items.Count : 0; }
	}

	public void Init<T>(List<T> items, object metaData = null)
	{
		foreach (UIDataRow oldRow in m_rows)
		{
			Destroy(oldRow.gameObject);
		}
		m_rows.Clear();
		m_items = items;
		int count = numRealRowsToDisplay > 0 ? Mathf.Min(numRealRowsToDisplay, items.Count) : items.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject child = NGUITools.AddChild(gameObject, rowPrefab);
			child.name = i.ToString("0000");
			UIDataRow row = child.GetComponent<UIDataRow>();
			row.m_grid = this;
			row.PerformFeatureSpecificActions(metaData);
			row.SetDataIndex(i);
			m_rows.Add(row);
		}
		GetComponent<UIGrid>().Reposition();
		UIWrapGrid wrapGrid = GetComponent<UIWrapGrid>();
		if (wrapGrid != null)
		{
			wrapGrid.SetNumVirtualItems(items.Count, count, 0);
		}
	}

	public object GetItem(int index)
	{
		return m_items != null && index >= 0 && index < m_items.Count ? m_items[index] : null;
	}

	/// <summary>
	/// Sorts the items in place (reverse turns the order round) and has each row show its item again.
	/// </summary>
	public void Sort<T>(Comparison<T> comparison, bool reverse)
	{
		List<T> list = m_items as List<T>;
		if (list == null)
		{
			return;
		}
		list.Sort(comparison);
		if (reverse)
		{
			list.Reverse();
		}
		PerformActionOnRows(row => row.RefreshDataIndex());
	}

	public void PerformActionOnRows(Action<UIDataRow> action)
	{
		foreach (UIDataRow row in m_rows)
		{
			action(row);
		}
	}

	/// <summary>
	/// Moves the row pool so it holds the item and centres the snap grid on its row.
	/// </summary>
	public void SnapToIndex(int index)
	{
		UIWrapGrid wrapGrid = GetComponent<UIWrapGrid>();
		int first = 0;
		if (wrapGrid != null)
		{
			first = Mathf.Clamp(index - m_rows.Count / 2, 0, Mathf.Max(Count - m_rows.Count, 0));
			wrapGrid.SetNumVirtualItems(Count, m_rows.Count, first);
		}
		UISnapGrid snapGrid = GetComponent<UISnapGrid>();
		int rowIndex = index - first;
		if (snapGrid != null && rowIndex >= 0 && rowIndex < m_rows.Count)
		{
			snapGrid.CenterOn(m_rows[rowIndex].transform);
		}
	}
}
