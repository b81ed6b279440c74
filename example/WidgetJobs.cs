// The shared widgets, each built as its prefab would hold it, driven as its screen drives it, and printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class WidgetJobs
{
	public static CountdownDisplayComponent Countdown()
	{
		return ScreenBuilder.Build<CountdownDisplayComponent>();
	}

	[Job("countdown", "Countdown clock: 90061 s shows days and hours; 3 s counts down over the frames and expires once")]
	public static void CountdownJob()
	{
		CountdownDisplayComponent clock = Countdown();
		int expired = 0;
		// The handler only counts, so the printed total shows how many times OnTimerExpired fired
		// across both countdowns.
		clock.OnTimerExpired += () => expired++;
		// 90061 seconds is 86400 + 3600 + 60 + 1, that is one day, one hour, one minute and one
		// second.
		clock.CountdownForSeconds(90061);
		Console.Write(Printer.Print(clock.gameObject));
		// The same clock is restarted with 3 seconds, then 120 frames are run before it is printed
		// again.
		clock.CountdownForSeconds(3);
		Host.RunFrames(120);
		Console.Write(Printer.Print(clock.gameObject));
		Console.WriteLine("expired " + expired + " time(s)");
	}

	public static CheckGrid CheckRow(int numChecks)
	{
		CheckScript check = ScreenBuilder.Prefab<CheckScript>("check", c =>
		{
			// The full and empty marks get distinct sprite names, so the printout shows which
			// state each check is in.
			c.checkFull.AddComponent<UISprite>().spriteName = "checkFull";
			c.checkEmpty.AddComponent<UISprite>().spriteName = "checkEmpty";
		});
		return ScreenBuilder.Build<CheckGrid>(g =>
		{
			g.checkPrefab = check.gameObject;
			// Five checks and an animation time of 1 serve CheckMarksJob's SetData(3), after which
			// 60 frames are run for the tweens.
			g._numChecks = numChecks;
			g._animationTime = 1f;
		});
	}

	[Job("checkmarks", "Workout check-mark row: SetData(3) of 5 fills three marks once the tweens end")]
	public static void CheckMarksJob()
	{
		CheckGrid grid = CheckRow(5);
		grid.SetData(3);
		Host.RunFrames(60);
		Console.Write(Printer.Print(grid.gameObject));
	}

	public static DialMeter Dial()
	{
		return ScreenBuilder.Build<DialMeter>(d =>
		{
			d.fillMeter.spriteName = "dialFill";
			// The list order is red, yellow, green, and the printed fill colour shows which one
			// SetData chose.
			d.colors = new List<Color>() { Color.red, Color.yellow, Color.green };
		});
	}

	[Job("dial", "Dial gauge: SetData(0.75) fills, turns the needle and colours from the list; then animates to 0.25")]
	public static void DialJob()
	{
		DialMeter dial = Dial();
		dial.SetData(0.75f);
		Console.Write(Printer.Print(dial.gameObject));
		Console.WriteLine("needle z=" + dial.dialPivot.localEulerAngles.z + " colour=" + dial.fillMeter.color);
		// The second argument asks for animation, so 15 frames are run before printing.
		dial.SetData(0.25f, true);
		Host.RunFrames(15);
		Console.Write(Printer.Print(dial.gameObject));
	}

	public static SubNavSlider SubNav(params string[] tabs)
	{
		SwitchButton tab = ScreenBuilder.Prefab<SwitchButton>("tab", b => b.gameObject.AddComponent<UIWidget>());
		SubNavSlider slider = ScreenBuilder.Build<SubNavSlider>(s =>
		{
			s.buttonPrefab = tab.gameObject;
			s.buttonStrings = new List<string>(tabs);
			// The slider's foreground is a 640 by 60 child widget built here.
			UIWidget foreground = ScreenBuilder.Child<UIWidget>(s, "foreground");
			foreground.SetDimensions(640, 60);
			s.GetComponent<UISlider>().foregroundWidget = foreground;
		});
		// The prefab's slider calls back on each move (an editor hook in the prefab).
		slider.GetComponent<UISlider>().onChange += slider.OnSliderChanged;
		// SetButtons is called only after onChange is wired, so any slider change it makes already
		// reaches OnSliderChanged.
		slider.SetButtons();
		return slider;
	}

	[Job("subnav", "Sub-nav tab slider: three tabs laid out; HighLightButton(1); moving the slider to the start picks tab 0")]
	public static void SubNavJob()
	{
		SubNavSlider slider = SubNav("J. Smith", "A. Jones", "B. Brown");
		slider.OnSubNavChanged += i => Console.WriteLine("sub-nav changed to " + i);
		slider.HighLightButton(1);
		// Setting value to 0 moves the slider to its start, which the job expects to pick tab 0.
		slider.GetComponent<UISlider>().value = 0f;
		Console.Write(Printer.Print(slider.gameObject));
		foreach (SwitchButton button in slider.Buttons)
		{
			Console.WriteLine(button.name + " x=" + button.transform.localPosition.x + " width=" + button.GetComponent<UIWidget>().width + " on=" + button._toggle.value);
		}
	}

	public static SortButton Sort(bool thirdOption)
	{
		return ScreenBuilder.Build<SortButton>(b =>
		{
			b.AllowThirdSortOption = thirdOption;
			// Four label keys are supplied; the two runs below differ only in
			// AllowThirdSortOption.
			b.mLabelTexts = new List<string>() { "Sort_Ovr", "Sort_OvrDown", "Sort_OvrUp", "Sort_Starters" };
		});
	}

	[Job("sort", "Sort buttons: clicks cycle down, up, down (down, up, other with the third option); a sort arrow flips")]
	public static void SortJob()
	{
		foreach (bool third in new[] { false, true })
		{
			SortButton button = Sort(third);
			// Three Activate calls per button show the cycle, each printing the returned value,
			// the label colour and the arrow's y scale.
			for (int i = 0; i < 3; i++)
			{
				Console.WriteLine(button.Activate() + " colour=" + button.SortButtonLabel.color + " arrowY=" + button.SortButtonArrow.transform.localScale.y);
				Console.Write(Printer.Print(button.gameObject));
			}
		}
		SortArrow arrow = ScreenBuilder.Build<SortArrow>();
		arrow.Activate();
		arrow.Activate();
		Console.Write(Printer.Print(arrow.gameObject));
	}

	[Job("clicktrack", "Click analytics: a click on a StatTrackButton counts once in StatManager")]
	public static void ClickTrackJob()
	{
		StatTrackButton button = ScreenBuilder.Build<StatTrackButton>(b =>
		{
			// All four fields name the stat; ClickTrackJob prints nothing itself, so any output
			// comes from the click's own handling.
			b._counter = "hud";
			b._kingdom = "screen";
			b._phylum = "draft";
			b._class = "click";
		});
		ScreenBuilder.Click(button);
	}

	[Job("widgets", "Small widgets: ToggleButton, TwoSidedBar, UICenterWidgetsHorizontally, SpinnerRotate, ScreenShot, RenderingProfiler")]
	public static void SmallWidgetsJob()
	{
		ToggleButton toggle = ScreenBuilder.Build<ToggleButton>();
		// One frame runs before Switch so the toggle has had its first frame; the state after
		// SetPressed(true) is printed separately.
		Host.RunFrame();
		toggle.Switch();
		Console.Write(Printer.Print(toggle.gameObject));
		toggle.SetPressed(true);
		Console.Write(Printer.Print(toggle.gameObject));

		TwoSidedBar bar = ScreenBuilder.Build<TwoSidedBar>();
		bar.SetBars(100f, 110f, Color.red, Color.blue);
		Console.Write(Printer.Print(bar.gameObject));

		UICenterWidgetsHorizontally centre = CenteredRow();
		Host.RunFrame();
		foreach (UIWidget widget in centre.Widgets)
		{
			Console.WriteLine(widget.name + " x=" + widget.transform.localPosition.x);
		}

		SpinnerRotate spinner = ScreenBuilder.Build<SpinnerRotate>();
		// Waits until the spinner has turned away from zero, with 2 as the limit, so a spinner
		// that never moves still ends the wait.
		Host.RunUntil(() => spinner.transform.localEulerAngles.z != 0f, 2f);
		Console.WriteLine("spinner z=" + spinner.transform.localEulerAngles.z);

		// A fresh folder name from a GUID in "N" format (32 hex digits, no hyphens) keeps a run
		// from seeing earlier shots.
		string folder = Path.Combine(Path.GetTempPath(), "shots" + Guid.NewGuid().ToString("N"));
		ScreenBuilder.Build<ScreenShot>(s => s.folder = folder);
		Host.RunFrames(3);
		// Directory.GetFiles throws DirectoryNotFoundException if the ScreenShot component did not
		// create the folder within those three frames.
		Console.WriteLine("screenshots: " + string.Join(", ", Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName)));

		RenderingProfiler profiler = ScreenBuilder.Build<RenderingProfiler>();
		Console.WriteLine("draw calls " + profiler.getDrawCallCount() + ", tris " + profiler.getTriCount());
	}

	public static UICenterWidgetsHorizontally CenteredRow()
	{
		return ScreenBuilder.Build<UICenterWidgetsHorizontally>(c =>
		{
			// The row is 200 wide, and the two 20-wide children start at x 50 and 90 (50 + 40 ×
			// i), so the x values printed after a frame show where centring moved them.
			c.GetComponent<UIWidget>().SetDimensions(200, 40);
			for (int i = 0; i < 2; i++)
			{
				UIWidget widget = ScreenBuilder.Child<UIWidget>(c, "widget" + i);
				widget.SetDimensions(20, 20);
				widget.transform.localPosition = new Vector3(50f + 40f * i, 0f, 0f);
				c.Widgets.Add(widget);
			}
		});
	}
}
