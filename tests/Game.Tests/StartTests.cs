/*
 * Checks the boot path from the splash to the main menu, with and without a tap. It also checks
 * the exact edge of a button's touch area, and how FEntityEngine hands out and takes back entity
 * ids once its table is full.
 */
using UnityEngine;
using Xunit;

/// <summary>The start (J01, J02) and the engine rules the menus rest on.</summary>
public class StartTests
{
	[Fact]
	public void Boot_without_input_reaches_the_main_menu_after_the_splash()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		Assert.Equal("MenuScene", run.Scene);
		Assert.Equal("SplashState", run.State);
		run.Player.Wait(100);
		// After 100 frames the splash is still up; the main menu must follow within the further
		// wait.
		Assert.Equal("SplashState", run.State);
		run.WaitFor("MainMenuState", 100);
		Assert.True(run.HasTouch("MENU1_PLAY_BUTTON"));
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void A_tap_skips_the_splash()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun();
		run.Player.Tap(400, 240);
		run.Player.Wait(6);
		Assert.Equal("MainMenuState", run.State);
	}

	[Fact]
	public void A_tap_just_outside_a_button_does_not_press_it()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun().ToMainMenu();
		Rect play = run.TouchRect("MENU1_PLAY_BUTTON");
		// One pixel past the right edge must miss; one pixel inside must hit and open the star
		// map.
		run.Player.Tap(play.xMax + 1, play.center.y);
		run.Player.Wait(20);
		Assert.Equal("MainMenuState", run.State);
		run.Player.Tap(play.xMax - 1, play.center.y);
		run.WaitFor("SolarSystemsState", 20);
	}

	[Fact]
	public void A_full_entity_table_hands_out_no_id()
	{
		if (Fresh.Outside(this)) return;
		new GameRun();
		// An engine built with 2 as its first argument: two adds return ids, the third returns a
		// negative value, and removing one frees a slot again.
		FEntityEngine engine = new FEntityEngine(2, Main.m_uiCam, 8);
		Assert.True(engine.addEntity(EntityType.UiElement, Vector3.zero) >= 0);
		int second = engine.addEntity(EntityType.UiElement, Vector3.zero);
		Assert.True(second >= 0);
		Assert.True(engine.addEntity(EntityType.UiElement, Vector3.zero) < 0);
		engine.removeEntity(second);
		Assert.True(engine.addEntity(EntityType.UiElement, Vector3.zero) >= 0);
		engine.destroy();
	}
}
