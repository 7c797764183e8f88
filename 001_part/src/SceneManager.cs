using UnityEngine;

/// <summary>
/// Holds one active scene and swaps in a requested one at the end of a logic tick, never in the
/// middle of it.
/// </summary>
public class SceneManager
{
	public SceneManager ()
	{
	}

	//########################
	//#	Attributes
	//########################
	public bool m_sceneJustChanged = false;				//true if scene change occured this update tick
	public IScene m_currentScene = null;
	public IScene m_changeToScene = null;
    public AsyncOperation freeResources = null;
    private int waitTicks = 0;
    
	//########################
	//#	Public functions
	//########################
	public void changeScene( IScene _scene ) {
        // Indicators are cleared when the change is requested, before the old scene is destroyed
        // on a later tick.
        Missions.ResetObjectIndicators();
		m_changeToScene = _scene;
	}

	/// <summary>
	/// Ignores _scene and always destroys the current scene. Nothing happens when no scene is
	/// active.
	/// </summary>
	public void destroyScene( IScene _scene ) {
		if( m_currentScene != null )
		{
			m_currentScene.destroy();
			m_currentScene = null;
            Missions.ResetObjectIndicators();
		}
	}

	public IScene getCurrentScene() {
		return m_currentScene;
	}
	public void updateLogic() {
		updateLogic(true);
	}
	public void updateLogic( bool lastTick ) {
		// Cleared every tick so the flag is true for exactly one tick after a swap.
		m_sceneJustChanged = false;	//reset
		if( m_currentScene != null )
		{
			// The old scene gets its last update before it is replaced.
			m_currentScene.updateLogic();
		}

		// Swaps only on the last tick, so frames running several logic ticks switch scenes once,
		// at the end.
		if( lastTick && m_changeToScene != null ) {

			//########################
			//#	Unload previous scene
			//########################
			if( m_currentScene != null ) {
				m_currentScene.destroy();
			}

			//########################
			//#	Load the new scene
			//########################
			m_sceneJustChanged = true;	//scene was changed this tick
			// Order matters: load first, then flush touches so input from the old scene is not
			// delivered to the new one. Then run one logic and one visual pass so the first drawn
			// frame is already initialized.
			m_currentScene = m_changeToScene;
			// Cleared before load, so a changeScene call made during load or the first update
			// stays pending for a later tick.
			m_changeToScene = null;
			m_currentScene.load();
            FTouchManager.flushTouches();
            m_currentScene.updateLogic();
            m_currentScene.updateVisuals();
        }
        if (waitTicks > 0) {
            if (LoadingScreen.is_ScreenOn) {
                // Progress counts up as waitTicks counts down. With 30 ticks left, progress shows
                // 70.
                LoadingScreen.Curr_Progress = (100 - waitTicks);
            }
            waitTicks--;
        }
    }

	/// <summary>
	/// Draws only; scene swaps happen in updateLogic.
	/// </summary>
	public void updateVisuals() {
		if( m_currentScene != null )
		{
			m_currentScene.updateVisuals();
		}
	}
}
