/*
 * Wraps an Xbox Live runtime player object to sign in, load the profile and picture, and copy
 * achievements and leaderboards into the game's static Achievements, Leaderboard and Main state.
 * Constructing XBoxLive stores it in a static instance, and the nested achievement and leaderboard
 * helpers reach back through it for the player object and profile. XBL_SignIn drives the whole
 * sequence: sign-in, profile, achievements, leaderboards, analytics, and then, when online, forced
 * achievement unlocks and score submissions. Every public async method returns the shared static
 * identity data, which only XBL_SignIn assigns. Main's Processing flags bracket the long
 * operations, and its is_*Available flags record whether online data was loaded.
 */
using System;
using System.Collections.ObjectModel;

using System.Threading.Tasks;
using System.Windows.Media.Imaging;

using UnityEngine;

using LeaderboardsRuntimeComponent;
using Windows.Foundation;

namespace Xboxlive
{
    // ################################################################################################
    //      X B o x L i v e
    // ################################################################################################
   
    class XBoxLive
    {
        public static bool RequstedCheckForUpdate = false;
        /// <summary>
        /// Set only when sign-in fails with one specific HRESULT, cleared at the start of every
        /// SignIn attempt, and read through IsUpdateAvailable.
        /// </summary>
        private bool isUpdateAvailable = false;
        /// <summary>
        /// Stays empty until GetProfile receives a non-null profile.
        /// </summary>
        public string GamerTag = "";
        /// <summary>
        /// Created by GetProfile with callbackProfileImageDownloader as its completion callback;
        /// getProfilePic reads it.
        /// </summary>
        public FacebookWP8.ImageDownloader profilePic;

        /// <summary>
        /// Fetches leaderboard pages through the shared player object and fills the static
        /// Leaderboard.XboxLeaderboard tables, marking the signed-in player's row and keeping their
        /// best score in PlayerPrefs.
        /// </summary>
        public class XBLLeaderboards
        {

            private const int POINTS_LEADERBOARD  = 1;
            private const int LAP_TIME_LEADERBOARD = 2;
            private const uint USERS_PER_PAGE = 25;

            /// <summary>
            /// Maps a fetch index to a service leaderboard id: 0 coin, 1 fly, 2 time.
            /// XBL_SubmitLeaderboardScore and Get_ALL_Leaderboards rely on this order.
            /// </summary>
            private int[] LeaderBoardIDMap;
            
            /// <summary>
            /// Reads the ids through m_Instance, so it can only run after the outer constructor has
            /// set m_Instance and created m_CPlayer.
            /// </summary>
            public XBLLeaderboards()
            {
                LeaderBoardIDMap = new int[3];

                LeaderBoardIDMap[0] = m_Instance.m_CPlayer.Get_ID_LB_COIN();
                LeaderBoardIDMap[1] = m_Instance.m_CPlayer.Get_ID_LB_FLY();
                LeaderBoardIDMap[2] = m_Instance.m_CPlayer.Get_ID_LB_TIME();

            }

            /// <summary>
            /// An id of -1 refreshes all three tables with progress UI and a final UI refresh. Any
            /// other value is a LeaderBoardIDMap index and refetches only that table, without
            /// redrawing the UI.
            /// </summary>
            public async Task<LeaderboardsRuntimeComponent.UserIdentityData> GetLeaderboards(int id = -1)
            {
                if (id == -1)
                    await Get_ALL_Leaderboards();
                else
                    await Get_Leaderboards(id);

                return m_UserIdentityData;
            }

            /// <summary>
            /// Only posts the score; XBL_SubmitLeaderboardScore refetches the table afterwards.
            /// </summary>
            public async Task<LeaderboardsRuntimeComponent.UserIdentityData> Submit_Rank(uint LeaderBoardID, uint score)
            {
                await m_Instance.m_CPlayer.PostResultsToLeaderboards((int)LeaderBoardID, score);

                return m_UserIdentityData;
            }


