/*
 * Hosts the Unity drawing surface and registers a set of static callbacks in Main, so game code
 * can reach phone services: Xbox Live sign-in, leaderboards and achievements, Flurry analytics,
 * Facebook posting, web pages, the rate-it popup and update prompts. The constructor stores the
 * page in a static field that most callbacks read, so those callbacks do nothing or return false
 * until a page exists. init_Delegates must run before Main holds any of them. UI work is posted
 * through Dispatcher.BeginInvoke so it runs on the page's thread whatever thread the caller is on.
 * The static popupOnScreen flag stops Xbox-related dialogs from stacking, and isInternetConnected
 * is set at construction and kept current by the network-change handler.
 */
using FacebookWP8;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Tasks;
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Interop;

using Windows.Storage;
using Windows.Storage.Streams;
using UnityPlayer;
using WinRTBridge;
using Xboxlive;
using LeaderboardsRuntimeComponent;
using FlurryWP8SDK;
using FlurryWP8SDK.Models;
using System.Windows.Resources;
using System.Xml.Linq;

namespace torvoro
{
    public partial class MainPage : PhoneApplicationPage
    {


        /// <summary>
        /// Static so the static callbacks can reach it. It is created in the constructor, so
        /// callbacks that run before a page exists find it null and skip their work.
        /// </summary>
        private static XBoxLive m_XBoxLive=null;
        /// <summary>
        /// Guards the one-time Unity setup in DrawingSurfaceBackground_Loaded, because Loaded can
        /// fire again when the page re-enters the visual tree.
        /// </summary>
        bool _unityStartedLoading;
        /// <summary>
        /// Set as the constructor's first step. Static callbacks test it for null before touching
        /// page members.
        /// </summary>
        static MainPage instance;
        /// <summary>
        /// The current rate-it popup. A new one is built on each show, and it is kept here so the
        /// hide path and the back key can close it.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup popup;
        /// <summary>
        /// Tracks the rate-it popup alongside popup.IsOpen. The close paths act when either one is
        /// true, and the show path refuses to build a second popup while this is true.
        /// </summary>
        public bool isRatePopupOpen = false;
        // XBL 
        static bool popupOnScreen = false;
        /// <summary>
        /// Cached connectivity. It is read by _delegate_IsInternetConnected and by the button
        /// handlers instead of probing the network on every call.
        /// </summary>
        public bool isInternetConnected;

        public ObservableCollection<PicItem> picItems = new ObservableCollection<PicItem>();
        public ObservableCollection<string> changes { get; set; }
        public MainPage()
        {
            instance = this;
            // The bridge is registered with UnityApp before the XAML is built. Its Control can
            // only be assigned after InitializeComponent, because DrawingSurfaceBackground is
            // created from the XAML.
            WinRTBridge.WinRTBridge bridge = new WinRTBridge.WinRTBridge();
            UnityApp.SetBridge(bridge);

            InitializeComponent();
            bridge.Control = DrawingSurfaceBackground;

            // The offline achievement list is loaded before sign-in starts.
            m_XBoxLive = new XBoxLive();
            Achievements.LoadOfflineAchievementList();
            m_XBoxLive.XBL_SignIn();
            // Works here only because instance was already assigned above. Otherwise
            // CheckInternetConnection would return false without storing anything.
            CheckInternetConnection();
            // When there is no connection at start-up, the achievement and leaderboard data are
            // marked unavailable. The FlurryWin8 static fields are filled before the two log
            // calls, which take no arguments and report those fields.
            if (isInternetConnected == false)
            {
                Main.is_AchievementDataAvailable = false;
                Main.is_LeaderboardDataAvailable = false;
                FlurryWin8.userAction = "Xbox";
                FlurryWin8.userAuthentificationType = "Sign In";
                FlurryWin8.authentificationError = "No Internet Connection";
                FlurryWin8.logEvent_ERRORS();
                FlurryWin8.logEvent_AUTHENTIFICATION();
            }
            changes = new ObservableCollection<string>();
            // Subscribed after m_XBoxLive is created, so changeDetected can call it without a null
            // check.
            DeviceNetworkInformation.NetworkAvailabilityChanged += new EventHandler<NetworkNotificationEventArgs>(changeDetected);

        }

        /// <summary>
        /// Probes the network and stores the result on the page. With no page yet it returns false
        /// and stores nothing.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            if (instance != null)
            {
                instance.isInternetConnected = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                return instance.isInternetConnected;
            }

            return false;
        }

