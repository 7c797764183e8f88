// Stands for the outside services that the Windows Phone host app (002_torvoro: MainPage, XBoxLive,
// App) reaches for the game: the online-score service (sign-in, achievements, leaderboards), the
// analytics service, the social and web pages, the rate popup and the store. Used only by the
// console player and the tests, in place of the host's Main.Delegate_* registrations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class HostServices
{
	/// <summary>Every line printed for a call the game made to the host, in order.</summary>
	public static readonly List<string> Calls = new List<string>();

	static bool s_signedIn;
	static string s_gamertag;
	static bool s_sessionStarted;
	/// <summary>Achievements unlocked online in this run, by xboxAchievementItem.ID.</summary>
	static readonly HashSet<int> s_unlockedOnline = new HashSet<int>();
	/// <summary>Each gamer's best score submitted in this run, per board in LeaderBoardManager.LeaderBoardId order.</summary>
	static readonly Dictionary<string, long>[] s_scores = { new Dictionary<string, long>(), new Dictionary<string, long>(), new Dictionary<string, long>() };

	/// <summary>
	/// Does what the host does before Unity starts: sets the delegates the game calls, loads the
	/// offline achievement list and signs in (a local player named gamertag when signedIn says so).
	/// Internet is always available here.
	/// </summary>
	public static void Install(bool signedIn, string gamertag)
	{
		Calls.Clear();
		s_unlockedOnline.Clear();
		foreach (Dictionary<string, long> board in s_scores) board.Clear();
		s_signedIn = signedIn;
		s_gamertag = gamertag;
		s_sessionStarted = false;

		Main.Delegate_PostOnFaceBook = delegate { Record("PostOnFaceBook"); };
		Main.Delegate_GetDeviceInfo = GetDeviceInfo;
		Main.Delegate_FlurrySession = FlurrySession;
		Main.Delegate_FlurryEvent = FlurryEvent;
		Main.Delegate_IsInternetConnected = delegate { return true; };
		Main.Delegate_LeaderBoardsSubmitScore = SubmitScore;
		Main.Delegate_AchievementGetList = GetAchievements;
		Main.Delegate_AchievementUnlock = UnlockAchievement;
		Main.Delegate_WebNews = delegate(bool show) { Record("WebNews " + show); };
		Main.Delegate_PP = delegate(bool show) { Record("PrivacyPolicy " + show); };
		Main.Delegate_ShowRateItPopup = ShowRateItPopup;
		// No update is ever pending here, so the host's answer (signed in and update) is false.
		Main.Delegate_CheckForUpdate = delegate { Record("CheckForUpdate"); return false; };
		Main.Delegate_LeaderboardBtnClick = delegate { Main.is_LeaderboardDataAvailable = ButtonClick("LeaderboardBtnClick"); };
		Main.Delegate_AchievementBtnClick = delegate { Main.is_AchievementDataAvailable = ButtonClick("AchievementBtnClick"); };
		Main.Delegate_GamerTagBtnClick = delegate { if (ButtonClick("GamerTagBtnClick")) SendProfile(); };
		Main.Delegate_buyIAPProduct = delegate(string item) { Record("buyIAPProduct " + item + " (unpaid, nothing credited)"); };
		// The Version of the host's WMAppManifest.xml.
		Main.appVersion = "1.0.0.0";

		Achievements.LoadOfflineAchievementList();
		SignIn();
	}

	static void Record(string line)
	{
		Calls.Add(line);
		Console.WriteLine("Host: " + line);
	}

	/// <summary>As MainPage's button handlers: data is available when signed in, else the login error is shown.</summary>
	static bool ButtonClick(string name)
	{
		Record(name + (Main.is_SignInSucessful ? "" : " (message: cannot sign in)"));
		return Main.is_SignInSucessful;
	}

	/// <summary>As XBoxLive.XBL_SignIn: profile, achievements, all boards, then what was kept offline is sent.</summary>
	static void SignIn()
	{
		Main.ProcessingSignIn = true;
		Main.is_AchievementDataAvailable = false;
		Main.is_LeaderboardDataAvailable = false;
		Main.is_SignInSucessful = s_signedIn;
		Main.ProcessingSignIn = false;
		Record("XBoxLogIn " + (s_signedIn ? s_gamertag : "failed"));
		if (!s_signedIn)
		{
			Achievements.Refreash_Achievements();
			return;
		}
		SendProfile();
		GetAchievements();
		GetLeaderboards(-1);
		Achievements.ForceUnlockAchievements();
		Leaderboard.ForceLeaderBoardsSubmitScore();
	}

	/// <summary>The gamer tag and a blank picture, as MainPage.SetXBoxProfileInfo sends them.</summary>
	static void SendProfile()
	{
		Main.setUserInfo(s_gamertag, null, 64, 64, true);
	}

	/// <summary>As XBLAchievements.GetAchievements: the online lock state of each item, then the local list is refreshed.</summary>
	static void GetAchievements()
	{
		Main.ProcessingAchievements = true;
		Main.is_AchievementDataAvailable = Main.is_SignInSucessful;
		if (Main.is_SignInSucessful)
		{
			foreach (xboxAchievementItem item in Achievements.AchievementList)
			{
				item.IS_LOCKED_ONLINE = !s_unlockedOnline.Contains(item.ID);
			}
			Achievements.Refreash_Achievements();
		}
		Main.ProcessingAchievements = false;
	}

	static void UnlockAchievement(xboxAchievementItem item)
	{
		Record("AchievementUnlock " + item.ID + " " + item.KEY);
		if (Main.is_SignInSucessful)
		{
			s_unlockedOnline.Add(item.ID);
		}
		GetAchievements();
	}

	/// <summary>As XBoxLive.XBL_SubmitLeaderboardScore: the board named by LeaderBoardId keeps the gamer's best, then it is fetched again.</summary>
	static void SubmitScore(string leaderBoardId, long value)
	{
		Record("LeaderBoardsSubmitScore " + leaderBoardId + " " + value);
		int board = Array.IndexOf(Enum.GetNames(typeof(LeaderBoardManager.LeaderBoardId)), leaderBoardId);
		if (board < 0 || !Main.is_SignInSucessful)
		{
			return;
		}
		long best;
		if (!s_scores[board].TryGetValue(s_gamertag, out best) || value > best)
		{
			s_scores[board][s_gamertag] = value;
		}
		GetLeaderboards(board);
	}

	/// <summary>
	/// As XBLLeaderboards.Get_Leaderboards: one board (or all three for -1) into
	/// Leaderboard.XboxLeaderboard, ranked best first; a player with no score gets a "0" row below.
	/// </summary>
	static void GetLeaderboards(int board)
	{
		if (board < 0)
		{
			Main.ProcessingLeaderboard = true;
			for (int i = 0; i < Leaderboard.LEADERBOAR_NUM; i++) GetLeaderboards(i);
			if (Main.is_LeaderboardDataAvailable) Leaderboard.Refreash_Leaderboard();
			Main.ProcessingLeaderboard = false;
			return;
		}
		if (!Main.is_SignInSucessful)
		{
			Main.is_LeaderboardDataAvailable = false;
			return;
		}
		// Service ids 4..6: the host stores each table at its id - 4.
		xboxLeaderboard table = new xboxLeaderboard((uint)(board + 4));
		table.Avaliable_Items = new xboxLeaderboardInfo[table.Max_Items_Can_Add];
		List<KeyValuePair<string, long>> ranked = s_scores[board].OrderByDescending(p => p.Value).ToList();
		int rows = Math.Min(ranked.Count, table.Avaliable_Items.Length - 1);
		for (int i = 0; i < rows; i++)
		{
			table.Avaliable_Items[i] = new xboxLeaderboardInfo(i + 1, ranked[i].Key, FormatScore(board, ranked[i].Value), ranked[i].Key == s_gamertag);
		}
		if (!s_scores[board].ContainsKey(s_gamertag))
		{
			table.Avaliable_Items[rows] = new xboxLeaderboardInfo(rows + 1, s_gamertag, FormatScore(board, 0), true);
		}
		Leaderboard.XboxLeaderboard[board] = table;
		Main.is_LeaderboardDataAvailable = true;
	}

	/// <summary>As XBLLeaderboards.formatString: flight time as hh:mm:ss, the others with thousands commas.</summary>
	static string FormatScore(int board, long value)
	{
		return board == 0 ? string.Format("{0:00}:{1:00}:{2:00}", value / 3600, value / 60 % 60, value % 60) : value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>As MainPage._delegate_FlurrySession: starts or ends the session once per change.</summary>
	static void FlurrySession(bool start, string key)
	{
		if (start != s_sessionStarted)
		{
			s_sessionStarted = start;
			Record((start ? "FlurryStartSession " : "FlurryEndSession ") + key);
		}
	}

	/// <summary>As MainPage._delegate_FlurryEvent: sent only while the game's session is on.</summary>
	static void FlurryEvent(string name, List<FlurryEventParameter> parameters)
	{
		if (FlurryWin8.IsSessionOn())
		{
			Record("FlurryEvent " + name + " " + Join(parameters));
		}
	}

	/// <summary>As MainPage._delegate_GetDeviceInfo, with this machine's details (no SIM, on Wi-Fi).</summary>
	static List<FlurryEventParameter> GetDeviceInfo()
	{
		FlurryWin8.UniqueID = "";
		FlurryWin8.DeviceName = Environment.MachineName;
		FlurryWin8.Country = RegionInfo.CurrentRegion.DisplayName;
		FlurryWin8.OsVersion = Environment.OSVersion.VersionString;
		FlurryWin8.NetworkType = "Mobile Sim not Available, Connected Wifi Network";
		List<FlurryEventParameter> info = new List<FlurryEventParameter>();
		info.Add(new FlurryEventParameter("Country", FlurryWin8.Country));
		info.Add(new FlurryEventParameter("CountryCode", RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpper()));
		info.Add(new FlurryEventParameter("UserId", FlurryWin8.UniqueID));
		info.Add(new FlurryEventParameter("device", FlurryWin8.DeviceName));
		info.Add(new FlurryEventParameter("Os", FlurryWin8.OsVersion));
		info.Add(new FlurryEventParameter("Language", CultureInfo.CurrentCulture.Name));
		info.Add(new FlurryEventParameter("ConnectionType", ""));
		info.Add(new FlurryEventParameter("ConnectedToSim", "True"));
		info.Add(new FlurryEventParameter("ConnectedToWifi", "True"));
		Record("GetDeviceInfo " + Join(info));
		return info;
	}

	/// <summary>Nobody answers the popup here: it is closed with "Later", so it comes back after 24 hours.</summary>
	static void ShowRateItPopup(bool needToShow)
	{
		Record("ShowRateItPopup " + needToShow + (needToShow ? " (answered Later)" : ""));
		if (needToShow)
		{
			Main.GetSetRateItPopupStatus(RateItPopupStatus.LATER);
		}
	}

	static string Join(List<FlurryEventParameter> parameters)
	{
		return "{" + string.Join(",", parameters.Select(p => p.getKey() + "=" + p.getValue())) + "}";
	}
}