            // format the leaderboard info to be human readable
            private string formatString(int LeaderboardID, string valuetext)
            {
                string retString = "";
                string sep = "";
                // Throws on non-numeric text; inside Get_Leaderboards that lands in its catch and
                // marks leaderboard data unavailable.
                long lval = Convert.ToInt64(valuetext);
                // The id switched on is the table index from Get_Leaderboards (service id minus
                // 4), not the service id itself.
                switch (LeaderboardID)
                {
                    case 0:
                        // Treats the value as seconds: 3725 gives 1, 2 and 5, printed as 01:02:05.
                        retString = String.Format("{0:00}:{1:00}:{2:00}", lval / 3600, (lval / 60) % 60, lval % 60);
                        break;
                    // Builds three-digit groups from the right, each padded with zeros: 1234567
                    // yields 567, then 234,567, then 001,234,567.
                    case 1:
                        retString = "";
                        sep = "";
                        do
                        {
                            string s = "" + (lval % 1000);
                            while (s.Length < 3) s = "0" + s;
                            retString = (s + sep + retString);
                            lval /= 1000;
                            sep = ",";
                        } while (lval > 0);
                        // Blanks leading zeros and commas up to the first other character, so
                        // 001,234,567 becomes 1,234,567 after Trim. A value of 0 gives 000, then
                        // an empty string, which is restored to 0.
                        char[] chars = retString.ToCharArray();
                        for (int i = 0; i < retString.Length; ++i)
                        {
                            if (chars[i] != '0' && chars[i] != ',') break;
                            chars[i] = ' ';
                        }
                        retString = new string(chars);
                        retString = retString.Trim();
                        if (retString == "") retString = "0";
                        break;
                    // Formats the same way as case 1.
                    case 2:
                        retString = "";
                        sep = "";
                        do
                        {
                            string s = "" + (lval % 1000);
                            while (s.Length < 3) s = "0" + s;
                            retString = (s + sep + retString);
                            lval /= 1000;
                            sep = ",";
                        } while (lval > 0);
                        char[] chars2 = retString.ToCharArray();
                        for (int i = 0; i < retString.Length; ++i)
                        {
                            if (chars2[i] != '0' && chars2[i] != ',') break;
                            chars2[i] = ' ';
                        }
                        retString = new string(chars2);
                        retString = retString.Trim();
                        if (retString == "") retString = "0";
                        break;

                    // Any other table index shows the raw value unchanged.
                    default:
                        retString = valuetext;
                        break;

                }
                return retString;
            }

