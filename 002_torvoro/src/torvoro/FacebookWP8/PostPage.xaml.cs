/*
 * Shows Facebook's feed dialog in the fbPost browser and turns the page it redirects to into an
 * outcome. The constructor clears the browser's cookies when no user is logged in, then loads the
 * dialog URL from FacebookClient. WebBrowser_Navigated looks for the login_success page on each
 * navigation. On an error it sends the user to ConnectPage with Is_PostSucess false; otherwise it
 * logs the post or the cancellation and returns to MainPage. The back key also logs a cancellation
 * and returns to MainPage.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using torvoro;
using System.ComponentModel;
using Microsoft.Phone.Info;


namespace FacebookWP8
{
    public partial class PostPage : PhoneApplicationPage
    {
        const string ExtendedPermissions = "user_about_me,user_photos,publish_stream";

        public PostPage()
        {
            try
            {
                InitializeComponent();
                fbPost.Height = Application.Current.Host.Content.ActualWidth;
                fbPost.Width = Application.Current.Host.Content.ActualHeight; 

                if (!Facebook.Is_LogedIn)
                {
                    // To logIn 
                    WebBrowserExtensions.ClearCookiesAsync(fbPost);
                }
                postScreenShot();
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        private void postScreenShot()
        {
            // The feed dialog posts the game link and picture; its redirect is read by WebBrowser_Navigated.
            fbPost.Source = new Uri(FacebookClient.Instance.GetFeedDialogUrl());
        }

        private void WebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            String result = e.Uri.ToString();
            // Only this redirect matters; every other page the dialog passes through falls through
            // with nothing done.
            if (result.StartsWith("https://www.facebook.com/connect/login_success.html") || result.StartsWith("http://www.facebook.com/connect/login_success.html"))
            {
                #region Post Result Checker

                // The word "error" anywhere in the URL counts as a failure.
                if (result.Contains("error"))
                {
                    FlurryWin8.logEvent_VIRALITY("FACEBOOK", "Invalide_Access_Tocken__Sign_In_Fail Trying_To_Sign_In");

                    Facebook.Is_PostSucess = false;

                    this.NavigationService.Navigate(new Uri("/torvoro;component/FacebookWP8/ConnectPage.xaml", UriKind.Relative));
                }
                else
                {

                    if (result.Contains("post_id="))
                    {
                        String post_id = "post_id=UNKNOWN VALUE";

                        try
                        {
                            // Takes everything from the last "post_id=" to the end, so
                            // "/connect/login_success.html?post_id=1_2" gives "post_id=1_2". If
                            // PathAndQuery lacks it, Substring(-1) throws and the placeholder text
                            // stays.
                            int position = e.Uri.PathAndQuery.LastIndexOf("post_id=");
                            post_id = e.Uri.PathAndQuery.Substring(position);
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();

                        }

                        FlurryWin8.logEvent_VIRALITY("FACEBOOK", "Post_Sucessful User_Id=" + Facebook.Get_UserId() + " " + post_id);
                    }
                    else
                    {
                        FlurryWin8.logEvent_VIRALITY("FACEBOOK", "Post_Cancelled_By_User User_Id=" + Facebook.Get_UserId());
                    }


                    // This is set on this branch whether or not a post_id came back.
                    Facebook.Is_PostSucess = true;
                    this.NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));

                }

                #endregion
            }


        }

        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            FlurryWin8.logEvent_VIRALITY("FACEBOOK", "Post_Cancelled_By_User User_Id=" + Facebook.Get_UserId());
            // Cancelling the event stops the default back navigation, so the Navigate call to
            // MainPage runs instead.
            e.Cancel = true;
            this.NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));
        }
    }
}
