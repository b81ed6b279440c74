using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// Shows details of a practice injury. Nothing is filled in when the player is not currently
/// injured.
/// </summary>
public class TrainingInjuryPopup : MonoBehaviour
{
	public UILabel playerName;
	public UILabel injuryText;
	public UILabel lengthText;
	
	public UILabel descriptionText;

	//NOTE: the injury text on this popup is showcased text
	private string injuryShowcaseProperty = "Dialogs";
	public PlayerImage playerPortrait;

	public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
	{
		// Only NFLPlayer metadata is accepted; any other transition payload is ignored.
		if(metadata == null || metadataType != GUIFlowManager.TransitionMetadataType.NFLPlayer)
		{
			return;
		}
	
		SetData((NFLPlayer)metadata);
	}
	
	public void SetData(NFLPlayer player)
	{
		// Labels keep their previous text when there is no active injury.
		if (player == null || player.InjuryDaysRemaining <= 0)
		{
			return;
		}

		//this is all very similar to home/team injuryitem. but we 
		//can't drop the home/team list item child prefab into this without
		//breaking it's layout. so just did the hard copy paste thing again.
		playerName.text = player.FullName;
		
		string injuryName = ZLoc.T("NFLScreen", player.InjuryType, null);
		injuryText.text = ZLoc.T2(injuryShowcaseProperty, "InjuredPart", new object[]{"bodypart", injuryName.ToUpper()});
		
		// A singular string is used for exactly one day remaining.
		if(player.InjuryDaysRemaining > 1)
		{
			lengthText.text = ZLoc.T2(injuryShowcaseProperty,"InjuredTime", new object[]{"amount", player.InjuryDaysRemainingDisplay});
		}
		else
		{
			lengthText.text = ZLoc.T2(injuryShowcaseProperty,"InjuredTimeSingular", new object[]{"amount", player.InjuryDaysRemainingDisplay});
		}
		
		descriptionText.text =  ZLoc.T2( TextFormatter.screenStringPackage,"PracticeInjuryDescription", new object[]{"fullname", player.FullName, "injury", injuryName});
		playerPortrait.SetData(player);
	}
}
