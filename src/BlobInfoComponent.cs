using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// One side of the blob conflict popup: where the save is, what it holds, and the button that picks it.
/// </summary>
public class BlobInfoComponent : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel detailsLabel;
	public UILabel useLabel;
	public SVButtonCallDelegate UseButton;

	/// <summary>
	/// In reset mode the device's save is kept rather than chosen.
	/// </summary>
	public void SetData(AssociatedBlobData data, bool isDevice, bool reset)
	{
		titleLabel.text = ZLoc.T("Dialogs", isDevice ? "Blob_Device" : "Blob_Cloud");
		detailsLabel.text = ZLoc.T2("Dialogs", "Blob_Details", "coach", data.CoachName, "team", data.TeamName, "level", data.LegacyLevel);
		useLabel.text = ZLoc.T("Dialogs", reset && isDevice ? "Blob_Keep" : "Blob_Use");
	}
}
