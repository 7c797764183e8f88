/// <summary>
/// Plain value type holding three public int fields, with no methods.
/// </summary>
public struct Triangle
{
	public int v1;
	public int v2;
	public int v3;
}
