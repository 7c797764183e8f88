/// <summary>
/// Behaviour of one entity of an FEntityEngine: init when registered, update on each engine update,
/// handleTouch for the touches that reach the entity's touch rectangle. touchId indexes
/// FTouchManager.m_touches.
/// </summary>
public interface IEntityLogic
{
	void init();
	void update();
	void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId);
}
