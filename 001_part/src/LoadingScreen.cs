/*
 * Draws a loading screen with Unity's immediate-mode GUI: a row of background tiles, a bar whose
 * width follows Curr_Progress, a rotated icon riding the bar's right end, and a percentage label.
 * Textures and layout rectangles are built once, lazily, from the screen size at that moment and
 * kept in static fields. Callers set is_ScreenOn and Curr_Progress and call DrawLoadingScreen
 * during a GUI pass. A separate spinner draws while achievement or leaderboard processing runs in
 * the matching menu state.
 */
using UnityEngine;
using System;

public class LoadingScreen {
	const float 	Bar_Width					= 50.0f;											/* in percentage */
	const float 	Bar_Height					= 2.0f;
	
	static Texture	TexBG						= null;
	static Texture	TexLoadingEnd				= null;
	static Texture	TexProgressNum				= null;
	static Texture	TexBar 						= null;
	static Texture	TexBarFiller 				= null;
	
	static GUIStyle	TextStyle					= null;
	static Rect		Background					= new Rect ();
	static Rect 	LoadingEndImage				= new Rect ();
	static Rect 	LoadingValue				= new Rect ();
	static Rect 	BarFiller 					= new Rect ();
	public static bool  is_initialized  		= false;
	public static bool  is_ScreenOn 			= false;
	/// <summary>
	/// Expected range is 0 to 100; at 100 the bar spans Bar_Width percent of the screen width.
	/// </summary>
	public static float Curr_Progress			= 0.0f;											/* in percentage */
	static float 		g_Screen_Width			= 0.0f;
	static float		g_Screen_Height			= 0.0f;
	static int			totalbgImages 			= 1;
	
	static Rect Rocket								= new Rect(0.15f, 0.88f, 0.12f, 0.12f); 
	static float RocketRotatingAngle				= 45;
	
	static int AnimRotatingAngle					= 0;
	static Texture TexLoading						= (Texture)Resources.Load("Menu/titleScreenSheet");
	static Rect TexCords							= new Rect(0.01953125f, 0.11376953f, 0.078125f, 0.078125f);
	static int lastMillisecond						= 0;
	      

	/// <summary>
	/// Screen size is read only here, so a later resize keeps the old layout unless is_initialized
	/// is set back to false.
	/// </summary>
	static void initLoadingScreen () {
		float x;
		float y;
		float w;
		float h;
		
		g_Screen_Width			= Screen.width;
		g_Screen_Height			= Screen.height;
		
		if (TexBG == null) {
				TexBG			= (Texture)Resources.Load("Menu/menu_background_tile");
		}
		
		if (TexLoadingEnd == null) {
				TexLoadingEnd	= (Texture)Resources.Load("Shop/shop");
		}
			
		if (TexBar == null) {
				TexBar			= (Texture)Resources.Load("InGame/Textures/planet_earth_gradient");
		}
		
		if (TexBarFiller == null) {
				TexBarFiller	= (Texture)Resources.Load("InGame/Textures/planet_inverse_gradient");
		}
		
		w 						= g_Screen_Height*(1.56f);	
		h 						= g_Screen_Height*(1.56f);	
		// Example at 1920x1080: w is 1684.8, 1920/1684 gives 1, plus 2 makes 3 tiles; x = 117.6 -
		// 1684.8 = -1567.2, so the tiles span -1567.2 to 3487.2 and cover both edges.
		totalbgImages			= (int)g_Screen_Width/(int)w + 2;	
		x						= (g_Screen_Width-w)/2.0f - (totalbgImages/2)*w;
		y						= -g_Screen_Height * (0.28f);
		Background				= new Rect (x, y, w, h);		
		
		
		
		//Loading
		x						= g_Screen_Width*(0.75f*1.02f);
		y						= g_Screen_Height/2.0f - g_Screen_Width*(2*5.0f/200.0f); 
		w 						= g_Screen_Width*(2*5.0f/100.0f);	
		h 						= g_Screen_Width*(2*5.0f/100.0f);	
		
		// The rotated icon is moved down by 15% of its height.
		if (RocketRotatingAngle != 0)
			y				   += h*0.15f;

		LoadingEndImage			= new Rect (x, y, w, h);	
		
		//Progress Bar Border
		x						= g_Screen_Width*0.5f/2.0f - g_Screen_Width*(2.0f*0.4f/100.0f) ; 
		y						= g_Screen_Height/2.0f - g_Screen_Width*(2.0f*0.4f/100.0f);
		w 						= g_Screen_Width*Bar_Width/100.0f + g_Screen_Width*(2.0f*0.8f/100.0f);	
		h 						= g_Screen_Width*(2.0f*1.8f/100.0f);
		// This width includes the border padding, but DrawLoadingScreen replaces it every frame
		// with the progress width.
		BarFiller				= new Rect (x, y, w, h);
		
		//Loading Value
		x						= g_Screen_Width*0.5f/2.0f; 
		y   					= g_Screen_Height/2.0f + g_Screen_Width*(2.0f * 2.0f/100.0f);
		w 						= g_Screen_Width*(2.0f*2.0f/100.0f);	
		h 						= g_Screen_Width*(2.0f*2.0f/100.0f);
		LoadingValue			= new Rect (x, y, w, h);
		
		TextStyle				= new GUIStyle();
		TextStyle.fontSize		= (int)(h/1.5);
		TextStyle.fontStyle		= FontStyle.Bold;
		TextStyle.normal.textColor = Color.green;
		is_initialized			= true;					
}
	
		
		
