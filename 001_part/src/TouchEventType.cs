/// <summary>
/// Touch event kinds with implicit values 0 to 4, so the default is press.
/// </summary>
public enum TouchEventType {
	press,
	release,
	releaseOutside,
	rollIn,
	rollOut,
}
