/*
 * Fills the required PlayerAcquired component with the won player, the body text and the price. It
 * then wires up the close, share and continue buttons and records a stat event for the view and
 * for each button press. Close and share both raise the AuctionWonPopupClosed notification, and
 * OnDialogClosing opens the rating popup.
 */
using com.scheduler;
using com.rewards;
using Wellezo.Zdk.ZLocalization;

using UnityEngine;

[RequireComponent(typeof(PlayerAcquired))]
public class AuctionWon : MonoBehaviour
{
	private PlayerAcquired m_playerAcquired;
	private NFLPlayer m_player;

	/// <summary>
	/// A null bid item leaves the popup empty and the buttons unwired. m_player, which every stat
	/// call reads, is only set here.
	/// </summary>
	public void SetData(AuctionBidItem bidItem)
	{
		if (bidItem != null)
		{
			m_player = bidItem.GetNFLPlayer();

			m_playerAcquired = gameObject.GetComponent<PlayerAcquired>();
			m_playerAcquired.SetPlayer(m_player);
			SetBodyLabel(m_player);
			// The price is cast to int before formatting, so any fractional part is truncated.
			m_playerAcquired.SetPriceLabel(TextFormatter.Cash((int)bidItem.price));

			// Handlers are added on every call, so calling SetData twice would record each click
			// twice.
			m_playerAcquired.closeButton.Clicked += CloseClicked;
			m_playerAcquired.shareButton.GetComponent<SVButtonCallDelegate>().Clicked += HandleShareClicked;
			m_playerAcquired.continueButton.GetComponent<SVButtonCallDelegate>().Clicked += OnSubClicked;

			SendStatCall("view");
		}
	}

	private void SetBodyLabel(NFLPlayer player)
	{
		NFLTeam myTeam = TeamManager.Instance.GetNFLTeam();
		string teamName = string.Empty;
		// If there is no team, the description is built with an empty team name.
		if (myTeam != null)
		{
			teamName = myTeam.Name;
		}
		
		m_playerAcquired.SetBodyLabel(ZLoc.T2(TextFormatter.screenStringPackage, "AuctionWonDescription",
			"team", teamName, "name", player.FullName));
	}

	private void CloseClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SendStatCall("close");

		SVGameNotifications.Invoke("AuctionWonPopupClosed", null);
	}

	private void HandleShareClicked(SVButtonCallDelegate dispatchingComponent)
	{
		SVGameNotifications.Invoke("AuctionWonPopupClosed", null);

		SendStatCall("share");
	}

	private void OnSubClicked( SVButtonCallDelegate caller )
	{
		SendStatCall("sub");
	}

	public void OnDialogClosing()
	{
		// Show rating popup right after win auction popup closes
		RateGameManager.Instance.ShowPopup("auction");
	}

	private void SendStatCall(string buttonName)
	{
		// Ovr is multiplied by 100 before formatting; the last argument is the id of the rating
		// tier that Ovr falls into.
		StatManager.Instance.TrackCount("dialog", "player_acquired", buttonName, m_player.PlayerId, TextFormatter.Ovr(m_player.Ovr * 100f), ProtoOvrData.GetOvrData(m_player.Ovr).id);
	}
}