	public static void DrawLoadingScreen () {
		
		if (!is_initialized) {
			initLoadingScreen ();
		}
		
		if (is_ScreenOn) {
			// Example: screen width 1000 and progress 40 give 1000 * 20 / 100 = 200 pixels;
			// progress 100 gives 500, half the screen.
			BarFiller.width						= g_Screen_Width * (Bar_Width * Curr_Progress * 0.01f)/100.0f;
			// Keeps the icon on the bar's growing end, pulled back by 3% of the screen width.
			LoadingEndImage.x					= BarFiller.x + BarFiller.width - g_Screen_Width*0.03f;
			
			for (int i = 0; i < totalbgImages; i++)
			{
				Rect tileRect    		    = new Rect (Background.x + Background.width*i, Background.y, Background.width, Background.height);
				GUI.DrawTexture (tileRect, TexBG);
			}
			GUI.DrawTexture (BarFiller, TexBarFiller);
			
			if (RocketRotatingAngle != 0) {
				Vector2 pivotPoint 			    = new Vector2 (LoadingEndImage.x + LoadingEndImage.width / 2.0f, LoadingEndImage.y + LoadingEndImage.height / 2);
				// Rotation changes the GUI matrix for every later draw; the opposite call below
				// must follow to undo it.
				GUIUtility.RotateAroundPivot (RocketRotatingAngle, pivotPoint);
			}
			
			GUI.DrawTextureWithTexCoords (LoadingEndImage, TexLoadingEnd, Rocket);
			
			if (RocketRotatingAngle != 0) {
				Vector2 pivotPoint 			    = new Vector2 (LoadingEndImage.x + LoadingEndImage.width / 2.0f, LoadingEndImage.y + LoadingEndImage.height / 2);
				GUIUtility.RotateAroundPivot(-RocketRotatingAngle, pivotPoint);
			}
			
				// Pads single-digit values with a zero, so 5 shows as "05 %".
				if(Curr_Progress<10.0f)
					GUI.Label(LoadingValue, "0" + Curr_Progress + " %", TextStyle);
				else
					GUI.Label(LoadingValue, Curr_Progress + " %", TextStyle);
		}
	}
	
	public static void DrawXboxLoadingScreen()
	{
		// The spinner shows only in the achievement state while ProcessingAchievements is set, or
		// in the leaderboard state while ProcessingLeaderboard is set.
		if((Main.m_menuScene != null && Main.m_menuScene.state_achievment != null && StateMachine.instance != null && StateMachine.instance.getCurrentState() == Main.m_menuScene.state_achievment && Main.ProcessingAchievements) || (Main.m_menuScene != null && Main.m_menuScene.state_leaderboard != null && StateMachine.instance != null && StateMachine.instance.getCurrentState() == Main.m_menuScene.state_leaderboard && Main.ProcessingLeaderboard))
		{
		float height = Screen.height;

		// A square with sides of one tenth of the screen height, centred on Main.touchbox.
		Rect spinnerRect = new Rect(Main.touchbox.x + (Main.touchbox.width/2f) - (height/(20f)), Main.touchbox.y + (Main.touchbox.height/2f) - (height/(20f)), height/10f , height/10f);

		Vector2 pivotPoint = new Vector2(spinnerRect.x + spinnerRect.width / 2, spinnerRect.y + spinnerRect.height / 2);

		// Resetting before the increment keeps the angle between 0 and 360.
		if(AnimRotatingAngle>=360)
			AnimRotatingAngle=0;
		int currMilisecond= System.DateTime.Now.Millisecond;
		// Millisecond is the 0 to 999 part of the current second; going from 980 to 10 gives a
		// difference of 970, so the spinner still advances, about 5 degrees per 50 ms, limited by
		// the frame rate.
		if(lastMillisecond-currMilisecond<-50 || lastMillisecond-currMilisecond>50)
		{
			lastMillisecond=currMilisecond;
			AnimRotatingAngle+=5;
		}

		GUIUtility.RotateAroundPivot(AnimRotatingAngle, pivotPoint);
		GUI.DrawTextureWithTexCoords (spinnerRect, TexLoading, TexCords);
		GUIUtility.RotateAroundPivot(-AnimRotatingAngle, pivotPoint);
		}

	}
}
