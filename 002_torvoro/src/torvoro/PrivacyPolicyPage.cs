using Microsoft.Phone.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using System.Resources;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace torvoro
{
    public partial class PrivacyPolicyPage : PhoneApplicationPage
    {
        /// <summary>
        /// Shows the privacy policy full screen in a web view. Any exception during setup is
        /// caught, so a failure leaves the page open with no content.
        /// </summary>
        public PrivacyPolicyPage()
        {
            try
            {
                InitializeComponent();

                // Sizes the browser to the host's current actual size, so later rotation or
                // resizing is not followed.
                PrivacyPolicy.Width = App.Current.Host.Content.ActualWidth;
                PrivacyPolicy.Height = App.Current.Host.Content.ActualHeight;

                // Cookies are cleared before the source is set, so the policy page loads without
                // cookies from earlier sessions.
                PrivacyPolicy.ClearCookiesAsync();
                PrivacyPolicy.Source = new Uri(MainPage.getInstance().getPrivacyPolicyLink());
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        private void WebBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        //Back press event
        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            // Navigates forward to the main page instead of going back, so each use adds another
            // entry to the back stack; the back navigation itself is cancelled.
            e.Cancel = true;
            NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));
        }

    }
} 
