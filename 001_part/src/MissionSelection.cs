/*
 * Builds a header bar and a star counter on the given entity and sprite engines when constructed,
 * and destroys both in destroy, which must be called to remove them.
 */
using UnityEngine;

public class MissionSelection
{
	public MissionSelection (System.UIntPtr dummy) {}

	public bool statUpgraded = false;
	public bool cameFromPause = false;
	public bool cameFromLevelSelect = false;
	
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;

	public MenuHeaderBar m_headerBar;
	public StarCounter m_starCounter;
	public MissionSelection(FEntityEngine entityEngine, FSpriteEngine spriteEngine, bool animate, Vector2 catOffset)
	{
		m_entityEngine = entityEngine;
		m_spriteEngine = spriteEngine;

		m_headerBar = new MenuHeaderBar(null, true, m_entityEngine, m_spriteEngine, Main.m_fontEngineSmall);
		// The star counter sits at x = Screen.width * 0.5 - 30 scaled units, so on an 800-wide
		// screen at scale 1 it is at 370.
		m_starCounter = new StarCounter(new Vector2(Screen.width*0.5f - 30f * Main.m_globalSizeScale, Screen.height*0.5f - 30f * Main.m_globalSizeScale), m_entityEngine, m_spriteEngine, Main.m_fontEngineSmall);
	}
	
	public void destroy()
	{
		m_headerBar.destroy();
		m_starCounter.destroy();
	}
}
