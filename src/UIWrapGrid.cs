using UnityEngine;

/// <summary>
/// Recycles the rows under it over a longer virtual list: row i shows item firstIndex + i, and rows
/// past the end of the list hide.
/// </summary>
public class UIWrapGrid : MonoBehaviour
{
	private int m_numVirtualItems;
	private int m_numRealItems;
	private int m_firstIndex;

	public int NumVirtualItems
	{
		get { return m_numVirtualItems; }
	}

	public int FirstIndex
	{
		get { return m_firstIndex; }
	}

	public void SetNumVirtualItems(int numVirtualItems, int numRealItems, int firstIndex)
	{
		m_numVirtualItems = numVirtualItems;
		m_numRealItems = numRealItems;
		m_firstIndex = firstIndex;
		UpdateRows();
	}

	public void RescaleList(int numVirtualItems)
	{
		m_numVirtualItems = numVirtualItems;
		m_firstIndex = Mathf.Max(Mathf.Min(m_firstIndex, numVirtualItems - m_numRealItems), 0);
		UpdateRows();
	}

	private void UpdateRows()
	{
		int rowIndex = 0;
		foreach (Transform child in transform)
		{
			UIDataRow row = child.GetComponent<UIDataRow>();
			if (row == null || rowIndex >= m_numRealItems)
			{
				continue;
			}
			int dataIndex = m_firstIndex + rowIndex++;
			row.gameObject.SetActive(dataIndex < m_numVirtualItems);
			if (row.DataIndex != dataIndex)
			{
				row.SetDataIndex(dataIndex);
			}
		}
	}
}
