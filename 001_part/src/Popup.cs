using System.Collections.Generic;

/// <summary>
/// One queued popup. A struct: UiNotifications writes the fields of its queue slots in place.
/// </summary>
public struct Popup
{
	/// <summary>Called with true when the popup is shown and false when it closes.</summary>
	public delegate void CallbackDelegate(bool p_shown);

	public PopupType type;
	public string title;
	public string text;
	public string button1Text;
	public string button2Text;
	public string imageFilename;
	public int val;
	public PopupAction m_action;
	public bool m_pauseGameWhileDisplayed;
	public float m_boxPositionX;
	public float m_boxPositionY;
	public float m_boxWidth;
	public float m_boxHeight;
	public List<int> m_pulseEntityIds;
	public List<FEntityEngine> m_pulseEntityEngines;
	public CallbackDelegate m_callback;
}
