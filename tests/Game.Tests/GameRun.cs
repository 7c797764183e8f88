using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run of the game started as the console player starts it, with a PlayerPrefs file of its own
/// (give the same file to a second run to start where the first saved).
/// </summary>
public class GameRun
{
	public readonly Player Player;
	public readonly string Prefs;

	public GameRun(string prefs = null, bool admin = false, bool signedIn = false, string prices = null)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Player = new Player(800, 480, Prefs, prices, admin, signedIn);
		Player.Wait(1);
		Assert.True(PlayerLoop.Exceptions.Count == 0, string.Join("\n", PlayerLoop.Exceptions));
	}

	public string State { get { return Player.StateName; } }
	public string Scene { get { return Player.SceneName; } }

	/// <summary>Runs frames until the state is current, failing after max frames.</summary>
	public GameRun WaitFor(string state, int max = 400)
	{
		for (int i = 0; i < max && State != state; i++) Player.Wait(1);
		Assert.Equal(state, State);
		return this;
	}

	/// <summary>Taps the text or touch area of that name, failing if none is on screen.</summary>
	public GameRun Tap(string name, int framesAfter = 15)
	{
		Assert.True(Player.TapText(name), name + " is not on screen");
		Player.Wait(framesAfter);
		return this;
	}

	public GameRun Back(int framesAfter = 15)
	{
		Player.Back();
		Player.Wait(framesAfter);
		return this;
	}

	public bool Shows(string text)
	{
		return Player.Texts().Exists(t => t.Key.Contains(text));
	}

	public bool HasTouch(string name)
	{
		return Player.TouchRects().Exists(r => r.Key == name);
	}

	public Rect TouchRect(string name)
	{
		return Player.TouchRects().Find(r => r.Key == name).Value;
	}

	/// <summary>True while a sound of that clip is alive in the sound engine.</summary>
	public static bool Playing(HSound sound)
	{
		return Array.Exists(Main.m_soundEngine.m_sounds, s => s.alive && s.clip != null && s.clip.name == sound.ToString());
	}

	/// <summary>The last score sent to the host for that leaderboard.</summary>
	public static long Submitted(string board)
	{
		string call = HostServices.Calls.Last(c => c.StartsWith("LeaderBoardsSubmitScore " + board + " "));
		return long.Parse(call.Substring(call.LastIndexOf(' ') + 1));
	}

	public GameRun ToMainMenu()
	{
		Player.Tap(400, 240);
		return WaitFor("MainMenuState");
	}

	public GameRun ToStarMap()
	{
		ToMainMenu().Tap("MENU1_PLAY_BUTTON");
		return WaitFor("SolarSystemsState");
	}

	/// <summary>The star map's system in the middle of the screen is opened.</summary>
	public GameRun ToMissionSelect()
	{
		ToStarMap();
		Player.Tap(400, 255);
		return WaitFor("MenuMissionsSelectState");
	}

	/// <summary>The mission of that system (counted from 0) picked from the star map, up to its intro.</summary>
	public GameRun ToMission(int system, int mission)
	{
		ToStarMap();
		for (int i = 0; i < system; i++)
		{
			Player.Drag(600, 250, 300, 250, 30);
			Player.Wait(30);
		}
		Player.Tap(400, 255);
		return WaitFor("MenuMissionsSelectState").Pick(mission);
	}

	/// <summary>The nth mission button of the mission list, from the left, up to its intro.</summary>
	public GameRun Pick(int mission)
	{
		Player.Wait(20);
		Rect button = Player.TouchRects().Where(r => r.Key.StartsWith("MISSION_SELECTION_BG")).Select(r => r.Value).OrderBy(r => r.x).ElementAt(mission);
		Player.Tap(button.center.x, button.center.y);
		return WaitFor("GameIntroState", 30);
	}

	/// <summary>From the intro to the play, closing the launch picture that the first mission shows.</summary>
	public GameRun ToPlay()
	{
		for (int i = 0; i < 150 && State != "GameState"; i++)
		{
			if (State == "TutorialImageState" && UiNotifications.popupOnScreen) Player.Tap(400, 240);
			else Player.Wait(1);
		}
		return WaitFor("GameState", 20);
	}

	/// <summary>Taps the touch area of that name that is the nth from the top of the screen.</summary>
	public GameRun TapNth(string name, int n)
	{
		Rect rect = Player.TouchRects().Where(r => r.Key == name).Select(r => r.Value).OrderByDescending(r => r.yMax).ElementAt(n);
		Player.Tap(rect.center.x, rect.center.y);
		Player.Wait(15);
		return this;
	}

	/// <summary>Ends the run as closing the app does (Unity writes PlayerPrefs on quit).</summary>
	public void Quit()
	{
		Player.Exit();
	}
}
