// The minicamp jobs: the hub tile, the minicamp screen, the workout result dialog, the mentor popup and auto-assign, built as their prefabs hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs for the minicamp. Campers load through DraftJobs.FetchState, and the screen opens through
/// the MiniCampButton transition.
/// </summary>
public static class MinicampJobs
{
	/// <summary>
	/// Registers the prefabs the minicamp screens load: the screen, the workout dialog and its
	/// slides, the select-mentor and what's-next popups.
	/// </summary>
	public static void RegisterPrefabs()
	{
		// Skill bar, check and tab are unregistered prefabs handed to the screen through its
		// prefab fields, which Fill leaves unset.
		SkillBarContainer skillBar = ScreenBuilder.Prefab<SkillBarContainer>("skillBar");
		// checkFull starts as an empty child from Fill and gets its sprite here. SwitchTab counts
		// checks by whether this object is active.
		CheckScript check = ScreenBuilder.Prefab<CheckScript>("check", c => c.checkFull.AddComponent<UISprite>().spriteName = "checkFull");
		SwitchButton tab = ScreenBuilder.Prefab<SwitchButton>("tab", b =>
		{
			// Each tab carries a widget and a minicamp alert badge. The badge's name label is set
			// to the tab's own label before Fill runs, so Fill keeps it.
			b.gameObject.AddComponent<UIWidget>();
			SVAlertBadgeMiniCamp badge = b.gameObject.AddComponent<SVAlertBadgeMiniCamp>();
			badge.playerNameLabel = b._label;
			ScreenBuilder.Fill(badge);
		});
		ScreenBuilder.Register<MiniCampScreenScript>("UIPrefabFolder/Screens/MiniCampScreen", s =>
		{
			s.skillBarContainerPrefab = skillBar.gameObject;
			s.checkGrid.checkPrefab = check.gameObject;
			s.checkGrid._animationTime = 0.5f;
			s.subNavSlider.buttonPrefab = tab.gameObject;
			UIWidget foreground = ScreenBuilder.Child<UIWidget>(s.subNavSlider, "foreground");
			// A 640 by 60 foreground widget is made the sub-nav UISlider's foregroundWidget.
			foreground.SetDimensions(640, 60);
			s.subNavSlider.GetComponent<UISlider>().foregroundWidget = foreground;
			// The prefab's slider starts on the first tab and calls back on each move (an editor hook in the prefab).
			s.subNavSlider.GetComponent<UISlider>().value = 0f;
			s.subNavSlider.GetComponent<UISlider>().onChange += s.subNavSlider.OnSliderChanged;
		});

		ScreenBuilder.Register<MiniCampWorkoutScreenScript>("UIPrefabFolder/Screens/MiniCampWorkoutScreen", s =>
		{
			// The workout dialog opens as an SVDialog. The snap grid Fill made is hidden and
			// replaced by one on uiGrid, so the snap grid and the grid are one object.
			s.gameObject.AddComponent<SVDialog>();
			s.scrollView.gameObject.AddComponent<UIPanel>();
			s.snapGrid.gameObject.SetActive(false);
			s.snapGrid = s.uiGrid.gameObject.AddComponent<UISnapGrid>();
			// The next button gets a collider, whose enabled flag WorkoutJob reads as whether the
			// button shows.
			s.nextButton.gameObject.AddComponent<BoxCollider>();
			s.nextButton.gameObject.AddComponent<UIWidget>();
		});
		ScreenBuilder.Register<MiniCampWorkoutSlide>("UIPrefabFolder/MiniCampSlides/MiniCampWorkoutSlide");
		ScreenBuilder.Register<MiniCampWorkoutSlideMentor>("UIPrefabFolder/MiniCampSlides/MiniCampWorkoutSlideMentor", s =>
		{
			// The mentor slide's lists get three skill containers and one bonus label, all hidden
			// at first.
			for (int i = 0; i < 3; i++)
			{
				s.skillContainers.Add(ScreenBuilder.Child<SkillBarContainer>(s, "skill" + i));
				s.skillContainers[i].gameObject.SetActive(false);
			}
			s.bonusLabels.Add(ScreenBuilder.Child<UILabel>(s, "bonus0"));
			s.bonusLabels[0].gameObject.SetActive(false);
		});
		ScreenBuilder.Register<MiniCampWorkoutSlideComplete>("UIPrefabFolder/MiniCampSlides/MiniCampWorkoutSlideComplete", s => s.completedLabel.gameObject.SetActive(false));

		MentorRow row = ScreenBuilder.Prefab<MentorRow>("mentorRow");
		ScreenBuilder.Register<SelectMentorPopup>(SVUIManager.CustomDialogFolder + "SelectMentorPopup", p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			p.mentorGrid.rowPrefab = row.gameObject;
			// Each sort button's label is its object name minus the first seven characters,
			// upper-cased: BtnSortOVR gives OVR, BtnSortName gives NAME. Fill named each object
			// after its field, and the added SortButton is filled so its label exists.
			foreach (SVButtonCallDelegate button in new[] { p.BtnSortOVR, p.BtnSortName, p.BtnSortAge, p.BtnSortAwr, p.BtnSortSpd, p.BtnSortFit })
			{
				SortButton sort = button.gameObject.AddComponent<SortButton>();
				ScreenBuilder.Fill(sort);
				sort.SortButtonLabel.text = button.name.Substring(7).ToUpperInvariant();
			}
		});
		ScreenBuilder.Register<WhatsNextPopup>(SVUIManager.CustomDialogFolder + "WhatsNextPopup", p => p.gameObject.AddComponent<SVDialog>());
	}

	/// <summary>
	/// Brings the campers in as the game does, through the draft blob (Draft.updateDraftInfo: the sample's
	/// rookie r1, his first workout an hour away), the server first moved to the state if one is given: the
	/// sample's Draft.updateDraftInfo@ready has him one workout in, able to work out now, with 3 skill points
	/// and mentored by p1; @complete has his workouts done.
	/// </summary>
	public static void FetchCampers(string state = null)
	{
		// Campers come from the same draft blob as the draft state, so this only forwards to
		// FetchState.
		DraftJobs.FetchState(state);
	}

	public static DraftPlayer Rookie
	{
		// The first camper; the list must hold at least one, or the index throws.
		get { return DraftManager.Instance.MiniCampPlayers[0]; }
	}

	/// <summary>The minicamp screen, opened as the hub tile opens it.</summary>
	public static MiniCampScreenScript OpenScreen()
	{
		RegisterPrefabs();
		// The server moves to its ready state before the screen opens.
		FetchCampers("ready");
		GUIFlowManager.Instance.ActivateStateTransition("MiniCampButton");
		// Two frames run after the transition before the screen's component is read.
		Host.RunFrames(2);
		return GUIFlowManager.Instance.CurrentScreen.GetComponent<MiniCampScreenScript>();
	}

	/// <summary>Moves the sub-nav slider onto the tab, as a drag would; the rookie shown, his workouts and check marks (checked of shown).</summary>
	public static string SwitchTab(MiniCampScreenScript screen, int tab)
	{
		// The slider value is the tab divided by the last tab index: with three tabs, tab 1 gives
		// 0.5 and tab 2 gives 1.
		screen.subNavSlider.GetComponent<UISlider>().value = tab / (float)(screen.subNavSlider.Buttons.Length - 1);
		// Thirty frames run before the name, workout fraction and checks are read.
		Host.RunFrames(30);
		CheckScript[] checks = screen.checkGrid.GetComponentsInChildren<CheckScript>();
		// GetComponentsInChildren without true skips inactive checks, so the total is the checks
		// shown, and the first figure counts those whose full mark is active.
		return screen.playerInformation.labelName.text + " " + screen.workoutFractionLabel.text + ", checks " + checks.Count(c => c.checkFull.activeSelf) + " of " + checks.Length;
	}

	public static T TopDialog<T>() where T : Component
	{
		SVDialog top = SVUIManager.Instance.TopDialog;
		// Null when no dialog is open or the top one has no T.
		return top != null ? top.GetComponent<T>() : null;
	}

	private static void PrintRookie()
	{
		DraftPlayer rookie = Rookie;
		Console.WriteLine("Rookie " + rookie.RookieId + " " + rookie.FullName + ": workouts " + rookie.WorkoutsComplete + "/" + rookie.MaxWorkouts + ", points " + rookie.UpgradePoints
			+ ", mentor '" + rookie.MentorId + "', can work out " + rookie.CanWorkout + ", next workout in " + rookie.TimeUntilNextWorkout + " s");
	}

	[Job("minicamp-tile", "Minicamp hub tile: badge and countdown from the campers (cleared, frames on, once one is ready); a click opens the minicamp screen, with no campers the draft popup")]
	public static void TileJob()
	{
		RegisterPrefabs();
		// Built live, and one frame later its Start has run, before any campers are fetched.
		MinicampButtonScript tile = ScreenBuilder.Build<MinicampButtonScript>();
		Host.RunFrame();
		// The first fetch takes the server's plain reply; the second moves it to ready first.
		FetchCampers();
		PrintRookie();
		Console.Write(Printer.Print(tile.gameObject));
		FetchCampers("ready");
		// Five frames run before the rookie and tile are printed again.
		Host.RunFrames(5);
		PrintRookie();
		Console.Write(Printer.Print(tile.gameObject));
		ScreenBuilder.Click(tile.svButton);
		Host.RunFrames(2);
		Console.WriteLine("Screen after the click: " + GUIFlowManager.Instance.CurrentState);

		// An empty dictionary clears the campers, so the next click takes the no-campers path.
		DraftManager.Instance.SyncMiniCampPlayers(new Dictionary<string, object>());
		ScreenBuilder.Click(tile.svButton);
		Host.RunFrames(2);
		Console.Write("With no campers: " + Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
	}

	[Job("minicamp-screen", "Minicamp screen: a tab per rookie, workouts done with checks, skill bars and points, the Workout button; a click sends Draft.workoutRookie; tabs to the 4-workout rookie, back and again")]
	public static void ScreenJob()
	{
		MiniCampScreenScript screen = OpenScreen();
		Host.RunFrames(30);
		Console.Write(Printer.Print(screen.gameObject));
		ScreenBuilder.Click(screen.workoutButton);
		// Waits until the rookie's workouts complete reaches 2, then lets the screen settle for
		// thirty frames.
		Host.RunUntil(() => Rookie.WorkoutsComplete == 2, 5);
		Host.RunFrames(30);
		Console.Write("After the workout:\n" + Printer.Print(screen.gameObject));
		// The workout dialog is closed before the camp moves to its complete state.
		SVUIManager.Instance.CloseDialog(SVUIManager.Instance.TopDialog.gameObject);

		FetchCampers("complete");
		Host.RunFrame();
		Console.WriteLine("Camp complete: workout button \"" + screen.workoutButtonLabel.text + "\", completed label shown " + screen.completedLabel.gameObject.activeSelf);
		ScreenBuilder.Click(screen.workoutButton);
		Host.RunFrame();
		Console.Write(Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
		// Tabs 1, 0, 1: to the second rookie, back to the first, and to the second again.
		foreach (int tab in new[] { 1, 0, 1 })
		{
			Console.WriteLine("Tab " + tab + ": " + SwitchTab(screen, tab));
		}
	}

	[Job("minicamp-workout", "Workout result dialog: the slides from the workoutRookie reply, the meter counting up, Next to the grade, then closed")]
	public static void WorkoutJob()
	{
		MiniCampScreenScript screen = OpenScreen();
		PrintRookie();
		ScreenBuilder.Click(screen.workoutButton);
		MiniCampWorkoutScreenScript dialog = null;
		// dialog is assigned inside the condition, so once the wait ends it is the workout dialog
		// and its grid already holds slides.
		Host.RunUntil(() => (dialog = TopDialog<MiniCampWorkoutScreenScript>()) != null && dialog.uiGrid.transform.childCount > 0, 5);
		// The slide count is read once. Each pass runs 150 frames, prints the slide, then clicks
		// Next.
		int slides = dialog.uiGrid.transform.childCount;
		for (int i = 0; i < slides; i++)
		{
			Host.RunFrames(150);
			DialMeter dial = dialog.uiGrid.transform.GetChild(i).GetComponentInChildren<DialMeter>();
			if (dial != null)
			{
				// A dial prints its target, its shown fill to three places, and whether it uses
				// the single-bounce ease.
				Console.WriteLine("dial target " + dial.m_fillTarget + ", shows " + dial.fillMeter.fillAmount.ToString("0.000") + (dial.easeType == ZTween.Ease.EaseSingleBounce ? ", wobbling" : string.Empty));
			}
			Console.WriteLine("-- slide " + i + ": meter " + dialog.LabelSkillPointNumber.text + " (" + dialog.LabelSkillMeterText.text + "), next button shown " + (dialog.nextButton.collider.enabled));
			Console.Write(Printer.Print(dialog.uiGrid.transform.GetChild(i).gameObject));
			ScreenBuilder.Click(dialog.nextButton);
		}
		Host.RunFrames(30);
		// Unity's == makes a destroyed dialog compare equal to null.
		Console.WriteLine("Dialog closed: " + (dialog == null));
		PrintRookie();
	}

	[Job("minicamp-mentor", "Select mentor popup: the team's players at the rookie's position by name; sort by OVR; a row sends Draft.assignMentor and closes")]
	public static void MentorJob()
	{
		MiniCampScreenScript screen = OpenScreen();
		ScreenBuilder.Click(screen.changeMentorButton);
		Host.RunFrames(2);
		SelectMentorPopup popup = TopDialog<SelectMentorPopup>();
		Console.Write(Printer.Print(popup.gameObject));
		ScreenBuilder.Click(popup.BtnSortOVR);
		Console.WriteLine("Sorted by OVR: " + string.Join(", ", popup.mentorGrid.GetComponentsInChildren<MentorRow>().Select(r => r.labelName.text + " " + r.labelOvr.text)));
		ScreenBuilder.Click(popup.mentorGrid.GetComponentsInChildren<MentorRow>()[0].button);
		Host.RunUntil(() => Game.Server.Requests.Any(r => r.Method == "assignMentor"), 5);
		Host.RunFrames(2);
		// Unity's == makes a destroyed popup compare equal to null.
		Console.WriteLine("Popup closed: " + (popup == null));
		PrintRookie();
		Console.Write(Printer.Print(screen.mentorImage.gameObject));
	}

	[Job("minicamp-autoassign", "Auto-assign skill points: a click asks, OK sends Draft.autoAssignRookieSkillPoints; with no points a click does nothing")]
	public static void AutoAssignJob()
	{
		MiniCampScreenScript screen = OpenScreen();
		PrintRookie();
		ScreenBuilder.Click(screen.autoAssignButton);
		Host.RunFrames(2);
		PopupInstance popup = TopDialog<PopupInstance>();
		Console.Write(Printer.Print(popup.gameObject));
		ScreenBuilder.Click(popup.okButton);
		// After OK, waits until the rookie has no upgrade points left.
		Host.RunUntil(() => Rookie.UpgradePoints == 0, 5);
		Host.RunFrames(30);
		PrintRookie();
		Console.Write(Printer.Print(screen.skillGrid.gameObject));
		// With no points left, a second click is checked for opening no dialog.
		ScreenBuilder.Click(screen.autoAssignButton);
		Host.RunFrames(2);
		Console.WriteLine("Dialog after a click with no points: " + (SVUIManager.Instance.TopDialog == null ? "none" : SVUIManager.Instance.TopDialog.name));
	}
}
