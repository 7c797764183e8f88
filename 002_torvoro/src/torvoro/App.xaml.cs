/*
 * Application entry point that ties Windows Phone lifecycle events to the Unity player and the
 * FlurryWin8 session, and runs in-app purchases through CurrentApp. The constructor registers the
 * crash handler, loads XAML, sets up MainPage delegates and the frame, then starts initializeIAP.
 * initializeIAP loads store listings into GearShop.myIAP and sets Main.is_IAPSignInSucessful.
 * _delegate_buyIAPProduct forwards a product key to BuyCoinsNow on the single App instance, which
 * buys on the UI thread, credits the user and logs the outcome. keyss holds the key of an
 * uncredited purchase, so Application_Activated can report fulfillment if that license is active
 * and consumable.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Devices;
using System.Runtime;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using torvoro.Resources;

using Windows.Phone.Devices.Notification;


using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Core;
using Windows.ApplicationModel.Store;
using Windows.Storage;
using UnityPlayer;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using System.Runtime.InteropServices.WindowsRuntime;

namespace torvoro
{
public partial class App : Application
{
	/// <summary>
	/// Null until initializeIAP loads it; BuyCoinsNow reads it only after
	/// Main.is_IAPSignInSucessful is true.
	/// </summary>
	private ListingInformation listingInfo;
	/// <summary>
	/// Set in the constructor so the static purchase delegate reaches the running App; requests
	/// made while it is null are dropped.
	/// </summary>
	private static App Instance;

	public App()
	{
		Instance = this;
		UnhandledException += Application_UnhandledException;
		InitializeComponent();
		// Runs before InitializePhoneApplication, so MainPage's delegates exist before the first
		// navigation.
		MainPage.init_Delegates();
		InitializePhoneApplication();
		if (Debugger.IsAttached)
		{
			Application.Current.Host.Settings.EnableFrameRateCounter = false;
			PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
		}
		// Not awaited: the constructor returns while listings load, and a purchase requested
		// before loading finishes gets the connection-error message.
		initializeIAP();
	}

	public static void _delegate_buyIAPProduct(string key){
		if(Instance != null){
			Instance.BuyCoinsNow(key);
		}
	}


/// <summary>
/// Replaced by the region's ISO code, for example USD, once listings load. It stays "$" if loading
/// fails and is logged with each purchase.
/// </summary>
string currencyCode = "$";
		async void initializeIAP()
        {
            listingInfo = null;
            Main.is_IAPSignInSucessful = false;
            // A failed load is swallowed and leaves listingInfo null, so the sign-in flag stays
            // false.
            try
            {
                listingInfo = await CurrentApp.LoadListingInformationAsync();
            }
            catch (Exception exp)
            {

            }
            if (listingInfo != null)
            {
                int listingCount = 0;
                // A new list is built on each load, so products from an earlier load are
                // discarded.
                GearShop.myIAP = new List<IAPProduct>();
                RegionInfo dd = RegionInfo.CurrentRegion;
               currencyCode = dd.ISOCurrencySymbol;
                foreach (string productKey in listingInfo.ProductListings.Keys)
                {
                    ProductListing listing = listingInfo.ProductListings[productKey];
					IAPProduct prod = new IAPProduct();
					// Drops the first character and adds an INR prefix, so ₹50 becomes INR 50.
					if(listing.FormattedPrice.Contains("₹"))
					{
						prod.FormatedPrize = "INR "+listing.FormattedPrice.Substring(1, listing.FormattedPrice.Length - 1);
					}
					else 
					{
						prod.FormatedPrize = listing.FormattedPrice;
					}
					
					// Every product gets Price 1; the shown price comes from FormatedPrize.
					prod.Price = 1;
					prod.IapId = listing.ProductId;
					prod.key = productKey;
					// A consumable that still shows as active is reported fulfilled here, so it
					// can be bought again.
					if (CurrentApp.LicenseInformation.ProductLicenses[productKey].IsActive && CurrentApp.LicenseInformation.ProductLicenses[productKey].IsConsumable)
                    {
                        CurrentApp.ReportProductFulfillment(listing.ProductId);
                    }
					GearShop.myIAP.Add(prod);
                    listingCount++;
                
				}
                Main.is_IAPSignInSucessful = true;
            
			}

        }
		
		string keyss;
		 public void BuyCoinsNow(string key)
        {
            // Without loaded listings no purchase is tried, and the connection error is shown
            // through MainPage's dispatcher.
            if (!Main.is_IAPSignInSucessful)
            {
                MainPage.getInstance().Dispatcher.BeginInvoke(async () =>
                {
					System.Windows.MessageBox.Show(Strings.get(StringID.WIN_CONNECTION_ERROR_MSG),Strings.get(StringID.WIN_CONNECTION_ERROR_TITLE),MessageBoxButton.OK);
					return;
					}); 
                 return;
             }
			// Stored before the purchase starts and cleared only after crediting, so
			// Application_Activated can still report fulfillment for this key.
			keyss = key;
			MainPage.getInstance().Dispatcher.BeginInvoke(async () =>
            {				
				String selectedId = listingInfo.ProductListings[key].ProductId;
				try
                {
					// The license check after the await decides the outcome. Only an active
					// license credits the user through InAppPurchasesManager; an inactive license
					// or an exception is logged as Failed.
					await CurrentApp.RequestProductPurchaseAsync(selectedId, false);
				
					if (CurrentApp.LicenseInformation.ProductLicenses[key].IsActive)
					{
						if (CurrentApp.LicenseInformation.ProductLicenses[key].IsConsumable)
						{
							// Fulfillment is reported before crediting, so the consumable can be
							// bought again.
							CurrentApp.ReportProductFulfillment(selectedId);
						}
						InAppPurchasesManager.Instance.creditUser();
						keyss = null;
						FlurryWin8.storeAction = "Success";
					}
					else
					{
						FlurryWin8.storeAction = "Failed";
					}
                }
				catch(Exception exx ){
					FlurryWin8.storeAction = "Failed";
				}
				// Logged for every attempt that passed the sign-in check, whether it succeeded or
				// failed, with the currency found at load time.
				FlurryWin8.moneyCurrency = currencyCode;
				FlurryWin8.offerType = "NA";
				FlurryWin8.logEvent_IAP();
            });
        }
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
			FlurryWin8.InitSession();
		}

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
			Main.BACK_KEY_PRESSED = false;
		    MainPage._delegate_GetDeviceInfo();
            MainPage.CheckInternetConnection();
			FlurryWin8.InitSession();
			// Same fulfillment check as after a purchase, run for a key that BuyCoinsNow has not
			// yet cleared.
			if(keyss != null){
				if(CurrentApp.LicenseInformation.ProductLicenses[keyss].IsActive && CurrentApp.LicenseInformation.ProductLicenses[keyss].IsConsumable){
                    CurrentApp.ReportProductFulfillment(listingInfo.ProductListings[keyss].ProductId);
                }
			}
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
			// BACK_KEY_PRESSED is reset on both deactivation and activation, so no back press
			// carries over across the switch.
			Main.BACK_KEY_PRESSED = false;
			FlurryWin8.UnInitSession();
            UnityPlayer.UnityApp.Deactivate();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            FlurryWin8.UnInitSession();
            UnityPlayer.UnityApp.Quit();
        }
		
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
		
        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            RootFrame.Navigated += CheckForResetNavigation;
			// Obscured and Unobscured forward overlay and lock-screen state to the Unity player;
			// IsLocked tells it whether the screen was locked.
			RootFrame.Obscured += RootFrame_Obscured;
			RootFrame.Unobscured += RootFrame_Unobscured;

            phoneApplicationInitialized = true;
        }
        private void RootFrame_Unobscured(object sender, EventArgs e)
        {
            UnityPlayer.UnityApp.UnObscure();
        }
        private void RootFrame_Obscured(object sender, ObscuredEventArgs e)
        {
            UnityPlayer.UnityApp.Obscure(e.IsLocked);
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        private void CheckForResetNavigation(object sender, NavigationEventArgs e)
        {
            // If the app has received a 'reset' navigation, then we need to check
            // on the next navigation to see if the page stack should be reset
            if (e.NavigationMode == NavigationMode.Reset)
                RootFrame.Navigated += ClearBackStackAfterReset;
        }

        private void ClearBackStackAfterReset(object sender, NavigationEventArgs e)
        {
            // Unregister the event so it doesn't get called again
            RootFrame.Navigated -= ClearBackStackAfterReset;

            // Only clear the stack for 'new' navigations
            if (e.NavigationMode != NavigationMode.New)
                return;

            // For UI consistency, clear the entire page stack
            while (RootFrame.RemoveBackEntry() != null)
            {
                ; // do nothing
            }
        }
        #endregion
}
}
