using UnityEngine;

/// <summary>
/// HUD draft button: a badge when drafting is open, a countdown to the next draft, and a click that
/// opens the screen for the current state.
/// </summary>
public class DraftButtonScript : MonoBehaviour 
{
	[Header("Components")]
	public CountdownDisplayComponent countdown;
	public SVAlertBadge badge;

	[Header("Buttons")]
	public SVButtonCallDelegate svButton;

	private void Awake()
	{
		// have default blue color since this screen will display in NGUI controller when there's no more demand
		ColorTileButton tileButton = this.GetComponent<ColorTileButton>();
		if (tileButton != null)
		{
			tileButton.SetColor(MyTeamScreenScript.DEFAULT_TILE_COLOR);
		}
	}

	private void Start()
	{
		// Static events outlive this object, so OnDestroy has to remove each handler or a
		// destroyed button would still be called.
		DraftManager.OnDraftStateChanged += RefreshBadge;
		SVEngineNotifications.AlertManagerUpdate += RefreshBadge;

		// button
		if(svButton != null)
		{
			svButton.Clicked += OnButtonClicked;
		}

		// initial render
		RefreshBadge();

		// countdown
		countdown.CountdownForSeconds(DraftManager.Instance.GetSecondsUntilDraft());
		// Subscribed after the countdown starts; an expiry in that same call would not reach
		// RefreshBadge.
		countdown.OnTimerExpired += RefreshBadge;

		// refresh badge if we ever resynced from server
		DraftManager.OnDraftManagerResync += RefreshBadge;
	}

	private void OnDestroy()
	{
		DraftManager.OnDraftStateChanged -= RefreshBadge;
		SVEngineNotifications.AlertManagerUpdate -= RefreshBadge;
		countdown.OnTimerExpired -= RefreshBadge;
		DraftManager.OnDraftManagerResync -= RefreshBadge;

		if(svButton != null)
		{
			svButton.Clicked -= OnButtonClicked;
		}
	}

	private void OnButtonClicked(SVButtonCallDelegate button)
	{
		StatManager.Instance.TrackCount("hud", "screen", "draft", "click", 1);

		DraftManager.DraftState state = DraftManager.Instance.GetDraftState();
		// Other states do nothing on click apart from the tracking count.
		switch(state)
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
			case DraftManager.DraftState.FirstDraftNotStarted:
			{
				DraftManager.Instance.FirstDraftUnavailablePopup();
				break;
			}
		}
	}

	// without this, when we activated this screen coming back from another screen, the button wouldn't get highlighted initially
	private void OnEnable()
	{
		// Enabling resets the countdown too, since RefreshBadge restarts it from the draft
		// manager.
		RefreshBadge();
	}

	private void RefreshBadge()
	{
		bool isDraftNow = DraftManager.Instance.GetDraftState() == DraftManager.DraftState.DraftNow;
		badge.UpdateToggleAlert(isDraftNow);

		// for the case where, when you draft now, you could just click "back" instead of "sim me", and if you draft now again it will end up here
		countdown.CountdownForSeconds(DraftManager.Instance.GetSecondsUntilDraft());
	}
}
