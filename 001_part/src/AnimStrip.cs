/// <summary>
/// One frame animation in FAnimSupport.stripStorage: frames shown for frameTime logic ticks each,
/// played loops times (-1 for ever). A struct, so FAnimSupport fills the storage slots in place.
/// </summary>
public struct AnimStrip
{
	public AnimStyle animStyle;
	public int frameCount;
	public FFrame[] frames;
	public int[] frameTime;
	public int loops;
}
