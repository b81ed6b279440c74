// The practice screens: the roster grid and its rows, the activity button, the trainer, injury and intensity popups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stands in for the player info screen (not in the scripts): keeps what the transition hands it.
/// </summary>
public class PlayerInfoScreenStandIn : MonoBehaviour, IScreenInterface
{
	/// <summary>
	/// Written by TransitionUpdate; PracticeGrid reads both after the skills click to show what the
	/// transition passed.
	/// </summary>
	public static List<NFLPlayer> LastList;
	public static string LastSubstate;

	public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
	{
		// as yields null when the metadata is not a List<NFLPlayer>, rather than throwing.
		LastList = metadata as List<NFLPlayer>;
		LastSubstate = substate;
	}
}

public static class PracticeJobs
{
	/// <summary>
	/// Sprite names in the order rest, low, medium, high, given to every row the grid builds.
	/// </summary>
	public static readonly string[] IntensitySprites = { "intensityRest", "intensityLow", "intensityMedium", "intensityHigh" };

	/// <summary>
	/// The practice roster grid as the screen holds it: a UIGrid with a pooled TrainingRow prefab, given the team's players.
	/// </summary>
	public static UIPlayerGrid Grid(List<NFLPlayer> players)
	{
		ScreenBuilder.Register<PlayerInfoScreenStandIn>(GUIFlowManager.Transitions["PLAYER_INFO"]);
		TrainingRow row = ScreenBuilder.Prefab<TrainingRow>("row", r =>
		{
			r.gameObject.AddComponent<UIDataRow>();
			r.intensitySpriteNames = IntensitySprites;
		});
		UIPlayerGrid grid = ScreenBuilder.Build<UIPlayerGrid>(g =>
		{
			g.gameObject.AddComponent<UIGrid>();
			// The row prefab is the template for the grid's rows, which Init fills from the
			// players.
			g.prefab = row.gameObject;
		});
		grid.Init(players);
		return grid;
	}

	public static List<TrainingRow> Rows(UIPlayerGrid grid)
	{
		// Counts only rows whose own object is active, in the order GetComponentsInChildren
		// returns them, so pooled rows left inactive are skipped.
		return grid.GetComponentsInChildren<TrainingRow>().Where(r => r.gameObject.activeSelf).ToList();
	}

	/// <summary>One row as a person reads it: name, skill points, energy or injury, intensity.</summary>
	public static string Describe(TrainingRow row)
	{
		// An active injury icon takes priority over the energy meter, and such a row reads as
		// injured plus its label text.
		string health = row._injuryIcon.activeSelf ? "injured " + row._injuryLabel.text : "energy " + row._playerEnergyMeter.valueLabel.text;
		// A hidden intensity sprite is reported as rest label rather than by its sprite name.
		string intensity = row.trainingIntensity.gameObject.activeSelf ? row.trainingIntensity.spriteName : "rest label";
		return row._playerInformation.labelName.text.PadRight(10) + " skill " + row._skillPointsPercentage.text.PadRight(4) + " " + health.PadRight(16) + " " + intensity;
	}

