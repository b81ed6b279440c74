using UnityEngine;

/// <summary>
/// Hub button that shows a badge with the count of pending minicamp notifications and, when there
/// are none, a countdown to the next workout.
/// </summary>
public class MinicampButtonScript : UIScreenScript {
	[Header("Components")]
	public CountdownDisplayComponent countdown;
	public SVAlertBadge badge;
	
	[Header("Buttons")]
	public SVButtonCallDelegate	svButton;
	public UIButtonColor		buttonColor;

	void Awake() {
		ColorTileButton colorTileButton = GetComponent<ColorTileButton>();
		if (colorTileButton != null) {
			colorTileButton.SetColor(MyTeamScreenScript.DEFAULT_TILE_COLOR);
		}
	}

	// Use this for initialization
	void Start () {
		AddDelegate(svButton, OnButtonClicked);

		// Refresh the badge based on the number of player's that can work out.
		DraftManager.OnMinicampNotifsChanged += RefreshBadge;

		// Refresh the badge based on the publish alert
		SVEngineNotifications.AlertManagerUpdate += RefreshBadge;

		// Refresh the badge based on countdown length
		countdown.OnTimerExpired += RefreshBadge;

		RefreshBadge();
	}

	void OnDestroy() {
		DraftManager.OnMinicampNotifsChanged -= RefreshBadge;

		SVEngineNotifications.AlertManagerUpdate -= RefreshBadge;

		// The same handler was added to three events in Start, so all three must be removed here
		// to avoid calls into a destroyed object.
		countdown.OnTimerExpired -= RefreshBadge;

		RemoveDelegate(svButton, OnButtonClicked);
	}

	private void RefreshBadge() {
		int numMinicampNotifs = DraftManager.Instance.GetMinicampNotifs();
		badge.UpdateNumAlerts(numMinicampNotifs);

		long timeUntilNextWorkout = DraftManager.Instance.GetTimeUntilNextWorkout();
		// The countdown is cleared whenever a notification is waiting or a workout is already
		// available.
		if (numMinicampNotifs > 0 || timeUntilNextWorkout <= 0) {
			countdown.Clear();
		} else {
			countdown.CountdownForSeconds(timeUntilNextWorkout);
		}
	}

	private void OnButtonClicked(SVButtonCallDelegate button) {
		StatManager.Instance.TrackCount( "hud", "screen", "minicamp", "click", 1 );

		// If there are rookies, it goes to minicamp; if not, the popup points the user to the
		// draft flow for the current draft state.
		if (DraftManager.Instance.MiniCampPlayers.Count > 0) {
			GUIFlowManager.Instance.ActivateStateTransition("MiniCampButton");
		} else if (DraftManager.Instance.GetDraftState() == DraftManager.DraftState.FirstDraftNotStarted) {
			DraftManager.Instance.FirstDraftUnavailablePopup();
		} else {
			// Stat code is in DraftButtonScript so that it doesn't double count direct navigation

			//If we have no scouted players, we'll pop a dialog to explain the workflow
			DraftManager.DraftState currentDraftState = DraftManager.Instance.GetDraftState();
			string popupHeaderText       = currentDraftState == DraftManager.DraftState.DraftNow ? "Minicamp_DraftFirstHeader" : "Minicamp_DraftPrepFirstHeader";
			string popupBody = currentDraftState == DraftManager.DraftState.DraftNow ? "Minicamp_DraftFirstBody" : "Minicamp_DraftPrepFirstBody";
			
			PopUp_GenericScript.OpenDialog(Wellezo.Zdk.ZLocalization.ZLoc.T(Wellezo.Zdk.WellezoConstants.NFLScreen, popupHeaderText),
			                               Wellezo.Zdk.ZLocalization.ZLoc.T(Wellezo.Zdk.WellezoConstants.NFLScreen, popupBody),
			                               true,
			  new PopUp_GenericScript.PopupButton("OK",(SVButtonCallDelegate d) => {
                PopUp_GenericScript.CloseDialog(d);

				//and also directly navigate to the draft possible screen
				switch (DraftManager.Instance.GetDraftState()) 
				{
					case DraftManager.DraftState.Prepare:
					{
						GUIFlowManager.Instance.ActivateStateTransition("DraftPrepButton");
						break;
					}
					case DraftManager.DraftState.DraftNow:
					{
						GUIFlowManager.Instance.ActivateStateTransition("DraftButton");
						break;
					}
				}
			}));

		}
	}
}
