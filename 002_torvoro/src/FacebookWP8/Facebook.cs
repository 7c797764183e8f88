/*
 * Keeps the signed-in Facebook user's session in static fields and handles wall posts, token
 * renewal and profile lookup through FacebookClient.Instance. getUserInfo asks the Graph "me"
 * endpoint for the profile using the client's current token. Its callback stores id, username,
 * name and link, starts the profile picture download, marks the user logged in and hands the token
 * to Main.HandleFaceBookAccessTocken under FBKey. Post stores the message text and asks the client
 * to post. The completion handler parses the JSON reply and may exchange the token and post again.
 * All members are static, so every caller shares one session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Text;

namespace FacebookWP8
{
    class Facebook
    {
        /// <summary>
        /// Key under which the token is passed to Main.HandleFaceBookAccessTocken after a
        /// successful profile lookup.
        /// </summary>
        public const string FBKey = @"AccessToken";
        /// <summary>
        /// Set to true by UserInfoDownloadCompleted once a profile reply has been parsed.
        /// </summary>
        public static bool Is_LogedIn = false;
        public static bool Is_PostSucess = false;
        /// <summary>
        /// Copy of the client token, taken only after a successful profile lookup and cleared
        /// together with the client token when the lookup fails.
        /// </summary>
        public static string AccessToken = "";	
		private static string id ="";
        private static string username = "";
        private static string name = "";
        private static string url_profile = "";
		
		public static string share_user_message = "I am Playing Rabbids Go Home";
		public static string share_game_message = "Rabbids Go Home on Windows Phone 8 is awesome, Unlocked new world";
		public static string share_caption = "Rabbids Go Home Windows Phone 8";
		public static string share_Title = "Rabbids Go Home";
		public static string share_LinkURL = "http://game.example/home/";
		public static string share_Icon = "http://media.example/icon.jpg";
		
        public static string Get_Name()
        {
            return name;
        }

        public static string Get_UrlProfile()
        {
            return url_profile;
        }

        public static string Get_UserId()
        {
            // Returns the Graph username field, not the id; the id stays private and is used only
            // to build the picture address.
            return username;
        }

        /// <summary>
        /// Replaced by each successful profile lookup and null until the first one.
        /// </summary>
        private static ImageDownloader user_picture;

        public static ImageDownloader Get_user_picture()
        {
            return user_picture;
        }
        /// <summary>
        /// Posts a message on the user's wall.
        /// </summary>
        public static void Post()
        {
			// Post() resets the message to its default text, so a custom text set by Post(string)
			// lasts only until the next parameterless call.
			share_user_message = "I am Playing Rabbids Go Home";
            FacebookClient.Instance.PostMessageOnWall(PostMessageOnWallCompleted);
        }
        public static void Post(string userMessage)
        {
            share_user_message =  userMessage;
            FacebookClient.Instance.PostMessageOnWall(PostMessageOnWallCompleted);
        }
        /// <summary>
        /// A cancelled request ends silently and a transport error is shown to the user. Otherwise
        /// the body is parsed as ResponseData, where a non-empty id means the post was created.
        /// </summary>
        private static void PostMessageOnWallCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                MessageBox.Show("Error Occurred: " + e.Error.Message);
                return;
            }
            String resultData = e.Result;
            byte[] byteArray = Encoding.UTF8.GetBytes(resultData);
            MemoryStream ms = new MemoryStream(byteArray);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ResponseData));
            ResponseData result = (ResponseData) ser.ReadObject(ms);

            if(result.id!=null && !result.id.Equals(""))
            {
                MessageBox.Show("Message Posted!");
            }
            else if(result.error!=null && result.error.code==190)
            {
                // Error 190 with subcode 463 starts a token exchange followed by a repost. Error
                // 190 with any other subcode clears the client token. Any other reply without an
                // id ends with no message.
                if (result.error.error_subcode == 463)
                {
                    FacebookClient.Instance.ExchangeAccessToken(ExchangeAccessTokenCompleted);
                }
                else
                {
                    // AccessToken is expired. Need to login again
                    FacebookClient.Instance.AccessToken = "";
                }
            }
        }

        /// <summary>
        /// The reply is read as query-string pairs, so a body of access_token=abc yields abc. That
        /// value replaces the client token before the same post is sent again through
        /// PostMessageOnWallCompleted.
        /// </summary>
        private static void ExchangeAccessTokenCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // A failed or cancelled request has no result to read and counts as a failed exchange.
            if (e.Cancelled || e.Error != null)
            {
                MessageBox.Show("Access Token Exchange Failed");
                return;
            }
            IEnumerable<KeyValuePair<String, String>> pairs = UriToolKits.ParseQueryString("?" + e.Result); // the answer has no leading "?"
            String newAccessToken = KeyValuePairUtils.GetValue(pairs, "access_token");
            if (newAccessToken == null || newAccessToken.Equals(""))
            {
                MessageBox.Show("Access Token Exchange Failed");
            }
            else
            {
                FacebookClient.Instance.AccessToken = newAccessToken;
                FacebookClient.Instance.PostMessageOnWall(PostMessageOnWallCompleted);
            }
        }
		
		/// <summary>
		/// Returns the picture only once its status is DOWNLOAD_SUCESSFUL; while it is still
		/// downloading or after a failed download the result is null, so callers poll again later.
		/// </summary>
		public static BitmapImage profilePicture()
		{
			if(user_picture.getStatus()==ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
				return user_picture.GetImage();
			
			return null;
		}
		
		private static ImageDownloader game_picture;
		/// <summary>
		/// Each call replaces the previous downloader, so gamePicture returns null until the new
		/// image has finished downloading.
		/// </summary>
		public static void setgamePicture(string game_picture_url)
		{
			game_picture=new ImageDownloader(game_picture_url,null);
		}
		
		public static BitmapImage gamePicture()
		{
			if(game_picture!=null)
			{
				if(game_picture.getStatus()==ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
					return game_picture.GetImage();
			}
			return null;
		}
		
        /// <summary>
        /// The handler is attached before the download starts, so the callback cannot be missed;
        /// the token travels in the query string.
        /// </summary>
        public static void getUserInfo()
        {
            WebClient webClient = new WebClient();
            String myURL;
            myURL = "https://graph.facebook.com/me?fields=id,username,name,link&access_token=" + FacebookClient.Instance.AccessToken;
            webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(UserInfoDownloadCompleted);
            webClient.DownloadStringAsync(new Uri(myURL));
        }

        private static void UserInfoDownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
        {

           
            // Any failure lands in the catch, including reading e.Result of a failed request,
            // which throws. The catch clears both tokens so a later login starts from nothing.
            String results = "";
            try
            {

                results = e.Result;
                // The flat JSON {"id":"12","username":"ab","name":...,"link":...} is read by field
                // name, so escapes such as \/ or \u00e9 are decoded and any order or value is kept.
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(results));
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(UserInfoData));
                UserInfoData info = (UserInfoData) ser.ReadObject(ms);
				id = info.id;
				// The picture address is built from the id, so id must be assigned before this
				// line.
				user_picture=new ImageDownloader("https://graph.facebook.com/"+id+"/picture",null);
                username = info.username;
                name = info.name;
                url_profile = info.link;
                AccessToken = FacebookClient.Instance.AccessToken;
                Is_LogedIn = true;
                // Runs last, so the token is handed over only after all profile fields and the
                // login flag are set.
                Main.HandleFaceBookAccessTocken(FBKey, AccessToken);
            }
            catch (Exception exp)
            {
				results = "";
				FacebookClient.Instance.AccessToken = "";
                AccessToken = "";
            }
        }
    }
}
