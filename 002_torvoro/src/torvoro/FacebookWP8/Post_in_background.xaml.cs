/*
 * Lets the user add an optional message to a game post. The constructor fills the pictures and the
 * game text from Facebook's static members. Share calls Facebook.Post with or without the typed
 * text, and both buttons then go back to MainPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using FacebookWP8;

namespace FacebookWP8
{
    public partial class Post_in_background : PhoneApplicationPage
    {
        public Post_in_background()
        {
            InitializeComponent();

            Image_user.Source = Facebook.profilePicture();
            Image_game.Source = Facebook.gamePicture();
            Text_game.Text = Facebook.share_game_message;
        }

        private void Button_share_Click(object sender, RoutedEventArgs e)
        {
            // An empty box uses the Post overload that takes no arguments, so a blank message is
            // never passed.
            if (Text_user.Text == "")
            {
                Facebook.Post();
            }
            else
            {
                Facebook.Post(Text_user.Text);
            }

            this.NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/torvoro;component/MainPage.xaml", UriKind.Relative));
        }

    }
}
