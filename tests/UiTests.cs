/*
 * Exercises UI widgets and screen flow inside the engine host: each test builds objects through
 * ScreenBuilder or WidgetJobs, drives them by direct calls or simulated clicks, advances frames
 * with Host, and then checks labels, active flags and callbacks. Several members used here are
 * static (GUIFlowManager.StateChanged, SVDialog.shouldCloseOnBackButton, Messenger listeners,
 * Console.Error), so each test that changes one undoes that change itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so Host.Reset runs before each one.
	/// </summary>
	public UiTests()
	{
		Host.Reset();
	}

	// A row of a DataGrid showing its item in its name.
	public class NameRow : UIDataRow
	{
		public void Awake()
		{
			onDataChanged += OnDataChangedHandler;
		}

		public override void SetData(object data)
		{
			// The row stores its item as its GameObject name, which RowNames reads back; an item
			// that is not a string leaves the name null.
			name = data as string;
		}
	}

	// A screen told of the transition that opened it.
	public class MetadataScreen : MonoBehaviour, IScreenInterface
	{
		public object metadata;

		public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
		{
			// Packs all three arguments into one string; a null substate concatenates as empty, so
			// NFLPlayer, "p1" and no substate give "NFLPlayer:p1:".
			this.metadata = metadataType + ":" + metadata + ":" + substate;
		}
	}

	/// <summary>
	/// Only active rows are kept, in child order, so pooled rows that are hidden do not appear in
	/// the result.
	/// </summary>
	private static List<string> RowNames(Component grid)
	{
		return grid.GetComponentsInChildren<NameRow>().Where(r => r.gameObject.activeSelf).Select(r => r.name).ToList();
	}

	[Fact]
	public void QueuedDialogsShowOneAtATimeAndTheBackKeyClosesTheTop()
	{
		SVDialog prefab = ScreenBuilder.Prefab<SVDialog>("dialog");
		List<GameObject> loaded = new List<GameObject>();
		// Only the first queued dialog is loaded right away; the second waits in the queue until
		// the top one closes.
		SVUIManager.Instance.QueueDialog(prefab, loaded.Add);
		SVUIManager.Instance.QueueDialog(prefab, loaded.Add);
		Assert.Single(loaded);
		Assert.Equal(2, SVUIManager.Instance.GetDialogQueueCopy().Count);
		SVUIManager.Instance.CloseDialog(loaded[0]);
		Assert.Equal(2, loaded.Count);
		SVUIManager.Instance.HandleBackButton();
		// The frame is needed because destroyed objects only compare equal to null after Unity
		// finishes destroying them.
		Host.RunFrame();
		Assert.True(loaded[0] == null && loaded[1] == null);
		Assert.Empty(SVUIManager.Instance.GetDialogQueueCopy());
	}

	[Fact]
	public void GenericPopupsRunTheirButtonsAndBackCallbacks()
	{
		ScreenBuilder.RegisterPopups();
		PopupInstance confirmed = null;
		PopupInstance.QueueSmallGeneric("Title", "Body", "tag", p => confirmed = p, null);
		PopupInstance popup = SVUIManager.Instance.TopDialog.GetComponent<PopupInstance>();
		Assert.Equal("Body", popup.bodyLabel.text);
		ScreenBuilder.Click(popup.okButton);
		Host.RunFrame();
		Assert.Same(popup, confirmed);
		Assert.True(popup == null);

		int backs = 0;
		GameObject wait = PopupInstance.OpenSmallGenericNoButton("Wait", "Please wait", string.Empty);
		wait.GetComponent<PopupInstance>().SetBackButtonCallbacks(new Action[] { () => backs++ });
		// With the static flag cleared, the back key runs only the popup's back callbacks and
		// leaves the popup open; the flag is set back at once so later tests see the default.
		SVDialog.shouldCloseOnBackButton = false;
		SVUIManager.Instance.HandleBackButton();
		SVDialog.shouldCloseOnBackButton = true;
		Assert.Equal(1, backs);
		Assert.True(wait != null);

		int clicks = 0;
		GameObject generic = PopUp_GenericScript.OpenDialog("Header", "Body", false,
			new PopUp_GenericScript.PopupButton("OK", d => { clicks++; PopUp_GenericScript.CloseDialog(d); }));
		ScreenBuilder.Click(generic.GetComponentsInChildren<SVButtonCallDelegate>().Single(b => b.name == "00"));
		Host.RunFrame();
		Assert.Equal(1, clicks);
		Assert.True(generic == null);
	}

	[Fact]
	public void TransitionsStackScreensAndRaiseStateChanged()
	{
		ScreenBuilder.Register<UIWidget>(GUIFlowManager.Transitions["DraftPrepButton"]);
		ScreenBuilder.Register<MetadataScreen>(GUIFlowManager.Transitions["DraftButton"]);
		ScreenBuilder.Register<MetadataScreen>(GUIFlowManager.Transitions["PLAYER_INFO"]);
		List<string> states = new List<string>();
		Action<string, string> onChanged = (from, to) => states.Add(from + ">" + to);
		GUIFlowManager.StateChanged += onChanged;
		GUIFlowManager flow = GUIFlowManager.Instance;
		flow.ActivateStateTransition("DraftPrepButton");
		GameObject prep = flow.CurrentScreen;
		flow.ActivateStateTransition("DraftButton", GUIFlowManager.TransitionMetadataType.NFLPlayer, "p1");
		Assert.Equal("NFLPlayer:p1:", flow.CurrentScreen.GetComponent<MetadataScreen>().metadata);
		Assert.False(prep.activeSelf);
		flow.ActivateStateTransition(GUIFlowManager.BackTransition);
		flow.ShowInfoScreen("PLAYER_INFO", GUIFlowManager.TransitionMetadataType.NFLPlayerList, "list", "skills");
		Assert.Equal("NFLPlayerList:list:skills", flow.CurrentScreen.GetComponent<MetadataScreen>().metadata);
		flow.HideInfoScreen();
		flow.ActivateStateTransition("DraftButton");
		flow.ClearStackUntilOneItemLeft();
		// The handler is removed before the asserts run, because the event is static and would
		// otherwise keep collecting entries in later tests.
		GUIFlowManager.StateChanged -= onChanged;
		Assert.True(prep.activeSelf);
		Assert.Equal(1, flow.StackCount);
		Assert.Equal(new[] { ">DraftPrepButton", "DraftPrepButton>DraftButton", "DraftButton>DraftPrepButton",
			"DraftPrepButton>PLAYER_INFO", "PLAYER_INFO>DraftPrepButton", "DraftPrepButton>DraftButton" }, states);
	}

	[Fact]
	public void DataGridRowsFollowSortsAndThePoolMovesOverTheList()
	{
		NameRow row = ScreenBuilder.Prefab<NameRow>("row");
		List<string> items = new List<string>() { "b", "c", "a", "e", "d" };
		DataGrid grid = ScreenBuilder.Build<DataGrid>(g => g.rowPrefab = row.gameObject);
		grid.Init(items, null);
		// Sorting with an ordinal comparer and true gives descending order, so b,c,a,e,d becomes
		// e,d,c,b,a.
		grid.Sort<string>(string.CompareOrdinal, true);
		Assert.Equal(new[] { "e", "d", "c", "b", "a" }, RowNames(grid));

		DataGrid pool = ScreenBuilder.Build<DataGrid>(g =>
		{
			g.rowPrefab = row.gameObject;
			// With two real rows and a wrap grid, the pool reuses two rows over all five items.
			// After snapping to index 4, it shows the unsorted items at positions 3 and 4, which
			// are e and d.
			g.numRealRowsToDisplay = 2;
			g.gameObject.AddComponent<UIWrapGrid>();
			g.gameObject.AddComponent<UISnapGrid>().pairingTag = "draft";
		});
		int focus = -1;
		Callback<int> onFocus = i => focus = i;
		// The message name is the grid's pairing tag followed by the shared constant, so only
		// grids tagged "draft" reach this listener.
		Messenger<int>.AddListener("draft" + UISnapGrid.PANEL_FOCUS_CHANGED, onFocus);
		pool.Init(new List<string>() { "b", "c", "a", "e", "d" }, null);
		pool.SnapToIndex(4);
		Assert.Equal(new[] { "e", "d" }, RowNames(pool));
		Assert.Equal(1, focus);
		// A non-instant snap tells its focus when its spring has ended.
		pool.GetComponent<UISnapGrid>().SnapToNext(-1, false);
		Assert.Equal(1, focus);
		Host.RunFrames(30);
		// The listener is removed before the assert, because Messenger keeps it in static state.
		Messenger<int>.RemoveListener("draft" + UISnapGrid.PANEL_FOCUS_CHANGED, onFocus);
		Assert.Equal(0, focus);
	}

	[Fact]
	public void TextureLoaderFillsItsTextureFromTheUrlOrCallsBackNull()
	{
		TestGame.Start();
		// Only this path has a reply, so missing.png fails and calls back with null, while
		// portrait.png yields a texture that also becomes the UITexture's mainTexture.
		TestGame.Reply("GET /portrait.png", "\"image\"");
		TextureLoader loader = ScreenBuilder.Build<TextureLoader>();
		List<Texture> loaded = new List<Texture>();
		loader.Load(RequestManager.ServerAddress + "missing.png", loaded.Add);
		Assert.True(Host.RunUntil(() => loaded.Count == 1));
		loader.Load(RequestManager.ServerAddress + "portrait.png", loaded.Add);
		Assert.True(Host.RunUntil(() => loaded.Count == 2));
		Assert.Null(loaded[0]);
		Assert.Same(loaded[1], loader.GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void CountdownShowsTheTwoLargestUnitsAndExpiresOnce()
	{
		CountdownDisplayComponent clock = WidgetJobs.Countdown();
		int expired = 0;
		clock.OnTimerExpired += () => expired++;
		// 90061 seconds is 1 day (86400), 1 hour (3600), 1 minute and 1 second, so the two largest
		// units are shown as 01 DAYS 01 HRS.
		clock.CountdownForSeconds(90061);
		Assert.Equal("01 DAYS 01 HRS", clock.labelClockLeft.text + " " + clock.labelClockLeftUnit.text + " " + clock.labelClockRight.text + " " + clock.labelClockRightUnit.text);
		clock.CountdownForSeconds(2);
		// The 90 frames let the 2-second countdown run out. The label should read zero minutes and
		// seconds, and the expiry event must have fired exactly once.
		Host.RunFrames(90);
		Assert.Equal("00 MIN 00 SEC", clock.labelClockLeft.text + " " + clock.labelClockLeftUnit.text + " " + clock.labelClockRight.text + " " + clock.labelClockRightUnit.text);
		Assert.Equal(1, expired);
	}

	[Fact]
	public void CheckRowFillsTheFirstMarksOnceTheTweensEnd()
	{
		CheckGrid grid = WidgetJobs.CheckRow(5);
		grid.SetData(3);
		// Marks are filled through tweens, so the frames let them finish; only then are the alpha
		// at 1 and the scale at one.
		Host.RunFrames(60);
		CheckScript[] marks = grid.GetComponentsInChildren<CheckScript>();
		Assert.Equal(5, marks.Length);
		Assert.Equal(new[] { true, true, true, false, false }, marks.Select(m => m.checkFull.activeSelf).ToArray());
		Assert.Equal(1f, marks[2].checkFull.GetComponent<UIWidget>().alpha);
		Assert.Equal(Vector3.one, marks[2].checkFull.transform.localScale);
		// With no animation time the marks show at once.
		CheckGrid still = WidgetJobs.CheckRow(5);
		still._animationTime = 0f;
		still.SetData(2);
		Assert.Equal(new[] { true, true, false, false, false }, still.GetComponentsInChildren<CheckScript>().Select(m => m.checkFull.activeSelf).ToArray());
	}

	[Fact]
	public void DialFillsTurnsAndColoursFromItsList()
	{
		DialMeter dial = WidgetJobs.Dial();
		dial.SetData(0.75f);
		Assert.Equal(0.75f, dial.fillMeter.fillAmount);
		// Euler angles come back as floats, so the angle is compared to three decimal places.
		Assert.Equal(315f, dial.dialPivot.localEulerAngles.z, 3);
		Assert.Equal(Color.Lerp(Color.yellow, Color.green, 0.5f), dial.fillMeter.color);
		dial.SetData(0.25f, true);
		// Passing true animates the change, so the fill only reaches 0.25 after the frames run.
		Host.RunFrames(15);
		Assert.Equal(0.25f, dial.fillMeter.fillAmount, 3);
	}

	[Fact]
	public void SubNavLaysOutTabsAndTheSliderPicksOne()
	{
		SubNavSlider slider = WidgetJobs.SubNav("A", "B", "C");
		List<int> changes = new List<int>();
		slider.OnSubNavChanged += changes.Add;
		// Three tabs are spaced 210 apart and centred on zero, and each is 200 wide.
		Assert.Equal(new[] { -210f, 0f, 210f }, slider.Buttons.Select(b => b.transform.localPosition.x).ToArray());
		Assert.Equal(200, slider.Buttons[0].GetComponent<UIWidget>().width);
		slider.HighLightButton(1);
		Assert.Equal(1, slider.GetValue());
		slider.GetComponent<UISlider>().value = 0f;
		Assert.Equal(0, slider.GetValue());
		slider.GetComponent<UISlider>().value = 1f;
		Assert.Equal(2, slider.GetValue());
		// Each selection raises OnSubNavChanged: the highlight gives 1, and slider values 0 and 1
		// give the end tabs 0 and 2.
		Assert.Equal(new[] { 1, 0, 2 }, changes);
	}

	[Fact]
	public void SortButtonsCycleTheirStatesAndArrows()
	{
		SortButton two = WidgetJobs.Sort(false);
		Assert.Equal(new[] { SortButton.SortButtonStates.BUTTON_STATE_SORTDOWN, SortButton.SortButtonStates.BUTTON_STATE_SORTUP, SortButton.SortButtonStates.BUTTON_STATE_SORTDOWN },
			new[] { two.Activate(), two.Activate(), two.Activate() });
		// A fourth activation lands on the down state again, which shows "OVR LOW" and flips the
		// arrow with a y scale of -1.
		two.Activate();
		Assert.Equal("OVR LOW", two.SortButtonLabel.text);
		Assert.Equal(-1f, two.SortButtonArrow.transform.localScale.y);
		SortButton three = WidgetJobs.Sort(true);
		// A three-state button starts at the "other" state with its arrow hidden, and then moves
		// on to down.
		Assert.Equal(SortButton.SortButtonStates.BUTTON_STATE_SORTOTHER, three.Activate());
		Assert.False(three.SortButtonArrow.gameObject.activeSelf);
		Assert.Equal(SortButton.SortButtonStates.BUTTON_STATE_SORTDOWN, three.Activate());
		SortArrow arrow = ScreenBuilder.Build<SortArrow>();
		arrow.Activate();
		arrow.Activate();
		Assert.True(arrow.downArrow.activeSelf && !arrow.upArrow.activeSelf);
	}

	[Fact]
	public void StatTrackButtonCountsAClickOnce()
	{
		StatTrackButton button = ScreenBuilder.Build<StatTrackButton>(b => { b._counter = "hud"; b._kingdom = "screen"; });
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Console.Error is swapped for a StringWriter to catch the stat line, and is restored
		// right after the click.
		Console.SetError(log);
		ScreenBuilder.Click(button);
		Console.SetError(error);
		// The counter and kingdom fields appear as the first two path parts of the logged stat
		// line.
		Assert.Equal("stat hud/screen//// = 1", log.ToString().Trim());
	}

	[Fact]
	public void SmallWidgetsDoTheirOneThing()
	{
		ToggleButton toggle = ScreenBuilder.Build<ToggleButton>();
		// One frame runs first so the toggle's startup has happened before it is switched.
		Host.RunFrame();
		toggle.Switch();
		Assert.Equal("ButtonDark", toggle.GetComponent<UISprite>().spriteName);
		toggle.SetPressed(true);
		Assert.Equal("ButtonColor_Selected", toggle.GetComponent<UISprite>().spriteName);

		TwoSidedBar bar = ScreenBuilder.Build<TwoSidedBar>();
		// A right value of 110 against a left value of 100 should show no left arrows and two
		// right arrows.
		bar.SetBars(100f, 110f, Color.red, Color.blue);
		Assert.Equal(new[] { 0, 2 }, new[] { bar.leftArrows.Count(a => a.gameObject.activeSelf), bar.rightArrows.Count(a => a.gameObject.activeSelf) });

		UICenterWidgetsHorizontally row = WidgetJobs.CenteredRow();
		Host.RunFrame();
		Assert.Equal(new[] { -20f, 20f }, row.Widgets.Select(w => w.transform.localPosition.x).ToArray());

		SpinnerRotate spinner = ScreenBuilder.Build<SpinnerRotate>();
		Assert.True(Host.RunUntil(() => spinner.transform.localEulerAngles.z != 0f, 2f));
		// The first rotation that is not zero must be 330 degrees.
		Assert.Equal(330f, spinner.transform.localEulerAngles.z, 3);

		// A GUID-named folder keeps runs apart; three frames should write three files, and the
		// folder is removed afterwards.
		string folder = Path.Combine(Path.GetTempPath(), "shots" + Guid.NewGuid().ToString("N"));
		ScreenBuilder.Build<ScreenShot>(s => s.folder = folder);
		Host.RunFrames(3);
		Assert.Equal(3, Directory.GetFiles(folder).Length);
		Directory.Delete(folder, true);

		Assert.Equal(0, ScreenBuilder.Build<RenderingProfiler>().getDrawCallCount());
	}
}
