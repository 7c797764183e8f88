/// <summary>
/// Horizontal (LEFT, CENTER, RIGHT) and vertical (TOP, CENTER, BOTTOM) alignment of texts and
/// buttons on their position.
/// </summary>
public enum FAlign
{
	LEFT,
	CENTER,
	RIGHT,
	TOP,
	BOTTOM,
}
