/*
 * Runs the short wait after a mission before the summary. enter resumes the scene, removes
 * blackhole-tagged sounds and marks each solar system from index 1 to 11 whose star requirement is
 * now met, notifying only systems above the selected one. execute follows the rabbid and, once no
 * popup is queued or shown, plays a win or fail voice once and counts down to the summary state.
 */
using UnityEngine;

public class SolarSystemUnlockState : State 
																					
{
	private GameScene m_scene;
		
	private int timer;
	private HSound missionsound;
	
	private bool m_missionSoundAlreadyPlayed;
		
	public SolarSystemUnlockState() {}
		
	public override void enter(IStatedObject _parent)
	{
		m_scene = Main.m_gameScene;
		
		m_scene.removeDarkOverlay();
		
		m_scene.resumeGame();
		
		m_missionSoundAlreadyPlayed = false;
		
		// Stop any sounds
		Main.m_soundEngine.removeAllSoundsWithTag("blackhole");
		
		m_scene.GameChrono.hide();
		
		// Counted in execute calls, not seconds, and only while no popup is queued or shown; 35
		// calls pass before the change.
		timer = 35;
		
		for(int i = 1; i < 12; i++)
		{
			SolarSystem system = SolarSystems.systems[i];
			// A zero star requirement never qualifies, and the PlayerPrefs flag keeps a system
			// from being unlocked or notified twice.
			if(system.neededStarCount > 0 && system.neededStarCount <= Options.stat_starCount && PlayerPrefs.GetInt("SolarSystemUnlocked"+i) == 0)
			{
				if(Main.selectedSolarSystem < i)
				{
					UiNotifications.addLevelUnlockNotification(Strings.get(StringID.UNLOCK_TITLE_NEW_SYSTEM), i);
				}
				PlayerPrefs.SetInt("SolarSystemUnlocked"+i, 1);
			}
		}
	}

	public override void execute()
	{
		m_scene.m_gameCamera.FollowFlyingRabbit();
		
		if( UiNotifications.popupQueueItems == 0 && !UiNotifications.popupOnScreen )
		{
			if( m_missionSoundAlreadyPlayed == false )
			{
				if(m_scene.m_lastMissionSucceeded)
				{
					// Random.Range with ints excludes the upper bound, so this picks
					// VOX_RAB_WIN_01 or VOX_RAB_WIN_02.
					missionsound = (HSound)((int)HSound.VOX_RAB_WIN_01 + Random.Range(0, 2));
				}
				else
				{
					missionsound = HSound.VOIX_OH_01;				
				}
				
				Main.m_soundEngine.playSound( AudioStorage.get( missionsound ), 1, false );
				m_missionSoundAlreadyPlayed = true;
			}
		
	    	timer--;
	    
	        if(timer < 0)
			{
				m_scene.m_stateMachine.changeState(m_scene.state_summary, true);
			}
		}
	}

	public override void exit()
	{
	}
}
