/*
 * Shows a "get more games" page: a heading read from the localized string table, with an English
 * fallback, above a web browser loaded with a fixed promotional page, and a close button that
 * returns to the main page.
 */
using System;
using Microsoft.Phone.Controls;
using System.Windows;

namespace torvoro
{
    public partial class WebNews : PhoneApplicationPage
    {
        public WebNews()
        {
            this.InitializeComponent();
            String title = null;

            try
            {
                // "Get More Games!" 
                title = Strings.get(StringID.WIN_GET_MORE_GAMES);
            }
            catch (Exception)
            {
                // A failing lookup gets the fallback here directly, while a null result is caught
                // by the check below.
                title = "Get More Games!";
            }

            if (title == null)
            {
                title = "Get More Games!";
            }
            Text_GetMoreGames.Text = title;
            webnewsView.Source = new Uri(@"http://crosspromotion.example/moregames/moregames_windows_rabbidsbigbang.html"); // This is the XAML name given to the WebBrowser otherwise: "browser.Navigate(new Uri(.....)."
        }

        private void WebBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
   
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));
        }
    }
}
