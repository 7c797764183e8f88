/*
 * Turns per-board entry lists into a scrollable three-board leaderboard screen, and sends stored
 * best scores to a submit delegate. initLeaderBoard copies up to 25 xboxLeaderboardInfo items per
 * board into s_leaderboards, with blank padding rows. createLeaderboard then builds the header,
 * coin counter, board-type buttons, column titles and a separate scroller camera whose pixel rect
 * clips the row list. createLeaderboardTable switches boards by rebuilding the rows, update runs
 * each frame to scroll and react to board buttons, and removeLeaderboard tears everything down.
 * All state is static, so createLeaderboard must come before update and removeLeaderboard.
 */
using UnityEngine;
using System;
	
/// <summary>
/// Holds one board's raw entries for the XboxLeaderboard array. initLeaderBoard reads
/// Avaliable_Items in order, only indices below 25, and treats a null array or a null slot as no
/// entry.
/// </summary>
public class xboxLeaderboard
{
	public xboxLeaderboardInfo[] Avaliable_Items;
	private uint ID;

	public int Max_Items_Can_Add;

	/// <summary>
	/// Max_Items_Can_Add is set to MAX_LEADERBOARD_ENTRIES_CAN_SHOW, 25, the same bound
	/// initLeaderBoard uses when reading items.
	/// </summary>
	public xboxLeaderboard(uint id)
	{
		ID = id;
		Max_Items_Can_Add = Leaderboard.MAX_LEADERBOARD_ENTRIES_CAN_SHOW;
	}

	public uint GetID()
	{
		return ID;
	}


	public xboxLeaderboard (System.UIntPtr dummy) {}
}

/// <summary>
/// One board entry. initLeaderBoard shows ID followed by a period as the rank, NAME as the player
/// and SCORE unchanged as the score text, and IS_USER picks the highlight colour for the row.
/// </summary>
public class xboxLeaderboardInfo
{
	public int ID;
	public string NAME;
	public string SCORE;
	public bool IS_USER;

	public xboxLeaderboardInfo(int id, string name, string score, bool is_User)
	{	
		ID = id;
		NAME = name;
		SCORE = score;
		IS_USER = is_User;
	}
	
	
	public xboxLeaderboardInfo (System.UIntPtr dummy) {}
}

public static class Leaderboard
{	
	/// <summary>
	/// One slot per board: index 0 is fly time, 1 total coins and 2 fly distance, matching the type
	/// button labels. Slots start null, and initLeaderBoard pads a null board with blank rows.
	/// </summary>
	public static xboxLeaderboard[] XboxLeaderboard = new xboxLeaderboard[LEADERBOAR_NUM];

	/// <summary>
	/// Extra factor for the scroller frame sprite and the scroller size and position, on top of
	/// m_scrollerScale and the global size scale.
	/// </summary>
	private const float SCALING = 1.15f;
	public const int LEADERBOAR_NUM = 3;
	public const int MAX_LEADERBOARD_ENTRIES_CAN_SHOW = 25;
	/// <summary>
	/// Evaluates to 28, which equals the most rows initLeaderBoard can add to one board: two
	/// leading blanks, 25 entries and one trailing blank. addEntry writes at the current count
	/// without a range check, so this is the capacity it depends on.
	/// </summary>
	public const int MAX_LEADERBOARD_ENTRIES = MAX_LEADERBOARD_ENTRIES_CAN_SHOW + LEADERBOAR_NUM;

	/// <summary>
	/// Row data per board, filled by addEntry; leaderbaordCount holds how many rows of each board
	/// are in use.
	/// </summary>
	public static LeaderboardItem[,] s_leaderboards = new LeaderboardItem[LEADERBOAR_NUM, MAX_LEADERBOARD_ENTRIES];
	public static int[] leaderbaordCount = new int[LEADERBOAR_NUM];
	private static FEntityEngine m_entityEngine;
	private static FSpriteEngine m_spriteEngine;
	private static FSpriteEngine m_spriteEngine3;
	private static FSpriteEngine m_shopSpriteEngine;
	private static Vector2 m_scrollerPos;
	private static float m_scrollerButtonHeight;
	/// <summary>
	/// Row buttons indexed by row number within the selected board; cleanScrollerFrame destroys and
	/// nulls them before each rebuild.
	/// </summary>
	private static MenuButton[] m_scrollerButton = new MenuButton[MAX_LEADERBOARD_ENTRIES];
	private static float m_scrollerContentHeight;
	private static float m_scrollerScale;
	/// <summary>
	/// -1 means no frame entity exists; createLeaderboardTable creates the frame when this is
	/// negative, and removeLeaderboard resets it to -1.
	/// </summary>
	private static int m_scrollerFrameEntityId = -1;
	private static int m_scrollerKnobSpriteId = -1;
	private static Rect m_scrollerBounds;
	private static Vector2 m_scrollerCamScale;
	/// <summary>
	/// removeLeaderboard saves the last camera position here for the next camera.
	/// createScrollerContent resets x and y to 0, so only z carries over.
	/// </summary>
	private static Vector3 m_scrollerCamPos = new Vector3(0, 0, -250);
	private static Camera m_scrollerCam;
	private static FEntityEngine m_scrollerEntityEngine;
	private static FSpriteEngine m_scrollerSpriteEngine;
	private static FFontEngine m_scrollerFontEngine;
	/// <summary>
	/// True while a touch qualifies for scrolling; update recomputes it every frame.
	/// </summary>
	private static bool m_scrollerCanMove;
	private static float m_scrollerMoveDist;
	/// <summary>
	/// Camera y offset applied per frame, set from the touch delta or the scroll wheel and decayed
	/// by 0.8 each frame.
	/// </summary>
	private static float m_scrollerMoveSpeed;

