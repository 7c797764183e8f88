using UnityEngine;

/// <summary>
/// Opening of a mission: the camera on the batter and the big mission panel, for two seconds or
/// until a tap. The very first mission then shows the launch tutorial image.
/// </summary>
public class GameIntroState : State
{
	private GameScene m_scene;
	private int m_timer;

	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		m_timer = 60;
		m_scene.MissionDescriptionBig.animateIn();
		m_scene.MissionDescriptionSmall.animateOut(true);
		m_scene.GameChrono.show();
	}

	public override void execute()
	{
		m_scene.m_gameCamera.FollowFlyingRabbit();
		if (Main.BACK_KEY_PRESSED)
		{
			m_scene.m_stateMachine.changeState(m_scene.state_pause, true);
			return;
		}
		m_timer--;
		if (m_timer < 0 || FTouchManager.getFirstTouchId(TouchPhase.Began) >= 0)
		{
			if (Main.selectedSolarSystem == 0 && Main.selectedMission == 0 && Missions.GetWonStars(0, 0) == 0)
			{
				UiNotifications.addGreeting("InGame/Tutorials/tutorial_launch");
				m_scene.m_stateMachine.changeState(m_scene.state_tutImage, true);
			}
			else
			{
				m_scene.m_stateMachine.changeState(m_scene.state_game, true);
			}
		}
	}

	public override void exit()
	{
		m_scene.MissionDescriptionBig.animateOut(false);
	}
}