        public static MainPage getInstance()
        {
            return instance;
        }

        ////////// delegates related
        public static void init_Delegates()
        {
            Main.Delegate_PostOnFaceBook = _delegate_PostOnFaceBook;
            Main.Delegate_GetDeviceInfo = _delegate_GetDeviceInfo;
            Main.Delegate_FlurrySession = _delegate_FlurrySession;
            Main.Delegate_FlurryEvent = _delegate_FlurryEvent;
            Main.Delegate_IsInternetConnected = _delegate_IsInternetConnected;
            Main.Delegate_RefrashLiveTile = _delegate_RefrashLiveTile;
            Main.Delegate_XBoxLogIn = _delegate_XBoxLogIn;
            Main.Delegate_LeaderBoardsSubmitScore = _Delegate_LeaderBoardsSubmitScore;
            Main.Delegate_LeaderBoardsGetList = _Delegate_LeaderBoardsGetList;
            Main.Delegate_AchievementGetList = _delegate_AchievementGetList;
            Main.Delegate_AchievementUnlock = _delegate_AchievementUnlock;
            Main.Delegate_WebNews = _delegate_WebNews;
            Main.Delegate_PP = _delegate_privacyPolicy;
            Main.Delegate_ShowRateItPopup = _delegate_ShowRateItPopup;
            Main.Delegate_CheckForUpdate = _delegate_CheckForUpdate;
            Main.Delegate_LeaderboardBtnClick = _delegate_LeaderboardBtnClick;
            Main.Delegate_AchievementBtnClick = _delegate_AchievementBtnClick;
            Main.Delegate_GamerTagBtnClick = _delegate_GamerTagBtnClick;
            Main.Delegate_IsSystemPopupOnScreen = _delegate_IsSystemPopupOnScreen;


            Main.Delegate_buyIAPProduct = App._delegate_buyIAPProduct;

            SetVersion();
        }

        /// <summary>
        /// Reads the Version attribute of the App element in WMAppManifest.xml into
        /// Main.appVersion. If loading or lookup throws (file, element or attribute missing),
        /// Main.appVersion is left as it was and a single space is returned.
        /// </summary>
        private static string SetVersion()
        {
            string AppVersion = " ";
            try
            {
                XDocument xmlFile = XDocument.Load("WMAppManifest.xml");
                AppVersion = xmlFile.Root.Element("App").Attribute("Version").Value;
                Main.appVersion = AppVersion;
            }
            catch (Exception ex)
            {
                AppVersion = " ";
            }
            return AppVersion;
        }

        /// <summary>
        /// Does nothing until a page exists. PostOnFacebook does its own dispatching.
        /// </summary>
        private static void _delegate_PostOnFaceBook()
        {
            if (instance != null)
            {
                instance.PostOnFacebook();
            }
        }

        /// <summary>
        /// Builds the key/value list of device facts for analytics, and also copies several of them
        /// into FlurryWin8's static fields for later events.
        /// </summary>
        public static List<FlurryEventParameter> _delegate_GetDeviceInfo()
        {
            List<FlurryEventParameter> para = new List<FlurryEventParameter>();
            para.Add(new FlurryEventParameter("Country", RegionInfo.CurrentRegion.DisplayName));
            para.Add(new FlurryEventParameter("CountryCode", RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpper()));
            object uniqueID;
            string uniqID="";
            // When the device exposes a unique ID, its byte array is Base64-encoded so it can
            // travel as a string. Otherwise UserId is sent as an empty string.
            if (DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out uniqueID))
            {
                
                uniqID = Convert.ToBase64String(uniqueID as byte[]);
            }
            para.Add(new FlurryEventParameter("UserId", uniqID));
            para.Add(new FlurryEventParameter("device", DeviceStatus.DeviceName));
            para.Add(new FlurryEventParameter("Os", DeviceStatus.DeviceFirmwareVersion));
            para.Add(new FlurryEventParameter("Language", Thread.CurrentThread.CurrentCulture.Name));
            // The cellular operator name is sent as the connection type.
            para.Add(new FlurryEventParameter("ConnectionType", DeviceNetworkInformation.CellularMobileOperator));
            para.Add(new FlurryEventParameter("ConnectedToSim", DeviceNetworkInformation.IsNetworkAvailable.ToString()));
            para.Add(new FlurryEventParameter("ConnectedToWifi", DeviceNetworkInformation.IsWiFiEnabled.ToString()));