	private static float m_scrollerWidth;
	private static float m_scrollerHeight;

	public static MenuHeaderBar m_headerBar;
	public static CoinCounter m_coinCounter;
	/// <summary>
	/// Must run before update, because every engine, panel and camera that update and
	/// removeLeaderboard use is created here, and all sizes are computed once from the screen at
	/// this call.
	/// </summary>
	public static void createLeaderboard(FEntityEngine entityEngine, FSpriteEngine spriteEngine, FSpriteEngine spriteEngine3, FSpriteEngine p_shopSpriteEngine)
	{
		// Drag area for scrolling, sized from the screen height and anchored near the right: at
		// 800x480 it starts at about x 298, y 109 and is about 436 wide and 288 tall.
		float screen_x = Screen.width - Screen.height*1.045453f;
		float screen_y = Screen.height*0.227272f;
		float w = Screen.height*0.90909f;
		float h = Screen.height*0.6f;

		Main.touchbox = new Rect(screen_x, screen_y, w, h);

		m_entityEngine = entityEngine;
		m_spriteEngine = spriteEngine;
		m_spriteEngine3 = spriteEngine3;
		m_shopSpriteEngine = p_shopSpriteEngine;
		m_scrollerScale = 0.5f;
		// Rows must exist before createLeaderboardTable reads them at the end of this method.
		initLeaderBoard();
		m_headerBar = new MenuHeaderBar(null, true, m_entityEngine, m_spriteEngine3, Main.m_fontEngineSmall);
		m_coinCounter = new CoinCounter(new Vector2((Screen.width * 0.5f) - 10f * Main.m_globalSizeScale, Screen.height * 0.5f - 18f * Main.m_globalSizeScale), m_entityEngine, m_spriteEngine, Main.m_fontEngineSmall, 0f, m_shopSpriteEngine);
		FFrame scrollerBoundsFrame = FrameData.get(SpriteFrame.SHOP_SCROLLER_BOUNDS);
		
		// Scroller viewport in pixels, trimmed by 75 and 50 from the frame size: a frame 500 wide
		// at global scale 1 gives (500 - 75) * 0.5 * 1.15, about 244.
		m_scrollerWidth = (scrollerBoundsFrame.width - 75) * m_scrollerScale * Main.m_globalSizeScale * SCALING;
		m_scrollerHeight = (scrollerBoundsFrame.height - 50f) * m_scrollerScale * Main.m_globalSizeScale * SCALING;

		m_scrollerPos = new Vector2(Screen.width * 0.5f - scrollerBoundsFrame.width * 0.5f * m_scrollerScale * Main.m_globalSizeScale * SCALING + 5f * m_scrollerScale * Main.m_globalSizeScale * SCALING, 0f);
		m_scrollerBounds = new Rect(Screen.width * 0.5f + m_scrollerPos.x - m_scrollerWidth * 0.5f - 30f * m_scrollerScale * Main.m_globalSizeScale, Screen.height * 0.5f + m_scrollerPos.y - m_scrollerHeight * 0.5f + (11.5f * m_scrollerScale * Main.m_globalSizeScale), m_scrollerWidth , m_scrollerHeight);
		// Ratio of full screen to viewport. Since bounds.height times its y equals Screen.height,
		// the minCamY formula reduces to Screen.height minus the content height.
		m_scrollerCamScale = new Vector2(Screen.width/m_scrollerBounds.width, Screen.height/m_scrollerBounds.height);
		m_scrollerCam = createScrollerCam(m_scrollerBounds);
		m_scrollerCam.depth = 0f;
		// The scroller entity, sprite and font engines are given the scroller camera, so the rows
		// they draw move when that camera is translated.
		m_scrollerEntityEngine = new FEntityEngine(100, m_scrollerCam, 9);
		m_scrollerSpriteEngine = new FSpriteEngine(p_shopSpriteEngine.m_material, m_scrollerCam, 9, 2000, 1992, 1418, false, true, null);
		m_scrollerFontEngine = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 1000, m_scrollerCam, 9, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, null, true, 1f);
		m_scrollerFontEngine.m_charSpacingScale = 1f;
		m_scrollerFontEngine.setGlobalScale(0.6f);
		m_scrollerContentHeight = 0f;

		m_panelFontEngine = new FFontEngine(ResourcesDataBank.Instance.BillyFontMaterial, 1000, Main.m_uiCam, 9, false, new FCrop(0, 0, 0, 0), ResourcesDataBank.Instance.BillyFontProperties, null, true, 1f);
		m_panelFontEngine.m_charSpacingScale = 1f;
		m_panelFontEngine.setGlobalScale(0.5f);

