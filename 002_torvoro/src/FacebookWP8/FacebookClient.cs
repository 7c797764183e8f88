using System;
using System.Net;

namespace FacebookWP8
{
    /// <summary>
    /// The app's one Facebook client: it holds the access token and builds the Graph and dialog
    /// addresses. The token is saved and restored by the game through Main.HandleFaceBookAccessTocken
    /// (Facebook.getUserInfo, MainPage.Unity_Loaded).
    /// </summary>
    public class FacebookClient
    {
        // Settings of the Facebook app; placeholders until the app is registered.
        public const string AppId = "YOUR_FACEBOOK_APP_ID";
        public const string AppSecret = "YOUR_FACEBOOK_APP_SECRET";
        public const string RedirectUrl = "https://www.facebook.com/connect/login_success.html";

        private static FacebookClient instance = null;

        public static FacebookClient Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FacebookClient();
                }
                return instance;
            }
        }

        /// <summary>
        /// Empty while nobody is signed in.
        /// </summary>
        public string AccessToken { get; set; }

        private FacebookClient()
        {
            AccessToken = "";
        }

        /// <summary>
        /// OAuth dialog. It ends on RedirectUrl with "?code=..." when the user accepts, or with
        /// "?error=..." when the user refuses.
        /// </summary>
        public string GetLoginUrl(string permissions)
        {
            return "https://www.facebook.com/dialog/oauth?client_id=" + AppId
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUrl)
                + "&scope=" + Uri.EscapeDataString(permissions)
                + "&response_type=code&display=touch";
        }

        /// <summary>
        /// Trades the code of the login dialog for a token. The answer is "access_token=...&amp;expires=...".
        /// </summary>
        public string GetAccessTokenRequestUrl(string code)
        {
            return "https://graph.facebook.com/oauth/access_token?client_id=" + AppId
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUrl)
                + "&client_secret=" + AppSecret
                + "&code=" + Uri.EscapeDataString(code);
        }

        /// <summary>
        /// Trades a short-lived token for a long-lived one; same answer as GetAccessTokenRequestUrl.
        /// </summary>
        public string GetAccessTokenExchangeUrl(string accessToken)
        {
            return "https://graph.facebook.com/oauth/access_token?grant_type=fb_exchange_token&client_id=" + AppId
                + "&client_secret=" + AppSecret
                + "&fb_exchange_token=" + Uri.EscapeDataString(accessToken)
                + "&suppress_http_code=1";
        }

        /// <summary>
        /// Feed dialog shown by PostPage. It ends on RedirectUrl with "?post_id=..." when posted,
        /// with no post_id when cancelled, and with "?error_code=..." on an error.
        /// </summary>
        public string GetFeedDialogUrl()
        {
            return "https://www.facebook.com/dialog/feed?app_id=" + AppId
                + "&link=" + Uri.EscapeDataString(Facebook.share_LinkURL)
                + "&picture=" + Uri.EscapeDataString(Facebook.share_Icon)
                + "&name=" + Uri.EscapeDataString(Facebook.share_Title)
                + "&caption=" + Uri.EscapeDataString(Facebook.share_caption)
                + "&description=" + Uri.EscapeDataString(Facebook.share_game_message)
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUrl)
                + "&display=touch";
        }

        /// <summary>
        /// Posts Facebook.share_user_message with the game link on the user's wall. The handler
        /// gets the Graph answer, {"id":...} or {"error":{...}}.
        /// </summary>
        public void PostMessageOnWall(UploadStringCompletedEventHandler handler)
        {
            WebClient webClient = new WebClient();
            webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            webClient.UploadStringCompleted += handler;
            // suppress_http_code=1 keeps a Graph error in a 200 answer, where the handler reads its code.
            webClient.UploadStringAsync(new Uri("https://graph.facebook.com/me/feed"), "POST",
                "access_token=" + Uri.EscapeDataString(AccessToken)
                + "&message=" + Uri.EscapeDataString(Facebook.share_user_message)
                + "&link=" + Uri.EscapeDataString(Facebook.share_LinkURL)
                + "&picture=" + Uri.EscapeDataString(Facebook.share_Icon)
                + "&name=" + Uri.EscapeDataString(Facebook.share_Title)
                + "&caption=" + Uri.EscapeDataString(Facebook.share_caption)
                + "&suppress_http_code=1");
        }

        /// <summary>
        /// Asks for a new token in place of AccessToken; the handler reads "access_token" from the answer.
        /// </summary>
        public void ExchangeAccessToken(UploadStringCompletedEventHandler handler)
        {
            WebClient webClient = new WebClient();
            webClient.UploadStringCompleted += handler;
            webClient.UploadStringAsync(new Uri(GetAccessTokenExchangeUrl(AccessToken)), "POST", "");
        }
    }
}
