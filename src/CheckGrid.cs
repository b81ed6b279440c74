using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls when to show a particular checkmark and can also animate the checkmarks
/// </summary>
[RequireComponent (typeof (UIGrid))]
public class CheckGrid : UIScreenScript
{
	public GameObject checkPrefab;

	public int _numChecks;
	public float _animationTime;
	public float _sizeRatio = 1f;
	
	private UIGrid m_grid;
	private bool[] m_data;
	private List <CheckScript> m_checkMarks = new List <CheckScript> ();
	
	void Awake()
	{
		m_grid = GetComponent<UIGrid> ();
		
		// Without a CheckScript on the prefab no marks are built, and later calls that reach
		// m_checkMarks find an empty list.
		if(checkPrefab.GetComponent<CheckScript>() == null)
		{
			return;
		}

		// Create the checks
		for(int i = 0; i < _numChecks; i++)
		{
			m_checkMarks.Add(InstantiateCheck());
		}

		// Position the checks
		m_grid.Reposition();
	}
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="value">Amount of checks to display.</param>
	public void SetData(int value)
	{
		bool[] boolArray = new bool[_numChecks];
		// Marks before value are on; a value above _numChecks is cut to _numChecks, and zero or
		// negative leaves all off.
		for(int i = 0; i < value && i < _numChecks; ++i)
		{
			boolArray[i] = true;
		}
		SetData(boolArray);
	}
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(bool[] data)
	{
		if(data == null)
		{
			return;
		}

		m_data = data;

		// Resize the grid
		SetSize(m_data.Length);

		for(int i = 0; i < m_checkMarks.Count; i++)
		{
			// Only loop through checks that are active
			if(i < _numChecks)
			{
				// Reset the check
				m_checkMarks[i].checkFull.SetActive(false);

				// Break if we have no more data
				if(i >= data.Length)
				{
					break;
				}
			
				// If it's active, set it
				if(data[i])
				{
					m_checkMarks[i].checkFull.SetActive(true);
					// Delay grows with position, so marks turn on one after another across
					// _animationTime; with 5 marks and 1 second, mark 2 waits 0.4 seconds. With no
					// animation time the marks just show.
					if(_animationTime > 0)
					{
						m_checkMarks[i].AnimateCheck((float)i/(float)m_checkMarks.Count * _animationTime);
					}
				}
			}
			else // Hide checks past _numChecks
			{
				m_checkMarks[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets a specific check to on or off
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetCheck(int index, bool b, bool animate = true)
	{
		if(index >= _numChecks || index < 0)
		{
			return;
		}
		if(m_checkMarks != null && index < m_checkMarks.Count)
		{
			m_checkMarks[index].checkFull.SetActive(b);
			if(animate && b)
			{
				m_checkMarks[index].AnimateCheck(0f);
			}
		}
	}
	
	/// <summary>
	/// Sets the size of the grid and minimizes or inflates _checkMarks
	/// </summary>
	public void SetSize(int newSize)
	{
		// Size is held between 0 and 50; a longer data array still keeps its full length in
		// m_data.
		newSize = Mathf.Clamp(newSize, 0, 50);
		
		// Need to shrink?
		if(newSize < m_checkMarks.Count)
		{
			for(int i = newSize; i < m_checkMarks.Count; ++i)
			{
				m_checkMarks[i].gameObject.SetActive(false);
			}
		}
		
		// Need to grow?
		while(newSize > m_checkMarks.Count)
		{
			m_checkMarks.Add(InstantiateCheck());
		}
		
		// Checks that index into _numChecks..newSize are re-shown only when growing past the old
		// count; _numChecks is updated last so this loop still sees the old value.
		for(int i = _numChecks; i < newSize; ++i)
		{
			m_checkMarks[i].gameObject.SetActive(true);
		}
		
		m_grid.Reposition();
		
		_numChecks = newSize;
	}
	
	/// <summary>
	/// Returns the state at a particular index
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="index">Index.</param>
	public bool GetData(int index)
	{
		// Index is not checked against zero, and m_data stays null until SetData receives an
		// array.
		if(index < m_data.Length)
		{
			return m_data[index];
		}
		return false;
	}
	
	/// <summary>
	/// Instantiates a check mark and returns it.
	/// </summary>
	/// <returns>The check.</returns>
	private CheckScript InstantiateCheck()
	{
		CheckScript check = NGUITools.AddChild(m_grid.gameObject, checkPrefab).GetComponent<CheckScript>();
		// Scale multiplies the prefab's own scale rather than replacing it.
		check.transform.localScale *= _sizeRatio;
		return check;
	}
}