		m_scrollerCanMove = false;

		// The selected board is static and survives removeLeaderboard, so a reopened screen shows
		// the last board; it is -1 only before the first open.
		if (m_selectedLeaderBoard == -1)
		{
			m_selectedLeaderBoard = 0;
		}
//Panel
		m_leaderboardTypeButtons = new MenuButton[LEADERBOAR_NUM];
		m_leaderboardTitleText = new MenuButton[5];
		m_panel = new MenuPanelHoriz(new Vector2(0f, -Screen.height*0.5f-38f * Main.m_globalSizeScale), 14, m_entityEngine, p_shopSpriteEngine, Main.m_fontEngineSmall);
		m_panel_title = new MenuPanelHoriz(new Vector2(0f, -Screen.height*0.5f-38f * Main.m_globalSizeScale), 14, m_entityEngine, p_shopSpriteEngine, Main.m_fontEngineSmall);

		// Buttons are spaced 90 scaled units apart around x 0: at scale 1 they sit at -90, 0 and
		// 90. The selected index also gets half of s_selectedCategoryButtonOffset, 8.5 units up.
		float buttonOffset = 90f*Main.m_globalSizeScale;
		float totalButtonOffset = buttonOffset*m_leaderboardTypeButtons.Length;
		for (int i=0; i<m_leaderboardTypeButtons.Length; i++)
		{
			string buttonText = string.Empty;
			// Label order fixes the board index: 0 fly time, 1 total coins, 2 fly distance.
			if (i == 0)
			{
				buttonText = Strings.get(StringID.WIN_FLY_TIME);
			}
			else if (i == 1)
			{
				buttonText = Strings.get(StringID.WIN_TOTAL_COINS);
			}
			else
			{
				buttonText = Strings.get(StringID.WIN_FLY_DISTANCE);
			}
			SpriteFrame frame = SpriteFrame.SHOP_CATEGORY_BUTTON_GREEN;
			SpriteFrame frameSelect = SpriteFrame.SHOP_CATEGORY_BUTTON_GREEN_SELECTED;
			m_leaderboardTypeButtons[i] = m_panel.addBasicButton(buttonText, ((i == m_selectedLeaderBoard) ? s_selectedCategoryButtonOffset * Main.m_globalSizeScale * 0.5f : Vector2.zero) + new Vector2(0f, 50f) * Main.m_globalSizeScale + new Vector2(-totalButtonOffset*0.5f + buttonOffset*i+buttonOffset*0.5f,0f), 1f, 1f, 0.8f, false, frame, false, null, 0.7f);
			m_leaderboardTypeButtons[i].setTextOffset(new Vector2(-8f,-20f) * Main.m_globalSizeScale*0.5f);
			// The selected frame serves as both the pressed and the inactive frame, and
			// createLeaderboardTable sets the current board's button inactive.
			m_leaderboardTypeButtons[i].setPressedFrame(FrameData.get(frameSelect));
			m_leaderboardTypeButtons[i].setInActiveFrame(FrameData.get(frameSelect));
		}
		
		if (Main.IsStateChanged())
		{
			m_panel.animateIn();
		}

		SpriteFrame titleButtonMidFrame = SpriteFrame.SHOP_ACHIEVEMENT_BG;
		SpriteFrame titleButtonFrame = SpriteFrame.SHOP_BLANK;
		Color titleButtonColor = Color.magenta;
		// Column headers are placed from the aspect ratio: at 800x480 posXOffset is about 266.7,
		// so rank sits near x 6.7, name near 81.7 and the score headers near 161.7, each times the
		// global scale.
		float screenRatio = Screen.width * 1f / Screen.height;
		float posXOffset = 160f * screenRatio;
		m_leaderboardTitleText[0] = m_panel_title.addBasicButton(Strings.get(StringID.WIN_LB_RANK), new Vector2(posXOffset - 260, 300f) * Main.m_globalSizeScale, 1f, 1f, 0.8f, false, titleButtonFrame, false, null, 0.0f);
		m_leaderboardTitleText[0].setTextOffset(new Vector2(-8f,-20f) * Main.m_globalSizeScale*0.5f);
		m_leaderboardTitleText[0].setPressedFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[0].setInActiveFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[0].setTextColor(titleButtonColor);

		m_leaderboardTitleText[1] = m_panel_title.addBasicButton(Strings.get(StringID.WIN_LB_NAME), new Vector2(posXOffset - 185, 300f) * Main.m_globalSizeScale, 1f, 1f, 0.8f, false, titleButtonMidFrame, false, null, 0.0f);
		m_leaderboardTitleText[1].setTextOffset(new Vector2(-30f,-20f) * Main.m_globalSizeScale*0.5f);
		m_leaderboardTitleText[1].setPressedFrame(FrameData.get(titleButtonMidFrame));
		m_leaderboardTitleText[1].setInActiveFrame(FrameData.get(titleButtonMidFrame));
		m_leaderboardTitleText[1].setTextColor(titleButtonColor);
		// Stretches the name header background to 3.6 on a 480-pixel-tall screen, growing in
		// proportion to screen height.
		m_leaderboardTitleText[1].setImageScale(Screen.height*3.6f/480f);

