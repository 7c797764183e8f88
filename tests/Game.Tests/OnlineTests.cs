using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements, leaderboards, analytics and the host bridge in Main (J18-J22, J40), with the
/// host's services played by HostServices as the player runs them.
/// </summary>
public class OnlineTests
{
	[Fact]
	public void Cow_hits_reaching_the_goal_unlock_the_achievement_and_send_it_to_the_host()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(signedIn: true).ToMainMenu();
		string before = PlayerPrefs.GetString("Achievement_Windows");
		HitCows(10);
		run.Player.Wait(70);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_HIT_COWS"));
		Assert.Equal(before + "C", PlayerPrefs.GetString("Achievement_Windows"));
		Assert.Contains("AchievementUnlock 9 C", HostServices.Calls);
		Assert.Contains(HostServices.Calls, c => c.StartsWith("FlurryEvent 24_ACHIEVEMENTS"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_lifetime_goal_one_short_does_not_unlock_and_an_unlock_fires_once()
	{
		if (Fresh.Outside(this)) return;
		// A previous run saved 8 cow hits.
		GameRun run = new GameRun(WritePrefs("\"tracking_HitCowCount\": {\"t\": \"float\", \"v\": 8}")).ToMainMenu();
		HitCows(1);
		run.Player.Wait(70);
		Assert.NotEqual(1, PlayerPrefs.GetInt("achievement_HIT_COWS"));
		Assert.DoesNotContain(HostServices.Calls, c => c.StartsWith("AchievementUnlock"));
		HitCows(1);
		run.Player.Wait(70);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_HIT_COWS"));
		HitCows(1);
		run.Player.Wait(70);
		Assert.Single(HostServices.Calls, c => c.StartsWith("AchievementUnlock"));
	}

	[Fact]
	public void The_achievements_screen_lists_a_saved_unlock_first_once_signed_in()
	{
		if (Fresh.Outside(this)) return;
		// A previous run unlocked the UFO achievement (key E) before the player signed in.
		GameRun run = new GameRun(WritePrefs("\"achievement_HIT_UFOS\": {\"t\": \"int\", \"v\": 1}", "\"Achievement_Windows\": {\"t\": \"string\", \"v\": \"E\"}"), signedIn: true);
		Assert.Contains("AchievementUnlock 11 E", HostServices.Calls);
		run.ToMainMenu().Tap("TS_ACHIEVEMENT_BTN");
		run.WaitFor("AchievementState", 10);
		Assert.Equal("E", Achievements.AchievementList[0].KEY);
		Assert.False(Achievements.AchievementList[0].IS_LOCKED_OFFLINE);
		Assert.True(Achievements.AchievementList[1].IS_LOCKED_OFFLINE);
		List<KeyValuePair<string, Vector2>> texts = run.Player.Texts();
		Assert.True(texts.Find(t => t.Key == "UFO hunter").Value.y > texts.Find(t => t.Key == "Cow kicker").Value.y);
		run.Back();
		Assert.Equal("MainMenuState", run.State);
	}

	[Fact]
	public void Without_sign_in_neither_the_achievements_nor_the_leaderboards_screen_opens()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu();
		run.Tap("TS_ACHIEVEMENT_BTN").Tap("TS_LEADERBOARD_BTN");
		Assert.Equal("MainMenuState", run.State);
		Assert.Contains("AchievementBtnClick (message: cannot sign in)", HostServices.Calls);
		Assert.Contains("LeaderboardBtnClick (message: cannot sign in)", HostServices.Calls);
	}

	[Fact]
	public void The_leaderboards_screen_shows_the_host_rows_and_switches_tabs()
	{
		if (Fresh.Outside(this)) return;
		// The stored best of 120 coins is sent at sign-in and comes back ranked.
		GameRun run = new GameRun(WritePrefs("\"LeaderBoard_Windows_2\": {\"t\": \"string\", \"v\": \"120\"}"), signedIn: true);
		Assert.Contains("LeaderBoardsSubmitScore COLLECTED_COINS 120", HostServices.Calls);
		run.ToMainMenu().Tap("TS_LEADERBOARD_BTN");
		run.WaitFor("LeaderboardState", 10);
		Assert.True(run.Shows("Player1"));
		Assert.True(run.Shows("00:00:00"));
		Assert.False(run.Shows("120"));
		run.Tap("Total coins");
		xboxLeaderboardInfo row = Leaderboard.XboxLeaderboard[1].Avaliable_Items[0];
		Assert.Equal("120", row.SCORE);
		Assert.True(run.Shows(row.ID + "."));
		Assert.True(run.Shows(row.NAME));
		Assert.True(run.Shows(row.SCORE));
		Assert.False(run.Shows("00:00:00"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_won_mission_with_a_new_coin_best_submits_it()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(signedIn: true);
		FlyFirstMission(run);
		Assert.Contains("LeaderBoardsSubmitScore COLLECTED_COINS 3", HostServices.Calls);
		Assert.Equal("3", PlayerPrefs.GetString("LeaderBoard_Windows_2"));
		Assert.Equal("3", Leaderboard.XboxLeaderboard[1].Avaliable_Items[0].SCORE);
	}

	[Fact]
	public void A_coin_total_that_only_equals_the_stored_best_is_not_submitted()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(WritePrefs("\"LeaderBoard_Windows_2\": {\"t\": \"string\", \"v\": \"3\"}"));
		FlyFirstMission(run);
		Assert.Equal(3, Main.m_gameScene.m_collectedCoins);
		// Only the coins board: the flight's distance is a new best of its own.
		Assert.DoesNotContain(HostServices.Calls, c => c.StartsWith("LeaderBoardsSubmitScore COLLECTED_COINS"));
		Assert.Equal("3", PlayerPrefs.GetString("LeaderBoard_Windows_2"));
	}

	[Fact]
	public void A_won_mission_asks_for_a_rating_once_when_the_second_system_has_a_star()
	{
		if (Fresh.Outside(this)) return;
		// The gate is Missions.GetWonStars(1, 0): the second system's first mission. The first
		// system's first mission has a star too, so it starts without its tutorial.
		GameRun run = new GameRun(WritePrefs(Star(1, 0), Star(2, 0)), admin: true).ToMissionSelect();
		run.Tap("1").WaitFor("GameIntroState");
		WinByAdmin(run);
		Assert.Single(HostServices.Calls, c => c.StartsWith("ShowRateItPopup True"));
		Assert.Equal(RateItPopupStatus.LATER, Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN));
		Assert.True(PlayerPrefs.GetFloat("RateItPopupTime") > 0f);
		run.Tap("MENU_BACK").WaitFor("GameState");
		WinByAdmin(run);
		Assert.Single(HostServices.Calls, c => c.StartsWith("ShowRateItPopup"));
	}

	[Fact]
	public void The_host_rate_status_and_facebook_token_are_kept_in_the_saved_prefs()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		Assert.Equal(RateItPopupStatus.NOTSHOWN, Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN));
		Assert.Equal(RateItPopupStatus.NEVER, Main.GetSetRateItPopupStatus(RateItPopupStatus.NEVER));
		Assert.Equal(RateItPopupStatus.NEVER, Main.GetSetRateItPopupStatus(RateItPopupStatus.NOTSHOWN));
		Assert.Equal("", Main.HandleFaceBookAccessTocken("AccessToken"));
		Assert.Equal("token-1", Main.HandleFaceBookAccessTocken("AccessToken", "token-1"));
		Assert.Equal("token-1", Main.HandleFaceBookAccessTocken("AccessToken"));
		// Saved at once, as the host may end the app without a quit.
		string saved = File.ReadAllText(run.Prefs);
		Assert.Contains("\"AccessToken\": {\"t\": \"string\", \"v\": \"token-1\"}", saved);
		Assert.Contains("\"RateItPopupStatus\": {\"t\": \"int\", \"v\": " + (int)RateItPopupStatus.NEVER + "}", saved);
	}

	[Fact]
	public void Without_a_host_every_call_does_nothing_and_the_game_still_runs()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		foreach (FieldInfo field in typeof(Main).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (field.Name.StartsWith("Delegate_")) field.SetValue(null, null);
		}
		HostServices.Calls.Clear();
		Assert.False(Main.Call_Delegate_IsInternetConnected());
		Assert.False(Main.Call_Delegate_CheckForUpdate());
		Assert.Empty(Main.Call_Delegate_GetDeviceInfo());
		run.ToMainMenu().Tap("TS_ACHIEVEMENT_BTN").Tap("TS_LEADERBOARD_BTN");
		Assert.Equal("MainMenuState", run.State);
		HitCows(10);
		run.Player.Wait(70);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement_HIT_COWS"));
		run.Back().Tap("POPUP_OK");
		Assert.True(run.Player.Quit);
		Assert.Empty(HostServices.Calls);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	/// <summary>Cow kicks as Cow counts them, one at a time.</summary>
	private static void HitCows(int count)
	{
		for (int i = 0; i < count; i++)
		{
			AchievementManager.Instance.IncrementTrackingField(AchievementManager.TrackingField.HitCowCount, 1f, false);
		}
	}

	/// <summary>The first system's first mission, launched flat to the right through its line of 3 coins, up to the summary.</summary>
	private static void FlyFirstMission(GameRun run)
	{
		run.ToMission(0, 0).ToPlay();
		run.Player.Drag(400, 240, 700, 240, 5);
		run.WaitFor("SummaryState", 150);
	}

	/// <summary>The admin panel's win, from the mission's intro or play, up to the summary.</summary>
	private static void WinByAdmin(GameRun run)
	{
		run.Back().WaitFor("PauseState");
		run.Tap("Admin menu").WaitFor("AdminState");
		run.Tap("Win").WaitFor("SummaryState", 100);
	}

	private static string Star(int system, int slot)
	{
		return "\"" + Missions.getMissionIdString(system, slot) + "\": {\"t\": \"int\", \"v\": 1}";
	}

	/// <summary>A PlayerPrefs file as a previous run left it, in the stand-in's format.</summary>
	private static string WritePrefs(params string[] entries)
	{
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(path, "{\n  " + string.Join(",\n  ", entries) + "\n}\n");
		return path;
	}
}
