/// <summary>
/// A scene the SceneManager swaps in: load on entry, a logic update per tick, a visual update per
/// frame, destroy on leaving.
/// </summary>
public interface IScene
{
	void load();
	void updateLogic();
	void updateVisuals();
	void destroy();
}