            FlurryWin8.UniqueID = uniqID;
            FlurryWin8.DeviceName = DeviceStatus.DeviceName;
            FlurryWin8.Country = RegionInfo.CurrentRegion.DisplayName;
            FlurryWin8.OsVersion = DeviceStatus.DeviceFirmwareVersion;
            // NetworkType is built from two parts joined by ", ". For example, network available,
            // empty operator name and Wi-Fi off gives "Mobile Sim not Available, Wifi Network not
            // Available".
            FlurryWin8.NetworkType = "";
            if (DeviceNetworkInformation.IsNetworkAvailable)
            {
                FlurryWin8.NetworkType = DeviceNetworkInformation.CellularMobileOperator;
                if (FlurryWin8.NetworkType == "")
                {
                    FlurryWin8.NetworkType = "Mobile Sim not Available";
                }
            }

            else
            {
                FlurryWin8.NetworkType = "Mobile Network Not Available";
            }
            FlurryWin8.NetworkType += ", ";
            // This tests whether Wi-Fi is enabled, not whether a Wi-Fi network is joined.
            if (DeviceNetworkInformation.IsWiFiEnabled)
            {
                FlurryWin8.NetworkType += "Connected Wifi Network";
            }
            else
            {
                FlurryWin8.NetworkType += "Wifi Network not Available";
            }


