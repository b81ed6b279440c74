/*
 * Shows a sold player's details. When a transition delivers an NFLPlayer, SetData pushes it into
 * each assigned view, and other metadata types are ignored.
 */
using UnityEngine;

public class AuctionSoldPopup : MonoBehaviour, IScreenInterface 
{
	public PlayerInformation playerInformation;
	public PlayerImage playerImage;
	public UserTeamPlayerData utPlayer;
	public OVRVisualController ovrGroup;
	
	private NFLPlayer _nflPlayer;
	
	public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
	{
		if (metadata != null)
		{
			if (metadataType == GUIFlowManager.TransitionMetadataType.NFLPlayer)
			{
				_nflPlayer = (NFLPlayer)metadata;
				SetData();
			}
		}
	}
	
	/// <summary>
	/// Unassigned views are skipped. The OVR branch reads _nflPlayer.Ovr directly, so it needs a
	/// player to have been set.
	/// </summary>
	public void SetData()
	{
		if (playerInformation != null)
		{
			playerInformation.SetData(_nflPlayer, string.Empty);
		}
		if (playerImage != null)
		{
			playerImage.SetData(_nflPlayer);
		}
		if(utPlayer != null)
		{
			utPlayer.SetData(_nflPlayer);
		}
		if (ovrGroup != null)
		{
			float ovr = _nflPlayer.Ovr;
			ovrGroup.SetOvrData(ovr);
		}
	}
}
