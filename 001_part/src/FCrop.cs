/// <summary>
/// A crop rectangle for a font engine; all zero means no crop.
/// </summary>
public struct FCrop
{
	public float x;
	public float y;
	public float width;
	public float height;

	public FCrop(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}