	[Job("practice-grid", "Practice roster: rows filled; sort by name twice; intensity clicks (fit, injured); a reply (0 skill points, 1 upgrade point, 2 injury days) refreshes a row; skills click opens the player info list")]
	public static void PracticeGrid()
	{
		List<NFLPlayer> players = TeamManager.Instance.GetNFLTeam().GetPlayerList();
		UIPlayerGrid grid = Grid(players);
		Host.RunFrame();
		Console.WriteLine("Training now: " + TrainingManager.Instance.IsTraining);
		Console.Write(Printer.Print(Rows(grid)[0].gameObject));
		Rows(grid).ForEach(r => Console.WriteLine("  " + Describe(r)));
		for (int i = 0; i < 2; i++)
		{
			// The same comparison is applied twice in a row and each order is printed, so any
			// difference between the two sorts shows.
			grid.Sort(NFLPlayer.SortByName);
			Console.WriteLine("Sort by name: " + string.Join(", ", Rows(grid).Select(r => r._playerInformation.labelName.text)));
		}
		foreach (string id in new[] { "up1", "up4" })
		{
			// Rows are found by their shown name because sorting has moved them. Each id must be
			// on the team, since First throws when no row matches.
			TrainingRow row = Rows(grid).First(r => r._playerInformation.labelName.text == players.Find(p => p.UserPlayerId == id).FullName);
			ScreenBuilder.Click(row._changeIntensityButton);
			Host.RunFrames(3);
			Console.WriteLine("Intensity click on " + id + ": " + Describe(row));
		}
		int earned = 0;
		// Only EarnedSkillPoint actions add to the count, and the handler is removed after ten
		// frames so later actions are not counted.
		Action<string> count = a => earned += a == "EarnedSkillPoint" ? 1 : 0;
		SVGameNotifications.PlayerManagementAction += count;
		Host.RunFrames(10);
		SVGameNotifications.PlayerManagementAction -= count;
		Console.WriteLine("EarnedSkillPoint raised " + earned + " time(s) in the 10 frames after");
		// The reply names only the first player, so that player's row is the one read afterwards.
		TeamsJobs.Reply("{\"players\": [{\"userPlayerId\": \"" + players[0].UserPlayerId + "\", \"skillPoints\": 0, \"upgradePoints\": 1, \"injuryDaysRemaining\": 2}]}");
		Host.RunFrame();
		Console.WriteLine("After a reply giving " + players[0].UserPlayerId + " 0 skill points, 1 upgrade point, 2 injury days: " + Describe(Rows(grid).First(r => r._playerInformation.labelName.text == players[0].FullName)));
		// The third active row in the current, name-sorted order.
		TrainingRow third = Rows(grid)[2];
		ScreenBuilder.Click(third._playerSkillsButton);
		Console.WriteLine("Skills click on " + third._playerInformation.labelName.text + ": " + GUIFlowManager.Instance.CurrentState + " (" + PlayerInfoScreenStandIn.LastSubstate + ") "
			+ string.Join(", ", PlayerInfoScreenStandIn.LastList.Select(p => p.FullName)));
		// Waits, with a limit of 5, for a recorded setTrainingIntensity request before the job
		// returns.
		Host.RunUntil(() => TestRequests() >= 1, 5);
	}

	// Lets the server stand-in's log lines for the sent requests appear before the program ends.
	private static int TestRequests()
	{
		// The list is read under a lock on itself, the same object the jobs lock wherever they
		// read requests.
		lock (Game.Server.Requests)
		{
			return Game.Server.Requests.Count(r => r.Method == "setTrainingIntensity");
		}
	}

	public static TrainingButton ActivityButton()
	{
		return ScreenBuilder.Build<TrainingButton>();
	}

	[Job("training-button", "Practice activity button: SetupUI shows the title, START and the duration in minutes; ShowTimeClock(3725) shows 01/02/05")]
	public static void TrainingButtonJob()
	{
		TrainingButton button = ActivityButton();
		button.SetupUI("Scrimmage", "bgScrimmage", "iconScrimmage", 3600);
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds, hence 01/02/05.
		button.ShowTimeClock(3725);
		Console.Write(Printer.Print(button.gameObject));
	}

	/// <summary>The personal trainer popup queued as a dialog, its slider wired to SetSliderLabel as the editor wires it.</summary>
	public static TrainerPopup Trainer(NFLPlayer player)
	{
		// The prefab gets an SVDialog so QueueDialog can take it; the data and slider wiring are
		// applied to the loaded copy in the callback.
		TrainerPopup prefab = ScreenBuilder.Prefab<TrainerPopup>("TrainerPopup", p => p.gameObject.AddComponent<SVDialog>());
		TrainerPopup popup = null;
		SVUIManager.Instance.QueueDialog(prefab.GetComponent<SVDialog>(), go =>
		{
			popup = go.GetComponent<TrainerPopup>();
			popup.SetData(player);
			// The slider's change handler is wired here, after SetData, so the moves the job makes
			// update the labels.
			popup._upgradeSlider.onChange = popup.SetSliderLabel;
		});
		Host.RunFrame();
		return popup;
	}

