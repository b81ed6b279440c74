using UnityEngine;

/// <summary>
/// Alert badge: shown while there is something to see, with the count in its label.
/// </summary>
public class SVAlertBadge : MonoBehaviour
{
	public UILabel countLabel;

	private int m_numAlerts;

	public int NumAlerts
	{
		get { return m_numAlerts; }
	}

	public void UpdateNumAlerts(int numAlerts)
	{
		m_numAlerts = Mathf.Max(numAlerts, 0);
		if (countLabel != null)
		{
			countLabel.text = m_numAlerts.ToString();
		}
		gameObject.SetActive(m_numAlerts > 0);
	}

	/// <summary>
	/// A badge with no count: on or off.
	/// </summary>
	public void UpdateToggleAlert(bool on)
	{
		m_numAlerts = on ? 1 : 0;
		if (countLabel != null)
		{
			countLabel.text = string.Empty;
		}
		gameObject.SetActive(on);
	}
}
