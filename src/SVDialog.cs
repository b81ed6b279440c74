using UnityEngine;

/// <summary>
/// A dialog opened through SVUIManager; closing tells its scripts (OnDialogClosing) and the manager.
/// </summary>
public class SVDialog : MonoBehaviour
{
	/// <summary>
	/// Whether the back key closes the top dialog when its scripts leave the choice to the engine.
	/// </summary>
	public static bool shouldCloseOnBackButton = true;

	/// <summary>
	/// Seconds the open animation takes; scripts wait this long before showing their content.
	/// </summary>
	public float openDuration = 0.25f;

	private bool m_closing;

	/// <summary>
	/// There is no close animation without a renderer, so instant and animated closes both end the
	/// dialog now; the second flag is kept for its callers.
	/// </summary>
	public void CloseDialog(bool instant, bool animate = true)
	{
		if (m_closing)
		{
			return;
		}
		m_closing = true;
		SendMessage("OnDialogClosing", SendMessageOptions.DontRequireReceiver);
		SVUIManager.Instance.OnDialogClosed(this);
		Destroy(gameObject);
	}
}
