/*
 * Runs a tabbed web browser page. Eight browser controls share one address bar, and whichever
 * control has IsEnabled set is the current tab that every navigation, reload, back and forward
 * action targets. The tab buttons switch that flag and the visibility together, and each control's
 * Navigated handler pushes its address and a favicon into its tab label and the address bar. The
 * settings (top bar, background picture, identity header) live in checkboxes and radio buttons;
 * their handlers rebuild one flag string and save it in isolated storage, and the constructor
 * reads it back. A picture feed and a three-day weather feed are fetched with WebClient, and their
 * XML fills the background and a list.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Coding4Fun.Phone.Controls;
using Facebook;
using Microsoft.Phone.Controls;

namespace Android_Web_Browser
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Holds the whole header line, name included, because it is passed as the
        /// additional-headers argument of WebBrowser.Navigate. It is sent only by navigations that
        /// use that three-argument overload. The radio button handlers replace it, and pages
        /// already loaded keep the header they were fetched with until they are reloaded.
        /// </summary>
        String useragent = "User-Agent: Mozilla/5.0 (Linux; Android 4.0.4; LG-L160L Build/IML74K) AppleWebkit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.166 Mobile Safari/535.19";
        /// <summary>
        /// Gates the four handlers for CB1 and CB2. While it is false they only show a message, and
        /// they neither change the layout nor save the flag string. It starts true.
        /// </summary>
        public bool diduserdonate = true; 
        public MainPage()
        {
            // InitializeComponent must run first, because it creates wb1 to wb8 and the other
            // named controls that every following line uses.
            InitializeComponent();
            // Exactly one of the eight controls is enabled at a time, and every action below picks
            // its target by IsEnabled. This start state makes wb1 the current tab, and the
            // visibility lines that follow keep the enabled control as the only one shown.
            wb1.IsEnabled = true;
            wb2.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb1.Visibility = Visibility.Visible;
            wb2.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Weather"))
            {
                // The saved place goes back into the weather box before the fetch, because the
                // request and the re-save both read textBox2.Text.
                string weath = IsolatedStorageSettings.ApplicationSettings["Weather"] as string;
                textBox2.Text = weath;
                // The key handler is reused with null arguments; a null e counts as Enter.
                textBox2_KeyDown(null, null);
            }
            //LOAD SETTINGS DATA
            if (IsolatedStorageSettings.ApplicationSettings.Contains("DataKey"))
            {
                // The flag string is five parts joined with no separator, each a token such as
                // "rb2ischecked" or the word "no". Each Contains test below looks for its own
                // token anywhere in the string. For example, "cb1ischeckednonorb2ischeckedno"
                // restores CB1 and RB2 as checked and clears CB2, RB1 and RB3.
                string isonhold = IsolatedStorageSettings.ApplicationSettings["DataKey"] as string;
                if (isonhold.Contains("cb2ischecked"))
                {
                    CB2.IsChecked = true;
                }
                else
                {
                    CB2.IsChecked = false;
                }
                // Setting a radio button to true raises its Checked event. The RadioButton_Checked
                // handlers are where useragent is chosen and the other two buttons are cleared, so
                // restoring the button here also restores the header.
                if (isonhold.Contains("rb1ischecked"))
                {
                    RB1.IsChecked = true;
                }
                else
                {
                    RB1.IsChecked = false;
                }
                if (isonhold.Contains("rb2ischecked"))
                {
                    RB2.IsChecked = true;
                }
                else
                {
                    RB2.IsChecked = false; 
                }
                if (isonhold.Contains("rb3ischecked"))
                {
                    RB3.IsChecked = true;
                }
                else
                {
                    RB3.IsChecked = false;
                }
                // CB1 decides the layout. When it is checked, 60 units stay free at the top for
                // panorama1. The bottom 60 are reserved in both cases. These are the same values
                // CB1_Checked, CB1_Unchecked and OnFlick use, so the restored layout matches the
                // one those handlers produce.
                if (isonhold.Contains("cb1ischecked"))
                {
                    CB1.IsChecked = true;
                    BrowserHost.Margin = new Thickness(0, 60, 0, 60);
                    panorama1.Visibility = Visibility.Visible;
                }
                else
                {
                    CB1.IsChecked = false;
                    BrowserHost.Margin = new Thickness(0, 0, 0, 60);
                    panorama1.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                //nothing
             }
            // The start page is loaded with the header after the settings are restored, so the first
            // page is sent with the chosen identity.
            wb1.Navigate(new Uri("http://www.google.com"), null, useragent);
            //BINGDOWNLOAD
            bingClient = new WebClient();
            // The picture request is sent from here and only when CB2 was restored as checked.
            // CheckBox_Checked only saves the flag, so a box checked later shows its picture from
            // the next start.
            string url = "http://www.bing.com/HPImageArchive.aspx?format=xml&idx=0&n=1";
            if (CB2.IsChecked == true)
            {
                bingClient.DownloadStringAsync(new Uri(url));
            }
            // WebClient raises the completion asynchronously, so attaching the handler after
            // starting the request still catches the reply.
            bingClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(bingClient_DownloadStringCompleted);//finished
        }
        /// <summary>
        /// Created in the constructor; bingClient_DownloadStringCompleted turns its reply into the
        /// background.
        /// </summary>
        WebClient bingClient;
        /// <summary>
        /// These five fields are working copies of the flag parts. Every settings handler refills
        /// all five from the controls before joining them, so a value from an earlier call never
        /// reaches storage.
        /// </summary>
        string iscb1checked;
        string iscb2checked;
        string isrb1checked;
        string isrb2checked;
        string isrb3checked;
        /// <summary>
        /// Backing field for URL. It holds the last picture path from the feed, which is relative
        /// to the feed's host.
        /// </summary>
        string _url;
        /// <summary>
        /// Builds a new storyboard on each call that animates the settings panel's Opacity from the
        /// first value to the second over a quarter second. button1_Click passes 0 to 1 to open the
        /// panel and 1 to 0 to close it. The storyboard is not kept, so each toggle starts a fresh
        /// one.
        /// </summary>
        private Storyboard CreateFadeInOutAnimation(double from, double to)
        { 
            var storyboard = new Storyboard();
            var animation = new DoubleAnimation();
            animation.From = from;
            animation.To = to;
            animation.Duration = new Duration(TimeSpan.FromSeconds(0.25));

            Storyboard.SetTarget(animation, settings);
            Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
            storyboard.Children.Add(animation);
            return storyboard;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the platform's default back action on every press. With
            // the settings panel open, back collapses it at once with no fade. Otherwise the
            // handler throws ExitException out of the back-key event.
            e.Cancel = true;
            if (settings.Visibility == Visibility.Visible)
            {
                settings.Visibility = Visibility.Collapsed;
            }
            else
            {
                throw new ExitException();
            }
        }
        /// <summary>
        /// The exception type that OnBackKeyPress throws; it carries no message or data of its own.
        /// </summary>
        public class ExitException : Exception
        {
            public ExitException()
            {
            }
        }
        
 
        /// <summary>
        /// Wraps _url with no checks. It is set only by the picture handler.
        /// </summary>
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Reloads the current tab by navigating to its own address, so the identity header is sent
        /// again. A tab that has never loaded has no Source; the catch absorbs the throw from
        /// reading it, so reload does nothing there.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
               // Building a new Uri from the tab's own AbsoluteUri repeats the current address
               // through the header-carrying overload. Only the enabled tab passes its test, so
               // one control reloads.
               if(wb1.IsEnabled == true)
                {
                    wb1.Navigate(new Uri(wb1.Source.AbsoluteUri, UriKind.Absolute),null,useragent);
                } 
                if  (wb2.IsEnabled == true)
                {
                    wb2.Navigate(new Uri(wb2.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.Navigate(new Uri(wb3.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.Navigate(new Uri(wb4.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.Navigate(new Uri(wb5.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.Navigate(new Uri(wb6.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.Navigate(new Uri(wb7.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.Navigate(new Uri(wb8.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Address bar handler. The progress bar goes indeterminate on every key, and any Navigated
        /// handler clears it. On Enter, text with a space or with no dot is searched, and any other
        /// text is opened as an address.
        /// </summary>
        private void textBox1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            PB1.IsIndeterminate = true;
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Examples: "weather today" has a space and "localhost" has no dot, so both are
                // searched. Text such as "a.b" has a dot and no space, so it goes to the address
                // branch.
                bool containsSpace = textBox1.Text.Contains(" ");
                if (containsSpace || !textBox1.Text.Contains("."))
                {
                    // EscapeDataString turns each space into %20, and Replace then turns those
                    // into '+'. "cats and dogs" becomes "cats+and+dogs". Other reserved characters
                    // stay percent-encoded, so an '&' typed in the query cannot split the
                    // parameter.
                    string search = Uri.EscapeDataString(textBox1.Text).Replace("%20", "+");
                    if (wb1.IsEnabled == true)
                    {
                        wb1.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb2.IsEnabled == true)
                    {
                        wb2.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb3.IsEnabled == true)
                    {
                        wb3.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb4.IsEnabled == true)
                    {
                        wb4.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb5.IsEnabled == true)
                    {
                        wb5.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb6.IsEnabled == true)
                    {
                        wb6.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb7.IsEnabled == true)
                    {
                        wb7.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                    }
                    if (wb8.IsEnabled == true)
                    {
                        wb8.Navigate(new Uri("http://www.google.com/search?&q=" + search, UriKind.Absolute), null, useragent);
                        return;
                    }
                }
                else if ((!textBox1.Text.StartsWith("http://") || textBox1.Text.StartsWith("www.")) || textBox1.Text.Contains("."))
                {
                    // An absolute Uri needs a scheme. Text that already starts with one navigates
                    // directly. A bare host name makes the Uri constructor throw
                    // UriFormatException, and control moves to the catch below.
                    try {
                        if ( wb1.IsEnabled == true)
                        {
                            wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb2.IsEnabled == true)
                        {
                            wb2.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb3.IsEnabled == true)
                        {
                            wb3.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb4.IsEnabled == true)
                        {
                            wb4.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb5.IsEnabled == true)
                        {
                            wb5.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb6.IsEnabled == true)
                        {
                            wb6.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb7.IsEnabled == true)
                        {
                            wb7.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb8.IsEnabled == true)
                        {
                            wb8.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                            return;
                        }
                    }
                    catch
                    {
                        try { 
                        textBox1.Text = "http://" + textBox1.Text;
                        if (wb1.IsEnabled == true)
                        {
                            wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute),null,useragent);
                        }
                        if (wb2.IsEnabled == true)
                        {
                            wb2.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb3.IsEnabled == true)
                        {
                            wb3.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb4.IsEnabled == true)
                        {
                            wb4.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb5.IsEnabled == true)
                        {
                            wb5.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb6.IsEnabled == true)
                        {
                            wb6.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb7.IsEnabled == true)
                        {
                            wb7.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        if (wb8.IsEnabled == true)
                        {
                        wb8.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                        }
                        }
                    catch
                        {
                            // Only the second failed parse shows this message; the first failure
                            // is silent and leads to the retry.
                            MessageBox.Show("Invalid url");
                        }
                    }
                }
            }
        }
        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting everything on focus lets typing replace the old address at once.
            // rectangle1 is shown only while the box has focus, and textBox1_LostFocus hides it
            // again.
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Visible;
        }

        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            rectangle1.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Makes wb1 the current tab. Only wb1 is left enabled, which every other handler relies
        /// on, and visibility follows. The favicon and address are then taken from wb1. A tab that
        /// never loaded has a null Source; the throw is absorbed, and the address bar keeps the
        /// previous tab's text and icon.
        /// </summary>
        private void tab1_Click(object sender, RoutedEventArgs e)
        {
            wb1.IsEnabled = true;
            wb2.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb1.Visibility = Visibility.Visible;
            wb2.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                // The favicon comes from a public service keyed by the page's host name, so every
                // page on one host gets the same icon.
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb1.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb1.Source.AbsoluteUri; }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps as tab1_Click with wb2 as the one enabled and visible control. The icon and
        /// address come from wb2 only when it has loaded a page.
        /// </summary>
        private void tab2_Click(object sender, RoutedEventArgs e)
        {
            wb2.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb2.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb2.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb2.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb3. The enable and visibility lists name the other seven controls in a
        /// different order, but the result is the same: only wb3 is on.
        /// </summary>
        private void tab3_Click(object sender, RoutedEventArgs e)
        {
            wb3.IsEnabled = true;
            wb1.IsEnabled = false;
            wb2.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb3.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb3.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb3.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb4, leaving it as the only enabled and visible control.
        /// </summary>
        private void tab4_Click(object sender, RoutedEventArgs e)
        {
            wb4.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb2.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb4.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb4.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb4.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb5. A never-loaded wb5 leaves the address bar as it was.
        /// </summary>
        private void tab5_Click(object sender, RoutedEventArgs e)
        {
            wb5.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb2.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb5.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb5.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb5.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb6, with its own favicon and address when it has a Source.
        /// </summary>
        private void tab6_Click(object sender, RoutedEventArgs e)
        {
            wb6.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb2.IsEnabled = false;
            wb7.IsEnabled = false;
            wb8.IsEnabled = false;
            wb6.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb6.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb6.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb7, leaving it as the only enabled and visible control.
        /// </summary>
        private void tab7_Click(object sender, RoutedEventArgs e)
        {
            wb7.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb2.IsEnabled = false;
            wb8.IsEnabled = false;
            wb7.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            wb8.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb7.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb7.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same steps for wb8, the last of the eight tabs. Its address and icon show only when it
        /// has loaded a page.
        /// </summary>
        private void tab8_Click(object sender, RoutedEventArgs e)
        {
            wb8.IsEnabled = true;
            wb1.IsEnabled = false;
            wb3.IsEnabled = false;
            wb4.IsEnabled = false;
            wb5.IsEnabled = false;
            wb6.IsEnabled = false;
            wb7.IsEnabled = false;
            wb2.IsEnabled = false;
            wb8.Visibility = Visibility.Visible;
            wb1.Visibility = Visibility.Collapsed;
            wb3.Visibility = Visibility.Collapsed;
            wb4.Visibility = Visibility.Collapsed;
            wb5.Visibility = Visibility.Collapsed;
            wb6.Visibility = Visibility.Collapsed;
            wb7.Visibility = Visibility.Collapsed;
            wb2.Visibility = Visibility.Collapsed;
            try
            {
                Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb8.Source.Host, UriKind.Absolute);
                textBox1.ActionIcon = new BitmapImage(uri2);
                textBox1.Text = wb8.Source.AbsoluteUri;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opening shows the panel at once and fades it in; closing fades it out and collapses it
        /// when the fade has ended.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (settings.Visibility == Visibility.Collapsed)
            {
                // The fade-in starts from 0 each time, which also undoes the zero opacity left by
                // the last fade-out.
                var storyboard = this.CreateFadeInOutAnimation(0, 1);
                storyboard.Begin();
                settings.Visibility = Visibility.Visible;
            }
            else
            {
                var storyboard = this.CreateFadeInOutAnimation(1, 0);
                // Collapsing waits for Completed so the fade-out can be seen. Until then
                // Visibility is still Visible, so a second tap during the quarter second starts
                // another fade-out rather than reopening the panel.
                storyboard.Completed += (s, args) => settings.Visibility = Visibility.Collapsed;
                storyboard.Begin();
            }
        }

        /// <summary>
        /// Forward goes through page script. It needs a loaded page that accepts InvokeScript, and
        /// the control's own history is not used. The catch absorbs the failure where no page is
        /// loaded.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(wb1.IsEnabled == true)
                {
                // The script text is passed as the argument to the page's eval function, so it
                // runs in the page's own context.
                wb1.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb2.IsEnabled == true)
                {
                wb2.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb3.IsEnabled == true)
                {
                wb3.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.InvokeScript("eval", new string[] { "history.go(1)" });
                } 
                if (wb5.IsEnabled == true)
                {
                    wb5.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.InvokeScript("eval", new string[] { "history.go(1)" });
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.InvokeScript("eval", new string[] { "history.go(1)" });
                }
            }
            catch
            {
            }
        }

        private void buttondonate_Click(object sender, RoutedEventArgs e)
        {
            // MessageBox.Show blocks until it is dismissed, so the donation page opens only after
            // the message closes.
            MessageBox.Show("Thank you for donating!!\r\n\r\n1$ = A pair of glasses for my dad.\r\n\r\n2$ = A bottle of cola for me.\r\n\r\n3$+ = A step closer for a new phone!");
            if (wb1.IsEnabled == true)
            {
                // The one-argument Navigate is used here, so useragent is not sent with this
                // request. As elsewhere, only the enabled tab navigates.
                wb1.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb2.IsEnabled == true)
            {
                wb2.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb3.IsEnabled == true)
            {
                wb3.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb4.IsEnabled == true)
            {
                wb4.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb5.IsEnabled == true)
            {
                wb5.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb6.IsEnabled == true)
            {
                wb6.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb7.IsEnabled == true)
            {
                wb7.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
            if (wb8.IsEnabled == true)
            {
                wb8.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Runs when wb1 finishes navigating, whether or not it is the current tab, and it writes
        /// the address bar either way. One progress bar serves all eight controls, so any tab's
        /// navigation clears it. The same host name feeds both wb1's tab image and the address
        /// bar's icon.
        /// </summary>
        private void wb1_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            // The tab label shows the full address, not a page title.
            tab1.Content = wb1.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb1.Source.Host, UriKind.Absolute);
            image2.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2);
            textBox1.Text = wb1.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated for wb2, with image3 as its tab image. Each image number is one
        /// more than its tab number, up to image9 for wb8.
        /// </summary>
        private void wb2_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab2.Content = wb2.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb2.Source.Host, UriKind.Absolute);
            image3.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2);
            textBox1.Text = wb2.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb3, drawing its favicon into image4.
        /// </summary>
        private void wb3_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab3.Content = wb3.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb3.Source.Host, UriKind.Absolute);
            image4.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb3.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb4, drawing its favicon into image5.
        /// </summary>
        private void wb4_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab4.Content = wb4.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb4.Source.Host, UriKind.Absolute);
            image5.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb4.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb5, drawing its favicon into image6.
        /// </summary>
        private void wb5_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab5.Content = wb5.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb5.Source.Host, UriKind.Absolute);
            image6.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb5.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb6, drawing its favicon into image7.
        /// </summary>
        private void wb6_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab6.Content = wb6.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb6.Source.Host, UriKind.Absolute);
            image7.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb6.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb7, drawing its favicon into image8.
        /// </summary>
        private void wb7_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab7.Content = wb7.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb7.Source.Host, UriKind.Absolute);
            image8.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb7.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same steps for wb8, drawing its favicon into image9, the last tab image.
        /// </summary>
        private void wb8_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab8.Content = wb8.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
            Uri uri2 = new Uri("http://www.google.com/s2/favicons?domain=" + wb8.Source.Host, UriKind.Absolute);
            image9.Source = new BitmapImage(uri2);
            textBox1.ActionIcon = new BitmapImage(uri2); 
            textBox1.Text = wb8.Source.AbsoluteUri;
        }

        private void Facebook_Click(object sender, RoutedEventArgs e)
        {
            // Opens the login page by a path relative to the app package, so the path has to match
            // where that page sits in the project.
            NavigationService.Navigate(new Uri("/Pages/FacebookLoginPage.xaml", UriKind.Relative));
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        { 
                // Builds an about prompt from the Coding4Fun library each time, with footer text
                // and a wrapping body, and shows it over the page.
                AboutPrompt f = new AboutPrompt();
                f.Footer = "http://browser-project.example/";
                f.Body = new TextBlock() { Text = "Thank you for using my app!\r\n\r\nFeature suggestions, Rating and reviews:", TextWrapping = TextWrapping.Wrap };
                f.Show();
        }

        /// <summary>
        /// The address bar's icon works as a reload button. It takes the same steps as
        /// Button_Click_1, with the same silent catch for a tab that has no Source.
        /// </summary>
        private void textBox1_ActionIconTapped(object sender, EventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
                    wb1.Navigate(new Uri(wb1.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb2.IsEnabled == true)
                {
                    wb2.Navigate(new Uri(wb2.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.Navigate(new Uri(wb3.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.Navigate(new Uri(wb4.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.Navigate(new Uri(wb5.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.Navigate(new Uri(wb6.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.Navigate(new Uri(wb7.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.Navigate(new Uri(wb8.Source.AbsoluteUri, UriKind.Absolute), null, useragent);
                }
            }
            catch
            {
            }
        }

        private void textBox1_DoubleTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Double tap selects the whole address, as focusing does, for a box that already has
            // focus.
            textBox1.SelectAll();
        }

        private void textBox1_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Hold selects the whole address in the same way.
            textBox1.SelectAll();
        }

        /// <summary>
        /// Serves the radio button that clears RB2 and RB3, which is RB1, and puts back the header
        /// the field starts with. Setting the other two to false does not run their handlers,
        /// because Checked is raised only when a button becomes checked. All five flag parts are
        /// then rebuilt from the controls and saved, so the choice survives a restart.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RB2.IsChecked = false;
            RB3.IsChecked = false;
            // This is the same string as the field initialiser, so choosing RB1 returns to the
            // start-up header.
            useragent = "User-Agent: Mozilla/5.0 (Linux; Android 4.0.4; LG-L160L Build/IML74K) AppleWebkit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.166 Mobile Safari/535.19";
            if (CB1.IsChecked == true)
            {
                iscb1checked = "cb1ischecked";
            }
            else
            {
                iscb1checked = "no";
            }
            if (CB2.IsChecked == true)
            {
                iscb2checked = "cb2ischecked";
            }
            else
            {
                iscb2checked = "no";
            }
            if (RB1.IsChecked == true)
            {
                isrb1checked = "rb1ischecked";
            }
            else
            {
                isrb1checked = "no";
            }
            if (RB2.IsChecked == true)
            {
                isrb2checked = "rb2ischecked";
            }
            else
            {
                isrb2checked = "no";
            }
            if (RB3.IsChecked == true)
            {
                isrb3checked = "rb3ischecked";
            }
            else
            {
                isrb3checked = "no";
            }
            //SAVE Settings
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            // Add is used the first time and the indexer after that, because Add throws when the
            // key already exists.
            if (!settings.Contains("DataKey"))
            {
                // Example: with CB1 and CB2 checked and RB1 chosen, the saved value is
                // "cb1ischeckedcb2ischeckedrb1ischeckednono".
                settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
            }
            else
            {
                settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked +isrb3checked; 
            }
            // Save writes to storage now, so the value is not lost if the app ends before the
            // settings would otherwise be persisted.
            settings.Save();
        }

        /// <summary>
        /// Serves the button that clears RB1 and RB3, which is RB2. It swaps in a second header and
        /// saves the flags the same way.
        /// </summary>
        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            RB1.IsChecked = false;
            RB3.IsChecked = false;
            // Pages already open keep their old header until they are reloaded or navigated
            // through the address bar.
            useragent = "User-Agent: Opera/12.02 (Android 4.1; Linux; Opera Mobi/ADR-1111101157; U; en-US) Presto/2.9.201 Version/12.02";
            if (CB1.IsChecked == true)
            {
                iscb1checked = "cb1ischecked";
            }
            else
            {
                iscb1checked = "no";
            }
            if (CB2.IsChecked == true)
            {
                iscb2checked = "cb2ischecked";
            }
            else
            {
                iscb2checked = "no";
            }
            if (RB1.IsChecked == true)
            {
                isrb1checked = "rb1ischecked";
            }
            else
            {
                isrb1checked = "no";
            }
            if (RB2.IsChecked == true)
            {
                isrb2checked = "rb2ischecked";
            }
            else
            {
                isrb2checked = "no";
            }
            if (RB3.IsChecked == true)
            {
                isrb3checked = "rb3ischecked";
            }
            else
            {
                isrb3checked = "no";
            }
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (!settings.Contains("DataKey"))
            {
                settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
            }
            else
            {
                settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
            }
            settings.Save();
        }

        /// <summary>
        /// Serves the button that clears RB1 and RB2, which is RB3. It sets a third header and
        /// saves the flags like the other two handlers.
        /// </summary>
        private void RadioButton_Checked_2(object sender, RoutedEventArgs e)
        {
            RB1.IsChecked = false;
            RB2.IsChecked = false;
            useragent = "User-Agent: Mozilla/5.0 (compatible; MSIE 9.0; Windows Phone OS 7.5; Trident/5.0; IEMobile/9.0)";
            if (CB1.IsChecked == true)
            {
                iscb1checked = "cb1ischecked";
            }
            else
            {
                iscb1checked = "no";
            }
            if (CB2.IsChecked == true)
            {
                iscb2checked = "cb2ischecked";
            }
            else
            {
                iscb2checked = "no";
            }
            if (RB1.IsChecked == true)
            {
                isrb1checked = "rb1ischecked";
            }
            else
            {
                isrb1checked = "no";
            }
            if (RB2.IsChecked == true)
            {
                isrb2checked = "rb2ischecked";
            }
            else
            {
                isrb2checked = "no";
            }
            if (RB3.IsChecked == true)
            {
                isrb3checked = "rb3ischecked";
            }
            else
            {
                isrb3checked = "no";
            }
            // Same Add-or-update and Save steps as RadioButton_Checked, with RB3 now recorded as
            // "rb3ischecked".
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (!settings.Contains("DataKey"))
            {
                settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
            }
            else
            {
                settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
            }
            settings.Save();
        }

        /// <summary>
        /// Back uses page script, like forward, with the same need for a loaded page and the same
        /// catch.
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
                    // history.go(-1) asks the page to go one entry back in its own script history.
                    wb1.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb2.IsEnabled == true)
                {
                    wb2.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.InvokeScript("eval", new string[] { "history.go(-1)" });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the picture only when the download succeeded and CB2 is still checked when the
        /// reply arrives. Clearing CB2 before then leaves the background unchanged. Under the root,
        /// the image element's url child is a path on the feed's host, so it is appended to the
        /// host to make an absolute address. One brush is shared by the settings panel and
        /// ContentPanel, so both show the same picture.
        /// </summary>
        private void bingClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            //bing images
            if (e.Error == null && !e.Cancelled)
            {
                var infoSet = System.Xml.Linq.XElement.Parse(e.Result);
                if (CB2.IsChecked == true)
                {
                    URL = infoSet.Element("image").Element("url").Value;
                    BitmapImage bitmapimg = new BitmapImage(new Uri("http://www.bing.com" + URL, UriKind.Absolute));
                    ImageBrush backgroundImage = new ImageBrush();
                    // UniformToFill keeps the picture's proportions and crops whatever does not
                    // fit the area.
                    backgroundImage.Stretch = Stretch.UniformToFill;
                    backgroundImage.ImageSource = bitmapimg;
                    settings.Background = backgroundImage;
                    ContentPanel.Background = backgroundImage;
                }
            }
        }

        /// <summary>
        /// Serves the CB2 box. It only saves the flag; the picture itself is applied in
        /// bingClient_DownloadStringCompleted.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            //essential settings top two options
            try
            {
                // All four CB handlers share this gate. Checked is raised after IsChecked changes,
                // so the CB2 value read below already has the new state.
                if (diduserdonate)
                {
                    if (CB1.IsChecked == true)
                    {
                        iscb1checked = "cb1ischecked";
                    }
                    else
                    {
                        iscb1checked = "no";
                    }
                    if (CB2.IsChecked == true)
                    {
                        iscb2checked = "cb2ischecked";
                    }
                    else
                    {
                        iscb2checked = "no";
                    }
                    if (RB1.IsChecked == true)
                    {
                        isrb1checked = "rb1ischecked";
                    }
                    else
                    {
                        isrb1checked = "no";
                    }
                    if (RB2.IsChecked == true)
                    {
                        isrb2checked = "rb2ischecked";
                    }
                    else
                    {
                        isrb2checked = "no";
                    }
                    if (RB3.IsChecked == true)
                    {
                        isrb3checked = "rb3ischecked";
                    }
                    else
                    {
                        isrb3checked = "no";
                    }
                    IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                    if (!settings.Contains("DataKey"))
                    {
                        settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
                    }
                    else
                    {
                        settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
                    }
                    settings.Save();
                }
                else if (!diduserdonate)
                {
                    MessageBox.Show("Please donate to use this option");
                }
            }
            catch { }
        }
        
        /// <summary>
        /// The save step of CheckBox_Checked, raised when the box is cleared. Because the flags are
        /// read back from the controls, CB2 is now written as "no".
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            //essential settings top two options
            try
            {
                if (diduserdonate)
                {
                    if (CB1.IsChecked == true)
                    {
                        iscb1checked = "cb1ischecked";
                    }
                    else
                    {
                        iscb1checked = "no";
                    }
                    if (CB2.IsChecked == true)
                    {
                        iscb2checked = "cb2ischecked";
                    }
                    else
                    {
                        iscb2checked = "no";
                    }
                    if (RB1.IsChecked == true)
                    {
                        isrb1checked = "rb1ischecked";
                    }
                    else
                    {
                        isrb1checked = "no";
                    }
                    if (RB2.IsChecked == true)
                    {
                        isrb2checked = "rb2ischecked";
                    }
                    else
                    {
                        isrb2checked = "no";
                    }
                    if (RB3.IsChecked == true)
                    {
                        isrb3checked = "rb3ischecked";
                    }
                    else
                    {
                        isrb3checked = "no";
                    }
                    IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                    if (!settings.Contains("DataKey"))
                    {
                        settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
                    }
                    else
                    {
                        settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
                    }
                    settings.Save();
                }
                else if (!diduserdonate)
                {
                    MessageBox.Show("Please donate to use this option");
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Shows panorama1 and moves the browser host down 60 units to make room, then saves the
        /// flags with CB1 as checked. The constructor repeats these margins when it restores a
        /// saved "cb1ischecked".
        /// </summary>
        private void CB1_Checked(object sender, RoutedEventArgs e)
        {
            //SHOW TOP AND BOTOM BAR
            try
            {
                if (diduserdonate)
                {
                    // The bottom 60 units stay reserved in both CB1 states; only the top margin
                    // changes.
                    BrowserHost.Margin = new Thickness(0, 60, 0, 60);
                    panorama1.Visibility = Visibility.Visible;           
                    if (CB1.IsChecked == true)
                    {
                        iscb1checked = "cb1ischecked";
                    }
                    else
                    {
                        iscb1checked = "no";
                    }
                    if (CB2.IsChecked == true)
                    {
                        iscb2checked = "cb2ischecked";
                    }
                    else
                    {
                        iscb2checked = "no";
                    }
                    if (RB1.IsChecked == true)
                    {
                        isrb1checked = "rb1ischecked";
                    }
                    else
                    {
                        isrb1checked = "no";
                    }
                    if (RB2.IsChecked == true)
                    {
                        isrb2checked = "rb2ischecked";
                    }
                    else
                    {
                        isrb2checked = "no";
                    }
                    if (RB3.IsChecked == true)
                    {
                        isrb3checked = "rb3ischecked";
                    }
                    else
                    {
                        isrb3checked = "no";
                    }
                    IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                    if (!settings.Contains("DataKey"))
                    {
                        settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
                    }
                    else
                    {
                        settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
                    }
                    settings.Save();
                }
                else if (!diduserdonate)
                {
                    MessageBox.Show("Please donate to use this option");
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Hides panorama1 and gives its 60 units back to the browser host, then saves the flags
        /// with CB1 as "no".
        /// </summary>
        private void CB1_Unchecked(object sender, RoutedEventArgs e)
        {
            //HIDE TOP AND BOTTOM
            try
            {
                if (diduserdonate)
                {
                    BrowserHost.Margin = new Thickness(0, 0, 0, 60);
                    panorama1.Visibility = Visibility.Collapsed;
                    if (CB1.IsChecked == true)
                    {
                        iscb1checked = "cb1ischecked";
                    }
                    else
                    {
                        iscb1checked = "no";
                    }
                    if (CB2.IsChecked == true)
                    {
                        iscb2checked = "cb2ischecked";
                    }
                    else
                    {
                        iscb2checked = "no";
                    }
                    if (RB1.IsChecked == true)
                    {
                        isrb1checked = "rb1ischecked";
                    }
                    else
                    {
                        isrb1checked = "no";
                    }
                    if (RB2.IsChecked == true)
                    {
                        isrb2checked = "rb2ischecked";
                    }
                    else
                    {
                        isrb2checked = "no";
                    }
                    if (RB3.IsChecked == true)
                    {
                        isrb3checked = "rb3ischecked";
                    }
                    else
                    {
                        isrb3checked = "no";
                    }
                    IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                    if (!settings.Contains("DataKey"))
                    {
                        settings.Add("DataKey", iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked);
                    }
                    else
                    {
                        settings["DataKey"] = iscb1checked + iscb2checked + isrb1checked + isrb2checked + isrb3checked;
                    }
                    settings.Save();
                }
                else if (!diduserdonate)
                {
                    MessageBox.Show("Please donate to use this option");
                }
            }
            catch { }
        }
 
        /// <summary>
        /// A vertical flick puts back the layout that CB1 selects, which undoes the full-screen
        /// layout OnHold sets. A horizontal flick changes nothing.
        /// </summary>
        private void OnFlick(object sender, FlickGestureEventArgs e)
        {
            if (e.Direction == Orientation.Vertical)
            {
                if (CB1.IsChecked == false)   
                { BrowserHost.Margin = new Thickness(0, 0, 0, 60);panorama1.Visibility = Visibility.Collapsed;
                }
                else
                { BrowserHost.Margin = new Thickness(0, 60, 0, 60); panorama1.Visibility = Visibility.Visible; }
            }
            else
            {
            }
        }
        /// <summary>
        /// Both branches set the same values. The browser host fills the whole area, bottom strip
        /// included, and panorama1 is hidden whatever CB1 says. Nothing is saved, so this layout
        /// lasts until a vertical flick, a CB1 change or the next start.
        /// </summary>
        private void OnHold(object sender, GestureEventArgs e)
        {
            if (CB1.IsChecked == false)
            { BrowserHost.Margin = new Thickness(0, 0, 0, 0); panorama1.Visibility = Visibility.Collapsed; }
            else
            { BrowserHost.Margin = new Thickness(0, 0, 0, 0); panorama1.Visibility = Visibility.Collapsed; }
            
        }

        /// <summary>
        /// Hides the intro overlay; buttonHelp_Click shows it again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        { IntroScreen.Visibility = Visibility.Collapsed;}

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        { IntroScreen.Visibility = Visibility.Visible; }

        private void pivot1_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void webclient2_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // When Error is set, reading e.Result would throw, so the handler shows the message
            // and returns before parsing.
            if (e.Error != null)
            {
                MessageBox.Show("error");
                return;
            }
            var infoSet = System.Xml.Linq.XElement.Parse(e.Result);
            // Every weather element anywhere under the root becomes one WeatherInfo, so a
            // three-day request gives up to three rows, with high and low taken from the
            // Fahrenheit fields. The query is deferred: the child elements are read when the list
            // enumerates ItemsSource, so a missing child throws then rather than in this method.
            listBox1.ItemsSource = from weather in infoSet.Descendants("weather")
                                   select new WeatherInfo
                                   {
                                       day_of_week = weather.Element("date").Value,
                                       high = weather.Element("tempMaxF").Value,
                                       low = weather.Element("tempMinF").Value,
                                       icon = weather.Element("weatherIconUrl").Value,
                                       condition = weather.Element("weatherDesc").Value
                                   };
        }

        /// <summary>
        /// The weather box's icon runs the same request and save as pressing Enter. Each request
        /// gets a new WebClient with its own handler, so after two quick requests both replies fill
        /// the list and the later arrival wins.
        /// </summary>
        private void textBox2_ActionIconTapped(object sender, EventArgs e)
        {
            WebClient webclient2 = new WebClient();
            webclient2.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webclient2_DownloadStringCompleted);
            // The place text is escaped, so an '&' or '#' in it stays part of the place.
            webclient2.DownloadStringAsync(new Uri("http://free.worldweatheronline.com/feed/weather.ashx?key=YOUR_WEATHER_API_KEY&q=" + Uri.EscapeDataString(textBox2.Text) + "&num_of_days=3&format=xml"));
            
            // The place is saved when the request is sent, before any reply, so a place that
            // returns an error is still restored at the next start.
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (!settings.Contains("Weather"))
            {
                settings.Add("Weather", textBox2.Text);
            }
            else
            {
                settings["Weather"] = textBox2.Text;
            }
            settings.Save();
        }

        /// <summary>
        /// Acts on Enter only: KeyDown comes before the key's character is in the box, so any
        /// other key would request and save the place without it. The constructor calls it with
        /// nulls to fetch the saved place.
        /// </summary>
        private void textBox2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The null test lets the constructor's call pass with no event. With a real event,
            // only Enter goes on.
            if (e != null && e.Key != System.Windows.Input.Key.Enter) return;
            WebClient webclient2 = new WebClient();
            webclient2.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webclient2_DownloadStringCompleted);
            // The place is escaped the same way as in textBox2_ActionIconTapped, and num_of_days=3
            // asks for the three days the list shows.
            webclient2.DownloadStringAsync(new Uri("http://free.worldweatheronline.com/feed/weather.ashx?key=YOUR_WEATHER_API_KEY&q=" + Uri.EscapeDataString(textBox2.Text) + "&num_of_days=3&format=xml"));

            // Same Add-or-update and Save steps as the icon handler, storing the place under
            // "Weather" for the constructor to read back.
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (!settings.Contains("Weather"))
            {
                settings.Add("Weather", textBox2.Text);
            }
            else
            {
                settings["Weather"] = textBox2.Text;
            }
            settings.Save();
        }
    }
}
