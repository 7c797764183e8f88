/*
 * Base entity logic that keeps its id and owning engine; init, update and handleTouch do nothing,
 * and destroy removes the entity from that engine.
 */
using UnityEngine;

public class BasicEntity : IEntityLogic
{
	public int m_entityId;
	public FEntityEngine m_entityEngine;
	
	public int entityId
	{
		get { return m_entityId; }
		set { m_entityId = value; }
	}
	
	public FEntityEngine entityEngine
	{
		get { return m_entityEngine; }
		set { m_entityEngine = value; }
	}
	
	public virtual void init()
	{}
	
	public virtual void update()
	{}
	
	public virtual void destroy()
	{
		// Needs entityEngine set first; an override that skips base.destroy leaves the entity
		// registered.
		m_entityEngine.removeEntity(m_entityId);
	}
	
	public virtual void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{}
}
