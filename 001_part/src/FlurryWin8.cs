/*
 * Collects analytics state in static fields and sends it as named Flurry events: game code fills
 * counters, timers and labels, and each logEvent_ method packs the current values into a list of
 * FlurryEventParameter key/value pairs and hands it, with an event name, to
 * Main.Call_Delegate_FlurryEvent. Session start and stop, device info and live connectivity also
 * go through Main delegates. Durations come from the calculate methods, which subtract a stored
 * start time from DateTime.Now, and getPrecisedTime turns them into text. FlurryEventParameter is
 * the pair type, and EnumUtils wraps System.Enum in generic helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public static class FlurryWin8
{
	/// <summary>
	/// Page labels sent as PagePrevious and PageNext by the RABBIT_MGMT, IAP and ERRORS events;
	/// previousPage starts as null.
	/// </summary>
	public static string previousPage;
	public static string nextPage = "Start Game";
	//bat propeller level
	public static int battingLVLEntering, battingLVLLeaving;
	/// <summary>
	/// Each Entering/Leaving pair for the bat and propeller levels is reported together by
	/// logEvent_RABBIT_MGMT.
	/// </summary>
	public static int propelerLVLEntering, propelerLVLLeaving;
	/// <summary>
	/// Read by getCountry and the START_SESSION event; nothing in this class assigns it beyond this
	/// default.
	/// </summary>
	public static string Country = "UNKNOWN";
	/// <summary>
	/// calculateTotalPlayedTime measures from this value, so it must be set before that method is
	/// used; left at MinValue, the span reaches back to year 1.
	/// </summary>
	public static DateTime firstLaunchTime = DateTime.MinValue;

	/// <summary>
	/// timeSpentInShop feeds SHOP_EXIT, while shopTime and totalShopTime feed STOP_SESSION; none of
	/// them is computed in this class.
	/// </summary>
	public static TimeSpan timeSpentInShop = TimeSpan.Zero;
	public static TimeSpan shopTime = TimeSpan.Zero;
	public static TimeSpan totalShopTime = TimeSpan.Zero;

	/// <summary>
	/// menuTime and totalMenuTime are reported by STOP_SESSION and must be stored by callers.
	/// </summary>
	public static TimeSpan menuTime = TimeSpan.Zero;
	public static bool enteredInMenu = false;
	public static TimeSpan totalMenuTime = TimeSpan.Zero;

	/// <summary>
	/// Sent as GlobalPlaytime by several events through getPrecisedTime; calculateTotalPlayedTime
	/// can supply the value to store here.
	/// </summary>
	public static TimeSpan totalTimePlayed = TimeSpan.Zero;

	/// <summary>
	/// Reported as SessionPlaytime by STOP_SESSION.
	/// </summary>
	public static TimeSpan SessionPlaytime = TimeSpan.Zero;


	//--------------------------------- ADD flurry parameters
	public static string UniqueID = "UNKNOWN VALUE";
	/// <summary>
	/// Together with UniqueID, these start at Unknown_Text; UniqueID goes out as ApplicationID,
	/// FlurryId and UserId, and NetworkType as ConnectionType.
	/// </summary>
	public static string DeviceName = "UNKNOWN VALUE";
	public static string OsVersion = "UNKNOWN VALUE";
	public static string NetworkType = "UNKNOWN VALUE";
	public const string Unknown_Text = "UNKNOWN VALUE";



	//---------------------------------------------------------------

	
	//--------------------------------- Flurry Events--------------------------


	//********************** Global Methodes
	private static bool FlurryWin8_Session_Started = false;

	/// <summary>
	/// Asks Main's delegate for live connectivity, unlike checkConnectivityAvailable, which only
	/// inspects the stored NetworkType string.
	/// </summary>
	public static bool hasInternet()
	{
		return Main.Call_Delegate_IsInternetConnected();
	}

	/// <summary>
	/// Clears the per-mission values that LEVEL_STOP and TRY_STOP report, with TryID back to 1 so
	/// tries count from 1; calling it before those events are logged would make them report the
	/// cleared values.
	/// </summary>
	public static void reset_level_stop()
	{
		MissionTime = TimeSpan.Zero;
		numRefuel = 0;
		TryID = 1;
		tryTime = TimeSpan.Zero;
	}

	/// <summary>
	/// Event names passed to Main.Call_Delegate_FlurryEvent; each numeric prefix is part of the
	/// name string sent, and FE_RABBIT_POS has none.
	/// </summary>
	public const string FE_START_SESSION = "1_START_SESSION";
	
	public const string FE_SHOP_EXIT = "10_SECONDARY_SHOP_EXIT";
	
	public const string FE_LEVEL_STOP = "4_LEVEL_STOP";
	
	public const string FE_TRY_STOP = "22_TRY_STOP";
	
	public const string FE_STOP_SESSION = "2_STOP_SESSION";
	
	public const string FE_RABBIT_MGMT = "25_RABBIT_MGMT";

	public const string FE_RABBIT_POS = "RABBIT_POS";
	
	public const string FE_SECONDARY_STORE_PURCHASE = "9_SECONDARY_STORE_PURCHASE";
	
	public const string FE_AUTHENTIFICATION = "3_AUTHENTIFICATION";
	
	public const string FE_IAP = "7_IAP";

	public const string FE_VIRALITY = "14_VIRALITY";

	public const string FE_ERRORS = "15_ERRORS";
	
	public const string FE_ACHIEVEMENTS = "24_ACHIEVEMENTS";

	/// <summary>
	/// Start times for the menu, mission and try; each matching calculate method subtracts its
	/// field from DateTime.Now, so the field must be set when that period begins.
	/// </summary>
	public static DateTime enteredInMenuTime;
	
	public static DateTime firstTimeMissionStart;
	
	public static DateTime firstTryStartTime;

	// *********************** Start Session Parameters
	public static TimeSpan totalLevelsTime = TimeSpan.Zero;

	/// <summary>
	/// achievementID is sent by ACHIEVEMENTS; numOfAchievements and totalHardMoneySpent go out with
	/// START_SESSION.
	/// </summary>
	public static string achievementID;
	public static int numOfAchievements;
	public static float totalHardMoneySpent;
	public static int consecutiveWins;


	
	//*************************** Shop_exit
	public static int totalCoinsSpentInShop = 0;
	public static string USER_ID = string.Empty;
	public static int numItemBought = 0;
	/// <summary>
	/// numStoreVisit is reported by SHOP_EXIT, STOP_SESSION and IAP; neither counter is incremented
	/// inside this class.
	/// </summary>
	public static int numStoreVisit = 0;

	//************************* Level_stop
	public static int numRefuel = 0;
	/// <summary>
	/// MissionTime goes into LEVEL_STOP and is cleared by reset_level_stop; levelsTime goes only
	/// into STOP_SESSION.
	/// </summary>
	public static TimeSpan MissionTime = TimeSpan.Zero;
	public static TimeSpan levelsTime = TimeSpan.Zero;
	





	//********************************* Methodes
	public static TimeSpan calculateTotalMenuTime()
	{
		// Wall-clock time since enteredInMenuTime: entered at 10:00:00 and called at 10:02:30
		// gives 00:02:30. Local time is used, so a clock change in between shifts the result.
		return (DateTime.Now - enteredInMenuTime);
	}


	public static TimeSpan calculateTotalPlayedTime()
	{
		// Measures from firstLaunchTime, not from the current session's start.
		return (DateTime.Now - firstLaunchTime);
	}

	public static TimeSpan calculateTimespentinShop()
	{
		// Needs enteredTimeInShop set on entering the shop.
		return (DateTime.Now - enteredTimeInShop);
	}


	public static DateTime enteredTimeInShop;

	public static TimeSpan calculateMissionTime()
	{
		// Needs firstTimeMissionStart set when the mission begins.
		return (DateTime.Now - firstTimeMissionStart);
	}

	public static TimeSpan calculateTryTime()
	{
		// Needs firstTryStartTime set when the try begins.
		return (DateTime.Now - firstTryStartTime);
	}

	/// <summary>
	/// Sent as SessionNumber by ACHIEVEMENTS.
	/// </summary>
	public static int SessionId = 0;

	//********************** Level_Try_Stop Parameters
	public static int TryID = 1;
	public static TimeSpan tryTime = TimeSpan.Zero;

	static public int LastMission = 0;
	static public bool isMissionRetried = false;
	public static bool ismissionfailed = false;


	//**************************** Secondery Buy
	public static string ItemID;
	/// <summary>
	/// Read by logEvent_SECONDARY_STORE_PURCHASE; softCurrencyBuyingCount is also reported by
	/// START_SESSION and SHOP_EXIT.
	/// </summary>
	public static int softCurrencyValue;
	public static string whereSpent;
	public static int softCurrencyBuyingCount;



	
	
	//************************** Autentification
	public static string userAuthentificationType = "others";
	/// <summary>
	/// logEvent_AUTHENTIFICATION sends these as they stand, so the defaults go out unless callers
	/// overwrite them first; nothing here resets them after logging.
	/// </summary>
	public static string userAction = "confirm";
	public static string authentificationError = "NA";



	//**************************IAP
	public static float moneySpent = 0f;
	/// <summary>
	/// Read by logEvent_IAP; they keep the last values set, so a later IAP event repeats them
	/// unless updated.
	/// </summary>
	public static string moneyCurrency = "NA";
	public static string packID = "Not Purchased";
	public static string offerType = "NA";
	public static string storeAction = "Failed";


	//************************* Errors
	public static string ErrorID = "NA";


    //**************************Virality
    public static string sharingMedia = "NA";
    /// <summary>
    /// Overwritten by each logEvent_VIRALITY call with its arguments.
    /// </summary>
    public static string sharingAction = "NA";



	//***********************************************global session
	public static string getCountry()
	{
		// Also writes the value to the Unity console on every call.
		Debug.Log("Locale Country  " + Country);
		return Country;
	}
	
	public static string getphoneID()
	{
		// Also writes the value to the Unity console on every call.
		Debug.Log("Locale uniqueID " + UniqueID);
		return UniqueID;
	}
	
	/// <summary>
	/// Gives the standard TimeSpan text with fractional seconds cut to two digits;
	/// TimeSpan.ToString yields [d.]hh:mm:ss[.fffffff], so after splitting on '.', a last piece
	/// without ':' is the fraction.
	/// </summary>
	public static string getPrecisedTime(TimeSpan time)
	{
		if (time == System.TimeSpan.Zero)
		{
			// Zero returns fixed text without splitting.
			return "00:00:00";
		}
		else
		{
			string[] parts = time.ToString().Split('.');
			// Example: 00:01:23.4567890 splits into "00:01:23" and "4567890", the fraction becomes
			// "45", giving "00:01:23.45"; 1.02:03:04 is left whole because its last piece holds
			// ':'.
			if (parts.Length > 1 && !parts[parts.Length - 1].Contains(":"))
			{
				parts[parts.Length - 1] = parts[parts.Length - 1].Substring(0, 2);
			}
			return string.Join(".", parts);
		}
		
	}
	
	public static string getNetworkType()
	{
		return NetworkType;
	}


	//---------------------------------End

	public static bool checkConnectivityAvailable()
	{
		// Only null or empty counts as no connection; since NetworkType starts as Unknown_Text,
		// this returns true until something sets it to null or empty.
		if (NetworkType != null && NetworkType != string.Empty)
		{

			return true;
		}
		else
		{
			return false;
		}
	}
	
	
	public static void InitSession()
	{
		// The flag is set first so Main's session delegate receives true with FLURRY_KEY; device
		// info is requested afterwards. A second call sends another start.
		FlurryWin8_Session_Started = true;
		Main.Call_Delegate_FlurrySession(FlurryWin8_Session_Started,FLURRY_KEY);
		Main.Call_Delegate_GetDeviceInfo();
	}
	
	public static void UnInitSession()
	{
		// Clears the flag and sends false with the same key; unlike InitSession it does not
		// request device info.
		FlurryWin8_Session_Started = false;
		Main.Call_Delegate_FlurrySession(FlurryWin8_Session_Started,FLURRY_KEY);
	}
	
	public static bool IsSessionOn()
	{
		// Reflects only the last InitSession or UnInitSession call, not whether the delegate
		// succeeded.
		return FlurryWin8_Session_Started;
	}


	
	public const string FLURRY_KEY = "YOUR_FLURRY_API_KEY";

	public const string Facebook_ModeOfShare = "FACEBOOK";
	public const string Facebook_SignIn_Trying = "Trying_To_Sign_In";
	public const string Facebook_SignIn_Cancelled = "Sign_In_Cancelled_By_User";
	public const string Facebook_SignIn_Sucess = "Sign_In_Sucessful";
	public const string Facebook_Invalide_AccessTocken = "Invalide_Access_Tocken__Sign_In_Fail";
	public const string Facebook_Post_Trying = "Trying_To_Post";
	public const string Facebook_Post_Cancelled = "Post_Cancelled_By_User";
	public const string Facebook_Post_Sucess = "Post_Sucessful";

	public static void logEvent_START_SESSION()
	{
		// Each logEvent_ method builds a fresh list in a fixed key order and sends it at once;
		// values are read from the static fields at call time, and numbers become text through
		// concatenation with an empty string.
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("Country", Country));
		p.Add(new FlurryEventParameter("ConnectionType", NetworkType));
		p.Add(new FlurryEventParameter("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed)));
		p.Add(new FlurryEventParameter("TotalSoftMoneySpent", "" + softCurrencyBuyingCount));
		// Concatenating a float formats it with the current culture, so the decimal separator
		// follows the device locale.
		p.Add(new FlurryEventParameter("TotalHardMoneySpent", "" + totalHardMoneySpent));
		p.Add(new FlurryEventParameter("NbOfAchievements", "" + numOfAchievements));
		
		Main.Call_Delegate_FlurryEvent(FE_START_SESSION, p);
	}
	
	public static void logEvent_SHOP_EXIT()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		

		p.Add(new FlurryEventParameter("ConnectionType", NetworkType));
		// The selection indices are zero-based and shown one-based: solar system 0 and mission 2
		// give "World 1, Mission 3".
		p.Add(new FlurryEventParameter("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		p.Add(new FlurryEventParameter("BestMissionCompleted", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		p.Add(new FlurryEventParameter("TimeSpent", "" + getPrecisedTime(timeSpentInShop)));
		// The coin balance at the moment of logging.
		p.Add(new FlurryEventParameter("CoinsAvailable", "" + Options.s_coins));
		p.Add(new FlurryEventParameter("CoinsSpent", "" + totalCoinsSpentInShop));
		p.Add(new FlurryEventParameter("NbStoreVisits", "" + numStoreVisit));
		p.Add(new FlurryEventParameter("NbItemBought", "" + numItemBought));
		p.Add(new FlurryEventParameter("TotalCoinSpent", "" + softCurrencyBuyingCount));
		p.Add(new FlurryEventParameter("TotalHardCurrencySpent", "" + totalHardMoneySpent));
		
		Main.Call_Delegate_FlurryEvent(FE_SHOP_EXIT, p);
	}
	
	public static void logEvent_LEVEL_STOP()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("MissionId", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		p.Add(new FlurryEventParameter("NbOfTries", "" + TryID));
		// Needs Main.m_gameScene to exist; a win sends the star count, such as "3 Star", and a
		// loss sends " Failure" with its leading space.
		if (Main.m_gameScene.m_lastMissionSucceeded)
		{
			p.Add(new FlurryEventParameter("MissionOutcome", "" + Missions.getWonStarsCount() + " Star"));
		} else
		{
			p.Add(new FlurryEventParameter("MissionOutcome", " Failure"));
		}
		p.Add(new FlurryEventParameter("MissionTime", "" + getPrecisedTime(MissionTime)));
		// Collected coins plus coins earned for the mission, so 40 and 25 give 65; LevelCoins
		// reports the collected part alone.
		p.Add(new FlurryEventParameter("MissionCoins", "" + (Main.m_gameScene.m_collectedCoins + Main.m_gameScene.m_missionCoinsEarned)));
		p.Add(new FlurryEventParameter("LevelCoins", "" + Main.m_gameScene.m_collectedCoins));
		p.Add(new FlurryEventParameter("numRefuel", "" + numRefuel));
		
		Main.Call_Delegate_FlurryEvent(FE_LEVEL_STOP, p);
	}
	
	public static void logEvent_TRY_STOP()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		
		p.Add(new FlurryEventParameter("TryID", "" + TryID));
		// Same outcome rule as LEVEL_STOP, under the key TryOutput.
		if (Main.m_gameScene.m_lastMissionSucceeded)
		{
			p.Add(new FlurryEventParameter("TryOutput", "" + Missions.getWonStarsCount() + " Star"));
		} else
		{
			p.Add(new FlurryEventParameter("TryOutput", " Failure"));
		}
		
		p.Add(new FlurryEventParameter("TryTime", "" + getPrecisedTime(tryTime)));
		p.Add(new FlurryEventParameter("TryCoins", "" + Main.m_gameScene.m_collectedCoins));
		p.Add(new FlurryEventParameter("TryGas", "" + Main.m_gameScene.m_collectedGasTanks));
		// Each item level is the lookup result plus 1, with false passed to both lookups.
		p.Add(new FlurryEventParameter("MissionRabbitStick", "" + (RabbidItems.getBatItemLevel(false) + 1)));	
		
		p.Add(new FlurryEventParameter("MissionRabbitPropeler", "" + (RabbidItems.getRocketItemLevel(false) + 1)));
		p.Add(new FlurryEventParameter("numRefuel", "" + numRefuel));
		p.Add(new FlurryEventParameter("MissionID", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		
		Main.Call_Delegate_FlurryEvent(FE_TRY_STOP, p);
	}
	
	public static void logEvent_STOP_SESSION()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		// Reports stored durations only; callers must update menuTime, shopTime, levelsTime and
		// their totals before calling.
		p.Add(new FlurryEventParameter("NbStoreVisit", "" + numStoreVisit));
		p.Add(new FlurryEventParameter("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed)));
		p.Add(new FlurryEventParameter("SessionPlaytime", "" + getPrecisedTime(SessionPlaytime)));
		p.Add(new FlurryEventParameter("MenuTime", ""+ getPrecisedTime(menuTime)));
		p.Add(new FlurryEventParameter("LevelsTime", "" + getPrecisedTime(levelsTime)));
		p.Add(new FlurryEventParameter("ShopTime", "" + getPrecisedTime(shopTime)));
		p.Add(new FlurryEventParameter("TotalMenuTime", "" + getPrecisedTime(totalMenuTime)));
		p.Add(new FlurryEventParameter("TotalLevelsTime", "" + getPrecisedTime(totalLevelsTime)));
		p.Add(new FlurryEventParameter("TotalShopTime", "" + getPrecisedTime(totalShopTime)));
		p.Add(new FlurryEventParameter("PlayerCoins", "" + Options.s_coins));

		Main.Call_Delegate_FlurryEvent(FE_STOP_SESSION, p);
	}
	
	
	public static void logEvent_RABBIT_MGMT()
	{
		// Sends the stored bat and propeller levels in both Entering and Leaving forms, along with
		// the page labels and the current mission.
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ApplicationID", "" + UniqueID));
		p.Add(new FlurryEventParameter("BeatingLvlEntering", "" + battingLVLEntering));
		p.Add(new FlurryEventParameter("BeatingLvlLeaving", "" + battingLVLLeaving));
		p.Add(new FlurryEventParameter("PropelerLvlEntering", "" + propelerLVLEntering));
		p.Add(new FlurryEventParameter("PropelerLvlLeaving", "" + propelerLVLLeaving));
		p.Add(new FlurryEventParameter("PagePrevious", previousPage));
		p.Add(new FlurryEventParameter("PageNext", nextPage));
		p.Add(new FlurryEventParameter("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		
		Main.Call_Delegate_FlurryEvent(FE_RABBIT_MGMT, p);
	}

	public static void logEvent_RABBIT_POS()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		// UniqueID is sent as both FlurryId and UserId.
		p.Add(new FlurryEventParameter("FlurryId", "" + UniqueID));
		p.Add(new FlurryEventParameter("UserId", "" + UniqueID));
		// Position is read from the game scene's m_batterLocation at call time, each axis
		// formatted with the current culture.
		p.Add(new FlurryEventParameter("TryPosX", "" + Main.m_gameScene.m_batterLocation.x));
		p.Add(new FlurryEventParameter("TryPosY", "" + Main.m_gameScene.m_batterLocation.y));
		p.Add(new FlurryEventParameter("TryNumber", "" + TryID));
		p.Add(new FlurryEventParameter("MissionID", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		// SystemID is sent raw and zero-based, unlike the one-based MissionID label.
		p.Add(new FlurryEventParameter("SystemID", "" + Main.selectedSolarSystem));
		p.Add(new FlurryEventParameter("TryTimeFromStart", "" + getPrecisedTime(tryTime)));
		
		Main.Call_Delegate_FlurryEvent(FE_RABBIT_POS, p);
	}
	
	public static void logEvent_SECONDARY_STORE_PURCHASE()
	{
		GameScene scene = Main.m_gameScene;
		
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ItemID", "" + ItemID));
		p.Add(new FlurryEventParameter("SoftCurrencyValue", "" + softCurrencyValue));
		p.Add(new FlurryEventParameter("WhereSpent", "" + whereSpent));
		p.Add(new FlurryEventParameter("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed)));
		// MissionID is filled only while the game scene is current and its state machine is in
		// state_game; otherwise an empty string is sent.
		if (Main.m_sceneManager.getCurrentScene() == Main.m_gameScene && scene.m_stateMachine.getCurrentState() == scene.state_game)
		{
			p.Add(new FlurryEventParameter("MissionID", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		} else
		{
			p.Add(new FlurryEventParameter("MissionID", ""));
		}
		
		p.Add(new FlurryEventParameter("SoftCurrencyBuyingCount", "" + softCurrencyBuyingCount));
		Main.Call_Delegate_FlurryEvent(FE_SECONDARY_STORE_PURCHASE, p);
	}
	
	public static void logEvent_AUTHENTIFICATION()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		// These values are passed without concatenation, so a null field reaches the parameter as
		// null.
		p.Add(new FlurryEventParameter("ApplicationID", UniqueID));
		p.Add(new FlurryEventParameter("UserAuthentification", userAuthentificationType));
		p.Add(new FlurryEventParameter("UserAction", userAction));
		p.Add(new FlurryEventParameter("AuthentificationError", authentificationError));

		
		Main.Call_Delegate_FlurryEvent(FE_AUTHENTIFICATION, p);
	}
	
	public static void logEvent_IAP()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ApplicationID", "" + UniqueID));
		
		p.Add(new FlurryEventParameter("PagePrevious", previousPage));
		p.Add(new FlurryEventParameter("PageNext", nextPage));
		
		p.Add(new FlurryEventParameter("StoreAction", "" + storeAction));
		p.Add(new FlurryEventParameter("MoneyCurrency", "" + moneyCurrency));
		// Float text follows the current culture's decimal separator.
		p.Add(new FlurryEventParameter("MoneySpent", "" + moneySpent));
		p.Add(new FlurryEventParameter("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed)));
		p.Add(new FlurryEventParameter("StoreVisits", "" + numStoreVisit));
		p.Add(new FlurryEventParameter("PackID", "" + packID));
		p.Add(new FlurryEventParameter("OfferType", "" + offerType));
		
		Main.Call_Delegate_FlurryEvent(FE_IAP, p);
	}

    public static void logEvent_VIRALITY(string SharingMedia, string SharingAction)
	{
        // The fields keep the arguments as passed, null included; the null checks run afterwards,
        // so only the sent parameters get Unknown_Text.
        sharingMedia = SharingMedia;
        sharingAction = SharingAction;
        if (SharingMedia == null) SharingMedia = Unknown_Text;
        if (SharingAction == null) SharingAction = Unknown_Text;
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ApplicationID", "" + UniqueID));

        p.Add(new FlurryEventParameter("SharingMedia", SharingMedia));
        p.Add(new FlurryEventParameter("SharingAction", SharingAction));
		
		Main.Call_Delegate_FlurryEvent(FE_VIRALITY, p);
	}

	public static void logEvent_ERRORS()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ApplicationID", "" + UniqueID));
		// ErrorID is passed directly, so whatever was last stored is sent.
		p.Add(new FlurryEventParameter("ErrorID", ErrorID));
		p.Add(new FlurryEventParameter("LastMissionPlayed", "World " + (Main.selectedSolarSystem + 1) + ", Mission " + (Main.selectedMission + 1)));
		p.Add(new FlurryEventParameter("PagePrevious", "" + previousPage));
		p.Add(new FlurryEventParameter("PageNext", "" + nextPage));
		
		Main.Call_Delegate_FlurryEvent(FE_ERRORS, p);
	}

	public static void logEvent_ACHIEVEMENTS()
	{
		List<FlurryEventParameter> p = new List<FlurryEventParameter>();
		
		p.Add(new FlurryEventParameter("ApplicationID", "" + UniqueID));
		p.Add(new FlurryEventParameter("AchievementID", achievementID));
		p.Add(new FlurryEventParameter("GlobalPlaytime", "" + getPrecisedTime(totalTimePlayed)));
		// SessionId is sent as stored; nothing in this class advances it.
		p.Add(new FlurryEventParameter("SessionNumber", "" + SessionId));
		
		Main.Call_Delegate_FlurryEvent(FE_ACHIEVEMENTS, p);
	}
}

/// <summary>
/// A key/value pair set once in the constructor and read through getKey and getValue; null is
/// stored as given.
/// </summary>
public class FlurryEventParameter
{
	private string key;
	private string value;
    public FlurryEventParameter(string Parameter_key, string Parameter_value)
	{
		key = Parameter_key;
		value = Parameter_value;
	}

	public string getKey()
	{
		return key;
	}
	
	public string getValue()
	{
		return value;
	}
}



/// <summary>
/// Contains helper methods for enum types.
/// </summary>
public class EnumUtils
{

    /// <summary>
    /// Checks if a specified enum value exists.
    /// </summary>
    /// <typeparam name="EnumType">Enum type.</typeparam>
    /// <param name="p_str">String encoded of the enum value to be obtained.</param>
    /// <returns>Returns true if found, or false if not</returns>
    public static bool IsDefined<EnumType>(string p_str)
    {
        // Matches the exact, case-sensitive member name and throws if EnumType is not an enum
        // type.
        return Enum.IsDefined(typeof(EnumType), p_str);
    }

    /// <summary>
    /// Gets a specific enum value from a new string.
    /// </summary>
    /// <typeparam name="EnumType">Enum type.</typeparam>
    /// <param name="p_str">String encoded of the enum value to be obtained.</param>
    /// <returns>Returns the encoded enum object.</returns>
    public static EnumType Str2Enum<EnumType>(string p_str)
    {
        // Enum.Parse here is case-sensitive, accepts a numeric string even if no member has that
        // value, and throws ArgumentException for an unknown name.
        return (EnumType)Enum.Parse(typeof(EnumType), p_str);
    }

    /// <summary>
    /// Same as Str2Enum, gets a specific enum value from a new string.
    /// (Use when Enum is unknown at compile time, e.g. handling Unity serialization)
    /// </summary>
    /// <param name="p_str">String encoded of the enum value to be obtained.</param>
    /// <param name="p_type">Type of the Enum.</param>
    /// <returns>Returns the encoded enum object.</returns>
    public static object Str2Enum(string p_str, System.Type p_type)
    {
        // Same parsing rules as the generic overload; the result is boxed as object for the caller
        // to cast.
        return Enum.Parse(p_type, p_str);
    }

    /// <summary>
    /// Returns the count of an enum.
    /// </summary>
    /// <typeparam name="EnumType">Enum type.</typeparam>
    /// <returns>Count of the enum.</returns>
    public static int GetCount<EnumType>()
    {
        // The count is the length of the array from Enum.GetValues, which throws if EnumType is
        // not an enum.
        return Enum.GetValues(typeof(EnumType)).Length;
    }
}