            /// <summary>
            /// mapIndex must be 0 to 2. The fetched table's own metadata id minus 4 picks the slot
            /// in Leaderboard.XboxLeaderboard, and that slot is replaced wholesale on each fetch.
            /// </summary>
            private async Task<LeaderboardsRuntimeComponent.UserIdentityData> Get_Leaderboards(int mapIndex)
            {
                try
                {
                    LeaderboardsRuntimeComponent.LeaderboardData leaderboardData = await m_Instance.m_CPlayer.GetLeaderboardData(LeaderBoardIDMap[mapIndex]);

                    int UsersListCount = (int)leaderboardData.UserList.Count;
                    
                    LeaderboardsRuntimeComponent.LeaderboardMetadataData metadata = leaderboardData.Metadata;


                    int LeaderBoardArrayId = (int)metadata.LeaderboardId - 4;

                    // Replacing the table and its item array drops rows from the previous fetch
                    // before the new ones are written.
                    Leaderboard.XboxLeaderboard[LeaderBoardArrayId] = new xboxLeaderboard((uint)LeaderBoardIDMap[mapIndex]);

                    Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items = new xboxLeaderboardInfo[Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Max_Items_Can_Add];


                    // Becomes true once the signed-in player's row has been seen and stays true
                    // for the rest of the loop.
                    bool is_userdataAvailable = false;

                    for (int i = 0; i < UsersListCount; i++)
                    {
                        bool is_currentuser = false;
                        //Using Xbox Gamer Name

                        if (m_Instance.m_UserProfileData != null && m_Instance.m_UserProfileData.Gamertag.Equals(leaderboardData.UserList[i].Gamertag))
                        {

                            // The first attribute holds the score as text. The PlayerPrefs copy is
                            // overwritten only when the online score is higher, and a missing copy
                            // counts as 0: local 300 and online 450 stores 450, while local 500
                            // keeps 500.
                            long local_score = Convert.ToInt64((string)leaderboardData.UserList[i].Attributes[0].Value);
                            string xbox_local_score = PlayerPrefs.GetString("LeaderBoard_Windows_" + (LeaderBoardArrayId + 1));
                            long value = 0;
                            if (xbox_local_score != "" && xbox_local_score != null)
                                value = Convert.ToInt64(xbox_local_score);

                            if ( value < local_score)
                                PlayerPrefs.SetString("LeaderBoard_Windows_" + (LeaderBoardArrayId + 1), (string)leaderboardData.UserList[i].Attributes[0].Value);

                            is_userdataAvailable = true;
                            is_currentuser = true;
                        }

                        // All slots but the last take rows in order, and the last slot is held for
                        // the player. If the player was already seen, the next row fills it and
                        // the loop stops. Otherwise rows are skipped until the player's row
                        // appears and takes the slot. With 10 slots and the player on row 17, rows
                        // 9 to 16 are dropped and row 17 lands in slot 9.
                        if (i < Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items.Length - 1)
                        {
                            Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items[i] = new xboxLeaderboardInfo((int)leaderboardData.UserList[i].Rank,
                            leaderboardData.UserList[i].Gamertag,
                            formatString(LeaderBoardArrayId, (string)leaderboardData.UserList[i].Attributes[0].Value), is_currentuser);
                        }
                        else if (is_userdataAvailable == true)
                        {
                            Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items[Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items.Length - 1] = new xboxLeaderboardInfo((int)leaderboardData.UserList[i].Rank,
                            leaderboardData.UserList[i].Gamertag,
                            formatString(LeaderBoardArrayId, (string)leaderboardData.UserList[i].Attributes[0].Value), is_currentuser);

                            break;
                        }
                    }

                    // The player was not in the returned list, so a placeholder row with a score
                    // of 0 is added for them.
                    if (is_userdataAvailable == false)
                    {
                        int userid = 0;
                        int userrank = 0;

                        // With 25 users per page, up to 24 rows puts the player one rank below the
                        // last user; a full page or longer list reuses slot 24 and the rank of the
                        // last listed user.
                        if (UsersListCount < 25)
                        {
                            userrank = UsersListCount + 1;
                            userid = UsersListCount;
                        }
                        else
                        {
                            userid = 24;
                            userrank = (int)leaderboardData.UserList[UsersListCount - 1].Rank;
                        }
                        
                        // userid must fall within Avaliable_Items. A null profile makes the
                        // Gamertag read throw, and the catch then marks leaderboard data
                        // unavailable.
                        Leaderboard.XboxLeaderboard[LeaderBoardArrayId].Avaliable_Items[userid] = new xboxLeaderboardInfo(userrank, m_Instance.m_UserProfileData.Gamertag, formatString(LeaderBoardArrayId, "0"), true);

                        // Counting the placeholder row lets an empty table still set the
                        // availability flag below.
                        if (UsersListCount <= 0)
                            UsersListCount = 1;

                    }
                    // Persists any best-score update made in the loop.
                    PlayerPrefs.Save();

                    // ORed so that one table with rows keeps the flag set across the three fetches
                    // of Get_ALL_Leaderboards. The catch clears it outright, even after earlier
                    // successes.
                    Main.is_LeaderboardDataAvailable = (Main.is_LeaderboardDataAvailable || (UsersListCount > 0));

                    
                }
                catch (Exception)
                {
                    Main.is_LeaderboardDataAvailable = false;
                }

                return m_UserIdentityData;
            }

            /// <summary>
            /// Fetches the tables one after another in LeaderBoardIDMap order. Get_Leaderboards
            /// catches its own errors, so one failing table does not stop the others.
            /// </summary>
            private async Task<LeaderboardsRuntimeComponent.UserIdentityData> Get_ALL_Leaderboards()
            {
                
                Main.ProcessingLeaderboard = true;
                m_Instance.ShowProgressBar("Get_ALL_Leaderboards information. Please wait...");

                for (int i = 0; i < 3; i++)
                {
                    await Get_Leaderboards(i);
                }

                // The UI is redrawn only if the flag survived the fetches, so a failure in the
                // last fetch skips the redraw.
                if (Main.is_LeaderboardDataAvailable)
                    Leaderboard.Refreash_Leaderboard();

                m_Instance.HideProgressBar();
                Main.ProcessingLeaderboard = false;

                return m_UserIdentityData;
            }


        }


        /// <summary>
        /// Loads achievements through the shared player object and copies their online state into
        /// matching entries of the static Achievements.AchievementList.
        /// </summary>
        public class XBLAchievements
        {

            /// <summary>
            /// Rebuilt from scratch on each GetAchievements call.
            /// </summary>
            private ObservableCollection<AchievementItem> achievementItems;
            private ObservableCollection<AchievementItem> AchievementCollectionItems
            {
                get { return achievementItems; }
            }

            public XBLAchievements( )
            {
                
            }
            

