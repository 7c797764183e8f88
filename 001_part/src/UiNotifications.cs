/*
 * Manages a queue of up to ten popups and shows one at a time over the UI, each drawn in its own
 * layout. Callers enqueue a popup with addPopupNotification or its wrappers, which fill the next
 * slot of a fixed ring buffer. Each frame, updateLogic either handles the popup on screen or, when
 * none is shown and the delay has run out, takes the oldest queued entry and calls
 * showPopupNotification. Showing builds an entity with its sprites, text and buttons, and can
 * pause the game, make sprites pulse and run a callback. Pressing a button or finishing the
 * awaited action leads to removePopupNotification, which undoes all of that and starts the delay
 * before the next popup. initAndLoadResources and setEntityEngine must run before any popup is
 * shown.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Every member is static, so only one popup can be on screen at a time and the queue is shared by
/// every scene that enqueues.
/// </summary>
public static class UiNotifications {
	public static bool ClickedButton1 {
		get {
			return s_clickedButton1;
		}
	}
	
	public static bool ClickedButton2 {
		get {
			return s_clickedButton2;
		}
	}
	
	/// <summary>
	/// True from the end of a successful showPopupNotification until removePopupNotification;
	/// updateLogic uses it to choose between handling input and taking the next popup from the
	/// queue.
	/// </summary>
	public static bool popupOnScreen;
	
	/// <summary>
	/// Type of the popup on screen, set only when a popup is shown; the input switch in updateLogic
	/// and removePopupNotificationOfType read it.
	/// </summary>
	public static PopupType popupType;
	
	/// <summary>
	/// Buttons of the popup on screen, created by showPopupNotification when the layout has them,
	/// destroyed and set to null by removePopupNotification.
	/// </summary>
	public static MenuButton button1;
	
	public static MenuButton button2;
	
	public static MenuButton s_closeButton;
	
	/// <summary>
	/// Root entity of the popup on screen, or -1 when there is none; the text-only variant of
	/// TextWhileActionNotCompleted also leaves it at -1, so hide, show and remove skip the entity
	/// work for it.
	/// </summary>
	private static int popupEntityId = -1;
	
	private static FEntityEngine m_entityEngine;
	
	private static FSpriteEngine m_spriteEngine2;
	
	public static FFontEngine m_fontEngine;
	
	public static FFontEngine m_fontEngine2;
	
	/// <summary>
	/// Ring buffer of queued popups; slots are reused, and addPopupNotification overwrites every
	/// field it sets when a slot is written again.
	/// </summary>
	private static Popup[] popupQueue = new Popup[10];
	
	/// <summary>
	/// Index of the next slot to write; the oldest queued entry sits popupQueueItems slots behind
	/// it.
	/// </summary>
	private static int popupQueuePos = 0;
	
	/// <summary>
	/// Number of queued popups not yet shown, from 0 up to the buffer length of 10.
	/// </summary>
	public static int popupQueueItems = 0;
	
	/// <summary>
	/// Number of updateLogic calls to wait after a popup closes before the next queued one can
	/// appear; removePopupNotification sets it to 10.
	/// </summary>
	public static int nextPopupTimer = 0;
	
	private static FSpriteEngine tutorialPopupSpriteEngine;

	private static Material tutPopupMaterial;

	private static int tutorialAnimSpriteId;

	private static int s_textId = -1;

	/// <summary>
	/// Scales of the pulsing entities captured when the popup was shown, index-aligned with the
	/// popup's pulse id and engine lists, so they can be multiplied by the pulse factor and
	/// restored afterwards.
	/// </summary>
	private static List<float> s_pulsingSpriteOriginalScales = new List<float>();

	/// <summary>
	/// Popup last passed to showPopupNotification; it is not cleared on removal, so it still holds
	/// the previous popup after that popup closes.
	/// </summary>
	private static Popup s_currentPopup;

	private static int tutorialAnimFrame;

	/// <summary>
	/// Pulse range and speed: the factor moves between 1.0 and 1.4 times the saved scale, and a
	/// speed of 5 on the sine gives one full cycle about every 1.26 seconds.
	/// </summary>
	private static float s_spritePulseMinimumScale = 1.0f;
	
	private static float s_spritePulseMaximumScale = 1.4f;
	
	private static float s_spritePulseSpeed = 5.0f;
	
	private static Color s_texteWhileActionNotCompletedColor = Color.black;

	/// <summary>
	/// Latched when the matching button is released and kept after the popup closes, so a caller
	/// can read which button closed it; both are reset only when the next popup is shown.
	/// </summary>
	private static bool s_clickedButton1 = false;

	private static bool s_clickedButton2 = false;

	// Original scale of the notification, when it was showed
	private static float s_popupScale = 0.0f;
	
	/// <summary>
	/// Creates the two font engines and the sprite engine that all popup text and frames are drawn
	/// with; it must run before showPopupNotification, which uses these engines without null
	/// checks.
	/// </summary>
	public static void initAndLoadResources() {
		m_fontEngine = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 1000, Main.m_uiCam, 8, true, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, null, true, 1.1f);
		m_fontEngine.m_charSpacingScale = 1.0f;
		m_fontEngine.setGlobalScale(0.6f);
		m_fontEngine2 = new FFontEngine(ResourcesDataBank.Instance.NotificationFontMaterial, 200, Main.m_uiCam, 8, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.NotificationFontProperties, Shader.Find("NotificationFont"), true, 1.0f);
		m_fontEngine2.m_charSpacingScale = 1.0f;
		m_fontEngine2.setGlobalScale(0.75f);
		m_spriteEngine2 = new FSpriteEngine(ResourcesDataBank.Instance.MenuSheet3Material, Main.m_uiCam, 8, 100, 1024, 1024, true, true, null);
		// Sets this sprite engine apart on z from other UI at 0 so popup frames and buttons are
		// drawn in their own layer.
		m_spriteEngine2.m_gameObject.transform.position = new Vector3(0, 0, -0.1f);
		popupOnScreen = false;
	}

	public static void setEntityEngine(FEntityEngine entityEngine){
		m_entityEngine = entityEngine;
	}
	/// <summary>
	/// Called every frame to push changes to the three engines; the null checks let it run before
	/// initAndLoadResources.
	/// </summary>
	public static void updateVisuals() {
		if (m_fontEngine != null) {
			m_fontEngine.update();
		}
		if (m_fontEngine2 != null) {
			m_fontEngine2.update();
		}
		if (m_spriteEngine2 != null) {
			m_spriteEngine2.update();
		}
	}

	/// <summary>
	/// Reports whether the action a TextWhileActionNotCompleted popup waits for has already
	/// happened, by polling game state rather than by any event. Each PopupAction has its own
	/// check, and None or any action without a case returns false, so such a popup only goes away
	/// through another removal call. It is checked both before showing, to skip a prompt that is
	/// already satisfied, and every frame while the popup is shown.
	/// </summary>
	private static bool HasActionPopupToBeRemoved(Popup p_popup) {
		if (p_popup.m_action == PopupAction.LaunchFlyingRabbit) {
			if (Main.m_gameScene.m_flyingRabbid.m_hasBeenLaunched) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.Touch) {
			// Any new touch in this frame completes the Touch action, including a touch on the
			// popup itself.
			if (FTouchManager.getFirstTouchId(TouchPhase.Began) >= 0) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.RefillFuel) {
			if (Main.m_gameScene.m_flyingRabbid.m_fuel > 0) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.OpenShop) {
			if (Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_inGameGear) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.UpgradeBat) {
			// Power level starts at 1, so any upgrade bought raises it above 1 and completes the
			// prompt.
			if (Options.stat_powerLevel > 1) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.OpenInGameShop) {
			GameState gameState = (GameState)Main.m_gameScene.state_game;
			if (gameState.m_boostPanel != null && gameState.m_boostPanel.IsShown) {
				return true;
			}
		}
		else if (p_popup.m_action == PopupAction.BuyBoost) {
			if (Options.tracking_shop_boughtBoostCount > 0) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Runs once per frame. While a popup is shown it latches button presses, closes the popup when
	/// its type's condition is met, toggles the visibility of the action text and animates pulsing
	/// sprites. Otherwise it counts down nextPopupTimer and then shows the oldest queued popup.
	/// </summary>
	public static void updateLogic() {
		if (popupOnScreen) {
			// The flags are latched before the switch because a close in the switch destroys the
			// buttons and sets the fields to null.
			if (button1 != null && button1.wasReleased) {
				s_clickedButton1 = true;
			}

			if (button2 != null && button2.wasReleased) {
				s_clickedButton2 = true;
			}
			
			// Types are grouped by which inputs close them; the back key is cleared where it is
			// handled so the same press is not handled again elsewhere.
			switch (popupType) {
				case PopupType.ExitConfirmation:
				     // In the exit confirmation, button2 is the OK button: it ends the analytics
				     // session and quits the application instead of closing the popup.
				     if (button2.wasReleased)
					 {
						FlurryWin8.logEvent_STOP_SESSION();
						FlurryWin8.UnInitSession();
						Application.Quit();
					 }
					 
					 // The close button, the cancel button and the back key all dismiss the exit
					 // confirmation.
					 if ((s_closeButton != null && s_closeButton.wasReleased) || (button1 != null && button1.wasReleased) || Main.BACK_KEY_PRESSED)
					 {
						Main.BACK_KEY_PRESSED = false;
						removePopupNotification();
					 }
					break;
				case PopupType.InAppPurchaseProcessing:
				case PopupType.LevelUnlock:
				case PopupType.Alert:
				{
					// Here button1 is read without a null check, so these layouts must create it;
					// Alert and LevelUnlock always build their button from a non-null button1Text
					// such as the OK string.
					if (button1.wasReleased || (s_closeButton != null && s_closeButton.wasReleased) || Main.BACK_KEY_PRESSED) {
						Main.BACK_KEY_PRESSED = false;
						removePopupNotification();
					}
					break;
				}
				case PopupType.GearShopConfirmBuy:
				case PopupType.GreetingImage:
				{
					// A greeting closes on its invisible full-screen button1 or the back key; it
					// has no close button.
					if (button1.wasReleased || Main.BACK_KEY_PRESSED) {
						Main.BACK_KEY_PRESSED = false;
						removePopupNotification();
					}
					break;
				}
				case PopupType.TextWhileActionNotCompleted:
				{
					// This popup has no buttons and closes itself once its action is done.
					if (HasActionPopupToBeRemoved(s_currentPopup))
					{
						removePopupNotification();
					}
					break;
				}
				// A question closes on any of its three buttons, and the caller then reads
				// ClickedButton1 or ClickedButton2; the back key is not consumed here.
				case PopupType.Question:
				{		
					if ((s_closeButton != null && s_closeButton.wasReleased) || (button1 != null && button1.wasReleased) || (button2 != null && button2.wasReleased))
					{
						removePopupNotification();
					}
					break;
				}
			}
			
			// Only the text-only TextWhileActionNotCompleted variant sets s_textId; its string
			// stays visible only in the game state, the tutorial image state, or the in-game gear
			// state while the prompt waits for UpgradeBat, and is hidden in every other state.
			if (s_textId != -1) {
				if ((Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_game
				     || Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_tutImage)) {
					m_fontEngine.setStringVisibility(s_textId, true);

				} else if (Main.m_gameScene.m_stateMachine.getCurrentState() == Main.m_gameScene.state_inGameGear && s_currentPopup.m_action == PopupAction.UpgradeBat) {
					m_fontEngine.setStringVisibility(s_textId, true);
				}
				else {
					m_fontEngine.setStringVisibility(s_textId, false);
				}
			}

			// A popup closed above has its sprites back at their saved scales; they pulse no more.
			for (int i = 0; popupOnScreen && i < s_currentPopup.m_pulseEntityIds.Count; ++i) {
				// Maps the sine from -1..1 to 0..1 and then to 1.0..1.4; for example at a sine of
				// 0 the factor is 1.2, so a sprite saved at scale 0.5 is drawn at 0.6.
				float scale = Mathf.Lerp(s_spritePulseMinimumScale, s_spritePulseMaximumScale, (Mathf.Sin(Time.realtimeSinceStartup * s_spritePulseSpeed) + 1) / 2);
				s_currentPopup.m_pulseEntityEngines[i].setEntityPhysicalScale(s_currentPopup.m_pulseEntityIds[i], scale * s_pulsingSpriteOriginalScales[i]);
			}
		}
		else
		{
			// The countdown advances only while no popup is shown, so after removal sets 10 the
			// next popup appears on the eleventh call.
			if (nextPopupTimer <= 0) {
				if (popupQueueItems > 0) {
					int maxId = popupQueue.Length - 1;
					// The oldest entry is popupQueueItems slots behind the write position, brought
					// back into 0..9 by getRolledValue; for example, a write position of 5 with 3
					// items reads slot 2.
					int popupId = ToolBox.getRolledValue(popupQueuePos - popupQueueItems, 0, maxId);
					
					// The entry is dequeued before it is shown, so a popup that
					// showPopupNotification skips or cannot build is dropped rather than retried.
					popupQueueItems -= 1;
					showPopupNotification(popupQueue[popupId]);
				}
			}
			else
			{
				nextPopupTimer--;
			}
		}
	}
	
	/// <summary>
	/// Stores the level id in val, which the LevelUnlock layout adds to the first planet frame and
	/// name string to pick the level's icon and title.
	/// </summary>
	public static void addLevelUnlockNotification(string title, int levelId) {
		int index = addPopupNotification(PopupType.LevelUnlock, title, string.Empty, Strings.get(StringID.OK),null);
		if (index >= 0)
		{
			// Set only after addPopupNotification returns, because that call resets val to 0 in
			// the slot; a full queue returns -1 and the popup is dropped.
			popupQueue[index].val = levelId;
		}
	}

	/// <summary>
	/// A greeting has no title or button text; imageFilename is set after enqueuing for the same
	/// reason val is, since the add resets it to null.
	/// </summary>
	public static void addGreeting(string imageFilename) {
		int index = addPopupNotification(PopupType.GreetingImage, null, string.Empty, string.Empty, null);
		if (index >= 0)
		{
			popupQueue[index].imageFilename = imageFilename;
		}
	}

	/// <summary>
	/// Enqueues a prompt that stays until HasActionPopupToBeRemoved reports the action done;
	/// passing a box width and height of 0 or more draws a framed box at the given position instead
	/// of bare text. The returned slot is not used, so a full queue drops this prompt silently.
	/// </summary>
	public static void AddTextUntilActionCompleted(string p_text, PopupAction p_action, bool p_pauseGame = false, List<int> p_pulseSpriteIds = null, List<FEntityEngine> p_pulseSpriteEngines = null, Popup.CallbackDelegate p_callback = null, float p_boxPositionX = -1, float p_boxPositionY = -1, float p_boxWidth = -1, float p_boxHeight = -1) {
		addPopupNotification(PopupType.TextWhileActionNotCompleted, string.Empty, p_text, string.Empty, string.Empty, p_action, p_pauseGame, p_pulseSpriteIds, p_pulseSpriteEngines, p_callback, p_boxPositionX, p_boxPositionY, p_boxWidth, p_boxHeight);
	}

	/// <summary>
	/// Writes a popup into the slot at the write position, advances that position with wraparound
	/// and returns the slot index, or -1 when all 10 slots hold unshown popups. The pulse id and
	/// engine lists are stored as passed, not copied, and must have matching lengths because later
	/// code indexes both with the same counter.
	/// </summary>
	public static int addPopupNotification(PopupType type, string title, string text, string button1Text, string button2Text, PopupAction p_action = PopupAction.None, bool p_pauseGame = false, List<int> p_pulseSpriteIds = null, List<FEntityEngine> p_pulseSpriteEngines = null, Popup.CallbackDelegate p_callback = null, float p_boxPositionX = -1, float p_boxPositionY = -1, float p_boxWidth = -1, float p_boxHeight = -1) {
		int queueSize = popupQueue.Length;
		if (popupQueueItems < queueSize)
		{
			// Every field is written, including val and imageFilename, so nothing from an earlier
			// popup in the same slot carries over.
			int newId = popupQueuePos;
			popupQueue[newId].type = type;

			popupQueue[newId].text = text;
			popupQueue[newId].title = title;
			popupQueue[newId].button1Text = button1Text;
			popupQueue[newId].button2Text = button2Text;
			popupQueue[newId].imageFilename = null;
			popupQueue[newId].val = 0;
			popupQueue[newId].m_action = p_action;
			popupQueue[newId].m_pauseGameWhileDisplayed = p_pauseGame;

			popupQueue[newId].m_boxPositionX = p_boxPositionX;
			popupQueue[newId].m_boxPositionY = p_boxPositionY;
			popupQueue[newId].m_boxWidth = p_boxWidth;
			popupQueue[newId].m_boxHeight = p_boxHeight;

			// Missing pulse lists are replaced with empty ones so the pulse loops in show, update
			// and remove can always read Count.
			if (p_pulseSpriteIds != null) {
				popupQueue[newId].m_pulseEntityIds = p_pulseSpriteIds;
			} else {
				popupQueue[newId].m_pulseEntityIds = new List<int>();
			}

			if (p_pulseSpriteEngines != null) {
				popupQueue[newId].m_pulseEntityEngines = p_pulseSpriteEngines;
			} else {
				popupQueue[newId].m_pulseEntityEngines = new List<FEntityEngine>();
			}

			popupQueue[newId].m_callback = p_callback;

			// For example, writing slot 9 moves the position back to 0 when getRolledValue wraps
			// the top of the 0..9 range.
			popupQueuePos = ToolBox.getRolledValue(popupQueuePos + 1, 0, popupQueue.Length -1);
			popupQueueItems++;

			return newId;
		}
		return -1;
	}

	/// <summary>
	/// Builds and displays one popup, doing nothing if another is already on screen. Each type
	/// builds its own layout under a new root entity; after the layout is built it plays a sound,
	/// records the popup as current, optionally pauses the game, saves scales for pulsing and runs
	/// the callback with true. Early returns for a satisfied action, an unknown scene or an
	/// unhandled type leave popupOnScreen false, so the next queued popup is taken on the following
	/// update.
	/// </summary>
	private static void showPopupNotification(Popup p_popup) {
		if (!popupOnScreen)
		{
			// Button results from the previous popup are cleared only here, so they stay readable
			// until a new popup appears.
			s_clickedButton1 = false;
			s_clickedButton2 = false;

			PopupType type = p_popup.type;
			string title = p_popup.title;
			string text = p_popup.text;
			string button1Text = p_popup.button1Text;
			string button2Text = p_popup.button2Text;
			string imageFilename = p_popup.imageFilename;
			int val = p_popup.val;
			
			Vector2 pos = Vector2.zero;

			// Reset so that only the text-only action prompt, which sets it again, has its
			// visibility toggled by updateLogic.
			s_textId = -1;

			if (type == PopupType.GreetingImage) {
				// This entity is removed below and replaced by the one built from the sprite engine.
				popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
				
				// The tutorial material is shared, so assigning its texture changes it for every
				// other user of that material.
				Texture2D tex = Resources.Load(imageFilename) as Texture2D;
				Material mat = ResourcesDataBank.Instance.TutorialMaterial;
				mat.mainTexture = tex;
				
				FSpriteEngine tutorialPopupSpriteEngine = new FSpriteEngine(mat, Main.m_uiCam, 8, 10, tex.width, tex.height, true, false, null);
				tutorialPopupSpriteEngine.addSprite(Vector2.zero, new FFrame(0,0,tex.width,tex.height));
				m_entityEngine.removeEntity(popupEntityId);
				popupEntityId = tutorialPopupSpriteEngine.createEntityFromEngineAndClear(m_entityEngine, Vector2.zero);
				tutorialPopupSpriteEngine.destroy();
				
				// A button with an empty frame and a touch area of 9999 by 9999 is invisible but
				// catches a tap anywhere, and order 1000 puts it above the image at 500 so any tap
				// closes the greeting.
				button1 = new MenuButton(new FFrame(0,0,0,0), pos, 0.5f, m_entityEngine, m_spriteEngine2, FAlign.CENTER, FAlign.CENTER, false);
				button1.setTouchArea(new Vector2(9999,9999));
				button1.setOrder(1000);
				
				// The image also takes a touch area of five screens so that touches cannot reach
				// what lies behind it.
				m_entityEngine.setEntityTouchRect(popupEntityId, new Vector2(Screen.width * 5, Screen.height * 5), true); 
				m_entityEngine.setEntityOrder(popupEntityId, 500);
				
				m_entityEngine.setEntityPhysicalScale(popupEntityId, 0.5f * Main.m_globalSizeScale);
				
				m_entityEngine.setEntityVisualScale(popupEntityId, 0);
				// The image grows from scale 0 to full size while turning 720 degrees, two full
				// turns, over 0.5 seconds.
				m_entityEngine.addEntityTween(popupEntityId, TweenProperty.scale, TweenStyle.in_quad, new Vector3(0, 0, 0), new Vector3(1, 0, 0), 0.5f, 0);
				
				m_entityEngine.addEntityTween(popupEntityId, TweenProperty.local_rot, TweenStyle.linear, new Vector3(0, 0, 0), new Vector3(0, 0, 720), 0.5f, 0);
				
			} else if (type == PopupType.TextWhileActionNotCompleted) {
				// A prompt whose action is already done is never shown; it was dequeued already
				// and is discarded.
				if (HasActionPopupToBeRemoved(p_popup)) {
					return;
				}

				// A negative width or height selects the bare-text form, centred 100 scaled units
				// below the origin with no background entity.
				if (p_popup.m_boxWidth < 0 || p_popup.m_boxHeight < 0) {
					s_textId = m_fontEngine.createString(text, new Vector3(0, -100 * Main.m_realGlobalScale, 0), 1.1f * Main.m_globalSizeScale * 0.5f, FAlign.CENTER, FAlign.CENTER);
					popupEntityId = -1;

					m_fontEngine.setStringColor(s_textId, s_texteWhileActionNotCompletedColor);
				} else {
					FFrame topFrame = FrameData.get(SpriteFrame.UIBG_NOTICE_POPUP_TOP);
					FFrame bodyFrame = FrameData.get(SpriteFrame.UIBG_NOTICE_POPUP_BACKGROUND);

					popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, new Vector3(p_popup.m_boxPositionX, p_popup.m_boxPositionY));
					// The box is scaled so the top frame's width matches the requested width;
					// child positions below are in unscaled frame units.
					float sizeRatio = p_popup.m_boxWidth / topFrame.width;
					m_entityEngine.setEntityPhysicalScale(popupEntityId, sizeRatio);

					IScene currentScene = Main.m_sceneManager.m_currentScene;
					FSpriteEngine sceneBackgroundSpriteEngine;
					if (currentScene == Main.m_gameScene) {
						sceneBackgroundSpriteEngine = Main.m_gameScene.m_UIBackgroundSpriteEngine;
					} else if (currentScene == Main.m_menuScene) {
						sceneBackgroundSpriteEngine = Main.m_menuScene.m_UIBackgroundSpriteEngine;
					} else {
						Debug.LogError("No sprite engine retrieved in current scene!");
						return;
					}

					// Starts with the top and bottom caps and adds body pieces until the box is at
					// least as tall as requested. For example, caps 50 high, body pieces 40 high,
					// a ratio of 0.5 and a requested height of 100 give 50, then 70, 90, 110, so
					// three body pieces and a final height of 110.
					float height = topFrame.height * 2 * sizeRatio;
					int bodyTimes = 0;
					while (height < p_popup.m_boxHeight) {
						height += bodyFrame.height * sizeRatio;
						bodyTimes++;
					}
					// Top edge in unscaled units; in the example 110 / 2 / 0.5 = 110, so the
					// sprite centres come out at 85, 60, 20, -20, -60 and the bottom cap at -85,
					// centred on the entity.
					float currentHeightPosition = height / 2 / sizeRatio;

					m_entityEngine.createEntitySprite(popupEntityId, sceneBackgroundSpriteEngine, new Vector3(0, currentHeightPosition - topFrame.height / 2), topFrame);
					currentHeightPosition -= topFrame.height;

					for (int i = 0; i < bodyTimes; ++i) {
						m_entityEngine.createEntitySprite(popupEntityId, sceneBackgroundSpriteEngine, new Vector3(0, currentHeightPosition - bodyFrame.height / 2), bodyFrame);
						currentHeightPosition -= bodyFrame.height;
					}

					// The bottom cap is the top frame mirrored vertically.
					topFrame.flipY = true;
					m_entityEngine.createEntitySprite(popupEntityId, sceneBackgroundSpriteEngine, new Vector3(0, currentHeightPosition - topFrame.height / 2), topFrame);
					currentHeightPosition -= topFrame.height;

					// Dividing by sizeRatio offsets the entity's scale, so on screen the text has
					// scale 0.5 * m_globalSizeScale and a 10-unit margin on each side whatever
					// size the box is.
					float textBoxScale = 0.5f / sizeRatio * Main.m_globalSizeScale;
					float textBoxMargin = 10 / sizeRatio * Main.m_globalSizeScale;

					// The text box is given the box position while it is also parented to the
					// entity.
					int textSpriteIndex = m_fontEngine.createTextBox(p_popup.text, new Vector3(p_popup.m_boxPositionX, p_popup.m_boxPositionY), textBoxScale, FAlign.CENTER, FAlign.CENTER, p_popup.m_boxWidth / sizeRatio - textBoxMargin * 2);
					// The text sprite is attached to the box entity, so it is removed together
					// with the entity.
					m_entityEngine.addEntitySprite(popupEntityId, textSpriteIndex, m_fontEngine.m_spriteEngine, true);
				}
			} else if (type == PopupType.Alert) {
				popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
				if (popupEntityId >= 0) {
					// A black overlay at 70% opacity, stretched to five times the screen size,
					// darkens everything behind the popup.
					int overlaySpriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2,Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					m_spriteEngine2.setSpriteDimensions(overlaySpriteIndex, Screen.width * 5, Screen.height * 5);
					m_spriteEngine2.setSpriteColor(overlaySpriteIndex, new Color(0, 0, 0, 0.7f), true);
					
					FFrame frame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					// Popup panels use half the global size scale; for example, with
					// m_globalSizeScale 2 the panel is drawn at full frame size.
					float popupScale = Main.m_globalSizeScale * 0.5f;
					
					// Downward offset of one scaled panel height; the panel and every button tween
					// by this same amount so they move as one piece.
					Vector2 popupBottomPos = new Vector2(0, -frame.height * popupScale);
					
					// Start position for the drop-in animation, half a scaled panel above the
					// point at Screen.height * 0.5.
					Vector2 popupTopPos = new Vector2(0, frame.height * 0.5f * popupScale + Screen.height * 0.5f);
					
					int spriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2, popupTopPos, frame);
					m_spriteEngine2.setSpriteScale(spriteIndex, popupScale);
					
					// Start and end of the slide, read from the sprite's global position after
					// scaling.
					Vector2 pos1 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos;
					Vector2 pos2 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos + popupBottomPos;

					Vector2 closeButtonPos = new Vector2(258f, 155) * popupScale + popupTopPos;
					s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), pos + closeButtonPos, 0.5f,
					    						m_entityEngine, m_spriteEngine2,
					    						FAlign.CENTER, FAlign.CENTER, false);
					float stringScale = 1.1f * popupScale;
					Vector2 textPosition = new Vector2(0,-65 * popupScale) + popupTopPos;
					
					// The text is drawn three times, offset by one unit up-left in black and
					// down-right in white, under the purple copy at the exact position, giving it
					// a light and a dark edge.
					int text1Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x - 1, textPosition.y + 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text1Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text1Id, Color.black);
					
					int text2Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x + 1, textPosition.y - 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text2Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text2Id, Color.white);
					
					int text3Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x, textPosition.y, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text3Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text3Id, ToolBox.getDoubleColor(108, 0, 117, 255));

					// button1 must exist when the tween below reads button1.entityId, so this
					// layout relies on a non-null button1Text.
					if (button1Text != null) {
						Vector2 button1Pos = popupTopPos + new Vector2(0, -248) * popupScale;
						button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_NEXT), pos + button1Pos,
						              0.5f, m_entityEngine, m_spriteEngine2,
						              FAlign.CENTER, FAlign.CENTER, false);
						// The touch area is enlarged to 1.5 times the button so small buttons are
						// easier to hit.
						button1.scaleTouchAreaBy(1.5f);
					}
					
					// The panel slides down by one panel height in 0.25 seconds after a 0.125
					// second delay, with an ease that overshoots and settles.
					m_entityEngine.setEntityPosition(popupEntityId, pos1);
					m_entityEngine.addEntityTween(popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, pos1, pos2, 0.25f, 0.125f);
					
					// Each button is reset to its starting position and gets the same tween, so it
					// stays in place over the panel as it slides.
					m_entityEngine.setEntityPosition(s_closeButton.entityId, s_closeButton.originalPosition);
					m_entityEngine.addEntityTween(s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, s_closeButton.originalPosition, s_closeButton.originalPosition + popupBottomPos, 0.25f, 0.125f);
					m_entityEngine.setEntityPosition(button1.entityId, button1.originalPosition);
					m_entityEngine.addEntityTween(button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, button1.originalPosition, button1.originalPosition + popupBottomPos, 0.25f, 0.125f);
				}
			} else if (type == PopupType.LevelUnlock) {
				popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
				if (popupEntityId >= 0) {
					int overlaySpriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2,Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					m_spriteEngine2.setSpriteDimensions(overlaySpriteIndex, Screen.width * 5, Screen.height * 5);
					m_spriteEngine2.setSpriteColor(overlaySpriteIndex, new Color(0, 0, 0, 0.7f), true);
					
					FFrame frame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float popupScale = Main.m_globalSizeScale * 0.5f;

					Vector2 popupBottomPos = new Vector2(0, -frame.height * popupScale);

					Vector2 popupTopPos = new Vector2(0, frame.height * 0.5f * popupScale + Screen.height * 0.5f);
					
					int spriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2, popupTopPos, frame);
					m_spriteEngine2.setSpriteScale(spriteIndex, popupScale);

					Vector2 pos1 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos;
					Vector2 pos2 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos + popupBottomPos;

					Vector2 closeButtonPos = new Vector2(258f, 155f) * popupScale + popupTopPos;
					s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), pos + closeButtonPos, 0.5f,
					                               m_entityEngine, m_spriteEngine2,
					                               FAlign.CENTER, FAlign.CENTER, false);
					
					float stringScale = 1.1f * popupScale;
					// For a level unlock the title, not the body text, is drawn, 100 scaled units
					// above the panel anchor.
					Vector2 textPosition = new Vector2(0,100 * popupScale) + popupTopPos;
					
					int text1Id = m_fontEngine.createTextBox(title, new Vector3(textPosition.x - 1, textPosition.y + 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 600 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text1Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text1Id, Color.black);
					
					int text2Id = m_fontEngine.createTextBox(title, new Vector3(textPosition.x + 1, textPosition.y - 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 600 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text2Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text2Id, ToolBox.getDoubleColor(255, 161, 255, 255));

					int text3Id = m_fontEngine.createTextBox(title, new Vector3(textPosition.x, textPosition.y, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 600 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text3Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text3Id, ToolBox.getDoubleColor(108, 0, 117, 255));

					FSpriteEngine planetSpriteEngine = Main.m_gameScene.m_hudPlanetsSpriteEngine;
					// The item background is ordered at -10 so the planet icon drawn from the HUD
					// planet engine shows on top of it.
					int popupItemBackgroundId = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2, popupTopPos + new Vector2(0, -50) * popupScale, FrameData.get(SpriteFrame.POPUP_LEVEL_UNLOCK_BG));
					
					m_spriteEngine2.setSpriteOrder(popupItemBackgroundId, -10, false);
					m_spriteEngine2.setSpriteScale(popupItemBackgroundId, 1.2f * popupScale);
					
					// The level id stored in val selects the planet icon by offset from the first
					// one; the name string below uses the same offset.
					int planetSpriteIndex = m_entityEngine.createEntitySprite(popupEntityId, planetSpriteEngine, popupTopPos + new Vector2(0, -50) * popupScale, FrameData.get(SpriteFrame.SOLAR_SYSTEM_INGAME_ICON_1 + val));
					planetSpriteEngine.setSpriteScale(planetSpriteIndex, popupScale);
					
					// The level name is upper-cased, drawn with a drop shadow and rotated by 5,
					// and attached without the flag used for the other text.
					int stringId = m_fontEngine2.createDropShadowString((Strings.get(StringID.SOLAR_SYSTEM_1 + val)).ToUpper(), popupTopPos + new Vector2(4, -164) * popupScale, 1.1f * popupScale, Color.white, FAlign.CENTER, FAlign.CENTER);
					m_fontEngine2.rotateString(stringId, 5);
					m_entityEngine.addEntitySprite(popupEntityId, stringId, m_fontEngine2.m_spriteEngine, false);
					
					if (button1Text != null) {
						Vector2 button1Pos = popupTopPos + new Vector2(0, -248) * popupScale;
						button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), pos + button1Pos,
						                         0.5f, m_entityEngine, m_spriteEngine2,
						                         FAlign.CENTER, FAlign.CENTER, false);
						button1.scaleTouchAreaBy(1.5f);
					}
					
					m_entityEngine.setEntityPosition(popupEntityId, pos1);
					m_entityEngine.addEntityTween(popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, pos1, pos2, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(s_closeButton.entityId, s_closeButton.originalPosition);
					m_entityEngine.addEntityTween(s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, s_closeButton.originalPosition, s_closeButton.originalPosition + popupBottomPos, 0.25f, 0.125f);
					m_entityEngine.setEntityPosition(button1.entityId, button1.originalPosition);
					m_entityEngine.addEntityTween(button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, button1.originalPosition, button1.originalPosition + popupBottomPos, 0.25f, 0.125f);
				}
			}
			else if (type == PopupType.ExitConfirmation) {
				popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
				if (popupEntityId >= 0) {
					int overlaySpriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2,Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					m_spriteEngine2.setSpriteDimensions(overlaySpriteIndex, Screen.width * 5, Screen.height * 5);
					m_spriteEngine2.setSpriteColor(overlaySpriteIndex, new Color(0, 0, 0, 0.7f), true);
					
					FFrame frame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float popupScale = Main.m_globalSizeScale * 0.5f;

					Vector2 popupBottomPos = new Vector2(0, -frame.height * popupScale);

					Vector2 popupTopPos = new Vector2(0, frame.height * 0.5f * popupScale + Screen.height * 0.5f);
					
					int spriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2, popupTopPos, frame);
					m_spriteEngine2.setSpriteScale(spriteIndex, popupScale);

					Vector2 pos1 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos;
					Vector2 pos2 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos + popupBottomPos;

					Vector2 closeButtonPos = new Vector2(258f, 155f) * popupScale + popupTopPos;
					s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), pos + closeButtonPos, 0.5f,
					                               m_entityEngine, m_spriteEngine2,
					                               FAlign.CENTER, FAlign.CENTER, false);
					
					float stringScale = 1.1f * popupScale;
					Vector2 textPosition = new Vector2(0,-65 * popupScale) + popupTopPos;
					
					int text1Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x - 1, textPosition.y + 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text1Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text1Id, Color.black);
					
					int text2Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x + 1, textPosition.y - 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text2Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text2Id, Color.white);
					
					int text3Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x, textPosition.y, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 490 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text3Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text3Id, ToolBox.getDoubleColor(108, 0, 117, 255));
					
					if (button1Text != null) {
						// In the two-button layouts cancel sits at +120 and OK at -110 on the x
						// axis, with touch areas left at their drawn size.
						Vector2 button1Pos = popupTopPos + new Vector2(120, -248) * popupScale;
						button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), pos + button1Pos,
						                         0.5f, m_entityEngine, m_spriteEngine2,
						                         FAlign.CENTER, FAlign.CENTER, false);
						button1.scaleTouchAreaBy(1f);
					}
					
					if (button2Text != null) {
						Vector2 button2Pos = popupTopPos + new Vector2(-110, -248) * popupScale;
						button2 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), pos + button2Pos,
						                         0.5f, m_entityEngine, m_spriteEngine2,
						                         FAlign.CENTER, FAlign.CENTER, false);
						button2.scaleTouchAreaBy(1f);
					}
					
					m_entityEngine.setEntityPosition(popupEntityId, pos1);
					m_entityEngine.addEntityTween(popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, pos1, pos2, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(s_closeButton.entityId, s_closeButton.originalPosition);
					m_entityEngine.addEntityTween(s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, s_closeButton.originalPosition, s_closeButton.originalPosition + popupBottomPos, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(button1.entityId, button1.originalPosition);
					m_entityEngine.addEntityTween(button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, button1.originalPosition, button1.originalPosition + popupBottomPos, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(button2.entityId, button2.originalPosition);
					m_entityEngine.addEntityTween(button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, button2.originalPosition, button2.originalPosition + popupBottomPos, 0.25f, 0.125f);
				}
			}
			else if (type == PopupType.Question) {
				popupEntityId = m_entityEngine.addEntity(EntityType.UiElement, pos);
				if (popupEntityId >= 0) {
					int overlaySpriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2,Vector2.zero, FrameData.get(SpriteFrame.POPUP_BLACK_OVERLAY));
					m_spriteEngine2.setSpriteDimensions(overlaySpriteIndex, Screen.width * 5, Screen.height * 5);
					m_spriteEngine2.setSpriteColor(overlaySpriteIndex, new Color(0, 0, 0, 0.7f), true);
					
					FFrame frame = FrameData.get(SpriteFrame.POPUP_BACKGROUND);
					float popupScale = Main.m_globalSizeScale * 0.5f;

					Vector2 popupBottomPos = new Vector2(0, -frame.height * popupScale);

					Vector2 popupTopPos = new Vector2(0, frame.height * 0.5f * popupScale + Screen.height * 0.5f);
					
					int spriteIndex = m_entityEngine.createEntitySprite(popupEntityId, m_spriteEngine2, popupTopPos, frame);
					m_spriteEngine2.setSpriteScale(spriteIndex, popupScale);

					Vector2 pos1 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos;
					Vector2 pos2 = (Vector2)m_spriteEngine2.m_sprites[spriteIndex].globalPos + popupBottomPos;

					Vector2 closeButtonPos = new Vector2(258f, 155f) * popupScale + popupTopPos;
					s_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE), pos + closeButtonPos, 0.5f,
					                               m_entityEngine, m_spriteEngine2,
					                               FAlign.CENTER, FAlign.CENTER, false);
					
					// A question shows its title above the text, separated by a blank line, unless
					// the title is empty.
					if (title != string.Empty)
						text = title + "\n\n" + text;
					
					// A smaller scale and a wider box of 500 give room for the longer combined
					// text.
					float stringScale = 0.8f * popupScale;
					Vector2 textPosition = new Vector2(0,-50 * popupScale) + popupTopPos;
					
					int text1Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x - 1, textPosition.y + 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 500 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text1Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text1Id, Color.black);
					
					int text2Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x + 1, textPosition.y - 1, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 500 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text2Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text2Id, Color.white);
					
					int text3Id = m_fontEngine.createTextBox(text, new Vector3(textPosition.x, textPosition.y, 0), stringScale, FAlign.CENTER, FAlign.CENTER, 500 * popupScale);
					m_entityEngine.addEntitySprite(popupEntityId, text3Id, m_fontEngine.m_spriteEngine, true);
					m_fontEngine.setStringColor(text3Id, ToolBox.getDoubleColor(108, 0, 117, 255));
					
					if (button1Text != null) {
						Vector2 button1Pos = popupTopPos + new Vector2(120, -248) * popupScale;
						button1 = new MenuButton(FrameData.get(SpriteFrame.POPUP_CANCEL), pos + button1Pos,
						                         0.5f, m_entityEngine, m_spriteEngine2,
						                         FAlign.CENTER, FAlign.CENTER, false);
						button1.scaleTouchAreaBy(1.5f);
					}
					
					if (button2Text != null) {
						Vector2 button2Pos = popupTopPos + new Vector2(-110, -248) * popupScale;
						button2 = new MenuButton(FrameData.get(SpriteFrame.POPUP_OK), pos + button2Pos,
						                         0.5f, m_entityEngine, m_spriteEngine2,
						                         FAlign.CENTER, FAlign.CENTER, false);
						button2.scaleTouchAreaBy(1.5f);
					}
					
					m_entityEngine.setEntityPosition(popupEntityId, pos1);
					m_entityEngine.addEntityTween(popupEntityId, TweenProperty.position, TweenStyle.ease_out_back, pos1, pos2, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(s_closeButton.entityId, s_closeButton.originalPosition);
					m_entityEngine.addEntityTween(s_closeButton.entityId, TweenProperty.position, TweenStyle.ease_out_back, s_closeButton.originalPosition, s_closeButton.originalPosition + popupBottomPos, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(button1.entityId, button1.originalPosition);
					m_entityEngine.addEntityTween(button1.entityId, TweenProperty.position, TweenStyle.ease_out_back, button1.originalPosition, button1.originalPosition + popupBottomPos, 0.25f, 0.125f);
					
					m_entityEngine.setEntityPosition(button2.entityId, button2.originalPosition);
					m_entityEngine.addEntityTween(button2.entityId, TweenProperty.position, TweenStyle.ease_out_back, button2.originalPosition, button2.originalPosition + popupBottomPos, 0.25f, 0.125f);
				}
			}
			else {
				// Types without a layout here, such as InAppPurchaseProcessing and
				// GearShopConfirmBuy, log an error and are not shown.
				Debug.LogError("Type not handled: " + type.ToString());
				return;
			}
			
			if (type == PopupType.GreetingImage) {
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.CAT_FLY01), 1.0f, false, 50000, "Laugh", false);
			} else if (type == PopupType.LevelUnlock) {
				//SFX: Level complete appears
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.UI_NEWMISSION_01), 1.0f, false);
			} else {
				//SFX: Generic popup
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.SFX_POPUP), 1.0f, false);
			}
			
			// The popup becomes current only after a layout was built, so the early returns above
			// leave the previous state untouched.
			popupType = type;
			popupOnScreen = true;
			s_currentPopup = p_popup;
			
			// A pausing popup hides and disables the pause and reset buttons so they cannot be
			// pressed while it waits; removePopupNotification restores both.
			if (s_currentPopup.m_pauseGameWhileDisplayed) {
				Main.m_gameScene.pauseGame();
				GameState gameState = (GameState)Main.m_gameScene.state_game;
				gameState.m_pauseButton.setVisibility(false);
				gameState.m_pauseButton.setActive(false, false);

				gameState.m_resetButton.setVisibility(false);
				gameState.m_resetButton.setActive(false, false);
			}

			// Saves each pulsing entity's current scale so the pulse multiplies it and removal can
			// put it back exactly.
			s_pulsingSpriteOriginalScales.Clear();
			for (int i = 0; i < s_currentPopup.m_pulseEntityIds.Count; ++i) {
				s_pulsingSpriteOriginalScales.Add(s_currentPopup.m_pulseEntityEngines[i].m_entities[p_popup.m_pulseEntityIds[i]].scale);
			}

			GameScene gameScene = Main.m_gameScene;
			// Action prompts hide the game timer while shown; removal shows it again.
			if (s_currentPopup.type == PopupType.TextWhileActionNotCompleted && gameScene.GameChrono != null) {
				gameScene.GameChrono.hide();
			}

			// The callback gets true when the popup appears and false when it is removed.
			if (s_currentPopup.m_callback != null)
			{
				s_currentPopup.m_callback(true);
			}
		}
	}
	
	/// <summary>
	/// Closes the popup on screen only if it has the given type; queued popups of that type are
	/// left in the queue.
	/// </summary>
	public static void removePopupNotificationOfType(PopupType type) {
		if (popupOnScreen) {
			if (popupType == type) {
				removePopupNotification();
			}
		}
	}

	/// <summary>
	/// Hides the current popup and avoide blocking non-overlappable buttons
	/// </summary>
	public static void hideCurrentPopup() {

		// Scaling the root to 0 hides the popup and shrinks its touch area with it; the old scale
		// is saved for showCurrentPopup.
		if (popupOnScreen && popupEntityId != -1) {

			// backup for popup scale
			s_popupScale = m_entityEngine.m_entities[popupEntityId].scale;

			// Sets popup scale to nothing, hides popup and avoids popup blocking overlappable buttons
			m_entityEngine.setEntityPhysicalScale(popupEntityId, 0.0f);
		}

	}

	/// <summary>
	/// Shows the current popup (comes back from hidden status)
	/// </summary>
	public static void showCurrentPopup(){

		// Restores the scale saved by hideCurrentPopup, so it is meant to follow a hide of the
		// same popup; s_popupScale starts at 0.
		if (popupOnScreen && popupEntityId != -1){

			// Re-sets old popup scale for correct visualization and touch
			m_entityEngine.setEntityPhysicalScale(popupEntityId, s_popupScale);
			
		}

	}

	/// <summary>
	/// Undoes everything showPopupNotification set up for the current popup, in order: resume and
	/// restore the pause buttons, reset pulsing sprites, show the timer, call the callback with
	/// false, then destroy the entity, buttons and text. Calling it with no popup on screen does
	/// nothing.
	/// </summary>
	public static void removePopupNotification() {
		if (popupOnScreen) {
			if (popupType == PopupType.ExitConfirmation) {
				MainMenuState.isExitConfirmationPopup = false;
			}

			// This runs only if this popup paused the game, so an unpaused popup never resumes a
			// game paused elsewhere.
			if (s_currentPopup.m_pauseGameWhileDisplayed) {
				Main.m_gameScene.resumeGame();
				GameState gameState = (GameState)Main.m_gameScene.state_game;
				gameState.m_pauseButton.setVisibility(true);
				gameState.m_pauseButton.setActive(true, false);
				gameState.m_resetButton.setVisibility(true);
				gameState.m_resetButton.setActive(true, false);
			}

			// Puts the pulsing sprites back at the scales saved when the popup appeared, since the
			// pulse loop in updateLogic stops once popupOnScreen is false.
			for (int i = 0; i < s_currentPopup.m_pulseEntityIds.Count; ++i) {
				s_currentPopup.m_pulseEntityEngines[i].setEntityPhysicalScale(s_currentPopup.m_pulseEntityIds[i], s_pulsingSpriteOriginalScales[i]);
			}

			GameScene gameScene = Main.m_gameScene;
			if (s_currentPopup.type == PopupType.TextWhileActionNotCompleted && gameScene.GameChrono != null) {
				gameScene.GameChrono.show();
			}
			
			
			// The callback runs before the entity and buttons are destroyed, so it can still read
			// them.
			if (s_currentPopup.m_callback != null)
			{
				s_currentPopup.m_callback(false);
			}
			
			// The root entity holds the popup's panel, overlay and text sprites, so removing it
			// removes them together.
			if (popupEntityId != -1) {
				m_entityEngine.removeEntity(popupEntityId);
			}
			
			if (button1 != null) {
				button1.destroy();
			}
			if (button2 != null) {
				button2.destroy();
			}
			if (s_closeButton != null) {
				s_closeButton.destroy();
			}
			
			button1 = null;
			button2 = null;
			s_closeButton = null;
			
			popupOnScreen = false;
			// Starts the gap of ten updateLogic calls before the next queued popup can appear.
			nextPopupTimer = 10;

			// All popup text lives in these two font engines, so clearing them removes every
			// string of this popup, including the bare action text that has no entity.
			m_fontEngine.clear();
			m_fontEngine2.clear();

			s_textId = -1;
			// With both ids reset, updateLogic and hide/show stop acting on the removed popup.
			popupEntityId = -1;
		}
	}
	
	/// <summary>
	/// Returns the last popup shown, which after removal is still the one that just closed.
	/// </summary>
	public static Popup getCurrentPoup() {
		return s_currentPopup;
	}
}