		// Headers 2 to 4 share one position; createLeaderboardTable shows only the one for the
		// selected board.
		m_leaderboardTitleText[2] = m_panel_title.addBasicButton(Strings.get(StringID.WIN_LB_FLY_TIME), new Vector2(posXOffset - 105, 300f) * Main.m_globalSizeScale, 1f, 1f, 0.8f, false, titleButtonFrame, false, null, 0.0f);
		m_leaderboardTitleText[2].setTextOffset(new Vector2(-8f,-20f) * Main.m_globalSizeScale*0.5f);
		m_leaderboardTitleText[2].setPressedFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[2].setInActiveFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[2].setTextColor(titleButtonColor);

		m_leaderboardTitleText[3] = m_panel_title.addBasicButton(Strings.get(StringID.WIN_LB_TOTAL_COINS), new Vector2(posXOffset - 105, 300f) * Main.m_globalSizeScale, 1f, 1f, 0.8f, false, titleButtonFrame, false, null, 0.0f);
		m_leaderboardTitleText[3].setTextOffset(new Vector2(-8f,-20f) * Main.m_globalSizeScale*0.5f);
		m_leaderboardTitleText[3].setPressedFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[3].setInActiveFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[3].setTextColor(titleButtonColor);

		m_leaderboardTitleText[4] = m_panel_title.addBasicButton(Strings.get(StringID.WIN_LB_FLY_DISTANCE), new Vector2(posXOffset - 105, 300f) * Main.m_globalSizeScale, 1f, 1f, 0.8f, false, titleButtonFrame, false, null, 0.0f);
		m_leaderboardTitleText[4].setTextOffset(new Vector2(-8f,-20f) * Main.m_globalSizeScale*0.5f);
		m_leaderboardTitleText[4].setPressedFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[4].setInActiveFrame(FrameData.get(titleButtonFrame));
		m_leaderboardTitleText[4].setTextColor(titleButtonColor);

		// Builds the frame and rows for the selected board. It must follow the title buttons,
		// because it toggles their visibility.
		createLeaderboardTable(m_selectedLeaderBoard);

