/*
 * Builds the game's popups from prefabs registered at the custom dialog paths, opens them through
 * SVUIManager's dialog queue and drives them frame by frame, printing their object trees and the
 * states under test. RegisterPrefabs must run first in each job: it registers blank team logos
 * and, through Dialog, the four popup prefabs, each with an SVDialog and its own wiring. Queue
 * hands each popup its data from the load callback. The save-conflict job swaps the server's user
 * between choices and waits for a user-updated event and a finished scene before Playing reads the
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// The popups, each from its prefab at the path the game loads it from, opened as its caller would.
public static class PopupJobs
{
	/// <summary>
	/// The popups' prefabs at SVUIManager's custom dialog paths, and the team logos as blank art.
	/// </summary>
	public static void RegisterPrefabs()
	{
		// Each league team's icon is registered under TeamLogos/ as a 1x1 texture named after the
		// icon, so Logo can print which team's art a recap loaded.
		foreach (ProtoTeam team in TeamManager.Instance.GetAllTeams())
		{
			Host.RegisterResource("TeamLogos/" + team.icon, new Texture2D(1, 1) { name = team.icon });
		}
		Dialog<FTUERecapPopupScript>(null);
		WhatsNewSlide slide = ScreenBuilder.Prefab<WhatsNewSlide>("slide");
		// The slide and dot prefabs are made before the WhatsNewPopup setup so that its lambda can
		// hand their game objects over as the popup's prefabs.
		UISprite dot = ScreenBuilder.Prefab<UISprite>("dot", d => d.spriteName = "pagingDot");
		Dialog<WhatsNewPopup>(p =>
		{
			p.scrollView.gameObject.AddComponent<UIPanel>();
			p.headerContainer.AddComponent<UISprite>().spriteName = "headerBackground";
			p.headerLabel.transform.SetParent(p.headerContainer.transform, false);
			// The old snap grid is destroyed at once and a new one is added on slideGrid, so
			// slideSnapGrid names the grid that holds the slides; that grid is then moved under
			// the scroll view.
			Object.DestroyImmediate(p.slideSnapGrid.gameObject);
			p.slideSnapGrid = p.slideGrid.gameObject.AddComponent<UISnapGrid>();
			p.slideGrid.transform.SetParent(p.scrollView.transform, false);
			p.slidePrefab = slide.gameObject;
			p.pagingDotPrefab = dot.gameObject;
			p.buttonLabel.transform.SetParent(p.continueButton.transform, false);
		});
		Dialog<BlobConflictPopup>(p =>
		{
			p.m_labelHeader.text = "Which game do you want to play?";
			p.m_labelDescription.text = "This device and your account hold different games.";
		});
		Dialog<ToasterContent>(t => t._button.transform.SetParent(t.transform, false));
	}

	private static void Dialog<T>(Action<T> setup) where T : Component
	{
		// The prefab path is the custom dialog folder plus the type's name. Every prefab gets an
		// SVDialog first, then the setup runs, and a null setup is skipped.
		ScreenBuilder.Register<T>(SVUIManager.CustomDialogFolder + typeof(T).Name, p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			if (setup != null)
			{
				setup(p);
			}
		});
	}

	/// <summary>
	/// Queues the popup T through SVUIManager and gives it its data once it loads; returns it.
	/// </summary>
	public static T Queue<T>(Action<T> data) where T : Component
	{
		// popup is set only inside the load callback, so Queue returns the component only when
		// QueueDialog runs that callback before it returns; otherwise the result is null.
		T popup = null;
		SVUIManager.Instance.QueueDialog(SVUIManager.Instance.GetCustomDialogPrefab<T>(), go =>
		{
			popup = go.GetComponent<T>();
			data(popup);
		});
		return popup;
	}

	public static FTUERecapPopupScript Recap(int away, int home)
	{
		NFLTeam user = TeamManager.Instance.GetNFLTeam();
		// A Pittsburgh team built from its proto data alone. SetTeams gets it first and the user's
		// team second, which makes Pittsburgh the away side.
		NFLTeam other = new NFLTeam(TeamManager.Instance.GetProtoTeamById("PIT"), null, null, null);
		return Queue<FTUERecapPopupScript>(p =>
		{
			p.SetTeams(other, user);
			p.SetScores(away, home);
		});
	}

	[Job("recap", "FTUE match recap: Pittsburgh 7 at the user's Cincinnati 14 (Victory, arrow home), then a 10-10 tie")]
	public static void RecapJob()
	{
		RegisterPrefabs();
		// Each pair is away score then home score: 7 to 14 is a home win for the user, and 10 to
		// 10 is a tie.
		foreach (int[] score in new[] { new[] { 7, 14 }, new[] { 10, 10 } })
		{
			FTUERecapPopupScript popup = Recap(score[0], score[1]);
			Host.RunFrame();
			Console.Write(Printer.Print(popup.gameObject));
			Console.WriteLine("logos: " + Logo(popup.awayIcon) + " at " + Logo(popup.homeIcon));
			// Unity's == null is also true for a destroyed object, so an arrow the popup removed
			// prints as removed.
			Console.WriteLine(popup.arrow == null ? "arrow removed" : "arrow x-scale " + popup.arrow.transform.localScale.x + ", colour " + popup.arrow.color);
			popup.RemovePopup();
			Host.RunFrame();
		}
	}

	private static string Logo(UITexture icon)
	{
		return icon.mainTexture == null ? "none" : icon.mainTexture.name;
	}

	/// <summary>
	/// The paging dot shown in the active colour.
	/// </summary>
	public static int ActiveDot(WhatsNewPopup popup)
	{
		int i = 0;
		foreach (Transform dot in popup.dotGrid.transform)
		{
			// Returns the child-order index of the first dot whose colour equals the given
			// Color32; with no match it returns -1.
			if (dot.GetComponent<UISprite>().color == (Color)new Color32(9, 112, 151, 255))
			{
				return i;
			}
			i++;
		}
		return -1;
	}

	public static WhatsNewPopup WhatsNew()
	{
		List<Dictionary<string, object>> slides = new List<Dictionary<string, object>>();
		foreach (string name in new[] { "Auctions", "Minicamp", "Draft" })
		{
			slides.Add(new Dictionary<string, object> { { "header", name }, { "body", "All about the new " + name.ToLower() + "." }, { "image", "" }, { "link", "" } });
		}
		return Queue<WhatsNewPopup>(p => p.SetData(slides));
	}

	[Job("whatsnew", "What's new: three slides; Next twice moves on to the last (Continue), which closes the popup")]
	public static void WhatsNewJob()
	{
		RegisterPrefabs();
		WhatsNewPopup popup = WhatsNew();
		Host.RunFrames(30);
		Console.Write(Printer.Print(popup.gameObject));
		Console.WriteLine("active dot " + ActiveDot(popup));
		// Clicks the same button three times: the first two clicks page forward and the third
		// closes the popup. A destroyed popup compares equal to null and prints as closed.
		for (int i = 0; i < 3; i++)
		{
			ScreenBuilder.Click(popup.continueButton);
			Host.RunFrames(30);
			Console.WriteLine(popup == null ? "closed" : "-- after click " + (i + 1) + ":\n" + Printer.Print(popup.gameObject) + "active dot " + ActiveDot(popup));
		}
	}

	public static AssociatedBlobData Blob(string id, string coach, string team, int level)
	{
		return new AssociatedBlobData { PlayerID = id, CoachName = coach, TeamName = team, LegacyLevel = level };
	}

	/// <summary>
	/// The user now playing: id, coach and team, draft points and campers, practice, scouting
	/// reminders, and the reminders a pause schedules.
	/// </summary>
	private static string Playing()
	{
		// The reminder ids are read while the game is paused, and the pause is lifted before the
		// rest of the state is read.
		Host.Pause(true);
		string reminders = string.Join(", ", NotificationManager.Instance.Scheduled.ConvertAll(n => n.id));
		Host.Pause(false);
		return SVGameManager.PlayerID + ": " + UserManager.Instance.GetUserData().CoachName + ", " + TeamManager.Instance.GetNFLTeam().Name
			+ "; draft points " + DraftManager.Instance.GetDraftPoints() + ", campers " + DraftManager.Instance.MiniCampPlayers.Count
			+ ", practice " + (TrainingManager.Instance.IsTraining ? TrainingManager.Instance.CurrentTrainingActivity : "none")
			+ ", scouting reminders " + ScoutingManager.Instance.GetMatchReminders().Count + "; a pause schedules " + reminders;
	}

	/// <summary>
	/// Set by the UserManagerUpdated handler. Choose clears it and subscribes before opening the
	/// popup, so only a reload after the click counts.
	/// </summary>
	private static bool loaded;

	private static void OnLoaded()
	{
		loaded = true;
	}

	private static void Choose(string title, bool reset, Func<BlobConflictPopup, SVButtonCallDelegate> button, bool refused = false)
	{
		Console.WriteLine("-- " + title);
		loaded = false;
		UserManager.UserManagerUpdated += OnLoaded;
		// The device side carries the current player id and the cloud side carries user 2002;
		// reset selects the popup's reset mode.
		BlobConflictPopup.OpenDialog(Blob(SVGameManager.PlayerID, "Coach Lee", "Stripes", 4), Blob("2002", "Coach Ray", "Steelmen", 9), reset);
		BlobConflictPopup popup = SVUIManager.Instance.TopDialog.GetComponent<BlobConflictPopup>();
		Console.Write(Printer.Print(popup.gameObject));
		ScreenBuilder.Click(button(popup));
		SVDialog top = SVUIManager.Instance.TopDialog;
		// If a generic confirmation dialog is on top after the click, it is printed and answered
		// with its first button.
		if (top != null && top.GetComponent<SVGenericMultifunctionDialog>() != null)
		{
			Console.Write(Printer.Print(top.gameObject));
			ScreenBuilder.Click(top.GetComponent<SVGenericMultifunctionDialog>().button0);
		}
		// A switch loads the chosen user as the start does; a refused log-in only closes the dialogs.
		Host.RunUntil(() => refused ? SVUIManager.Instance.TopDialog == null : loaded && Game.Scene.Done, 5);
		UserManager.UserManagerUpdated -= OnLoaded;
		Console.WriteLine("conflict popup " + (popup == null ? "closed" : "open") + "; playing as " + Playing());
		// Any dialogs that remain are printed and closed one at a time, a frame apart, so the next
		// choice starts with none open.
		while (SVUIManager.Instance.TopDialog != null)
		{
			Console.Write("still open: " + Printer.Print(SVUIManager.Instance.TopDialog.gameObject));
			SVUIManager.Instance.CloseDialog(SVUIManager.Instance.TopDialog.gameObject, true);
			Host.RunFrame();
		}
	}

	[Job("blobconflict", "Save conflict: keep the device's game; take the cloud's, the server refusing the log-in, then taking it; in reset mode start a new game; each confirmed")]
	public static void BlobConflictJob()
	{
		RegisterPrefabs();
		Console.WriteLine("playing as " + Playing());
		Choose("use device, Yes", false, p => p.m_blobOnDevice.UseButton);
		// The server refuses the log-in, then answers as the cloud's user 2002, then, for a log-in
		// with no id, as the new user 3003 it makes.
		Game.MoveTo("refused");
		Choose("use cloud, Yes, log-in refused", false, p => p.m_blobInCloud.UseButton, true);
		Game.MoveTo("2002");
		Choose("use cloud, Yes", false, p => p.m_blobInCloud.UseButton);
		Game.MoveTo("3003");
		Choose("reset mode: start new game, Yes", true, p => p.m_buttonStartNewGame);
	}

	/// <summary>
	/// A duration of 1 lets the timer case end within the job's wait; onTap and the state-change
	/// flag vary from case to case.
	/// </summary>
	public static ToasterContent Toast(string text, Action onTap, bool dismissOnStateChange)
	{
		return Queue<ToasterContent>(t =>
		{
			t._body.text = text;
			t._duration = 1;
			t._onTap = onTap;
			t._dissmissOnStateChange = dismissOnStateChange;
		});
	}

	[Job("toaster", "Toaster: one dismisses itself after its second; a tap runs its action; a state change dismisses one set so")]
	public static void ToasterJob()
	{
		RegisterPrefabs();
		ToasterContent toast = Toast("Your auction ended", null, false);
		Host.RunFrame();
		Console.Write(Printer.Print(toast.gameObject));
		// RunUntil's result is printed, so false means the toast was still there when the wait
		// ended.
		Console.WriteLine("dismissed by its timer: " + Host.RunUntil(() => toast == null, 5));
		toast = Toast("Practice is done", () => Console.WriteLine("tapped: open practice"), false);
		Host.RunFrame();
		ScreenBuilder.Click(toast._button);
		Host.RunFrame();
		Console.WriteLine("dismissed by the tap: " + (toast == null));
		toast = Toast("New season", null, true);
		Host.RunFrame();
		// Only the third toast was made with dismissOnStateChange set.
		GUIFlowManager.RaiseStateChanged("Home", "Roster");
		Host.RunFrame();
		Console.WriteLine("dismissed by the state change: " + (toast == null));
	}
}