            /// <summary>
            /// Casts the item's ID to uint before unlocking.
            /// </summary>
            public async Task<LeaderboardsRuntimeComponent.UserIdentityData> Xbox_UnlockAchievement(xboxAchievementItem item)
            {
                await UnlockAchievement((uint)item.ID);
                return m_UserIdentityData;
            }

            public async Task<LeaderboardsRuntimeComponent.UserIdentityData> GetAchievements()
            {

                Main.ProcessingAchievements = true;
                m_Instance.ShowProgressBar("Retrieving achievement information. Please wait...");

                try
                {

                    LeaderboardsRuntimeComponent.AchievementDataCollection achievementDataCollection = await m_Instance.m_CPlayer.GetAchievementsAsync();

                    achievementItems = new ObservableCollection<AchievementItem>();

                    foreach (LeaderboardsRuntimeComponent.AchievementData achievementData in achievementDataCollection.Items)
                    {
                        // An item counts as locked exactly when it is not earned; the same inverse
                        // is passed as its locked flag.
                        string locked = achievementData.IsEarned ? "Unlocked!" : "Locked!";
                        achievementItems.Add(new AchievementItem(achievementData.Id, achievementData.Name, achievementData.PictureUrl, achievementData.Description,
                           locked, !achievementData.IsEarned));
                    }

                    // Merges by ID: each online item updates the first entry with the same ID
                    // among the first MAX_ACHIEVEMENTS_CAN_SHOW, and items with no match are
                    // ignored. An item is marked secret only when its title is exactly "Secret
                    // Achievement".
                    for (int i = 0; i < achievementItems.Count; i++)
                    {
                        bool is_Secret = false;
                        if (achievementItems[i].Title.Equals("Secret Achievement"))
                            is_Secret = true;

                        for (int j = 0; j < Achievements.MAX_ACHIEVEMENTS_CAN_SHOW; j++)
                        {
                            if (Achievements.AchievementList[j].ID == (int)achievementItems[i].AchievementID)
                            {
                                Achievements.AchievementList[j].IS_LOCKED_ONLINE = achievementItems[i].IsAchLocked;
                                Achievements.AchievementList[j].IS_SECRET = is_Secret;
                                Achievements.AchievementList[j].ONLINE_TITLE = achievementItems[i].Title;
                                Achievements.AchievementList[j].ONLINE_DESCRIPTION = achievementItems[i].Description;
                                break;
                            }
                        }
                    }
                    
                    // The flag and the UI refresh are reached only when the whole fetch and merge
                    // succeed. On an exception the refresh is skipped and the flag is cleared.
                    Main.is_AchievementDataAvailable = (achievementItems.Count > 0);

                    Achievements.Refreash_Achievements();
                }
                catch (Exception )
                {
                    Main.is_AchievementDataAvailable = false;
                }

                // Runs on both paths, so the processing flag is reset after a handled failure as
                // well.
                m_Instance.HideProgressBar();
                Main.ProcessingAchievements = false;

                return m_UserIdentityData;
            }

            /// <summary>
            /// Unlock errors are swallowed. The following GetAchievements call reloads the server
            /// state either way, so the local list reflects whether the unlock took effect.
            /// </summary>
            private async Task<LeaderboardsRuntimeComponent.UserIdentityData> UnlockAchievement(uint achievementID)
            {
                if (achievementID < 0)
                    return m_UserIdentityData; 

                m_Instance.ShowProgressBar("UnlockAchievement achievement information. Please wait...");
                try
                {
                    await m_Instance.m_CPlayer.UnlockAchievement(achievementID);
                    
                }
                catch (Exception) { }

                await GetAchievements();

                m_Instance.HideProgressBar();

                return m_UserIdentityData;
            }
        }

        /// <summary>
        /// Both helpers are created in the constructor after m_CPlayer, in that order.
        /// </summary>
        private XBLAchievements m_Achievements;
        private XBLLeaderboards m_Leaderboards;

        /// <summary>
        /// Set by each constructor. The nested helpers read the player object and profile through
        /// it, so they use the most recently built instance.
        /// </summary>
        private static XBoxLive m_Instance = null;
        private LeaderboardsRuntimeComponent.CPlayer m_CPlayer;
        /// <summary>
        /// Null until GetProfile succeeds, and reset to null when it throws. Get_Leaderboards
        /// compares its Gamertag to find the player's row.
        /// </summary>
        public LeaderboardsRuntimeComponent.UserProfileData m_UserProfileData;
        /// <summary>
        /// Static and shared by all instances. Only XBL_SignIn assigns it, and it stays null after
        /// a failed sign-in.
        /// </summary>
        private static LeaderboardsRuntimeComponent.UserIdentityData m_UserIdentityData;