		// doTransition runs after the table, so the frame entity it tweens has already been
		// created.
		if (Main.IsStateChanged())
		{
			doTransition();
		}
	}

	/// <summary>
	/// Slides the scroller frame from 500 scaled units above its current position down into place
	/// over 0.125 seconds; nothing happens while m_scrollerFrameEntityId is not positive.
	/// </summary>
	public static void doTransition()
	{
		float screenHeightOffset = 500;
		if (m_scrollerFrameEntityId > 0)
		{
			m_entityEngine.addEntityTween(m_scrollerFrameEntityId, TweenProperty.position, TweenStyle.out_quad, m_entityEngine.getEntityPosition(m_scrollerFrameEntityId) + (new Vector3(0f, screenHeightOffset, 0) * Main.m_globalSizeScale), m_entityEngine.getEntityPosition(m_scrollerFrameEntityId), 0.125f, 0f);
		}
	}

	/// <summary>
	/// Creates the frame entity at m_scrollerPos, with the bounds art at sprite order 400 plus a
	/// scrollbar knob sprite; the knob uses blank art while Main.ProcessingLeaderboard is set. A
	/// negative id from addEntity leaves the frame without sprites.
	/// </summary>
	public static void createScrollerFrame()
	{
		m_scrollerFrameEntityId = m_entityEngine.addEntity(EntityType.UiElement, m_scrollerPos);
		
		if (m_scrollerFrameEntityId >= 0)
		{
			FFrame bgFrame = FrameData.get(SpriteFrame.SHOP_SCROLLER_BOUNDS);
			
			int entitySpriteId = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, bgFrame);
			m_shopSpriteEngine.setSpriteOrder(entitySpriteId, 400, true);
			m_shopSpriteEngine.setSpriteScale(entitySpriteId, Main.m_globalSizeScale * m_scrollerScale * SCALING);

			if (Main.ProcessingLeaderboard)
			{
				m_scrollerKnobSpriteId = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, FrameData.get(SpriteFrame.SHOP_BLANK));
			}
			else
			{
				m_scrollerKnobSpriteId = m_entityEngine.createEntitySprite(m_scrollerFrameEntityId, m_shopSpriteEngine, Vector3.zero, FrameData.get(SpriteFrame.SHOP_SCROLLER_KNOB));
			}
			m_shopSpriteEngine.setSpriteScale(m_scrollerKnobSpriteId, Main.m_globalSizeScale * m_scrollerScale);
		}
	}

	/// <summary>
	/// Clears every sprite drawn by the scroller sprite engine and destroys the row buttons,
	/// nulling each slot so a later pass skips it.
	/// </summary>
	private static void cleanScrollerFrame()
	{
		m_scrollerSpriteEngine.clear();
		for (int i=0; i<m_scrollerButton.Length; i++) {
			if (m_scrollerButton[i] != null) {
				m_scrollerButton[i].destroy ();
				m_scrollerButton[i] = null;
			}
		}

	}

	/// <summary>
	/// Rebuilds the selected board's rows from the top: the camera returns to y 0 and rows stack
	/// downward from Screen.height * 0.5 minus half a row. At scale 1 each row is 30 high, so 11
	/// rows give a content height of 330.
	/// </summary>
	public static void createScrollerContent()
	{
		cleanScrollerFrame();
		m_scrollerContentHeight = 0f;
		m_scrollerCam.transform.position = new Vector3(0, 0, m_scrollerCam.transform.position.z);
		m_scrollerButtonHeight = 30f * Main.m_globalSizeScale * s_itemLineScale;
		Vector2 pos = new Vector2(0, Screen.height*0.5f-m_scrollerButtonHeight*0.5f);

		for(int i = 0; i < leaderbaordCount[m_selectedLeaderBoard]; i++ )
		{
			createScrollerButtons( i, pos);
			pos += new Vector2(0f,-m_scrollerButtonHeight);
			m_scrollerContentHeight += m_scrollerButtonHeight;
		}


			
		Vector3 camPos = m_scrollerCam.transform.position;
		
		// Lowest camera y, equal to Screen.height minus the content height. The knob is placed for
		// the reset camera, where camPos.y is 0.
		float minCamY = -m_scrollerContentHeight + m_scrollerBounds.height*m_scrollerCamScale.y;
		m_shopSpriteEngine.setSpritePosition(m_scrollerKnobSpriteId, new Vector2(Main.m_globalSizeScale * m_scrollerScale * 208f + 30, m_scrollerBounds.y + 37f * Main.m_globalSizeScale - camPos.y/minCamY*(m_scrollerBounds.height-40f*Main.m_globalSizeScale)));
	}

	/// <summary>
	/// Builds the button for row num of the selected board at pos, showing rank, player and score
	/// texts at x -190, -140 and 60, scaled by Main.m_realGlobalScale. Each row is set inactive,
	/// with the selected line background registered as its inactive frame.
	/// </summary>
	public static void createScrollerButtons(int num, Vector2 pos)
	{
		string paramNum = string.Empty+s_leaderboards[m_selectedLeaderBoard,num].rank;
		string paramName = s_leaderboards[m_selectedLeaderBoard,num].player;
		string paramScore = s_leaderboards[m_selectedLeaderBoard,num].description;
		bool isCurrentPlayer = s_leaderboards[m_selectedLeaderBoard,num].isCurrentPlayer;
		//Find frame with correct height.
		FFrame line_bg_frame = FrameData.get(SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND);
		FFrame selectFrame = FrameData.get(SpriteFrame.SHOP_SCROLLER_LINE_BACKGROUND_SELECTED);
		// Both line frames are forced to 30 high, matching m_scrollerButtonHeight at global scale
		// 1 with s_itemLineScale 1.
		line_bg_frame.height = 30f;
		selectFrame.height = 30f;
		MenuButton newFrame = new MenuButton(line_bg_frame, pos, s_itemLineScale, m_scrollerEntityEngine, m_scrollerSpriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		newFrame.setInActiveFrame(selectFrame);
		newFrame.scaleTouchAreaBy(0.6f);
		newFrame.setActive(false,false);

		newFrame.addText(paramNum, new Vector2(entryDisplayX, 0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.4f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
		// For the current player's row, each addText is followed by setTextColor with yellow.
		if (isCurrentPlayer)
		{
			newFrame.setTextColor(s_selectedPLayerColor);
		}
		newFrame.addText(paramName, new Vector2(-140f, 0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.4f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
		if (isCurrentPlayer)
		{
			newFrame.setTextColor(s_selectedPLayerColor);
		}
		newFrame.addText(paramScore, new Vector2(60, 0f) * Main.m_realGlobalScale, Main.m_globalSizeScale * 0.4f, m_scrollerFontEngine, FAlign.LEFT, FAlign.CENTER);
		if (isCurrentPlayer)
		{
			newFrame.setTextColor(s_selectedPLayerColor);
		}

		// Stored by row index so cleanScrollerFrame can destroy it on the next rebuild.
		m_scrollerButton[num] = newFrame;
	}

	/// <summary>
	/// Makes an orthographic camera whose size is half of ToolBox.getScreenHeight() and draws its
	/// view into renderArea. cullingMask 512 is the bit for layer 9 alone. It clears to black, uses
	/// clip planes 1 to 500, and starts at m_scrollerCamPos with no rotation.
	/// </summary>
	public static Camera createScrollerCam(Rect renderArea)
	{
		GameObject cameraGo = new GameObject("ScrollerCam");
		Camera cam = (Camera)cameraGo.AddComponent("Camera");
		cam.orthographic = true;
		cam.orthographicSize = ToolBox.getScreenHeight()*0.5f;
		cam.depth = 1;
		cam.cullingMask = 512;
		cam.nearClipPlane = 1f;
		cam.farClipPlane = 500f;
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.black;
		cam.gameObject.transform.position = m_scrollerCamPos;
		cam.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		cam.pixelRect = renderArea;
		return cam;
	}

	private static MenuButton[] m_leaderboardTypeButtons = new MenuButton[LEADERBOAR_NUM];
	private static MenuButton[] m_leaderboardTitleText = new MenuButton[5];

	private static int m_selectedLeaderBoard = -1;

	private static Color s_selectedCategoryColor = new Color (0.265f, 0.410f, 0.025f, 1f);
	private static Color s_categoryColor = Color.white;
	private static float s_itemLineScale = 1f;
	/// <summary>
	/// Lift for the selected board button: createLeaderboardTable moves it by this times the button
	/// scale and the global scale, while the initial layout uses half of it.
	/// </summary>
	private static Vector2 s_selectedCategoryButtonOffset = new Vector2(0f, 17f);
	private static Color s_selectedPLayerColor = Color.yellow;
	/// <summary>
	/// Rank column x, before Main.m_realGlobalScale is applied.
	/// </summary>
	private const float entryDisplayX = -190f;

	/// <summary>
	/// Switches the visible board. The previous button is made active again, turned s_categoryColor
	/// and moved down by the lift. The new button is then made inactive, given
	/// s_selectedCategoryColor and lifted, its score header is shown, and the rows are rebuilt.
	/// type indexes m_leaderboardTypeButtons, so it must be 0 to 2.
	/// </summary>
	public static void createLeaderboardTable(int type)
	{
		// Stays true only on a call with no previous selection, and then the new button gets no
		// lift.
		bool forceOrgiPos = true;
		if (m_selectedLeaderBoard != -1)
		{
			m_leaderboardTypeButtons[m_selectedLeaderBoard].setActive(true, true);
			m_leaderboardTypeButtons[m_selectedLeaderBoard].setTextColor(s_categoryColor);
			m_leaderboardTypeButtons[m_selectedLeaderBoard].setPosition(m_leaderboardTypeButtons[m_selectedLeaderBoard].originalPosition - s_selectedCategoryButtonOffset*m_leaderboardTypeButtons[m_selectedLeaderBoard].m_scale*Main.m_globalSizeScale);
			forceOrgiPos = false;
		}

		m_selectedLeaderBoard = type;
		switch (m_selectedLeaderBoard) {
		case 0:
			m_leaderboardTitleText[2].setVisibility(true);
			m_leaderboardTitleText[3].setVisibility(false);
			m_leaderboardTitleText[4].setVisibility(false);
			break;
		case 1:
			m_leaderboardTitleText[2].setVisibility(false);
			m_leaderboardTitleText[3].setVisibility(true);
			m_leaderboardTitleText[4].setVisibility(false);
			break;
		case 2:
			m_leaderboardTitleText[2].setVisibility(false);
			m_leaderboardTitleText[3].setVisibility(false);
			m_leaderboardTitleText[4].setVisibility(true);
			break;
		default:
			m_leaderboardTitleText[2].setVisibility(true);
			m_leaderboardTitleText[3].setVisibility(true);
			m_leaderboardTitleText[4].setVisibility(true);
			break;
		}

		m_leaderboardTypeButtons[m_selectedLeaderBoard].setActive(false, true);
		m_leaderboardTypeButtons[m_selectedLeaderBoard].setTextColor(s_selectedCategoryColor);
		if (!forceOrgiPos) {
			m_leaderboardTypeButtons[m_selectedLeaderBoard].setPosition(m_leaderboardTypeButtons[m_selectedLeaderBoard].originalPosition + s_selectedCategoryButtonOffset * m_leaderboardTypeButtons[m_selectedLeaderBoard].m_scale * Main.m_globalSizeScale);
		} 
		// The frame entity is created once and reused across board switches; rows are rebuilt
		// every time.
		if (m_scrollerFrameEntityId < 0)
		{
			createScrollerFrame();
		}
		m_scrollerCam.enabled = true;		
		createScrollerContent();
	}

	/// <summary>
	/// Runs each frame while the screen is up. It scrolls the row camera from a touch drag or the
	/// mouse wheel with decaying speed, clamps the camera to the content, moves the knob, switches
	/// boards when a button is released, and updates the scroller and panel engines.
	/// </summary>
	public static void update()
	{

		if (m_scrollerFrameEntityId > 0)
		{
			// A moving touch counts only inside Main.touchbox; if it is outside, it is dropped and
			// stationary touches are not checked that frame. Without a moving touch, any
			// stationary touch keeps the scroller held.
			int touch = FTouchManager.getFirstTouchId(TouchPhase.Moved);

			if (touch >= 0)
			{
				if (Main.touchbox.Contains(FTouchManager.m_touches[touch].position))
				{
				}
				else
				{
					touch = -1;
				}
			}
			else
			{
				touch = FTouchManager.getFirstTouchId(TouchPhase.Stationary);
			}

			if (touch >= 0)
			{
				m_scrollerCanMove = true;
			}
			else
			{
				m_scrollerCanMove = false;
				m_scrollerMoveDist = 0f;
			}
			
			if (m_scrollerCanMove && !UiNotifications.popupOnScreen)
			{
				// Speed is the negated vertical delta, so a touch moving up 10 pixels translates
				// the camera down 10 units that frame.
				float dist = FTouchManager.m_touches[touch].deltaPosition.y;
				m_scrollerMoveDist += dist;
				m_scrollerMoveSpeed = -dist;
			}

			// The wheel axis is scaled by 400, and a nonzero value overrides the drag speed set
			// above.
			float scrollWheelChange = Input.GetAxis("Mouse ScrollWheel")*400;
			m_scrollerMoveDist += scrollWheelChange;
			if (scrollWheelChange != 0)
			{
				m_scrollerMoveSpeed = scrollWheelChange;
			}
			
			// update the scroller cam
			
			if (Mathf.Abs(m_scrollerMoveSpeed) > 0f)
			{
				m_scrollerCam.transform.Translate(new Vector3(0f, m_scrollerMoveSpeed,0f));
				
				Vector3 camPos = m_scrollerCam.transform.position;
				
				// Clamped to the range minCamY to 0, with the upper bound applied last. At 480
				// high with 330 of content, minCamY is 150, so the camera stays at 0 and a short
				// list does not scroll.
				float minCamY = -m_scrollerContentHeight + m_scrollerBounds.height*m_scrollerCamScale.y;
				float maxCamY = 0;
				
				if (camPos.y < minCamY)
				{
					camPos.y = minCamY;
				}
				
				if (camPos.y > maxCamY)
				{
					camPos.y = maxCamY;
				}
				
				m_scrollerCam.transform.position = camPos;
				
				// Speed decays by 0.8 per frame and snaps to 0 below 0.05, so a speed of 10 stops
				// after the 24th frame.
				m_scrollerMoveSpeed *= 0.8f;
				if (Mathf.Abs(m_scrollerMoveSpeed) < 0.05f)
				{
					m_scrollerMoveSpeed = 0f;
				}
				
				// Knob y moves linearly with camPos.y / minCamY, from bounds.y + 37 scaled units
				// at the top to that plus bounds.height - 40 scaled units at the bottom.
				if (m_scrollerKnobSpriteId > 0 && m_scrollerContentHeight > 0)
				{
					m_shopSpriteEngine.setSpritePosition(m_scrollerKnobSpriteId, new Vector2(Main.m_globalSizeScale * m_scrollerScale * 208f + 30, m_scrollerBounds.y + 37f * Main.m_globalSizeScale - camPos.y/minCamY*(m_scrollerBounds.height-40f*Main.m_globalSizeScale)));
				}
			}			
		}
		// Releasing any board button rebuilds the table, including the button already selected.
		for (int i=0; i<m_leaderboardTypeButtons.Length; i++)
		{
			if (m_leaderboardTypeButtons[i].wasReleased) {
				createLeaderboardTable(i);
			}
		}
		m_scrollerEntityEngine.update();
		m_scrollerSpriteEngine.update();
		m_scrollerFontEngine.update();
		m_panelFontEngine.update();
	}

	
	private static MenuPanelHoriz m_panel;
	private static MenuPanelHoriz m_panel_title;
	private static FFontEngine m_panelFontEngine;

	/// <summary>
	/// Tears down what createLeaderboard built and destroys the scroller camera's GameObject. It
	/// must follow createLeaderboard, since it calls destroy on the objects that method creates.
	/// The selected board and the row data are kept.
	/// </summary>
	public static void removeLeaderboard()
	{
		if (m_scrollerCam != null)
		{
			m_scrollerCamPos = m_scrollerCam.transform.position;
		}
		m_headerBar.destroy();
		m_coinCounter.destroy();
		m_panel.destroy();
		m_panel_title.destroy();
		if (m_scrollerFrameEntityId > 0)
		{
			cleanScrollerFrame();
			m_entityEngine.removeEntity (m_scrollerFrameEntityId);
			m_scrollerFrameEntityId = -1;
		}
		m_scrollerEntityEngine.destroy();
		m_scrollerSpriteEngine.destroy();
		m_scrollerFontEngine.destroy();
		m_panelFontEngine.destroy();

		GameObject.Destroy(m_scrollerCam.gameObject);
		m_scrollerCam = null;
	}

	/// <summary>
	/// Appends a row to board type at its next free index and increments the count; currentPLayer
	/// marks the row for yellow text.
	/// </summary>
	private static void addEntry(int type, string rank, string player, string description, bool currentPLayer = false)
	{
		s_leaderboards[type, leaderbaordCount[type]] = new LeaderboardItem(rank, player, description, currentPLayer);
		leaderbaordCount[type]++;
	}

	/// <summary>
	/// Rebuilds all rows from XboxLeaderboard. Each board gets two blank rows, then its items among
	/// the first 25 slots, with blank rows filling in while fewer than 8 slots have been used, then
	/// one trailing blank. Three items give 2 + 3 + 5 + 1 = 11 rows, none gives 2 + 8 + 1 = 11, and
	/// 25 give 2 + 25 + 1 = 28.
	/// </summary>
	public static void initLeaderBoard()
	{
		s_leaderboards = null;
		s_leaderboards = new LeaderboardItem[LEADERBOAR_NUM, MAX_LEADERBOARD_ENTRIES];
		leaderbaordCount = new int[LEADERBOAR_NUM];
		for(int type = 0; type < LEADERBOAR_NUM; type++)
		{
			// Counts down on both real and padding rows, so padding stops once 8 slots have been
			// filled either way.
			int emptyTop = 8;

			addEntry(type, string.Empty, string.Empty, string.Empty);
			addEntry(type, string.Empty, string.Empty, string.Empty);

			for(int i = 0; i < MAX_LEADERBOARD_ENTRIES_CAN_SHOW; i++ )
			{
				if((XboxLeaderboard != null) && 
				   (XboxLeaderboard[type]!=null) &&
				   (XboxLeaderboard[type].Avaliable_Items != null) && 
				   (i<XboxLeaderboard[type].Avaliable_Items.Length) && 
				   (XboxLeaderboard[type].Avaliable_Items[i] != null))
				{
					emptyTop--;

					addEntry( type, (XboxLeaderboard[type].Avaliable_Items[i].ID)+".", XboxLeaderboard[type].Avaliable_Items[i].NAME, (XboxLeaderboard[type].Avaliable_Items[i].SCORE)+string.Empty, XboxLeaderboard[type].Avaliable_Items[i].IS_USER);
				}
				else if ( emptyTop > 0 )
				{
					emptyTop--;
					addEntry( type, string.Empty, string.Empty, string.Empty );
				}
			}
			addEntry(type, string.Empty, string.Empty, string.Empty);
		}
	}

	private static string TrimString(string str)
	{
		char[] tempChar = str.ToCharArray();
		int currentCharWidth = 0;
		bool overLimit = false;
		char[] realChar = new char[16];

		for(int i = 0; i < realChar.Length; i++ )
		{
			realChar[i] = ' ';
		}

		for(int i = 0; i < realChar.Length && i < tempChar.Length; i++ )
		{
			realChar[i] = tempChar[i];
			if(realChar[i] == '1' || realChar[i] == 'i' || realChar[i] == 'I' || realChar[i] == 'j' || realChar[i] == 'J' || realChar[i] == 'l' || realChar[i] == '.' )
			{
				currentCharWidth += 3;
			}
			else if(realChar[i] == 'W')
			{
				currentCharWidth += 7;
			}
			else if(realChar[i] == 'M')
			{
				currentCharWidth += 6;
			}
			else if(realChar[i] == 'm' || realChar[i] == 'w' || realChar[i] <= 48 || (realChar[i] >= 65 && realChar[i] <= 90 ) )
			{
				currentCharWidth += 5;
			}
			else if((realChar[i] >= 49 && realChar[i] <= 57)||( realChar[i] >= 97 && realChar[i] <= 122 ) )
			{
				currentCharWidth += 4;
			}
			else
			{
				currentCharWidth += 3;
			}

			if(currentCharWidth > 48)
			{
				overLimit = true;
				realChar[i] = ' ';
			}
		}

		string result = new string(realChar);
		result = result.Trim();

		if(overLimit)
		{
			result = result + "...";
		}

		return result;
	}

	/// <summary>
	/// Calls changeState with true for the leaderboard state it is already in. If the menu scene or
	/// that state is not current, or any checked object is null, it does nothing.
	/// </summary>
	public static void Refreash_Leaderboard()
	{
		if(Main.m_sceneManager != null &&
		   Main.m_menuScene != null && 
		   Main.m_sceneManager.getCurrentScene()==Main.m_menuScene && 
		   StateMachine.instance != null && 
		   StateMachine.instance.getCurrentState()==Main.m_menuScene.state_leaderboard)
		{
			StateMachine.instance.changeState(Main.m_menuScene.state_leaderboard, true);
		}
	}

	/// <summary>
	/// When signed in, reads three stored scores from PlayerPrefs as strings and submits each under
	/// its board id through Main.Call_Delegate_LeaderBoardsSubmitScore. Each score has its own try
	/// block: a missing key reads as an empty string, which Convert.ToInt64 rejects with a
	/// FormatException, so that board is logged and skipped while the others are still submitted.
	/// </summary>
	public static void ForceLeaderBoardsSubmitScore()
	{
		if (Main.is_SignInSucessful)
		{
			long flyTime = 0;
			try
			{
				flyTime = System.Convert.ToInt64(PlayerPrefs.GetString("LeaderBoard_Windows_1"));
				Main.Call_Delegate_LeaderBoardsSubmitScore(LeaderBoardManager.LeaderBoardId.WITHOUT_FAILS_FLIGHT_TIME.ToString(), flyTime);
			}
			catch(Exception e)
			{
				FDebug.Log("Exception: " + e.ToString());
				flyTime = 0;
			}
			
			long coins = 0;
			try
			{
				coins = System.Convert.ToInt64(PlayerPrefs.GetString("LeaderBoard_Windows_2"));
				Main.Call_Delegate_LeaderBoardsSubmitScore(LeaderBoardManager.LeaderBoardId.COLLECTED_COINS.ToString(), coins);
			}
			catch(Exception e)
			{
				FDebug.Log("Exception: " + e.ToString());
				coins = 0;
			}
			
			long distance = 0;
			try
			{
				distance = System.Convert.ToInt64(PlayerPrefs.GetString("LeaderBoard_Windows_3"));
				Main.Call_Delegate_LeaderBoardsSubmitScore(LeaderBoardManager.LeaderBoardId.TRAVELLED_DISTANCE.ToString(), distance);
			}
			catch(Exception e)
			{
				FDebug.Log("Exception: " + e.ToString());
				distance = 0;
			}
		}	
	}
	
}
