using System;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;


namespace FacebookWP8
{
    /// <summary>
    /// Facebook sign-in: shows the OAuth dialog, trades its code for an access token, then goes on
    /// to PostPage. A refusal or the back key returns to the page that opened it.
    /// </summary>
    public partial class ConnectPage : PhoneApplicationPage
    {
        const string ExtendedPermissions = "user_about_me,user_photos,publish_stream";

        public ConnectPage()
        {
            InitializeComponent();
            fbConnect.Source = new Uri(FacebookClient.Instance.GetLoginUrl(ExtendedPermissions));
        }

        private void WebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            String result = e.Uri.ToString();
            // Only the login_success redirect ends the dialog; every other page belongs to it.
            if (result.StartsWith("https://www.facebook.com/connect/login_success.html") || result.StartsWith("http://www.facebook.com/connect/login_success.html"))
            {
                // Query only: the redirect ends with a "#_=_" fragment.
                String code = KeyValuePairUtils.GetValue(UriToolKits.ParseQueryString(e.Uri.Query), "code");
                if (code == null || code.Equals(""))
                {
                    FlurryWin8.logEvent_VIRALITY(FlurryWin8.Facebook_ModeOfShare, FlurryWin8.Facebook_SignIn_Cancelled);
                    if (NavigationService.CanGoBack)
                    {
                        NavigationService.GoBack();
                    }
                    return;
                }

                WebClient webClient = new WebClient();
                webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(AccessTokenDownloadCompleted);
                webClient.DownloadStringAsync(new Uri(FacebookClient.Instance.GetAccessTokenRequestUrl(code)));
            }
        }

        private void AccessTokenDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            String accessToken = null;
            if (e.Error == null && !e.Cancelled)
            {
                // The answer has no leading "?": access_token=...&expires=...
                accessToken = KeyValuePairUtils.GetValue(UriToolKits.ParseQueryString("?" + e.Result), "access_token");
            }

            if (accessToken == null || accessToken.Equals(""))
            {
                FlurryWin8.logEvent_VIRALITY(FlurryWin8.Facebook_ModeOfShare, FlurryWin8.Facebook_Invalide_AccessTocken);
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
                return;
            }

            FacebookClient.Instance.AccessToken = accessToken;
            // getUserInfo saves the token through Main.HandleFaceBookAccessTocken once the user info arrives.
            Facebook.getUserInfo();
            // Set now so that PostPage keeps the browser session of this sign-in.
            Facebook.Is_LogedIn = true;
            FlurryWin8.logEvent_VIRALITY(FlurryWin8.Facebook_ModeOfShare, FlurryWin8.Facebook_SignIn_Sucess);
            NavigationService.Navigate(new Uri("/torvoro;component/FacebookWP8/PostPage.xaml", UriKind.Relative));
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            // The default back navigation returns to the page that opened this one.
            FlurryWin8.logEvent_VIRALITY(FlurryWin8.Facebook_ModeOfShare, FlurryWin8.Facebook_SignIn_Cancelled);
        }
    }
}
