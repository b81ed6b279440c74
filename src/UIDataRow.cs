using System;
using UnityEngine;

/// <summary>
/// A row that shows the item at its data index; setting the index raises onDataChanged, and a row
/// of a DataGrid then reads its item from the grid (OnDataChangedHandler).
/// </summary>
public class UIDataRow : MonoBehaviour
{
	public event Action<int> onDataChanged;

	internal DataGrid m_grid;
	private int m_dataIndex = -1;

	public int DataIndex
	{
		get { return m_dataIndex; }
	}

	public void SetDataIndex(int index)
	{
		m_dataIndex = index;
		RefreshDataIndex();
	}

	public void RefreshDataIndex()
	{
		Action<int> handler = onDataChanged;
		if (handler != null)
		{
			handler(m_dataIndex);
		}
	}

	protected void OnDataChangedHandler(int index)
	{
		if (m_grid != null)
		{
			SetData(m_grid.GetItem(index));
		}
	}

	public virtual void SetData(object data)
	{
	}

	/// <summary>
	/// Called once per row when its grid is built, with the grid's metadata.
	/// </summary>
	public virtual void PerformFeatureSpecificActions(object metaData = null)
	{
	}
}
