using UnityEngine;

/// <summary>
/// Centres one of its children at a time by moving itself, and tells the screen paired by
/// pairingTag which child has the focus.
/// </summary>
public class UISnapGrid : MonoBehaviour
{
	public const string PANEL_FOCUS_CHANGED = "PANEL_FOCUS_CHANGED";

	public string pairingTag = string.Empty;

	private int m_focusIndex;

	public int FocusIndex
	{
		get { return m_focusIndex; }
	}

	public void CenterOn(Transform target, bool instant = true)
	{
		if (target == null || target.parent != transform)
		{
			return;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == target)
			{
				m_focusIndex = i;
			}
		}
		Vector3 position = transform.localPosition;
		Vector3 centred = new Vector3(-target.localPosition.x, position.y, position.z);
		if (!instant)
		{
			// The focus message goes when the spring has ended.
			int focusIndex = m_focusIndex;
			SpringPanel.Begin(gameObject, centred, 8f).onFinished = () => Messenger<int>.Broadcast(pairingTag + PANEL_FOCUS_CHANGED, focusIndex);
			return;
		}
		transform.localPosition = centred;
		Messenger<int>.Broadcast(pairingTag + PANEL_FOCUS_CHANGED, m_focusIndex);
	}

	/// <summary>
	/// Moves the focus by delta children, held at the first and last.
	/// </summary>
	public void SnapToNext(int delta, bool instant)
	{
		if (transform.childCount > 0)
		{
			CenterOn(transform.GetChild(Mathf.Clamp(m_focusIndex + delta, 0, transform.childCount - 1)), instant);
		}
	}

	/// <summary>
	/// A long jump: the same as SnapToNext.
	/// </summary>
	public void SnapToFarthest(int delta, bool instant)
	{
		SnapToNext(delta, instant);
	}

	/// <summary>
	/// Lays the children out again from the grid and moves the focus back to the first.
	/// </summary>
	public void ResetTransformPositions()
	{
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
		m_focusIndex = 0;
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(0f, position.y, position.z);
	}
}