            return para;
        }

        /// <summary>
        /// Makes session start and end idempotent. Without it, a repeated start or end request
        /// would reach the SDK twice.
        /// </summary>
        private static bool FlurryWin8_Session_Started = false;

        /// <summary>
        /// Starts a session only when none is running and ends one only when one is running. For
        /// example, start, start, end gives exactly one StartSession and one EndSession.
        /// </summary>
        public static void _delegate_FlurrySession(bool need_to_start, string key)
        {

            if (need_to_start)
            {
                if (FlurryWin8_Session_Started == false)
                {
                    // Flurry: session start
                    FlurryWin8_Session_Started = true;
                    FlurryWP8SDK.Api.StartSession(key);
                }
            }
            else
            {
                if (FlurryWin8_Session_Started == true)
                {
                    // Flurry: session end
                    FlurryWin8_Session_Started = false;
                    FlurryWP8SDK.Api.EndSession();
                }
            }
        }

        /// <summary>
        /// Events are dropped unless FlurryWin8 reports an open session. Each FlurryEventParameter
        /// is copied, in order, into an SDK Parameter with the same key and value.
        /// </summary>
        public static void _delegate_FlurryEvent(string Event_Name, List<FlurryEventParameter> Params)
        {
            // Flurry: log event
            if (FlurryWin8.IsSessionOn())
            {
                List<Parameter> sdkParameters = new List<Parameter>();
                for (int i = 0; i < Params.Count; i++)
                {
                    sdkParameters.Add(new Parameter(Params[i].getKey(), Params[i].getValue()));
                }
                FlurryWP8SDK.Api.LogEvent(Event_Name, sdkParameters);
            }
        }


        public static Boolean _delegate_IsInternetConnected()
        {
            // Returns the cached flag rather than probing again, and false before any page exists.
            return getInstance()!=null && getInstance().isInternetConnected;
        }


        public static void _delegate_RefrashLiveTile()
        {
        }

        public static void _delegate_XBoxLogIn()
        {
            // Sign-in is posted to the UI thread. m_XBoxLive is tested inside the lambda, when it
            // actually runs.
            if (instance != null) instance.Dispatcher.BeginInvoke(() => { if (m_XBoxLive != null) m_XBoxLive.XBL_SignIn(); });
        }

        public static void _Delegate_LeaderBoardsGetList()
        {
            if (instance != null) instance.Dispatcher.BeginInvoke(() => { if (m_XBoxLive != null) m_XBoxLive.XBL_GetLeaderboards(); });
        }

        /// <summary>
        /// Unlike the list requests, this calls XBoxLive directly on the caller's thread, without
        /// going through the dispatcher.
        /// </summary>
        public static void _Delegate_LeaderBoardsSubmitScore(string LeaderBoardID, Int64 Value)
        {
           

                // submit the score to leaderboards
                if (m_XBoxLive != null)
                {
                    m_XBoxLive.XBL_SubmitLeaderboardScore(LeaderBoardID, Value);
                }
           
        }

        public static void _delegate_AchievementGetList()
        {
            if (instance != null) instance.Dispatcher.BeginInvoke(() => { if (m_XBoxLive != null) m_XBoxLive.XBL_GetAchievements(); });
        }

        /// <summary>
        /// Like score submission, this runs on the caller's thread. It does nothing if Xbox Live
        /// was never created.
        /// </summary>
        public static void _delegate_AchievementUnlock(xboxAchievementItem item)
        {
           
                // unlock the achievement
                if (m_XBoxLive != null)
                {
                    m_XBoxLive.XBL_UnlockAchievement(item);
                }
           
        }

        /// <summary>
        /// Only a true argument does anything. False is ignored, because there is no hide path for
        /// the news page.
        /// </summary>
        static void _delegate_WebNews(bool needToShow)
        {

            if (instance != null)
            {
                if (needToShow)
                {
                    instance.showWebNews();
                }
            }

        }

        /// <summary>
        /// Navigates to the privacy policy page on the UI thread whatever needToShow holds.
        /// </summary>
        public static void _delegate_privacyPolicy(bool needToShow)
        {
            MainPage.getInstance().Dispatcher.BeginInvoke(() =>
            {
                MainPage.getInstance().NavigationService.Navigate(new Uri("/torvoro;component/PrivacyPolicyPage.xaml", UriKind.Relative));
            });
        }

        static void _delegate_ShowRateItPopup(bool needToShow)
        {
            // Both showing and hiding go through the dispatcher here. As a result,
            // ShowRateItPopup's direct hide branch also runs on the UI thread when reached this
            // way.
            if (instance != null) instance.Dispatcher.BeginInvoke(() => instance.ShowRateItPopup(needToShow));
        }

        static Boolean _delegate_CheckForUpdate()
        {
            // Besides returning the flag, this queues the update prompt through
            // appUpdateNotification.
            return (instance != null && instance.appUpdateNotification());
        }

         static void _delegate_AchievementBtnClick()
        {
           
            // The three button callbacks share one pattern. They act only when no dialog is
            // pending and a page exists, and they set the flag before calling so the guard holds
            // until the queued dialog is dismissed.
            if(popupOnScreen == false)
            {
                if(instance != null)
                {
                    popupOnScreen = true;
                    instance.AchievementBtnClick();
                }
            }
        }

         static void _delegate_LeaderboardBtnClick()
         {

             if (popupOnScreen == false)
             {
                 if (instance != null)
                 {
                     popupOnScreen = true;
                     instance.LeaderboardBtnClick();
                 }
             }
         }

         static void _delegate_GamerTagBtnClick()
         {

             if (popupOnScreen == false)
             {
                 if (instance != null)
                 {
                     popupOnScreen = true;
                     instance.GamerTagBtnClick();
                 }
             }
         }

         static Boolean _delegate_IsSystemPopupOnScreen()
        {
                 // Lets game code hold back its own input or UI while an Xbox-related dialog is
                 // pending.
                 return popupOnScreen;
        }

         static void _delegate_ScreenShotClick(string path)
         {
         }

         
        
        /// <summary>
        /// The prompt is queued to run later, but the return value is computed right away. The
        /// prompt needs only an available update, while the return value also needs a successful
        /// sign-in. So when signed out with an update pending, this returns false yet the prompt
        /// still appears.
        /// </summary>
        public Boolean appUpdateNotification()
        {
            Dispatcher.BeginInvoke(() =>
            {
                // The store page opens only if the user picks OK. Cancel just closes the box.
                if (m_XBoxLive != null && m_XBoxLive.IsUpdateAvailable() && MessageBox.Show(Strings.get(StringID.WIN_UPDATE_AVAILABLE_MSG), Strings.get(StringID.WIN_UPDATE_AVAILABLE_TITLE), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    MarketplaceDetailTask details = new MarketplaceDetailTask();
                    details.Show();
                }
            });
            return (Main.is_SignInSucessful && m_XBoxLive != null && m_XBoxLive.IsUpdateAvailable());
        }

        
        void PostOnFacebook()
        {

            Dispatcher.BeginInvoke(() =>
            {
                // With no stored access token (null or empty) the user is sent to the connect page
                // first. Otherwise they go straight to the post page, and the log event includes
                // the Facebook user ID.
                if (FacebookClient.Instance.AccessToken == null || FacebookClient.Instance.AccessToken == "")
                {
                    FlurryWin8.logEvent_VIRALITY("FACEBOOK","Trying_To_Sign_In");
                    NavigationService.Navigate(new Uri("/torvoro;component/FacebookWP8/ConnectPage.xaml", UriKind.Relative));
                }
                else
                {
                    FlurryWin8.logEvent_VIRALITY("FACEBOOK", "Trying_To_Post User_Id=" + FacebookWP8.Facebook.Get_UserId());
                    NavigationService.Navigate(new Uri("/torvoro;component/FacebookWP8/PostPage.xaml", UriKind.Relative));
                }
            });
        }

        void showWebNews()
        {
            Dispatcher.BeginInvoke(() =>
            {
                NavigationService.Navigate(new Uri("/torvoro;component/WebNews.xaml", UriKind.Relative));
            });
        }
        
        /// <summary>
        /// Sets the achievement-data flag at once, true only when online and signed in. It then
        /// queues a dialog chosen in a fixed order: offline, then update available, then sign-in
        /// failure, else none.
        /// </summary>
        void AchievementBtnClick()
        {

            if (isInternetConnected == false || !Main.is_SignInSucessful)
            {
                Main.is_AchievementDataAvailable = false;
            }
            else
            {
                Main.is_AchievementDataAvailable = true;
            }

            popupOnScreen = true;
            Dispatcher.BeginInvoke(() =>
            {
                // In these OK-only dialogs the guard is cleared only when the result is OK.
                if (isInternetConnected == false)
                {
                   
                        if (MessageBox.Show(Strings.get(StringID.WIN_CONNECTION_ERROR_XBOX_MSG), Strings.get(StringID.WIN_CONNECTION_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                        {
                            popupOnScreen = false;
                        }                   
                }
                
                else if (m_XBoxLive != null && m_XBoxLive.IsUpdateAvailable())
                {
                    // The store page opens only on OK. Either answer clears the guard.
                    if (MessageBox.Show(Strings.get(StringID.WIN_UPDATE_TO_SEE_ACHIEVEMENTS), Strings.get(StringID.WIN_UPDATE_AVAILABLE_TITLE), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                        MarketplaceDetailTask details = new MarketplaceDetailTask();
                        details.Show();
                    }                   
                    else
                    {
                        popupOnScreen = false;
                    }
                }
                else if (Main.is_SignInSucessful == false)
                {
                    if (MessageBox.Show(Strings.get(StringID.WIN_LOGIN_ERROR_MSG), Strings.get(StringID.WIN_LOGIN_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                    }                   
                }
                else
                {
                    // Online, signed in and up to date, so there is nothing to show and the guard
                    // is cleared at once.
                    popupOnScreen = false;
                }
            });
        }

        /// <summary>
        /// Follows the same order as AchievementBtnClick for the leaderboard-data flag and dialogs.
        /// The update case differs, as the comment inside it explains.
        /// </summary>
        void LeaderboardBtnClick()
        {
            if (isInternetConnected == false || !Main.is_SignInSucessful)
            {
                Main.is_LeaderboardDataAvailable = false;
            }
            else
            {
                Main.is_LeaderboardDataAvailable = true;
            }

            popupOnScreen = true;
            Dispatcher.BeginInvoke(() =>
            {
                if (isInternetConnected == false)
                {
                        if (MessageBox.Show(Strings.get(StringID.WIN_CONNECTION_ERROR_XBOX_MSG), Strings.get(StringID.WIN_CONNECTION_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                        {
                            popupOnScreen = false;
                        }
                    
                }

                else if (m_XBoxLive != null && m_XBoxLive.IsUpdateAvailable())
                {
                    // When an update is needed, two prompts are shown one after the other. Only
                    // the second one clears the guard, whichever button the user presses.
                    if (MessageBox.Show(Strings.get(StringID.WIN_UPDATE_TO_SEE_LEADERBOARD), Strings.get(StringID.WIN_UPDATE_AVAILABLE_TITLE), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        MarketplaceDetailTask details = new MarketplaceDetailTask();
                        details.Show();
                    }
                    if (MessageBox.Show(Strings.get(StringID.WIN_UPDATE_AVAILABLE_MSG), Strings.get(StringID.WIN_UPDATE_AVAILABLE_TITLE), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                        MarketplaceDetailTask details = new MarketplaceDetailTask();
                        details.Show();
                    }
                    else
                    {
                        popupOnScreen = false;
                    }
                }
                else if (Main.is_SignInSucessful == false)
                {
                    if (MessageBox.Show(Strings.get(StringID.WIN_LOGIN_ERROR_MSG), Strings.get(StringID.WIN_LOGIN_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                    }      
                }
                else
                {
                    popupOnScreen = false;
                }
            });
        }

        /// <summary>
        /// Sets no data-availability flag. When online and signed in, it restarts the profile
        /// picture download if none exists or the last one failed.
        /// </summary>
        void GamerTagBtnClick()
        {
            popupOnScreen = true;

            Dispatcher.BeginInvoke(() =>
            {
                if (isInternetConnected == false)
                {
                    if (MessageBox.Show(Strings.get(StringID.WIN_CONNECTION_ERROR_XBOX_MSG), Strings.get(StringID.WIN_CONNECTION_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                    }

                }
                else if (Main.is_SignInSucessful == false)
                {
                    if (MessageBox.Show(Strings.get(StringID.WIN_LOGIN_ERROR_MSG), Strings.get(StringID.WIN_LOGIN_ERROR_TITLE), MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        popupOnScreen = false;
                    }
                }
                else
                {
                    popupOnScreen = false;
                    if (m_XBoxLive != null)
                    {
                        if (m_XBoxLive.profilePic == null || m_XBoxLive.profilePic.getStatus() == ImageDownloaderStatus.DOWNLOAD_FAIL)
                        {
                            // Without profile data there is no picture URL, so nothing is
                            // downloaded and the gamertag stays as it was.
                            if (m_XBoxLive.m_UserProfileData != null)
                            {
                                m_XBoxLive.GamerTag = m_XBoxLive.m_UserProfileData.Gamertag;
                                // The new downloader replaces the failed one. Its result is
                                // delivered to XBoxLive's profile image callback.
                                m_XBoxLive.profilePic = (new ImageDownloader(m_XBoxLive.m_UserProfileData.GamerPictureUrl, m_XBoxLive.callbackProfileImageDownloader));
                            }
                        }
                    }
                    
                }
            });
        }

        /// <summary>
        /// Hiding runs at once on the caller's thread, while showing is queued to the UI thread.
        /// Touch input to the game is turned off while the popup is open, and every close path
        /// turns it back on.
        /// </summary>
        void ShowRateItPopup(Boolean needToShow)
        {

            if (needToShow == false)
            {
                if (popup != null)
                {
                    if (popup.IsOpen || isRatePopupOpen)
                    {
                        FTouchManager.isInputAvailable = true;
                        popup.IsOpen = false;
                        isRatePopupOpen = false;
                    }
                }
            }
            else
            {
                Dispatcher.BeginInvoke(() =>
                {
                    // Refuses to stack a second popup while one is marked open.
                    if (isRatePopupOpen == false)
                    {
                        try
                        {
                            FTouchManager.isInputAvailable = false;
                            popup = new System.Windows.Controls.Primitives.Popup();
                            popup.Height = 320;
                            popup.Width = 480;
                            popup.VerticalAlignment = VerticalAlignment.Center;
                            popup.HorizontalAlignment = HorizontalAlignment.Center;
                            PopUpUserControl customControl = new PopUpUserControl();
                            popup.Child = customControl;
                            popup.IsOpen = true;
                            isRatePopupOpen = true;
                            // The popup is attached to the drawing surface so it shows above the
                            // Unity content.
                            DrawingSurfaceBackground.Children.Add(popup);
                            // Each button closes the popup, restores input and stores a status
                            // through Main.GetSetRateItPopupStatus. The rate button also opens the
                            // store page in the browser.
                            customControl.btn_Rate.Click += (s, args) =>
                            {
                                FTouchManager.isInputAvailable = true;
                                popup.IsOpen = false;
                                isRatePopupOpen = false;
                                WebBrowserTask task = new WebBrowserTask();
                                task.Uri = new Uri("http://www.windowsphone.com/en-in/store/app/rayman-jungle-run/1606dde2-c705-48b6-b6bc-ec0addc576ba", UriKind.Absolute);
                                task.Show();
                                Main.GetSetRateItPopupStatus(RateItPopupStatus.NEVER);
                            };

                            customControl.btn_Later.Click += (s, args) =>
                            {
                                FTouchManager.isInputAvailable = true;
                                popup.IsOpen = false;
                                isRatePopupOpen = false;
                                Main.GetSetRateItPopupStatus(RateItPopupStatus.LATER);
                            };

                            customControl.btn_Never.Click += (s, args) =>
                            {
                                FTouchManager.isInputAvailable = true;
                                popup.IsOpen = false;
                                isRatePopupOpen = false;
                                Main.GetSetRateItPopupStatus(RateItPopupStatus.RATED);
                            };
                        }
                        catch (Exception ex)
                        {
                            // If building the popup fails partway, input is restored and any
                            // half-opened popup is closed, so the game does not stay unable to
                            // take touches.
                            FTouchManager.isInputAvailable = true;
                            if (popup != null)
                            {
                                if (popup.IsOpen || isRatePopupOpen)
                                {
                                    popup.IsOpen = false;
                                    isRatePopupOpen = false;
                                }
                            }
                            FDebug.LogError(ex.Message);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Runs on the UI thread once Unity has finished loading. It restores the saved Facebook
        /// access token from Main, then asks for the user's info and sets the game picture.
        /// </summary>
        void Unity_Loaded()
        {
            // Called when Unity is ready.
            FacebookClient.Instance.AccessToken = Main.HandleFaceBookAccessTocken("AccessToken");
            FacebookWP8.Facebook.getUserInfo();
            FacebookWP8.Facebook.setgamePicture("http://images.example/resources/binary/501/125466.jpg");
        }



        private void DrawingSurfaceBackground_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_unityStartedLoading)
            {
                _unityStartedLoading = true;

                // Registered before the resolution and surface are set up, so the loaded
                // notification cannot be missed.
                UnityApp.SetLoadedCallback(() =>
                {
                    // This method is called from a non-UI thread.
                    this.Dispatcher.BeginInvoke(Unity_Loaded);
                });

                //
                // Determine the current resolution and rotate Unity accordingly.
                //
                var contentInfo = Application.Current.Host.Content;
                // ScaleFactor is a percentage, and adding 0.5 before Floor rounds to the nearest
                // pixel. For example, 480 × 150 / 100 = 720.0, and Floor(720.5) = 720. A height of
                // 853 at 150 gives 1279.5, and Floor(1280.0) = 1280.
                int width = (int)Math.Floor((contentInfo.ActualWidth * contentInfo.ScaleFactor / 100.0) + 0.5);
                int height = (int)Math.Floor((contentInfo.ActualHeight * contentInfo.ScaleFactor / 100.0) + 0.5);
                UnityApp.SetNativeResolution(width, height);
                UnityApp.SetRenderResolution(width, height);
                UnityApp.SetOrientation((int)Orientation);

                // Hands Unity's renderer and touch handler to the surface, so it draws the game
                // and passes manipulations to Unity.
                this.DrawingSurfaceBackground.SetBackgroundContentProvider(UnityApp.GetBackgroundContentProvider());
                this.DrawingSurfaceBackground.SetBackgroundManipulationHandler(UnityApp.GetManipulationHandler());
            }
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An open rate-it popup takes the back key first. It is closed, input is restored and
            // the navigation is cancelled.
            if (popup != null)
            {
                if (popup.IsOpen || isRatePopupOpen)
                {
                    FTouchManager.isInputAvailable = true;
                    popup.IsOpen = false;
                    isRatePopupOpen = false;
                    e.Cancel = true;
                    return;
                }
            }
            // Otherwise Unity decides. A true result cancels leaving the page.
            e.Cancel = UnityApp.BackButtonPressed();
        }

        /*
         * Keep Unity up-to-date with orientation changes.
         * Called after the page is already oriented.
         */
        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            UnityApp.SetOrientation((int)e.Orientation);
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }
        /// <summary>
        /// Only connect and disconnect notifications change state. Any other notification type is
        /// ignored.
        /// </summary>
        private void changeDetected(object sender, NetworkNotificationEventArgs e)
        {
            switch (e.NotificationType)
            {
                case NetworkNotificationType.InterfaceConnected:
                    isInternetConnected = true;
                    // Regaining a connection starts a new Xbox Live sign-in.
                    m_XBoxLive.XBL_SignIn();
                    break;

                case NetworkNotificationType.InterfaceDisconnected:
                    // Losing the connection marks sign-in and both Xbox data sets as unavailable,
                    // so the button handlers show the offline dialog.
                    isInternetConnected = false;
                    Main.is_SignInSucessful = false;
                    Main.is_AchievementDataAvailable = false;
                    Main.is_LeaderboardDataAvailable = false;
                    break;

              
            }

        }

        /// <summary>
        /// async void, so callers cannot await it or see its errors. It passes a gamertag, picture
        /// bytes, pixel size and a visibility flag to Main.setUserInfo. It uses the downloaded
        /// profile picture when one succeeded and reset is false, and the packaged default photo
        /// otherwise.
        /// </summary>
        public static async void SetXBoxProfileInfo(bool reset = false)
        {
            try
            {
                string gamertag = "";
                byte[] bits= null;
                // The size defaults to 1 by 1 for the case where no picture data is filled in.
                int width = 1;
                int height = 1;
                bool launchVisible = true;
                if (!reset && m_XBoxLive.profilePic != null && m_XBoxLive.profilePic.getStatus() == ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
                {
                    if (m_XBoxLive != null && m_XBoxLive.profilePic != null && m_XBoxLive.profilePic.getStatus() == ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
                    {
                        gamertag = m_XBoxLive.GamerTag;
                        BitmapImage image = m_XBoxLive.profilePic.GetImage();
                        height = image.PixelHeight;
                        width = image.PixelWidth;
                        bits = m_XBoxLive.profilePic.GetImageAsBytes();
                    }
                }
                else
                {
                    // On the default path the photo is read twice. Its raw bytes come from the
                    // package's install folder, and its pixel size comes from decoding the same
                    // file as an app resource.
                    Windows.Storage.StorageFolder externalFolder = Windows.ApplicationModel.Package.Current.InstalledLocation;
                    Windows.Storage.StorageFolder storageFolder = await externalFolder.GetFolderAsync("ValdemexLibrary");
                    Windows.Storage.StorageFolder tempfolder = await storageFolder.GetFolderAsync("XboxLiveLib");

                    Windows.Storage.StorageFile file = await tempfolder.GetFileAsync("DefaultProfilePhoto.png");

                    Windows.Storage.Streams.IRandomAccessStream fileStream = await file.OpenAsync(Windows.Storage.FileAccessMode.Read);

                    var reader = new Windows.Storage.Streams.DataReader(fileStream.GetInputStreamAt(0));

                    // The buffer is sized from the stream's Size, so one LoadAsync and ReadBytes
                    // fill it completely.
                    byte[] fileBytes = new byte[fileStream.Size];

                    await reader.LoadAsync((uint)fileStream.Size);

                    reader.ReadBytes(fileBytes);
                    reader.Dispose();
                    fileStream.Dispose();
                    bits = fileBytes;
                  
                    BitmapImage bmp = new BitmapImage();
                    System.IO.Stream resourceStream = App.GetResourceStream(new Uri("ValdemexLibrary/XboxLiveLib/DefaultProfilePhoto.png", UriKind.Relative)).Stream;
                    bmp.SetSource(resourceStream);
                    width = bmp.PixelWidth;
                    height = bmp.PixelHeight;
                    resourceStream.Dispose();
                    // The default photo is never shown as a visible signed-in profile.
                    launchVisible = false;
                }
                // Without a gamertag the profile is also hidden, even when a downloaded picture is
                // present.
                if (gamertag == "")
                {
                    launchVisible = false;
                }
                Main.setUserInfo(gamertag, bits, width, height, launchVisible);

            }
            catch (Exception e)
            {
                // Any failure is dropped here, and Main.setUserInfo is not called for that
                // attempt.
                e.ToString();
            }

        }

        /// <summary>
        /// The English name of the current culture's language (its parent culture, e.g. "English"
        /// for en-US) selects a policy page suffix. Any name not listed maps to
        /// PrivacyPolicyDEFAULT.
        /// </summary>
        public string getPrivacyPolicyLink()
        {

            var language = "PrivacyPolicyDEFAULT";

            // For a specific culture, Parent is its neutral culture, so fr-BE gives "French" and
            // the FRBE suffix, and pt-BR gives "Portuguese" and the PTBR suffix. Russian and every
            // unlisted name fall back to the default suffix.
            switch (Thread.CurrentThread.CurrentCulture.Parent.EnglishName)
            {
                case "English":
                    language = "PrivacyPolicyUK";
                    break;
                case "French":
                    language = "PrivacyPolicyFRBE";
                    break;
                case "Italian":
                    language = "PrivacyPolicyIT";
                    break;
                case "Russian":
                    language = "PrivacyPolicyDEFAULT";
                    break;
                case "German":
                    language = "PrivacyPolicyDE";
                    break;
                case "Spanish":
                    language = "PrivacyPolicyES";
                    break;
                case "Portuguese":
                case "Brazilian Portuguese":
                case "Brazilian":
                    language = "PrivacyPolicyPTBR";
                    break;
                default:
                    language = "PrivacyPolicyDEFAULT";
                    break;
            }

            // The chosen suffix is appended as the query value of a fixed base address.
            return "http://privacy.example/?a=" + language;
        }
    }
}
