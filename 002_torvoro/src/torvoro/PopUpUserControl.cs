/*
 * Fills a rating prompt's title, message and three button labels from the localized string table
 * via Strings.get, then fixes the sizes of the two text blocks. Each lookup stands alone: if it
 * throws or returns null, only that element gets a built-in English fallback while the others keep
 * their table values, so a missing or failing entry never leaves a control empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace torvoro
{
	public partial class PopUpUserControl : UserControl
	{
		public PopUpUserControl()
		{
			// Must run before the assignments below, since it creates the named text blocks and
			// buttons they write to.
			this.InitializeComponent();
            String title = null;
            String msg = null;
            String rate = null;
            String later = null;
            String noThanks = null;

            // The catch and the null check end the same way: a thrown lookup is first turned into
            // null so that one check supplies the fallback.
            try
            {
                // "Are you enjoying Rabbids Big Bang?" 
                title = Strings.get(StringID.RP_TITLE);
            }
            catch (Exception e){
                title = null;
            }

            if (title == null){
                title = "Are you enjoying Rabbids Big Bang?";
            }
            Txt_Title.Text = title;

            try
            {
                // "Please bwaaah with 5 stars to keep the updates coming.\nThanks for your support!"
                msg = Strings.get(StringID.RP_TEXT_MSG);
            }
            catch (Exception e)
            {
                msg = null;
            }
            if (msg == null){	
                msg = "Please bwaaah with 5 stars to keep the updates coming.\nThanks for your support!";
            }
            Txt_Msg.Text = msg;

            try
            {
                // "Bwaaah It"
                rate = Strings.get(StringID.RP_ACTION_TEXT_1);
            }
            catch (Exception e)
            {
                rate = null;
            }
            if (rate == null)
            {			
                rate = "Bwaaah It";
            }
            btn_Rate.Content = rate;

            try
            {
               // "Remind Me Later"
               later = Strings.get(StringID.RP_ACTION_TEXT_2);
            }
            catch (Exception e)
            {
                later = null;
            }
            if (later == null)
            {
                later = "Remind Me Later";
            }
            btn_Later.Content = later;

            try
            {
                // "No Thanks"
               noThanks = Strings.get(StringID.RP_ACTION_TEXT_3);
            }
            catch (Exception e)
            {
                noThanks = null;
            }

            if (noThanks == null)
            {		
                noThanks = "No Thanks"; 		
            }
            btn_Never.Content = noThanks; 
            
            // Sizes are set last and apply whichever text source was used.
            Txt_Title.FontSize = 20;
            Txt_Msg.FontSize = 15;
        }
	}
}
