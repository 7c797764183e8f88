/*
 * Drives the game's menus through GameRun, tapping named touch areas or screen points and waiting
 * frames, then checks the state name, the sounds playing, option flags, HostServices calls and the
 * PlayerLoop log. Each test starts its own GameRun and returns at once when Fresh.Outside says so.
 * Persistence tests quit a first run and pass its prefs file path to Fresh.Run. A named static
 * method then reads the stored values in a new start, and the file is deleted afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs (J03-J17, J41, J43, J44) from the player's start.</summary>
public class MenuTests
{
	[Fact]
	public void Tapping_the_title_rabbid_makes_it_shout()
	{
		// Every test opens with this guard: the body runs only when Fresh.Outside returns false.
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu();
		run.Player.Wait(20);
		// A point tap, not a named area: the title rabbid is hit by its position after 20 frames,
		// and the shout is checked two frames later.
		run.Player.Tap(700, 400);
		run.Player.Wait(2);
		Assert.True(GameRun.Playing(HSound.VOX_RAB_BWA_98FR));
	}

	[Fact]
	public void The_music_switch_mutes_the_menu_music()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu().Tap("TS_OPTIONS").Tap("TS_SOUND", 2);
		Assert.False(Options.pref_musicOn);
		// Muting leaves the playing music id in place but sets that sound's volume to 0; the
		// second press must bring the same sound back above 0.
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume);
		run.Tap("TS_SOUND", 2);
		Assert.True(Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume > 0f);
	}

	[Fact]
	public void The_sound_switch_silences_button_clicks()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu().Tap("TS_OPTIONS").Tap("TS_SFX");
		Assert.False(Options.pref_soundsOn);
		// With sounds off, pressing options again must not start the button sound. After the wait,
		// sounds go back on and the same press must play it.
		run.Tap("TS_OPTIONS", 0);
		Assert.False(GameRun.Playing(HSound.BUTTON));
		run.Player.Wait(15);
		run.Tap("TS_OPTIONS").Tap("TS_SFX").Tap("TS_OPTIONS", 0);
		Assert.True(GameRun.Playing(HSound.BUTTON));
	}

	[Fact]
	public void The_parental_lock_guards_links_with_the_question()
	{
		if (Fresh.Outside(this)) return;
		// Turning the lock on first shows the info popup, and POPUP_NEXT closes it before a
		// guarded link is tried.
		GameRun run = new GameRun().ToMainMenu().Tap("TS_OPTIONS").Tap("TS_LOCK_BUTTON", 20);
		Assert.True(Options.ParentalLock);
		Assert.True(run.Shows(Strings.get(StringID.PARENTAL_LOCK_INFOS)));
		run.Tap("POPUP_NEXT", 20).Tap("TS_TV", 20);
		Assert.True(run.Shows(Strings.get(StringID.PARENTAL_LOCK_QUESTION)));
		// Cancelling the question counts as a wrong answer: no URL is opened and the bad-answer
		// popup appears, which POPUP_NEXT then closes.
		run.Tap("POPUP_CANCEL", 20);
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("OpenURL"));
		Assert.True(run.Shows(Strings.get(StringID.PARENTAL_LOCK_BAD_ANSWER)));
		run.Tap("POPUP_NEXT", 20).Tap("TS_TV", 20).Tap("POPUP_OK", 2);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("OpenURL http://www.game.example"));
		// The news wait for the answer too.
		run.Tap("TS_NEWS_BUTTON", 20);
		// The news call must not be made while the question is open; it is made, with True, only
		// once POPUP_OK answers.
		Assert.DoesNotContain(HostServices.Calls, c => c.StartsWith("WebNews"));
		run.Tap("POPUP_OK", 2);
		Assert.Contains("WebNews True", HostServices.Calls);
	}

	[Fact]
	public void Switching_the_lock_off_needs_the_grown_up()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu().Tap("TS_OPTIONS");
		// With the lock off the row carries exactly one off overlay. Turning the lock on removes
		// it, and turning it off again restores exactly one, so a stacked duplicate fails.
		Assert.Equal(1, LockRowOffOverlays());
		run.Tap("TS_LOCK_BUTTON", 20).Tap("POPUP_NEXT", 20);
		Assert.Equal(0, LockRowOffOverlays());
		// Cancelling the grown-up question keeps the lock on; only POPUP_OK switches it off.
		run.Tap("TS_OPTIONS").Tap("TS_LOCK_BUTTON", 20).Tap("POPUP_CANCEL", 20);
		Assert.True(Options.ParentalLock);
		run.Tap("POPUP_NEXT", 20).Tap("TS_OPTIONS").Tap("TS_LOCK_BUTTON", 20).Tap("POPUP_OK", 20);
		Assert.False(Options.ParentalLock);
		Assert.Equal(1, LockRowOffOverlays());
	}

	/// <summary>The "off" overlays on the main menu's lock row.</summary>
	private static int LockRowOffOverlays()
	{
		MenuButton row = ((MainMenuState)Main.m_menuScene.state_mainMenu).ParentalLockToggleButton.m_button;
		// Sprite slots can be null and are skipped. A sprite counts only when it belongs to the
		// row's own entity and shows the TS_OFF frame.
		return row.m_spriteEngine.m_sprites.Count(s => s != null && s.entity == row.m_entityEngine.m_entities[row.m_entityId] && s.frame.name == "TS_OFF");
	}

	[Fact]
	public void The_flying_rabbid_held_past_the_edge_comes_back_once_on_the_other_side()
	{
		if (Fresh.Outside(this)) return;
		new GameRun().ToMainMenu();
		TitleScreenFlyingRabbid rabbid = Main.m_menuScene.m_titleScreenFlyingRabbid;
		// The physics transform is found through the background entity whose logic is the menu's
		// flying rabbid.
		Transform body = Main.m_menuScene.m_bgEntityEngine.m_entities.First(e => e != null && e.logic == rabbid).unityPhysicsData.physicsObject.transform;
		int wraps = 0;
		float x = Main.m_mainCam.WorldToViewportPoint(body.position).x;
		for (int i = 0; i < 400; i++)
		{
			// One finger held at (100, 100): Began on the first frame, Stationary on the other
			// 399.
			PlayerLoop.SetInput(new[] { new Touch { fingerId = 0, position = new Vector2(100, 100), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary, tapCount = 1 } }, null, 0f);
			PlayerLoop.RunFrame();
			float next = Main.m_mainCam.WorldToViewportPoint(body.position).x;
			// Viewport x runs from 0 to 1, so a jump of more than half the width in one frame
			// counts as a wrap. For example, 1.02 to -0.01 counts, while steady flight never does.
			if (Mathf.Abs(next - x) > 0.5f) wraps++;
			x = next;
		}
		Assert.Equal(1, wraps);
	}

	[Fact]
	public void Info_shows_the_credits_and_back_returns()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu().Tap("TS_OPTIONS").Tap("TS_INFO");
		run.WaitFor("InfoState");
		Assert.True(run.Shows("CREDITS"));
		run.Tap("MENU_BACK").WaitFor("MainMenuState");
	}

	[Fact]
	public void A_swipe_on_the_star_map_snaps_to_the_next_system_and_keeps_it()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToStarMap();
		Assert.True(run.Shows("0 / 12"));
		// A 300-pixel drag to the left moves one system on. The choice is saved as
		// selectedSolarSystem, and the next system's required star count is shown.
		run.Player.Drag(600, 250, 300, 250, 30);
		run.Player.Wait(30);
		Assert.Equal(1, PlayerPrefs.GetInt("selectedSolarSystem"));
		Assert.True(run.Shows(SolarSystems.systems[1].neededStarCount + " " + Strings.get(StringID.REQUIRED)));
	}

	[Fact]
	public void The_star_maps_last_entry_is_kept_and_the_next_start_reaches_the_shop_from_it()
	{
		if (Fresh.Outside(this)) return;
		GameRun first = new GameRun().ToStarMap();
		// Eight long drags to the left go past the last system to the entry after it, whose index
		// equals the systems' length.
		for (int i = 0; i < 8; i++)
		{
			first.Player.Drag(700, 250, 100, 250, 10);
			first.Player.Wait(20);
		}
		first.Player.Tap(400, 255);
		first.Player.Wait(30);
		Assert.Equal(SolarSystems.systems.Length, Main.selectedSolarSystem);
		// Quitting writes the prefs; a new start on that file must show the next-system text and
		// open the shop from it without exceptions.
		first.Quit();
		Fresh.Run(typeof(MenuTests), nameof(ShopFromTheLastEntry), first.Prefs);
		File.Delete(first.Prefs);
	}

	private static void ShopFromTheLastEntry(string prefs)
	{
		GameRun run = new GameRun(prefs).ToStarMap();
		Assert.True(run.Shows(Strings.get(StringID.SOLAR_SYSTEM_NEXT)));
		run.Tap("MENU1_SHOP_BUTTON").WaitFor("MenuGearState");
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_locked_system_is_refused_and_an_open_one_shows_its_missions()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToStarMap();
		// A 400-pixel drag left lands on a locked system: the centre tap plays the invalid sound
		// and the star map stays.
		run.Player.Drag(600, 250, 200, 250, 10);
		run.Player.Wait(30);
		run.Player.Tap(400, 255);
		run.Player.Wait(2);
		Assert.True(GameRun.Playing(HSound.UI_INVALID_01));
		run.Player.Wait(30);
		Assert.Equal("SolarSystemsState", run.State);
		run.Player.Drag(200, 250, 600, 250, 10);
		run.Player.Wait(30);
		// Dragging back to the first system and tapping it opens its missions.
		run.Player.Tap(400, 255);
		run.WaitFor("MenuMissionsSelectState", 40);
		Assert.Equal(0, Main.selectedSolarSystem);
		// Entering a system saves the options, which sets optionsSaved to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("optionsSaved"));
	}

	[Fact]
	public void A_locked_mission_is_refused_and_the_first_starts_the_game()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMissionSelect();
		Assert.True(run.HasTouch("MISSION_SELECTION_BG_LOCKED"));
		run.Tap("MISSION_SELECTION_BG_LOCKED", 2);
		Assert.True(GameRun.Playing(HSound.UI_INVALID_01));
		run.Player.Wait(20);
		Assert.Equal("MenuScene", run.Scene);
		// The first mission is open: its tap starts the game scene with mission 0 selected.
		run.Tap("MISSION_SELECTION_BG", 5);
		Assert.Equal("GameScene", run.Scene);
		Assert.Equal(0, Main.selectedMission);
	}

	[Fact]
	public void Back_goes_up_one_screen_at_a_time()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMissionSelect();
		run.Back().WaitFor("SolarSystemsState");
		run.Tap("MENU_BACK").WaitFor("MainMenuState");
		// The flying rabbid's and the title rabbid's touch areas, none left from the first visit.
		Assert.Equal(2, run.Player.TouchRects().Count(r => r.Key == "EMPTY"));
	}

	[Fact]
	public void Back_on_the_main_menu_asks_before_quitting_and_quitting_ends_the_analytics_session()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		// J44: the splash started the session.
		int start = HostServices.Calls.IndexOf("FlurryStartSession YOUR_FLURRY_API_KEY");
		Assert.True(start >= 0);
		// The start event must come after the session start call, compared by their indexes in the
		// host call list.
		Assert.True(HostServices.Calls.FindIndex(c => c.StartsWith("FlurryEvent 1_START_SESSION")) > start);
		run.ToMainMenu().Back(20);
		Assert.True(run.Shows(Strings.get(StringID.EXIT_CONFIRMATION_TEXT)));
		run.Tap("POPUP_CANCEL", 20);
		// Cancelling closes the popup and leaves the game running.
		Assert.False(UiNotifications.popupOnScreen);
		Assert.False(run.Player.Quit);
		run.Back(20).Tap("POPUP_OK", 2);
		Assert.True(run.Player.Quit);
		int stop = HostServices.Calls.FindIndex(c => c.StartsWith("FlurryEvent 2_STOP_SESSION"));
		Assert.True(stop >= 0);
		// The stop event comes directly before the end-session call.
		Assert.Equal("FlurryEndSession YOUR_FLURRY_API_KEY", HostServices.Calls[stop + 1]);
	}

	[Fact]
	public void Options_and_coins_are_there_on_the_next_start()
	{
		if (Fresh.Outside(this)) return;
		GameRun first = new GameRun().ToMainMenu().Tap("TS_OPTIONS").Tap("TS_SOUND", 2);
		// Both the sound switch and the added coins must survive the quit, read back as the music
		// flag and the coin count: "False 7".
		Options.AddCoins(7);
		first.Quit();
		Assert.Equal("False 7", Fresh.Run(typeof(MenuTests), nameof(SavedOptions), first.Prefs));
		File.Delete(first.Prefs);
	}

	/// <summary>Read in a new start of the game on the prefs file: music switch and coins.</summary>
	private static string SavedOptions(string prefs)
	{
		new GameRun(prefs);
		return Options.pref_musicOn + " " + Options.s_coins;
	}

	[Fact]
	public void A_window_narrower_than_tall_pauses_the_menu_and_its_music()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu();
		// 400 by 480 is narrower than tall, which enters the small-menu pause with the music
		// volume at 0.
		run.Player.Resize(400, 480);
		run.WaitFor("WRT_SmallMenuPauseState", 5);
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume);
		// The intro ends in the pause: the loop after it starts muted too.
		run.Player.Wait(130);
		Assert.True(GameRun.Playing(HSound.CHILI_WITHOUTVOCALS_01));
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume);
		// Back to 800 by 480 resumes the main menu and raises the music volume above 0 again.
		run.Player.Resize(800, 480);
		run.WaitFor("MainMenuState", 5);
		Assert.True(Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume > 0f);
	}

	[Fact]
	public void The_stored_language_is_read_at_start()
	{
		if (Fresh.Outside(this)) return;
		// A GUID in the name keeps this prefs file apart from any other.
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-lang-" + System.Guid.NewGuid().ToString("N") + ".json");
		// Each prefs key holds a type tag "t" and a value "v"; the language goes in as its int
		// value.
		File.WriteAllText(prefs, "{ \"Language\": {\"t\": \"int\", \"v\": " + (int)Language.En + "} }");
		new GameRun(prefs);
		Assert.Equal(Language.En, Strings.currentLanguage);
		File.Delete(prefs);
	}
}
