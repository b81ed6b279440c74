/*
 * Shows a column's sort direction: the first Activate shows the up arrow and highlights the label,
 * while repeat calls swap the arrows.
 */
using UnityEngine;

public class SortArrow : MonoBehaviour {
	public GameObject upArrow = null;
	public GameObject downArrow = null;
	public UILabel label = null;
	public bool isActive = false;
	
	public void FlipArrow() {
		upArrow.SetActive(!upArrow.activeSelf);
		downArrow.SetActive(!downArrow.activeSelf);
	}
	
	public void Activate() {
        if (isActive)
        {
            FlipArrow();
        }
        else
        {
            upArrow.SetActive(true);
            downArrow.SetActive(false);
            label.color = Wellezo.Zdk.WellezoConstants.kYellow;
        }
		isActive = true;
	}
	
	/// <summary>
	/// Hides both arrows and resets the label colour, so the next Activate starts from up again.
	/// </summary>
	public void Deactivate() {
		isActive = false;
		upArrow.SetActive(false);
		downArrow.SetActive(false);
		label.color = Wellezo.Zdk.WellezoConstants.kWhite;
	}
}
