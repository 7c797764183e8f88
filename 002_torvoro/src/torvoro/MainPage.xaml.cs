/*
 * Declares the MainPage partial class, which has no members here; LocalizedStrings, which hands
 * out the app's resource strings; and PicItem, which holds three string properties.
 */
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Windows.Storage;
using torvoro.Resources;
using System.Resources;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;
using System.Device.Location;
using Windows.ApplicationModel.Store;
using Microsoft.Phone.Info;

namespace torvoro
{
    // The page itself, with the delegates it serves the game through, is in MainPage.Delegates.xaml.cs.
    public partial class MainPage : PhoneApplicationPage
    {
    }

    public class LocalizedStrings
    {
        /// <summary>
        /// The field is static and readonly, so every LocalizedStrings object returns the same
        /// AppResources instance through LocalizedResources.
        /// </summary>
        private static readonly torvoro.Resources.AppResources _localizedResources = new torvoro.Resources.AppResources();

        public torvoro.Resources.AppResources LocalizedResources { get { return _localizedResources; } }

    }

    public class PicItem
    {
        public string imgLink { get; set; }
        public string Status { get; set; }
        public string key { get; set; }
    }
}
