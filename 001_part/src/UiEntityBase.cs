/// <summary>
/// Base for UI elements driven by the entity engine: it holds the entity id and the engine, exposes
/// both as properties, provides empty init, update and touch hooks, and its destroy removes the
/// entity.
/// </summary>
public class UiEntityBase : IEntityLogic
{
	public int m_entityId;

	public FEntityEngine m_entityEngine;

	public int entityId
	{
		get
		{
			return this.m_entityId;
		}
		set
		{
			this.m_entityId = value;
		}
	}

	public FEntityEngine entityEngine
	{
		get
		{
			return this.m_entityEngine;
		}
		set
		{
			this.m_entityEngine = value;
		}
	}

	public virtual void init()
	{
	}

	public virtual void update()
	{
	}

	public virtual void destroy()
	{
		this.m_entityEngine.removeEntity(this.m_entityId);
	}

	public virtual void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
	}
}