	[Job("trainer", "Personal trainer popup: the slider starts at the lowest target above the player's OVR; moving it updates target and cost; Confirm sends trainPlayer and closes")]
	public static void TrainerJob()
	{
		NFLPlayer player = TeamManager.Instance.GetNFLTeam().GetPlayer("up4");
		TrainerPopup popup = Trainer(player);
		Console.WriteLine(player.FullName + ", OVR " + TextFormatter.Ovr(player.Ovr * 100f) + ", league minimum " + LeagueManager.Instance.SkillMin);
		// The slider is set to 0 and then to 0.95: target and cost are printed at the low end, and
		// the whole popup near the top.
		popup._upgradeSlider.value = 0f;
		Console.WriteLine("Slider at " + popup._upgradeSlider.value.ToString("0.00") + ": target " + popup._upgradeLabel.text + ", cost " + popup._costLabel.text);
		popup._upgradeSlider.value = 0.95f;
		Console.Write(Printer.Print(popup.gameObject));
		ScreenBuilder.Click(popup.ConfirmButton);
		Host.RunFrames(30);
		Console.WriteLine("Popup open after Confirm: " + (popup != null));
		Host.RunUntil(() => { lock (Game.Server.Requests) { return Game.Server.Requests.Any(r => r.Method == "trainPlayer"); } }, 5);
	}

	public static TrainingInjuryPopup InjuryPopup()
	{
		return ScreenBuilder.Build<TrainingInjuryPopup>();
	}

	[Job("injury-popup", "Practice injury popup: an injured player's name, body part, days out and description")]
	public static void InjuryPopupJob()
	{
		TrainingInjuryPopup popup = InjuryPopup();
		popup.SetData(TeamManager.Instance.GetNFLTeam().GetPlayer("up4"));
		Console.Write(Printer.Print(popup.gameObject));
	}

	/// <summary>The whole-roster intensity popup as a dialog, its sliders stepped rest..high.</summary>
	public static ChangeIntensityPopup IntensityPopup(int starters, int backups)
	{
		ChangeIntensityPopup prefab = ScreenBuilder.Prefab<ChangeIntensityPopup>("ChangeIntensityPopup", p =>
		{
			p.gameObject.AddComponent<SVDialog>();
			// Four steps give slider values of 0, 1/3, 2/3 and 1, one per intensity from rest to
			// high.
			p.StarterSlider.slider.numberOfSteps = 4;
			p.BackupSlider.slider.numberOfSteps = 4;
		});
		ChangeIntensityPopup popup = null;
		// popup is assigned in the load callback and used on the next lines, so the callback must
		// run inside QueueDialog.
		SVUIManager.Instance.QueueDialog(prefab.GetComponent<SVDialog>(), go => popup = go.GetComponent<ChangeIntensityPopup>());
		// An intensity from 0 to 3 maps to a step when divided by 3: IntensityPopup(3, 1) puts the
		// starters at 1 and the backups at 1/3.
		popup.StarterSlider.slider.value = starters / 3f;
		popup.BackupSlider.slider.value = backups / 3f;
		Host.RunFrame();
		return popup;
	}

	[Job("intensity-popup", "Whole-roster intensity popup: OK gives starters the starter slider's intensity (high) and backups the backup slider's (low)")]
	public static void IntensityPopupJob()
	{
		ChangeIntensityPopup popup = IntensityPopup(3, 1);
		ScreenBuilder.Click(popup.OkButton);
		NFLTeam team = TeamManager.Instance.GetNFLTeam();
		foreach (NFLPlayer player in team.GetPlayerList())
		{
			// The int is cast to the TrainingIntensity enum so that its name prints.
			Console.WriteLine("  " + player.UserPlayerId + " " + player.Position.PadRight(3) + (team.IsStarter(player) ? "starter " : "backup  ") + (TrainingIntensity)player.trainingIntensity);
		}
		Host.RunFrames(30);
		Console.WriteLine("Popup open after OK: " + (popup != null));
		// Waits, with a limit of 5, until five setTrainingIntensity requests are recorded.
		Host.RunUntil(() => TestRequests() >= 5, 5);
	}
}
