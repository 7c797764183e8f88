using System;
using UnityEngine;

/// <summary>
/// Parental gate: while the lock (Options.ParentalLock) is on, links for adults first ask the
/// parental question and go on only with the grown-up's answer.
/// </summary>
public class ParentalLockManager
{
	private static ParentalLockManager s_instance;

	public static ParentalLockManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ParentalLockManager();
			}
			return s_instance;
		}
	}

	/// <summary>The lock can be switched from the options menu.</summary>
	public bool ParentalCheckEnabled = true;

	public bool IsParentalLockEnabled()
	{
		return Options.ParentalLock;
	}

	/// <summary>
	/// Calls back at once with true when the lock is off; otherwise asks the question popup and
	/// calls back with true only if it was answered with OK (button 2).
	/// </summary>
	public void AssertPlayerIsAdult(Action<bool> callback)
	{
		if (!IsParentalLockEnabled())
		{
			callback(true);
			return;
		}
		UiNotifications.addPopupNotification(PopupType.Question, string.Empty, Strings.get(StringID.PARENTAL_LOCK_QUESTION), Strings.get(StringID.P_CANCEL), Strings.get(StringID.OK), PopupAction.None, false, null, null,
			(bool p_shown) =>
			{
				if (p_shown)
				{
					return;
				}
				if (!UiNotifications.ClickedButton2)
				{
					UiNotifications.addPopupNotification(PopupType.Alert, string.Empty, Strings.get(StringID.PARENTAL_LOCK_BAD_ANSWER), Strings.get(StringID.OK), null);
				}
				callback(UiNotifications.ClickedButton2);
			});
	}

	/// <summary>Switching the lock on needs no check; switching it off needs the adult's answer.</summary>
	public void OnToggleParentalLockRequested(Action<bool> callback)
	{
		if (!IsParentalLockEnabled())
		{
			setLock(true, callback);
			return;
		}
		AssertPlayerIsAdult((bool p_approved) =>
		{
			if (p_approved)
			{
				setLock(false, callback);
			}
			else if (callback != null)
			{
				callback(false);
			}
		});
	}

	private void setLock(bool on, Action<bool> callback)
	{
		Options.ParentalLock = on;
		Options.save();
		// The main menu's lock row shows the new state at once, as MainMenuState.enter draws it.
		TitleScreenSubmenu.TitleScreenSubmenuButton row = ((MainMenuState)Main.m_menuScene.state_mainMenu).ParentalLockToggleButton;
		if (row != null)
		{
			row.setState(on, FrameData.get(SpriteFrame.TS_OFF), new Vector2(0, -5 * Main.m_globalSizeScale));
		}
		UiNotifications.addPopupNotification(PopupType.Alert, Strings.get(on ? StringID.PARENTAL_LOCK_ACTIVATION : StringID.PARENTAL_LOCK_DEACTIVATION), Strings.get(StringID.PARENTAL_LOCK_INFOS), Strings.get(StringID.OK), null);
		if (callback != null)
		{
			callback(true);
		}
	}
}
