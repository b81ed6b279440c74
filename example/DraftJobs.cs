// The draft: its state from the log-in blob and reply events, the HUD draft button, the prep screen, the draft screen and the acquired popup.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jobs for the draft, built around shared helpers: RegisterPrefabs, FetchState, State and the
/// Open/Zoom/Pick steps. MinicampJobs also reuses FetchState to load its campers.
/// </summary>
public static class DraftJobs
{
	/// <summary>
	/// Registers the draft's prefabs where the game loads them: the screens at their transitions' paths, a prep row
	/// per hook prefab name, the acquired popup as a custom dialog and the first-draft popup.
	/// </summary>
	public static void RegisterPrefabs()
	{
		// The checkbox is an unregistered prefab, reachable only through the coach row's
		// checkboxPrefab. Fill leaves GameObject fields whose names contain "prefab" unset, so
		// setup has to assign it.
		DraftPrepCheckbox box = ScreenBuilder.Prefab<DraftPrepCheckbox>("checkbox", b =>
		{
			b.spriteChecked.spriteName = "checked";
			b.spriteUnchecked.spriteName = "unchecked";
		});
		// Rows are registered under bare names with no folder. Register names the object after the
		// text after the last slash, which here is the whole path.
		ScreenBuilder.Register<DraftPrepRowCoach>("DraftPrepRowCoach", r => r.checkboxes.checkboxPrefab = box.gameObject);
		ScreenBuilder.Register<DraftPrepRowScouting>("DraftPrepRowScouting");
		// The connected group gets a "Connected" label child, which Printer shows only while the
		// group is active.
		ScreenBuilder.Register<DraftPrepRowConnectToFacebook>("DraftPrepRowConnectToFacebook", r => ScreenBuilder.Child<UILabel>(r.connectedGroup.transform, "connected").text = "Connected");
		ScreenBuilder.Register<DraftPrepRowLeagueStanding>("DraftPrepRowLeagueStanding");
		ScreenBuilder.Register<DraftPrepRowInvite>("DraftPrepRowInvite");
		ScreenBuilder.Register<DraftPrepRowConsumables>("DraftPrepRowConsumables");
		// The prep screen is registered at the path its transition already holds, so activating
		// DraftPrepButton loads it; it gets one logo sprite.
		ScreenBuilder.Register<DraftPrepScreenScript>(GUIFlowManager.Transitions["DraftPrepButton"], s => s.spriteTeamLogos = new[] { ScreenBuilder.Child<UISprite>(s, "logo") });

		// A card's face: its name, position, pick and portrait show only while it is turned up.
		DraftPlayerCell cell = ScreenBuilder.Prefab<DraftPlayerCell>("cell", c => Under(c.revealedGroup, c.labelPlayerName, c.labelPlayerPosition, c.labelCardNumber, c.playerImage));
		DraftPlayerCellBig bigCell = ScreenBuilder.Prefab<DraftPlayerCellBig>("bigCell");
		// The zoomed list, its wrap grid and its snap grid are one object.
		DraftScreenScript s = Host.CreatePrefab("DraftScreen").AddComponent<DraftScreenScript>();
		// The draft screen is built by hand because Register fills fields before setup runs. Here
		// the zoom list, wrap grid and snap grid are set first, so the later Fill skips them as
		// already set and all three stay on one object.
		DataGrid zoom = s.draftPlayerZoomList = ScreenBuilder.Child<DataGrid>(s, "draftPlayerZoomList");
		zoom.rowPrefab = bigCell.gameObject;
		s.wrapGridZoom = zoom.gameObject.AddComponent<UIWrapGrid>();
		s.snapGridZoom = zoom.gameObject.AddComponent<UISnapGrid>();
		// The snap grid gets the pairing tag "draft".
		s.snapGridZoom.pairingTag = "draft";
		// Fill now creates every other unset field as its own child directly under the screen, and
		// the Under calls below regroup those children.
		ScreenBuilder.Fill(s);
		// rowPrefab contains "prefab", so Fill left it empty, and it is set after Fill to the
		// small card.
		s.draftPlayerGrid.rowPrefab = cell.gameObject;
		s.spriteTeamLogos = new[] { ScreenBuilder.Child<UISprite>(s, "logo") };
		// These calls put the grid in the scroll view and the scroll view in the grid group, and
		// the zoom controls and list in the zoomed group. Deactivating a group then hides
		// everything under it, and Printer skips it.
		Under(s.scrollView.gameObject, s.draftPlayerGrid);
		Under(s.gridGroup, s.scrollView);
		Under(s.panelReveal.gameObject, s.buttonReveal);
		Under(s.zoomedGroup, s.scrollViewZoom, s.buttonViewAllRookies, s.buttonPageLeft, s.buttonPageRight, s.labelPageNumber);
		Under(s.scrollViewZoom.gameObject, zoom);
		// Registered at the DraftButton transition's path directly, as Register would do it.
		Host.RegisterResource(GUIFlowManager.Transitions["DraftButton"], s.gameObject);
		// The acquired popup's share button gets a UIButton, whose isEnabled AcquiredJob reads
		// after sharing.
		ScreenBuilder.Register<DraftPlayerAcquired>(SVUIManager.CustomDialogFolder + "DraftPlayerAcquired", p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			p.shareButton.gameObject.AddComponent<UIButton>();
			p.spriteTeamLogos = new[] { ScreenBuilder.Child<UISprite>(p, "logo") };
		});
		ScreenBuilder.Register<FBConnectDialog>(SVUIManager.CustomDialogFolder + "FBConnectDialog", d => d.gameObject.AddComponent<SVDialog>());
		// The default dialog prefab gets a title label, and the first-draft popup is an SVDialog
		// carrying its message text.
		ScreenBuilder.Register<SVDialog>(MFSDialogManager.DefaultPrefabPath, d => ScreenBuilder.Child<UILabel>(d, "title"));
		ScreenBuilder.Register<SVDialog>("UIPrefabFolder/Popups/FirstDraftUnavailablePopup", d => ScreenBuilder.Child<UILabel>(d, "message").text = "The first draft has not started yet.");
	}

	private static void Under(GameObject parent, params Component[] children)
	{
		foreach (Component child in children)
		{
			// SetParent with false keeps each child's local position, rotation and scale under its
			// new parent.
			child.transform.SetParent(parent.transform, false);
		}
	}

	/// <summary>The HUD's draft button, as the HUD prefab holds it.</summary>
	public static DraftButtonScript HudButton()
	{
		// Built live rather than only as a prefab: Awake and OnEnable run at once and Start on the
		// next frame. Setup adds the ColorTileButton and its tile sprite.
		return ScreenBuilder.Build<DraftButtonScript>(b => b.gameObject.AddComponent<ColorTileButton>().tileSprite = ScreenBuilder.Child<UISprite>(b, "tile"));
	}

	/// <summary>
	/// Moves the server stand-in to the state, if one is given (its data file's Draft.updateDraftInfo@state, e.g.
	/// @FirstDraftNotStarted; the sample's plain reply is the Prepare round), and fetches the draft blob.
	/// </summary>
	public static void FetchState(string state)
	{
		// With a null state the server is left as it is, so the fetch gets whatever its current
		// state replies.
		if (state != null)
		{
			Game.MoveTo(state);
		}
		// The counter is read before subscribing, and the wait ends once it rises, that is after
		// one OnDraftStateChanged raised from here on. The count only grows, so it needs no reset
		// between calls.
		int round = DraftStateRounds;
		DraftManager.OnDraftStateChanged += CountRound;
		DraftManager.Instance.RequestFetchDraftBlob();
		Host.RunUntil(() => DraftStateRounds > round);
		// Unsubscribed after the wait, so later state changes are not counted and the next call
		// does not add a second handler.
		DraftManager.OnDraftStateChanged -= CountRound;
	}

	/// <summary>
	/// Counts OnDraftStateChanged events across all FetchState calls; only the rise during one call
	/// is used.
	/// </summary>
	private static int DraftStateRounds;

	private static void CountRound()
	{
		DraftStateRounds++;
	}

	public static string State()
	{
		DraftManager draft = DraftManager.Instance;
		// The draftable list is the rookie ids GetDraftablePlayersPerDraftPoints returns, printed
		// alongside points, countdown and the minicamp ids.
		List<DraftPlayer> draftable = draft.GetDraftablePlayersPerDraftPoints();
		return "state " + draft.GetDraftState() + ", points " + draft.GetDraftPoints() + " of max " + draft.GetMaxDraftPoints()
			+ ", draftable " + string.Join(",", draftable.ConvertAll(p => p.RookieId)) + ", seconds until draft " + draft.GetSecondsUntilDraft()
			+ ", minicamp " + string.Join(",", draft.MiniCampPlayers.ConvertAll(p => p.RookieId));
	}

	/// <summary>Calls the server's hook test, whose reply carries the DraftFeature events of the sample.</summary>
	public static void SendHookEvents()
	{
		bool replied = false;
		// The reply's content is ignored; the wait only needs the callback to have run.
		DraftClientService.TestDraftHook("draft_hook_scouting", r => replied = true);
		Host.RunUntil(() => replied);
	}

	[Job("draft-state", "Draft state: the log-in blob gives DraftNow, 12 points, max 4, r1..r3; the reply events of Draft.TestDraftHook give 15 points and merge the scouting progress")]
	public static void StateJob()
	{
		DraftManager draft = DraftManager.Instance;
		Console.WriteLine("enabled " + DraftManager.IsNFLDraftEnabled() + ", hooks " + string.Join(",", draft.GetDraftHooks().ConvertAll(h => h.id)));
		Console.WriteLine(State());
		Console.WriteLine("scouting progress " + draft.GetDraftHookProgress("draft_hook_scouting") + ", coach " + draft.GetDraftHookProgress("draft_hook_coach"));
		// These handlers are attached before the hook call, so each points or hook-progress change
		// it raises is printed.
		DraftManager.OnDraftPointsChanged += () => Console.WriteLine("OnDraftPointsChanged: " + DraftManager.Instance.GetDraftPoints());
		DraftManager.OnDraftHookProgressChanged += () => Console.WriteLine("OnDraftHookProgressChanged");
		SendHookEvents();
		Console.WriteLine("scouting progress " + draft.GetDraftHookProgress("draft_hook_scouting") + ", coach " + draft.GetDraftHookProgress("draft_hook_coach"));
		Console.WriteLine(State());
	}

	[Job("draft-button", "HUD draft button: badge and countdown in DraftNow; a click opens the draft screen, in Prepare the prep screen, before the first draft its popup")]
	public static void ButtonJob()
	{
		RegisterPrefabs();
		DraftButtonScript button = HudButton();
		// One frame lets the HUD button's Start run before it is printed.
		Host.RunFrame();
		Console.Write(Printer.Print(button.gameObject));
		foreach (DraftManager.DraftState state in new[] { DraftManager.DraftState.DraftNow, DraftManager.DraftState.Prepare, DraftManager.DraftState.FirstDraftNotStarted })
		{
			// A fetch is made only when the manager is in a different state, since the log-in blob
			// already sets the first one.
			if (state != DraftManager.Instance.GetDraftState())
			{
				FetchState(state.ToString());
			}
			// The badge counts as on only when its object is active and it holds at least one
			// alert.
			Console.WriteLine(state + ": badge " + (button.badge.gameObject.activeSelf && button.badge.NumAlerts > 0 ? "on" : "off"));
			ScreenBuilder.Click(button.svButton);
			Host.RunFrame();
			// A click may change the screen, open a dialog, or both, and the dialog part is
			// printed only when one is on top.
			SVDialog dialog = SVUIManager.Instance.TopDialog;
			Console.WriteLine("  click -> screen " + GUIFlowManager.Instance.CurrentState + (dialog != null ? ", dialog " + dialog.name : string.Empty));
		}
		// After the last state, the top dialog, if any, is printed in full.
		if (SVUIManager.Instance.TopDialog != null)
		{
			Console.Write(Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
		}
	}

	public static DraftPrepScreenScript OpenPrep()
	{
		RegisterPrefabs();
		GUIFlowManager.Instance.ActivateStateTransition("DraftPrepButton");
		// Two frames run after the transition before the screen's component is read.
		Host.RunFrames(2);
		return GUIFlowManager.Instance.CurrentScreen.GetComponent<DraftPrepScreenScript>();
	}

	public static T Row<T>(DraftPrepScreenScript prep) where T : DraftPrepRow
	{
		// Searches inactive children too and returns the first row of type T, or null when the
		// grid holds none.
		return prep.grid.GetComponentInChildren<T>(true);
	}

	[Job("draft-prep", "Draft prep screen: score, max, one row per hook; the hook events update score and scouting; rows open coach, scouting, Facebook connect and invite")]
	public static void PrepJob()
	{
		DraftPrepScreenScript prep = OpenPrep();
		Console.Write(Printer.Print(prep.gameObject));
		SendHookEvents();
		Host.RunFrame();
		Console.WriteLine("after the hook events: score " + prep.labelDraftScore.text + ", scouting " + Row<DraftPrepRowScouting>(prep).progressBarLabel.text);
		// After the coach and scouting rows, the back transition returns the flow to the prep
		// screen before the next row is clicked.
		ScreenBuilder.Click(Row<DraftPrepRowCoach>(prep).actionButton);
		Console.WriteLine("coach row -> " + GUIFlowManager.Instance.CurrentState);
		GUIFlowManager.Instance.ActivateStateTransition(GUIFlowManager.BackTransition);
		ScreenBuilder.Click(Row<DraftPrepRowScouting>(prep).actionButton);
		Console.WriteLine("scouting row -> " + GUIFlowManager.Instance.CurrentState);
		GUIFlowManager.Instance.ActivateStateTransition(GUIFlowManager.BackTransition);
		ScreenBuilder.Click(Row<DraftPrepRowInvite>(prep).actionButton);
		Console.WriteLine("invite row, not connected -> dialog " + SVUIManager.Instance.TopDialog.name);
		// The invite dialog is closed first, so the later top dialog is the one the invite opens
		// once connected.
		SVUIManager.Instance.CloseDialog(SVUIManager.Instance.TopDialog.gameObject, true);
		DraftPrepRowConnectToFacebook fb = Row<DraftPrepRowConnectToFacebook>(prep);
		ScreenBuilder.Click(fb.actionButton);
		// Thirty frames run before the connection flag and the row's connected group are read.
		Host.RunFrames(30);
		Console.WriteLine("Facebook row -> connected " + SocialManager.IsFacebookAuthenticated + ", connected group " + fb.connectedGroup.activeSelf);
		ScreenBuilder.Click(Row<DraftPrepRowInvite>(prep).actionButton);
		Host.RunFrames(30);
		Console.Write("invite row, connected -> " + Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
	}

	public static DraftScreenScript OpenDraft()
	{
		RegisterPrefabs();
		GUIFlowManager.Instance.ActivateStateTransition("DraftButton");
		Host.RunFrames(2);
		return GUIFlowManager.Instance.CurrentScreen.GetComponent<DraftScreenScript>();
	}

	/// <summary>Reveals the cards and clicks the first, which zooms it.</summary>
	public static void Zoom(DraftScreenScript screen)
	{
		ScreenBuilder.Click(screen.buttonReveal);
		// Forty frames run between the reveal and the card click, and ten after the click.
		Host.RunFrames(40);
		ScreenBuilder.Click(screen.draftPlayerGrid.GetComponentInChildren<DraftPlayerCell>().draftButton);
		Host.RunFrames(10);
	}

	/// <summary>Clicks page right, then page left, each until its snap has ended; the page label after each.</summary>
	public static string PageRightAndBack(DraftScreenScript screen)
	{
		List<string> pages = new List<string>();
		// Right is clicked before left, so the zoom ends on the page it started from. Thirty
		// frames run after each click before the label is read.
		foreach (SVButtonCallDelegate arrow in new[] { screen.buttonPageRight, screen.buttonPageLeft })
		{
			ScreenBuilder.Click(arrow);
			Host.RunFrames(30);
			pages.Add(screen.labelPageNumber.text);
		}
		return string.Join(" -> ", pages);
	}

	/// <summary>Zooms the first card, then Draft on the big card, and runs until the acquired popup shows.</summary>
	public static void Pick(DraftScreenScript screen)
	{
		Zoom(screen);
		ScreenBuilder.Click(screen.draftPlayerZoomList.GetComponentInChildren<DraftPlayerCellBig>().draftButton);
		// Waits for any dialog to be on top, then runs one frame more.
		Host.RunUntil(() => SVUIManager.Instance.TopDialog != null);
		Host.RunFrame();
	}

	[Job("draft-screen", "Draft screen: reveal flips the cards, a card zooms (1 of 3), the page arrows step right and back, Draft sends Draft.draftPlayer; the rookie joins the minicamp; the HUD badge after the pick")]
	public static void ScreenJob()
	{
		// The HUD button is built before the draft screen, so its badge can be compared before and
		// after the pick.
		DraftButtonScript hud = HudButton();
		DraftScreenScript screen = OpenDraft();
		Console.Write(Printer.Print(screen.gameObject));
		ScreenBuilder.Click(screen.buttonReveal);
		Host.RunFrames(40);
		Console.WriteLine("--- revealed");
		Console.Write(Printer.Print(screen.draftPlayerGrid.gameObject));
		ScreenBuilder.Click(screen.draftPlayerGrid.GetComponentInChildren<DraftPlayerCell>().draftButton);
		Host.RunFrames(10);
		Console.WriteLine("--- zoomed");
		Console.Write(Printer.Print(screen.zoomedGroup));
		Console.WriteLine(screen.labelPageNumber.text + ", arrows left " + screen.buttonPageLeft.gameObject.activeSelf + " right " + screen.buttonPageRight.gameObject.activeSelf);
		Console.WriteLine("page right, then left: " + PageRightAndBack(screen));
		Console.WriteLine("HUD badge before the pick: " + (hud.badge.NumAlerts > 0 ? "on" : "off"));
		// Clicks Draft on the first big card in the zoom list, then waits for any dialog.
		ScreenBuilder.Click(screen.draftPlayerZoomList.GetComponentInChildren<DraftPlayerCellBig>().draftButton);
		Host.RunUntil(() => SVUIManager.Instance.TopDialog != null);
		Console.WriteLine("--- picked");
		Console.Write(Printer.Print(screen.draftPlayerGrid.gameObject));
		Console.WriteLine(screen.labelClockInstructions.text + " / " + screen.labelDraftThePickIsIn.gameObject.activeSelf);
		Console.WriteLine(State());
		Console.WriteLine("HUD badge after the pick: " + (hud.badge.NumAlerts > 0 ? "on" : "off"));
		Console.WriteLine("dialog " + SVUIManager.Instance.TopDialog.name);
	}

	[Job("draft-acquired", "Player acquired popup after a pick: the team's pick, names, position, school, workout countdown; share posts the story; close opens the prep screen")]
	public static void AcquiredJob()
	{
		// Pick opens, reveals, zooms and drafts the first card, leaving the acquired popup on top.
		Pick(OpenDraft());
		DraftPlayerAcquired popup = SVUIManager.Instance.TopDialog.GetComponent<DraftPlayerAcquired>();
		Console.Write(Printer.Print(popup.gameObject));
		// The share text is set before the share click, and the button's isEnabled is read
		// straight after it.
		popup.UserText.value = "Welcome!";
		ScreenBuilder.Click(popup.shareButton);
		Console.WriteLine("share button enabled " + popup.shareButton.GetComponent<UIButton>().isEnabled);
		ScreenBuilder.Click(popup.closeButton);
		// Thirty frames run after close before the screen and any dialog are checked.
		Host.RunFrames(30);
		Console.WriteLine("close -> screen " + GUIFlowManager.Instance.CurrentState + ", dialog " + (SVUIManager.Instance.TopDialog != null));
	}
}