        /// <summary>
        /// m_Instance and m_CPlayer must be set before XBLLeaderboards is built, because its
        /// constructor reads leaderboard ids through them.
        /// </summary>
        public XBoxLive()
        {
            m_Instance = this;
            m_CPlayer = new LeaderboardsRuntimeComponent.CPlayer();
            m_Achievements = new XBLAchievements();
            m_Leaderboards = new XBLLeaderboards();
        }

        public System.Windows.Media.Imaging.BitmapImage getProfilePic()
        {
            // Returns null until the picture download has finished successfully.
            if (profilePic != null && profilePic.getStatus() == FacebookWP8.ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
            {
                return profilePic.GetImage();
            }
            return null;
        }

        public bool IsUpdateAvailable()
        {
            return isUpdateAvailable;
        }

        /// <summary>
        /// Order matters: the profile loads before the leaderboards so the player's row can be
        /// recognised. Achievements and leaderboards load before the forced unlock and submit
        /// calls.
        /// </summary>
        public async Task<UserIdentityData> XBL_SignIn()
        {
            Main.ProcessingSignIn = true;
            m_UserIdentityData = null;

            m_UserIdentityData = await this.SignIn();

            Main.ProcessingSignIn = false;
            // A null result means SignIn failed. Achievements are still refreshed, then the method
            // returns null without loading the profile or any online data.
            if (m_UserIdentityData == null)
            {
                ShowProgressBar("Signing in failed.");
                Achievements.Refreash_Achievements();
                return m_UserIdentityData;
            }

            if (torvoro.MainPage.getInstance().isInternetConnected == true && Main.ProcessingSignIn == true )
            {
                Main.is_AchievementDataAvailable = true;
                Main.is_LeaderboardDataAvailable = true;
            }
            
            await GetProfile();

            await XBL_GetAchievements();
            await XBL_GetLeaderboards();

            // The analytics fields are filled and then logged. The try covers the connectivity
            // lookup, and an exception there is logged as a failed sign-in.
            FlurryWin8.userAction = "Xbox";
            FlurryWin8.userAuthentificationType = "Sign In";
            try
            {
                if (torvoro.MainPage.getInstance().isInternetConnected == true)
                    FlurryWin8.authentificationError = "Internet Connection Available, Xbox Sign In Sucessfull";
                else
                    FlurryWin8.authentificationError = "No Internet Connection, Xbox Sign In Fail";
            }
            catch (Exception)
            {
                FlurryWin8.authentificationError = "No Internet Connection, Xbox Sign In Fail";
            }

            FlurryWin8.logEvent_ERRORS();
            FlurryWin8.logEvent_AUTHENTIFICATION();


            // ForceUnlockAchievements and ForceLeaderBoardsSubmitScore are called only when the
            // page reports an internet connection.
            if (torvoro.MainPage.getInstance().isInternetConnected == true)
            {
                Achievements.ForceUnlockAchievements();
                Leaderboard.ForceLeaderBoardsSubmitScore();
            }
            return m_UserIdentityData;
        }


        public async Task<LeaderboardsRuntimeComponent.UserIdentityData> XBL_GetAchievements()
        {
            await m_Achievements.GetAchievements();

            return m_UserIdentityData;
        }

        public async Task<LeaderboardsRuntimeComponent.UserIdentityData> XBL_GetLeaderboards(int id = -1)
        {
            await m_Leaderboards.GetLeaderboards(id);

            return m_UserIdentityData;
        }


        public async Task<LeaderboardsRuntimeComponent.UserIdentityData> XBL_UnlockAchievement(xboxAchievementItem item)
        {
            await m_Achievements.Xbox_UnlockAchievement(item);

            return m_UserIdentityData;
        }

        /// <summary>
        /// The three names map to time, coin and fly ids; DataFetchingID is the matching
        /// LeaderBoardIDMap index (coin 0, fly 1, time 2) used to refetch that one table.
        /// Unknown names submit nothing.
        /// </summary>
        public async Task<LeaderboardsRuntimeComponent.UserIdentityData> XBL_SubmitLeaderboardScore(string LeaderBoardID, long score)
        {
            int LeaderBoardServiceID = 0, DataFetchingID = 0;
            if (LeaderBoardID.Equals("WITHOUT_FAILS_FLIGHT_TIME"))
            {
                LeaderBoardServiceID = m_CPlayer.Get_ID_LB_TIME();
                DataFetchingID = 2;

            }
            else if (LeaderBoardID.Equals("COLLECTED_COINS"))
            {
                LeaderBoardServiceID = m_CPlayer.Get_ID_LB_COIN();
                DataFetchingID = 0;
            }
            else if (LeaderBoardID.Equals("TRAVELLED_DISTANCE"))
            {
                LeaderBoardServiceID = m_CPlayer.Get_ID_LB_FLY();
                DataFetchingID = 1;
            }
            else return m_UserIdentityData;
            
            // The submit and the refetch both use the mapped ids. The refetch is a single-table
            // fetch, so it has no progress UI and no leaderboard redraw.
            await m_Leaderboards.Submit_Rank((uint)LeaderBoardServiceID, (uint)score);

            await XBL_GetLeaderboards(DataFetchingID);

            return m_UserIdentityData;
        }


        /// <summary>
        /// Clears every availability flag and the update flag before trying, so a failed attempt
        /// leaves them false. On success it returns the service's identity data; on failure it
        /// returns m_UserIdentityData, which XBL_SignIn has just set to null.
        /// </summary>
        private async Task<LeaderboardsRuntimeComponent.UserIdentityData> SignIn()
        {

            Main.is_AchievementDataAvailable = false;
            Main.is_LeaderboardDataAvailable = false;
            Main.is_SignInSucessful = false;
            isUpdateAvailable = false;

            ShowProgressBar("sign in to XboxLive. Please wait...");
            try
            {
                LeaderboardsRuntimeComponent.UserIdentityData userIdentityData = await m_CPlayer.TriggerSigninAsync();
                Main.is_SignInSucessful = true;
                return userIdentityData;
            }
            catch (Exception XBLex)
            {
                // One specific HRESULT from the sign-in call sets the update flag. Any other error
                // only fails the sign-in.
                if (XBLex.HResult == unchecked((int)0x82BC0012))
                {
                    isUpdateAvailable = true;
                }
            }

            HideProgressBar();
            Main.is_SignInSucessful = false;
            return m_UserIdentityData;
        }

        /// <summary>
        /// Runs when the picture download ends, whatever the status, clearing the sign-in flag and
        /// asking the page to update the profile display.
        /// </summary>
        public void callbackProfileImageDownloader(FacebookWP8.ImageDownloaderStatus status)
        {
            Main.ProcessingSignIn = false;
            torvoro.MainPage.SetXBoxProfileInfo(false);
        }

        /// <summary>
        /// A null profile leaves GamerTag and profilePic unchanged. A thrown error also leaves them
        /// as they were and clears m_UserProfileData.
        /// </summary>
        private async Task<LeaderboardsRuntimeComponent.UserIdentityData> GetProfile()
        {
            
            ShowProgressBar("Retrieving profile information. Please wait...");
            
            try
            {
                m_UserProfileData = await m_CPlayer.GetProfileAsync();
                if (m_UserProfileData != null)
                {
                    GamerTag = m_UserProfileData.Gamertag;
                    profilePic = new FacebookWP8.ImageDownloader(m_UserProfileData.GamerPictureUrl, callbackProfileImageDownloader);
                }
            }
            catch (Exception)
            {
                m_UserProfileData = null;
            }

            HideProgressBar();

            return m_UserIdentityData;

        }


        /// <summary>
        /// Reads a count of seconds and prints unpadded minutes and seconds of its absolute value,
        /// so -125 gives "2 : 5".
        /// </summary>
        private string DateTimeFormatter(string dateTime)
        {

            long lval = Convert.ToInt64(dateTime);
            long minutes = System.Math.Abs(lval) / 60;
            long seconds = System.Math.Abs(lval) % 60;
            return string.Format("{0} : {1}", minutes.ToString(), seconds.ToString());
        }

        /// <summary>
        /// Substitutes the "&lt;Not Set&gt;" placeholder for null or empty text.
        /// </summary>
        private string GetOrNotSet(string property)
        {
            if (!string.IsNullOrEmpty(property))
            {
                return property;
            }
            else
            {
                return "<Not Set>";
            }
        }

        private void ShowProgressBar(string strProgressMessage)
        {
        }

        private void HideProgressBar()
        {
        }
    }

}
