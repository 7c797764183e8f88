/// <summary>
/// Animation phases with implicit values 0 to 2, so the default is none.
/// </summary>
public enum animationState {
	none,
	starsAnimation,
	idle,
}
