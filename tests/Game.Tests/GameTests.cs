using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene (J27-J39, J42): a mission played from the player's start, from the launch to the
/// summary, and the rules the end of a mission rests on.
/// </summary>
public class GameTests
{
	[Fact]
	public void A_swipe_from_the_batter_launches_the_rabbid_after_the_intro()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0);
		run.Player.Wait(10);
		Assert.True(run.Shows("COLLECT 3 COINS"));
		Assert.True(Main.m_gameScene.MissionDescriptionBig.Shown);
		run.ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		// Far from the batter, then too short: no launch.
		run.Player.Drag(700, 40, 790, 60, 8);
		run.Player.Drag(380, 240, 400, 250, 8);
		run.Player.Wait(5);
		Assert.False(rabbid.m_hasBeenLaunched);
		Launch(run);
		Assert.True(rabbid.m_hasBeenLaunched);
		run.Player.Wait(10);
		Assert.True(rabbid.m_pos.x > 50f && rabbid.m_speed.x > 0f);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_space_cannon_holds_the_rabbid_then_fires_it_along_its_barrel()
	{
		if (Fresh.Outside(this)) return;
		// System 2, mission 4 (cows and a cannon): admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMission(1, 3).ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		Launch(run);
		Assert.True(Until(run, () => rabbid.m_rigidbody.GetComponent<HingeJoint>() != null, 60));
		Assert.Equal(0f, Main.m_gameScene.m_gameEntityEngine.m_entities[rabbid.m_bodyEntId].visualData.scale);
		run.Player.Wait(3);
		Assert.Equal(Vector2.zero, rabbid.m_speed);
		Assert.True(Until(run, () => rabbid.m_rigidbody.GetComponent<HingeJoint>() == null, 20));
		Assert.True(GameRun.Playing(HSound.CANNON_FIRE));
		// The cannon at 80 degrees fires 10 degrees above the horizontal, at 1000 x its power 0.6.
		Vector2 velocity = rabbid.m_rigidbody.velocity;
		Assert.Equal(10f, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, 1);
		Assert.Equal(600f, velocity.magnitude, 0);
		Assert.Equal(1f, Main.m_gameScene.m_gameEntityEngine.m_entities[rabbid.m_bodyEntId].visualData.scale);
	}

	[Fact]
	public void Holding_the_boost_button_fires_the_jetpack_while_there_is_fuel()
	{
		if (Fresh.Outside(this)) return;
		// Mission 4 (land on a planet) is not won on the way.
		GameRun run = new GameRun(admin: true).ToMission(0, 3).ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		Launch(run);
		run.Player.Wait(10);
		float fuel = rabbid.m_fuel;
		float speed = rabbid.m_speed.magnitude;
		Touch(new Vector2(600, 200), TouchPhase.Began);
		for (int i = 0; i < 10; i++) Touch(new Vector2(600, 200), TouchPhase.Stationary);
		Assert.True(rabbid.m_isBoosting);
		Assert.True(rabbid.m_speed.magnitude > speed + 50f);
		Assert.Equal(fuel - 10 * 0.2f, rabbid.m_fuel, 2);
		Touch(new Vector2(600, 200), TouchPhase.Ended);
		fuel = rabbid.m_fuel;
		run.Player.Wait(10);
		Assert.False(rabbid.m_isBoosting);
		Assert.Equal(fuel, rabbid.m_fuel);

		// As after a long boost: the tank runs dry under the finger and the refill button shows.
		rabbid.m_fuel = 0.5f;
		Touch(new Vector2(600, 200), TouchPhase.Began);
		for (int i = 0; i < 10; i++) Touch(new Vector2(600, 200), TouchPhase.Stationary);
		Assert.False(rabbid.m_isBoosting);
		Assert.Equal(0f, rabbid.m_fuel);
		Touch(new Vector2(600, 200), TouchPhase.Ended);
		run.Player.Wait(2);
		Assert.True(run.HasTouch("REFILL_ICON"));
		// Pressed again with the tank dry: the jetpack only sputters, its flame stays off.
		Touch(new Vector2(600, 200), TouchPhase.Began);
		Touch(new Vector2(600, 200), TouchPhase.Ended);
		Assert.False(rabbid.m_jetpackFx.GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void Coins_picked_up_in_flight_go_to_the_saved_coins()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		GameScene scene = Main.m_gameScene;
		// Waiting coins shine: their frames run through COIN_1 to COIN_14.
		Assert.True(Until(run, () => scene.m_gameSpriteEngine.m_sprites.Any(s => s != null && s.frame.name == "COIN_8"), 100));
		Assert.Equal(0, scene.m_collectedCoins);
		Launch(run);
		Assert.True(Until(run, () => scene.m_collectedCoins >= 2, 40));
		Assert.Equal(scene.m_collectedCoins, Options.s_coins);
		Assert.True(GameRun.Playing(HSound.COLLECT_COIN));
	}

	[Fact]
	public void A_blue_coin_ring_reached_in_flight_bursts_into_six_coins_all_around_the_planet()
	{
		if (Fresh.Outside(this)) return;
		// Mission 2 of system 2 (collect coins, blue rings on the way): admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMission(1, 1).ToPlay();
		FEntityEngine engine = Main.m_gameScene.m_gameEntityEngine;
		Func<List<IEntityLogic>> coins = () => engine.m_entities.Where(e => e != null && e.logic is Coin).Select(e => e.logic).ToList();
		List<IEntityLogic> before = coins();
		Launch(run);
		Assert.True(Until(run, () => coins().Except(before).Count() == 6, 40));
		Vector2 planet = Main.m_gameScene.m_planets[Planet.nearestPlanet].m_pos;
		List<float> angles = coins().Except(before).Select(c => engine.m_entities[((Coin)c).m_entityId].position).Select(p => Mathf.Atan2(p.y - planet.y, p.x - planet.x) * Mathf.Rad2Deg).OrderBy(a => a).ToList();
		for (int i = 1; i < 6; i++) Assert.Equal(60f, angles[i] - angles[i - 1], 0);
	}

	[Fact]
	public void Cows_and_ufos_hit_on_the_way_are_counted()
	{
		if (Fresh.Outside(this)) return;
		// Mission 2 of system 1: hit a cow.
		GameRun run = new GameRun(admin: true).ToMission(0, 1).ToPlay();
		Launch(run);
		run.Player.Hold(600, 200, 60);
		Assert.Equal(1, Main.m_gameScene.m_cowHitCounter);
		Assert.Equal(0, Main.m_gameScene.m_ufoHitCounter);
		run.WaitFor("SummaryState").Player.Wait(20);
		Assert.True(run.Shows("MISSION COMPLETE"));
		// Mission 1 of system 2: hit a UFO.
		run.TapNth("PAUSE_BOX", 0);
		run.WaitFor("MenuMissionsSelectState", 60).Back(30);
		run.Player.Drag(600, 250, 300, 250, 30);
		run.Player.Wait(30);
		run.Player.Tap(400, 255);
		run.WaitFor("MenuMissionsSelectState").Pick(0).ToPlay();
		Assert.Equal(0, Main.m_gameScene.m_cowHitCounter);
		Launch(run);
		run.Player.Hold(600, 200, 30);
		Assert.Equal(1, Main.m_gameScene.m_ufoHitCounter);
		// The hit saucer spins about its axis.
		Transform ufo = Main.m_gameScene.m_gameEntityEngine.m_entities.First(e => e != null && e.logic is Ufo).visualData.m_transform;
		Assert.True(Until(run, () => { Vector3 f = ufo.localRotation * Vector3.forward; return Mathf.Abs(Mathf.Atan2(f.x, f.z)) * Mathf.Rad2Deg > 20f; }, 30));
		run.WaitFor("SummaryState").Player.Wait(20);
		Assert.True(run.Shows("MISSION COMPLETE"));
	}

	[Fact]
	public void A_duck_on_the_first_planet_is_hit_by_a_flight_into_it_and_wins_its_mission()
	{
		if (Fresh.Outside(this)) return;
		// Mission 4 of system 3: hit a duck. Admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMission(2, 3).ToPlay();
		run.Player.Drag(380, 240, 525, 285, 8);
		Assert.True(Until(run, () => Main.m_gameScene.m_duckHitCounter == 1, 150));
		Assert.True(GameRun.Playing(HSound.DUCK_BOUNCE));
		run.WaitFor("SummaryState").Player.Wait(20);
		Assert.True(run.Shows("MISSION COMPLETE"));
	}

	[Fact]
	public void A_timed_flight_panel_counts_the_whole_seconds_in_flight()
	{
		if (Fresh.Outside(this)) return;
		// Mission 3 of system 2: fly for 10 seconds. Admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMission(1, 2).ToPlay();
		Launch(run);
		Assert.True(Until(run, () => Timer.TimerValue >= 4.1f, 200));
		run.Player.Wait(1);
		Assert.True(run.Shows("FLY FOR 10 SECONDS 4/10"));
	}

	[Fact]
	public void The_hud_shows_the_time_stars_distance_fuel_and_progress()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		GameScene scene = Main.m_gameScene;
		FSprite fuel = scene.m_uiSpriteEngine.m_sprites.First(s => s != null && s.frame.name == "FUEL_FILL");
		float fullWidth = fuel.width;
		// A steep launch: one coin on the way, a long flight.
		run.Player.Drag(380, 240, 431, 99, 8);
		Assert.True(Until(run, () => scene.m_collectedCoins == 1, 60));
		run.Player.Wait(2);
		Assert.True(run.Shows("COLLECT 3 COINS 1/3"));
		Assert.True(run.Shows(ToolBox.getTimeStringFromSeconds(Timer.TimerValue)));
		Assert.True(run.Shows(((int)Mathf.Ceil(scene.m_travelledDistance)).ToString("0000000")));
		Assert.Equal(0, LostChronoStars(scene));
		run.Player.Hold(600, 200, 10);
		Assert.True(fuel.width < fullWidth);
		// Three stars until the first time objective (8 s), two after it.
		Assert.True(Until(run, () => Timer.TimerValue >= 7.9f, 300));
		Assert.Equal(0, LostChronoStars(scene));
		run.Player.Wait(4);
		Assert.Equal(1, LostChronoStars(scene));
	}

	[Fact]
	public void A_tutorial_hint_stays_until_its_action_is_done()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		Assert.True(run.Shows("Throw your rabbid"));
		run.Player.Drag(380, 240, 431, 99, 8);
		run.Player.Wait(15);
		Assert.False(run.Shows("Throw your rabbid"));
		Assert.True(run.Shows("Touch the screen to fire the jetpack"));
		run.Player.Wait(30);
		Assert.True(run.Shows("Touch the screen to fire the jetpack"));
		run.Player.Tap(600, 200);
		run.Player.Wait(15);
		Assert.False(run.Shows("Touch the screen to fire the jetpack"));
		Assert.Equal("GameState", run.State);
	}

	[Fact]
	public void The_shop_hint_pulses_the_shop_button_until_the_boost_panel_is_opened()
	{
		if (Fresh.Outside(this)) return;
		// Mission 3 of system 1 asks to equip bonuses: admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMissionSelect();
		float width = run.TouchRect("MENU1_SHOP_BUTTON").width;
		run.Pick(2).ToPlay().Player.Wait(20);
		Assert.True(run.Shows("Equip bonuses before a mission"));
		Assert.NotEqual(width, run.TouchRect("MENU1_SHOP_BUTTON").width);
		run.Tap("MENU1_SHOP_BUTTON", 10);
		Assert.False(run.Shows("Equip bonuses before a mission"));
		Assert.Equal(width, run.TouchRect("MENU1_SHOP_BUTTON").width);
	}

	[Fact]
	public void Pause_resumes_retries_and_goes_back_to_the_map()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		run.Player.Drag(380, 240, 431, 99, 8);
		int loop = Main.m_soundEngine.playSound(AudioStorage.get(HSound.CANNON_LOOP), 0.7f, true);
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		Assert.False(run.Shows("Admin menu"));
		Vector2 pos = rabbid.m_pos;
		float time = Timer.TimerValue;
		run.Player.Wait(10);
		Assert.Equal(pos, rabbid.m_pos);
		Assert.Equal(time, Timer.TimerValue);
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[loop].volume);
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume);
		// The back key resumes, as the top button does, with the sounds as loud as before.
		run.Back(5).WaitFor("GameState");
		Assert.NotEqual(pos, rabbid.m_pos);
		Assert.Equal(0.7f, Main.m_soundEngine.m_sounds[loop].volume);
		Assert.True(Main.m_soundEngine.m_sounds[AudioStorage.playingMusicId].volume > 0f);
		// The effects switched off in the pause: the live sounds stay silent as the top button resumes.
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.TapNth("PAUSE_BOX", 2).Tap("TS_SFX", 5);
		Assert.False(Options.pref_soundsOn);
		run.TapNth("PAUSE_BOX", 0);
		run.WaitFor("GameState", 20);
		Assert.Equal(0f, Main.m_soundEngine.m_sounds[loop].volume);
		// Retry: a new try of the mission, not launched yet.
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.Tap("MENU_BACK", 20).WaitFor("GameState");
		Assert.False(Main.m_gameScene.m_flyingRabbid.m_hasBeenLaunched);
		Assert.Equal(0f, Timer.TimerValue);
		Assert.Equal(2, FlurryWin8.TryID);
		// The retry button of the game screen is one more try.
		run.Tap("SYMBOL_RETRY", 20).WaitFor("GameState");
		Assert.Equal(3, FlurryWin8.TryID);
		// Back to the map, after a small window in the pause: the map is a new screen all the same.
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.Player.Resize(400, 480);
		run.Player.Wait(2);
		run.Player.Resize(800, 480);
		run.Player.Wait(2);
		run.TapNth("PAUSE_BOX", 1);
		run.WaitFor("MenuMissionsSelectState", 30);
		Assert.Equal("MenuScene", run.Scene);
		Assert.True(Main.IsStateChanged());
	}

	[Fact]
	public void A_won_mission_ends_in_the_summary_with_a_reward_for_its_new_stars_only()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		Launch(run);
		run.WaitFor("SolarSystemUnlockState", 90).WaitFor("SummaryState", 90).Player.Wait(20);
		Assert.True(run.Shows("MISSION COMPLETE"));
		// 3 coins picked up and 5 + 10 + 15 for the three stars.
		Assert.Equal(3, Main.m_gameScene.m_collectedCoins);
		Assert.Equal(33, Options.s_coins);
		Assert.True(Until(run, () => run.Shows("+ 30"), 90));
		// The coin counter counts the reward up to the saved coins.
		Assert.True(Until(run, () => run.Shows("33"), 60));
		// Retry and win again with the same three stars: only the coins picked up.
		run.TapNth("MENU_BACK", 0);
		run.WaitFor("GameState", 20);
		Launch(run);
		run.WaitFor("SummaryState", 200);
		Assert.True(Main.m_gameScene.m_lastMissionSucceeded);
		Assert.Equal(0, Main.m_gameScene.m_missionCoinsEarned);
		Assert.Equal(33 + 3, Options.s_coins);
		run.Player.Wait(90);
		Assert.False(run.Shows("+ "));
	}

	[Fact]
	public void A_landing_mission_is_won_by_resting_on_its_planet_and_submits_its_flight_bests()
	{
		if (Fresh.Outside(this)) return;
		// Mission 4 of system 1, land on Luna: admin mode opens it.
		GameRun run = new GameRun(admin: true).ToMission(0, 3).ToPlay();
		GameScene scene = Main.m_gameScene;
		FlyingRabbid rabbid = scene.m_flyingRabbid;
		// A launch on a slight climb heads for the target planet.
		run.Player.Drag(380, 240, 525, 279, 8);
		Assert.True(Until(run, () => rabbid.m_groundPlanet != null && rabbid.m_groundPlanet.m_missionTag == "PLANET_LUNA", 150));
		// It stays on the surface until a second on the ground wins the mission.
		run.Player.Wait(20);
		Assert.True(rabbid.m_isOnGround);
		Assert.Equal("GameState", run.State);
		run.WaitFor("SolarSystemUnlockState", 90);
		Assert.True(scene.m_lastMissionSucceeded);
		Assert.Equal(3, Missions.GetWonStars(0, 3));
		// The summary sends the flight's time and distance, new bests, to the leaderboards.
		run.WaitFor("SummaryState", 90);
		Assert.Contains("LeaderBoardsSubmitScore TRAVELLED_DISTANCE " + (long)scene.m_travelledDistance, HostServices.Calls);
		Assert.InRange(GameRun.Submitted("WITHOUT_FAILS_FLIGHT_TIME"), (long)Timer.TimerValue - 1, (long)Timer.TimerValue);
		Assert.Equal(((long)scene.m_travelledDistance).ToString(), PlayerPrefs.GetString("LeaderBoard_Windows_3"));
	}

	[Fact]
	public void Reaching_the_stars_of_the_next_system_unlocks_it_with_a_popup()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		Launch(run);
		run.WaitFor("SummaryState", 200);
		Assert.Equal(0, PlayerPrefs.GetInt("SolarSystemUnlocked1"));
		// Next: mission 2, whose three stars make the 6 that system 2 needs.
		run.TapNth("MENU_BACK", 1);
		run.WaitFor("GameIntroState", 20).ToPlay();
		Launch(run);
		run.Player.Hold(600, 200, 60);
		run.WaitFor("SolarSystemUnlockState", 30);
		Assert.True(Until(run, () => UiNotifications.popupOnScreen, 30));
		Assert.Equal(PopupType.LevelUnlock, UiNotifications.getCurrentPoup().type);
		Assert.Equal(1, PlayerPrefs.GetInt("SolarSystemUnlocked1"));
		run.Player.Wait(60);
		Assert.Equal("SolarSystemUnlockState", run.State);
		run.Back(5);
		run.WaitFor("SummaryState", 90);
		Assert.Equal(6, Options.stat_starCount);
	}

	[Fact]
	public void After_the_last_mission_of_the_last_system_the_menu_opens_on_the_credits()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(admin: true).ToMission(11, 3).ToPlay();
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.Tap("ADMIN MENU", 20).WaitFor("AdminState");
		run.Tap("Win", 5);
		run.WaitFor("SummaryState", 120);
		Assert.True(Main.CameFromGameEnd);
		run.WaitFor("InfoState", 300);
		Assert.Equal("MenuScene", run.Scene);
	}

	[Fact]
	public void The_admin_panel_sets_the_coins_wins_and_cycles_the_language()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(admin: true).ToMission(0, 0).ToPlay();
		run.Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.Tap("ADMIN MENU", 20).WaitFor("AdminState");
		Language language = Strings.currentLanguage;
		run.Tap("Language: French", 5);
		Assert.NotEqual(language, Strings.currentLanguage);
		Assert.Equal((int)Strings.currentLanguage, PlayerPrefs.GetInt("Language"));
		// The coins slider, to its right end; leaving the panel reloads the mission.
		Rect slider = run.Player.TouchRects().Where(r => r.Key == "GAME_CRAP").Select(r => r.Value).OrderByDescending(r => r.width).First();
		run.Player.Drag(slider.center.x, slider.center.y, slider.xMax - 2, slider.center.y, 10);
		run.Player.Wait(2);
		Assert.True(run.Shows("10000/10000"));
		run.TapNth("GAME_CRAP", 1);
		run.WaitFor("GameIntroState", 20);
		Assert.Equal(10000, Options.s_coins);
		// Win: the mission ends as won.
		run.ToPlay().Tap("PAUSE_BOX", 20).WaitFor("PauseState");
		run.Tap("ADMIN MENU", 20).WaitFor("AdminState");
		run.Tap("Win", 5);
		run.WaitFor("SummaryState", 120);
		Assert.True(Main.m_gameScene.m_lastMissionSucceeded);
	}

	[Fact]
	public void A_window_narrower_than_tall_pauses_the_game_until_it_is_wide_again()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0);
		// Wide again in the intro, the mission is still shown.
		run.Player.Wait(10);
		run.Player.Resize(400, 480);
		run.Player.Wait(10);
		run.Player.Resize(800, 480);
		run.Player.Wait(10);
		Assert.True(run.Shows("COLLECT 3 COINS"));
		run.ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		run.Player.Drag(380, 240, 431, 99, 8);
		// The try's time up to the pause is counted once.
		TimeSpan tried = FlurryWin8.tryTime;
		DateTime start = FlurryWin8.firstTryStartTime;
		System.Threading.Thread.Sleep(200);
		run.Player.Resize(400, 480);
		run.Player.Wait(2);
		Assert.True(FlurryWin8.tryTime - tried <= DateTime.Now - start);
		Assert.Equal("WRT_SmallGamePauseState", run.State);
		Assert.True(run.Shows("Go full screen to play."));
		Vector2 pos = rabbid.m_pos;
		run.Player.Wait(10);
		Assert.Equal(pos, rabbid.m_pos);
		run.Player.Resize(800, 480);
		run.Player.Wait(2);
		Assert.Equal("GameState", run.State);
		Assert.False(run.Shows("Go full screen to play."));
		run.Player.Wait(5);
		Assert.NotEqual(pos, rabbid.m_pos);
	}

	[Fact]
	public void Progress_is_there_again_in_the_next_run()
	{
		if (Fresh.Outside(this)) return;
		GameRun first = new GameRun().ToMission(0, 0).ToPlay();
		Launch(first);
		first.WaitFor("SummaryState", 200);
		first.Quit();
		Assert.Equal("3 / 12, 33 coins, 3 stars, 2 open", Fresh.Run(typeof(GameTests), nameof(SavedProgress), first.Prefs));
		File.Delete(first.Prefs);
	}

	/// <summary>Read in a new start of the game on the prefs file: the star map, coins and the mission list.</summary>
	private static string SavedProgress(string prefs)
	{
		GameRun run = new GameRun(prefs).ToStarMap();
		run.Player.Wait(20);
		string starMap = run.Shows("3 / 12") ? "3 / 12" : "?";
		run.Player.Tap(400, 255);
		run.WaitFor("MenuMissionsSelectState").Player.Wait(20);
		return starMap + ", " + Options.s_coins + " coins, " + StarsOnMissionList() + " stars, " + run.Player.TouchRects().Count(r => r.Key == "MISSION_SELECTION_BG") + " open";
	}

	[Fact]
	public void Stars_come_from_the_time_objectives_and_only_new_stars_pay_their_reward()
	{
		if (Fresh.Outside(this)) return;
		new GameRun();
		Missions.load(0);
		// Mission 1 of system 1: objectives 8 s and 15 s.
		Assert.Equal(3, Missions.getStarsForTime(0, 7.9f));
		Assert.Equal(2, Missions.getStarsForTime(0, 8f));
		Assert.Equal(2, Missions.getStarsForTime(0, 14.9f));
		Assert.Equal(1, Missions.getStarsForTime(0, 15f));
		// Rewards 5, 10 and 15: a third star added to two pays the third's, two new ones the last two.
		GameState game = (GameState)Main.m_gameScene.state_game;
		Assert.Equal(15, game.GetEarnedCoins(3, 1));
		Assert.Equal(25, game.GetEarnedCoins(3, 2));
		Assert.Equal(0, game.GetEarnedCoins(3, 0));
	}

	[Fact]
	public void A_failed_mission_gives_no_stars_and_unlocks_nothing()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMission(0, 0).ToPlay();
		// Hit to the left, away from the coins: lost in space.
		run.Player.Drag(380, 240, 200, 260, 8);
		run.WaitFor("SummaryState", 400).Player.Wait(20);
		Assert.False(Main.m_gameScene.m_lastMissionSucceeded);
		Assert.True(run.Shows("MISSION FAILED"));
		Assert.Equal(0, Missions.GetWonStars(0, 0));
		Assert.Equal(0, Options.stat_starCount);
		Assert.Equal(0, Options.s_coins);
		run.TapNth("PAUSE_BOX", 0);
		run.WaitFor("MenuMissionsSelectState", 60).Player.Wait(20);
		Assert.Equal(0, StarsOnMissionList());
		Assert.Equal(1, run.Player.TouchRects().Count(r => r.Key == "MISSION_SELECTION_BG"));
	}

	// ---------------------------------------------------------------- helpers

	/// <summary>A swipe from the batter up and to the right.</summary>
	static void Launch(GameRun run)
	{
		run.Player.Drag(380, 240, 600, 260, 8);
	}

	static bool Until(GameRun run, Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++) run.Player.Wait(1);
		return done();
	}

	/// <summary>One frame with the finger at that point in that phase.</summary>
	static void Touch(Vector2 pos, TouchPhase phase)
	{
		PlayerLoop.SetInput(new[] { new Touch { fingerId = 0, position = pos, phase = phase, tapCount = 1, deltaTime = PlayerLoop.FrameTime } }, null, 0f);
		PlayerLoop.RunFrame();
	}

	static int StarsOnMissionList()
	{
		return Main.m_menuScene.m_uiSpriteEngine3.m_sprites.Count(s => s != null && s.frame.name == "MISSON_BUTTON_STAR_ON");
	}

	/// <summary>The chrono's stars turned off as the time objectives pass.</summary>
	static int LostChronoStars(GameScene scene)
	{
		return scene.m_uiSpriteEngine.m_sprites.Count(s => s != null && s.visible && s.frame.name == "MENU1_MISSION_COMPLETE_RABBID_STAR_OFF");
	}
}
