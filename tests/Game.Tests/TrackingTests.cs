using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's flights feeding the achievement trackings and, through them, the leaderboards
/// (J19, J22; a won flight's bests are sent in GameTests' landing), and a hit-while-burning mission
/// won by play.
/// </summary>
public class TrackingTests
{
	[Fact]
	public void A_failed_mission_resets_the_flight_time_without_failing()
	{
		if (Fresh.Outside(this)) return;
		GameRun run = new GameRun(admin: true).ToMission(0, 3).ToPlay();
		// Hit to the left: lost in space after a long flight, a best of its own.
		run.Player.Drag(380, 240, 200, 260, 8);
		run.WaitFor("SummaryState", 400);
		Assert.False(Main.m_gameScene.m_lastMissionSucceeded);
		long failed = GameRun.Submitted("WITHOUT_FAILS_FLIGHT_TIME");
		// Retry and win: the flight time counts again from zero, under the failed flight's best.
		run.TapNth("MENU_BACK", 0);
		run.WaitFor("GameState", 20);
		Land(run);
		Assert.True(Main.m_gameScene.m_lastMissionSucceeded);
		Assert.Equal(failed, GameRun.Submitted("WITHOUT_FAILS_FLIGHT_TIME"));
	}

	[Fact]
	public void A_hit_while_burning_mission_is_won_by_passing_the_sun_before_the_target()
	{
		if (Fresh.Outside(this)) return;
		// Mission 4 of system 6, hit a UFO while burning: admin mode opens it. The sun lies on the
		// launch line and the UFO past it.
		GameRun run = new GameRun(admin: true).ToMission(5, 3).ToPlay();
		FlyingRabbid rabbid = Main.m_gameScene.m_flyingRabbid;
		run.Player.Wait(5);
		run.Player.Drag(380, 240, 470, 280, 8);
		for (int i = 0; i < 150 && !rabbid.m_burning; i++) run.Player.Wait(1);
		Assert.True(rabbid.m_burning);
		Assert.Equal(0, Main.m_gameScene.m_ufoHitCounter);
		run.WaitFor("SummaryState", 300).Player.Wait(20);
		Assert.Equal(1, Main.m_gameScene.m_ufoHitCounter);
		Assert.True(run.Shows("MISSION COMPLETE"));
	}

	// ---------------------------------------------------------------- helpers

	/// <summary>A launch on a slight climb to the landing target, resting on it up to the summary.</summary>
	static void Land(GameRun run)
	{
		run.Player.Drag(380, 240, 525, 279, 8);
		run.WaitFor("SummaryState", 300);
	}
}
