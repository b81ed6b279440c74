/*
 * Checks the local reminders the game schedules when the host pauses. Each test starts a game from
 * sample.json and calls NotificationJobs.StartWithReminders, then pauses through Paused and
 * compares fire times and messages with the managers' own timers. Some tests first change an
 * input: an experiment string, the proto notification records or the TZ variable. Those tests
 * restore the input afterwards. Unpausing is expected to empty the schedule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class NotificationTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from a freshly loaded sample
	/// game.
	/// </summary>
	public NotificationTests()
	{
		Assert.NotNull(TestGame.Start(Path.Combine(AppContext.BaseDirectory, "sample.json")));
	}

	/// <summary>
	/// Pauses the host and indexes the schedule by subtype. TryAdd keeps only the first entry of
	/// each subtype, so repeats such as a second contract reminder must be read from Scheduled
	/// directly.
	/// </summary>
	private static Dictionary<NotificationSubtype, NotificationManager.LocalNotification> Paused()
	{
		Host.Pause(true);
		Dictionary<NotificationSubtype, NotificationManager.LocalNotification> first = new Dictionary<NotificationSubtype, NotificationManager.LocalNotification>();
		foreach (NotificationManager.LocalNotification n in NotificationManager.Instance.Scheduled)
		{
			first.TryAdd(n.subtype, n);
		}
		return first;
	}

	[Fact]
	public void PausingSchedulesAReminderForEachThingUnderWayAtItsTime()
	{
		NotificationJobs.StartWithReminders();
		Dictionary<NotificationSubtype, NotificationManager.LocalNotification> n = Paused();
		// Read after the schedule was built, so the InRange checks below let a reminder sit up to
		// one second before now plus its timer, allowing for a clock tick in between.
		long now = SVTime.CurrentUnix();
		Assert.Equal(LeagueManager.Instance.GetMatchForWeek("CIN", 3).timestamp, n[NotificationSubtype.GameNow].fireTime);
		Assert.Equal("Kickoff against the Steelmen! Your game is starting now.", n[NotificationSubtype.GameNow].message);
		Assert.InRange(n[NotificationSubtype.Practice].fireTime - now - TrainingManager.Instance.ServerPracticeDurationRemaining, -1, 0);
		Assert.Equal("Your scrimmage is done. Come see how your players improved!", n[NotificationSubtype.Practice].message);
		Assert.InRange(n[NotificationSubtype.MiniCamp].fireTime - now - DraftManager.Instance.MiniCampPlayers[0].TimeUntilNextWorkout, -1, 0);
		AuctionBidItem auction = AuctionManager.Instance.GetMyWatchedAuctions()["a2"];
		// The auction reminder fires 300 seconds before the end: with 1000 seconds left, fireTime
		// is now + 700, and adding 300 back brings the difference to zero.
		Assert.InRange(n[NotificationSubtype.AuctionBid].fireTime - now - auction.UpdateAndGetTimeLeft() + 300, -1, 0);
		Assert.Equal("The auction for Ben Ward ends in 300 seconds.", n[NotificationSubtype.AuctionBid].message);
		Assert.Equal("Contracts renew on their own soon: check your players' contracts now.", n[NotificationSubtype.Contract].message);
		Host.Pause(false);
		Assert.Empty(NotificationManager.Instance.Scheduled);
	}

	[Fact]
	public void AFeatureItsExperimentTurnsOffSchedulesNone()
	{
		// Each key named here must stop its subtype altogether, whatever its value; GameSoon and
		// AuctionBid, which are not named, are still scheduled.
		NotificationJobs.StartWithReminders("{\"nfl_notif_practice\": 2, \"nfl_notif_minicamp\": 1, \"nfl_notif_gamenow\": 2}");
		Dictionary<NotificationSubtype, NotificationManager.LocalNotification> n = Paused();
		Assert.False(n.ContainsKey(NotificationSubtype.Practice) || n.ContainsKey(NotificationSubtype.MiniCamp) || n.ContainsKey(NotificationSubtype.GameNow));
		Assert.True(n.ContainsKey(NotificationSubtype.GameSoon) && n.ContainsKey(NotificationSubtype.AuctionBid));
	}

	[Fact]
	public void AMissingRecordSkipsOnlyItsRemindersAndContractRepeatsComeASeasonApart()
	{
		NotificationJobs.StartWithReminders();
		// This dictionary is edited in place and the scheduler is expected to see the edits, so
		// they come before Paused.
		Dictionary<string, ProtoNotificationData> records = SVProtoDatabase.GetDataByType<ProtoNotificationData>(true);
		try
		{
			records.Remove("scoutReminder");
			records.Remove("pfaAvailable");
			records.Remove("pfaExpiring");
			records["contractD21"].timesToQueue = 2;
			Dictionary<NotificationSubtype, NotificationManager.LocalNotification> n = Paused();
			Assert.False(n.ContainsKey(NotificationSubtype.Scouting) || n.ContainsKey(NotificationSubtype.PremiumFreeAgent));
			Assert.True(n.ContainsKey(NotificationSubtype.ReactivationDay7));
			// FindAll keeps schedule order, so the first two entries give the gap from the first
			// contract reminder to its repeat.
			List<long> contract = NotificationManager.Instance.Scheduled.FindAll(c => c.id.StartsWith("contractD21")).ConvertAll(c => c.fireTime);
			Assert.Equal((LeagueManager.Instance.SeasonLength + LeagueManager.Instance.PostSeasonLength) * LeagueManager.Instance.WeekLength, contract[1] - contract[0]);
			Host.Pause(false);
		}
		finally
		{
			// Setting the data file drops the records held, so the next use reads them anew, without the changes above.
			SVProtoDatabase.DataFile = SVProtoDatabase.DataFile;
		}
	}

	[Fact]
	public void AReminderAtAnHourOfDayKeepsItsHourInSummerTime()
	{
		// A zone in summer time tomorrow: New York's, or in its winter Sydney's.
		string zone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York").IsDaylightSavingTime(DateTime.UtcNow.AddDays(1)) ? "America/New_York" : "Australia/Sydney";
		// Kept so the finally block can put the variable back, even when it was unset.
		string before = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", zone);
		// TimeZoneInfo caches the local zone, and clearing the cache makes the new TZ apply; the
		// second clear undoes it after the restore.
		TimeZoneInfo.ClearCachedData();
		try
		{
			NotificationJobs.StartWithReminders();
			Assert.Equal(18, SVTime.ToLocalDateTime(Paused()[NotificationSubtype.ReactivationDay1].fireTime).Hour);
			Host.Pause(false);
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", before);
			TimeZoneInfo.ClearCachedData();
		}
	}
}
