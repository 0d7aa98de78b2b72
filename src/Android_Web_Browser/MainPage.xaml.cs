/*
 * Runs a browser page in which eight wb controls share one address box; the constructor and each
 * tab handler enable and show exactly one of them, and every navigation, reload, back and forward
 * handler acts on whichever has IsEnabled set. Text from textBox1 becomes either a Google search
 * or an address. Each Navigate call carries the user-agent header chosen by the RB1–RB3 handlers,
 * and the wbN_Navigated handlers copy the loaded address and a favicon back into the tab label and
 * the box. UpdateDataKey flattens the TS1, CB1 and RB1–RB3 states into one marker string under the
 * DataKey application setting, which the constructor and the Loaded handler read back. A weather
 * lookup downloads XML for the place in textBox2 and stores that place, so it can be fetched again
 * on load when TS1 was on. A Facebook section logs in through authorizationBrowser, keeps the
 * token and user id in fields, and uses them for profile, friend-count, post and delete requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Facebook;
using System.Windows.Navigation;
using Coding4Fun.Phone.Controls;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

namespace Android_Web_Browser
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Scratch values for UpdateDataKey. Each holds either a control's marker, such as
        /// "cb1ischecked", or "no". All five are overwritten together on every call, just before
        /// they are joined, so they mean nothing outside that call.
        /// </summary>
        private string iscb1checked, isrb1checked, isrb2checked, isrb3checked, ists1checked;
        const string AppId = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// Comma-separated permission names. GetFacebookLoginUrl sends them as the scope parameter
        /// only when the string is not empty.
        /// </summary>
        const string ExtendedPermissions = "user_about_me,read_stream,publish_stream";
        /// <summary>
        /// Used without a token, only to build the login URL and to recognise the OAuth callback.
        /// Each request that needs the token creates its own FacebookClient.
        /// </summary>
        readonly FacebookClient _fb = new FacebookClient();
        /// <summary>
        /// Set together with _userId only after the "me?fields=id" request in LoginSucceded
        /// succeeds. The profile-picture, name, friend-count, post and delete calls all read it.
        /// </summary>
        private string _accessToken;
        private string _userId;

        #region Weather
        private string _url;
        private string _searchBoxText;
        /// <summary>
        /// URL and SearchBoxText store and return their backing fields with no checks or side
        /// effects.
        /// </summary>
        public string URL
        {
            // get and set the private variable _url
            get { return _url; }
            set { _url = value; }
        }
        public string SearchBoxText
        {
            // get and set the private variable _searchBoxText
            get { return _searchBoxText; }
            set { _searchBoxText = value; }
        }
        #endregion
        /// <summary>
        /// Thrown by OnBackKeyPress and MenuItem_Exit_Click in place of a normal return. It adds no
        /// members beyond those of Exception.
        /// </summary>
        public class ExitException : Exception
        {
            public ExitException()
            {
            }
        }
        #region Facebook
        /// <summary>
        /// Id returned by the last successful wall post. DeleteLastMessage_Click sends it back for
        /// deletion, and it stays null until a post succeeds.
        /// </summary>
        private string _lastMessageId;
        #endregion

        /// <summary>
        /// Makes wb1 the only enabled and visible control, then restores the checkbox, toggle and
        /// RB states from the DataKey setting. The stored string is tested with Contains, so the
        /// order of its parts does not matter. When there is no DataKey entry yet, every control
        /// keeps the state it was created with.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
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
            if (IsolatedStorageSettings.ApplicationSettings.Contains("DataKey"))
            {
                string mystring = IsolatedStorageSettings.ApplicationSettings["DataKey"] as string;
                if (mystring.Contains("ts1ischecked"))
                {
                    TS1.IsChecked = true;
                }
                else
                {
                    TS1.IsChecked = false;
                }
                if (mystring.Contains("rb1ischecked"))
                {
                    RB1.IsChecked = true;
                }
                else
                {
                    RB1.IsChecked = false;
                }
                if (mystring.Contains("rb2ischecked"))
                {
                    RB2.IsChecked = true;
                }
                else
                {
                    RB2.IsChecked = false;
                }
                if (mystring.Contains("rb3ischecked"))
                {
                    RB3.IsChecked = true;
                }
                else
                {
                    RB3.IsChecked = false;
                }
                // Same margins and panorama1 visibility as CB1_Checked and CB1_Unchecked, so the
                // layout matches the restored CB1 state.
                if (mystring.Contains("cb1ischecked"))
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
        }
        /// <summary>
        /// Rebuilds DataKey from the current TS1, CB1 and RB1–RB3 states and saves it. Each control
        /// contributes its marker when IsChecked is true and "no" when it is false or null, in the
        /// order CB1, RB1, RB2, RB3, TS1. For example, CB1 and RB2 checked alone give
        /// "cb1ischeckednorb2ischeckednono". Any exception, including one from Save, is swallowed.
        /// </summary>
        void UpdateDataKey()
        {
            try
            {
                if (TS1.IsChecked == true)
                {
                    ists1checked = "ts1ischecked";
                }
                else
                {
                    ists1checked = "no";
                }
                if (CB1.IsChecked == true)
                {
                    iscb1checked = "cb1ischecked";
                }
                else
                {
                    iscb1checked = "no";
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

                IsolatedStorageSettings mysetting = IsolatedStorageSettings.ApplicationSettings;
                // Add throws for a key that already exists, so Contains decides between Add and
                // the indexer.
                if (!mysetting.Contains("DataKey"))
                {
                    mysetting.Add("DataKey", iscb1checked + isrb1checked + isrb2checked + isrb3checked + ists1checked);
                }
                else
                    mysetting["DataKey"] = iscb1checked + isrb1checked + isrb2checked + isrb3checked + ists1checked;
                // Save writes the new value to isolated storage now, not only into the in-memory
                // settings.
                mysetting.Save();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns a storyboard holding one 0.25 second DoubleAnimation from 'from' to 'to' on the
        /// named property of target. Nothing runs until the caller calls Begin. targetProperty is
        /// parsed as a property path, for example "Opacity".
        /// </summary>
        Storyboard CreateFadeInOutAnimation(double from, double to, DependencyObject target, string targetProperty)
        {
            //create a new storyboard
            Storyboard myStoryboard = new Storyboard();

            //Create a new DoubleAnimation object
            DoubleAnimation animation = new DoubleAnimation();
            animation.From = from;
            animation.To = to;
            animation.Duration = new Duration(TimeSpan.FromSeconds(0.25));

            //set the storyboard target and target property
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, new PropertyPath(targetProperty));

            //add the animation and storyboard
            myStoryboard.Children.Add(animation);
            return myStoryboard;
        }
        /// <summary>
        /// True after OpenMenu was last begun and false after CloseMenu. button1_Click toggles it,
        /// and OnBackKeyPress reads it to close the menu instead of throwing.
        /// </summary>
        private bool ismenuopen=false;
        /// <summary>
        /// True from the moment OnHold hides the chrome until a vertical flick in OnFlick restores
        /// it. Each handler acts only in its own state, so repeated holds or repeated flicks do
        /// nothing.
        /// </summary>
        private bool isbrowserfullscreen=false;
        /// <summary>
        /// Passed as the additional-headers argument of every Navigate call, so it must be a
        /// complete header line that starts with "User-Agent:". The RB handlers replace it; this
        /// initial value is the same string RB1 sets.
        /// </summary>
        string useragent = "User-Agent: Mozilla/5.0 (Linux; Android 4.0.4; LG-L160L Build/IML74K) AppleWebkit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.166 Mobile Safari/535.19";
        /// <summary>
        /// Cancels the default back navigation in every case. With the menu open, the key only
        /// begins CloseMenu and clears the flag; otherwise ExitException is thrown out of the
        /// handler.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (ismenuopen)
            {
                CloseMenu.Begin();
                ismenuopen = false;
            }
            else 
            {
                throw new ExitException();
            } 
        }
        /// <summary>
        /// Reloads the current tab by navigating again to its own Source with the selected user
        /// agent. The catch absorbs the failure in a tab that has never loaded a page, where Source
        /// is null.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only one wb is enabled at a time, so just one of these branches navigates. The
                // Uri is rebuilt from AbsoluteUri and sent with the current useragent, so a newly
                // chosen RB header takes effect on reload.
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
        /// <summary>
        /// On Enter, sends the box text to the enabled wb, either as a Google search or as an
        /// address, and puts PB1 into indeterminate mode until a wbN_Navigated handler clears it.
        /// All other keys are ignored.
        /// </summary>
        private void textBox1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                PB1.IsIndeterminate = true;
                // For example, "cats dogs" becomes the query "cats+dogs", and "localhost" with no
                // dot is also searched. Other characters such as '&', '#' or '+' are escaped, so
                // they stay part of the query.
                if (textBox1.Text.Contains(" ") || !textBox1.Text.Contains("."))
                {
                    // EscapeDataString encodes spaces as %20, and the Replace turns each of those
                    // into '+'. Other escapes, such as %26 for '&', stay as they are.
                    string text = Uri.EscapeDataString(textBox1.Text).Replace("%20", "+");
                    if (wb1.IsEnabled == true)
                    {
                        wb1.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb2.IsEnabled == true)
                    {
                        wb2.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb3.IsEnabled == true)
                    {
                        wb3.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb4.IsEnabled == true)
                    {
                        wb4.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb5.IsEnabled == true)
                    {
                        wb5.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb6.IsEnabled == true)
                    {
                        wb6.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb7.IsEnabled == true)
                    {
                        wb7.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                    if (wb8.IsEnabled == true)
                    {
                        wb8.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
                    }
                }
                else if (textBox1.Text.StartsWith("http://") || textBox1.Text.StartsWith("www.") ||
                textBox1.Text.Contains("."))
                {
                    // Reached only when the text contains a dot and no space. A scheme-less entry
                    // such as "example.com" makes the absolute Uri constructor throw, which sends
                    // control to the catch below. Because one wb is enabled, at most one Navigate
                    // runs before any throw.
                    try
                    {
                        if (wb1.IsEnabled == true)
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
                        }
                    }
                    catch
                    {
                        try
                        {
                            textBox1.Text = "http://" + textBox1.Text;
                            if (wb1.IsEnabled == true)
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
                            }
                        }
                        catch
                        {
                            MessageBox.Show("Invalid URL");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Selecting all the text lets typing replace the current address. rectangle1 is visible
        /// only while the box has focus; LostFocus collapses it.
        /// </summary>
        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Visible;
        }
        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            rectangle1.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Makes wb1 the only enabled and visible control; every navigation handler checks that
        /// state. It then shows wb1's address in textBox1, with a favicon for its host from
        /// Google's favicon service. If wb1 has never loaded a page, its Source is null and the
        /// lookup throws; the catch leaves the icon and text as they were.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb1.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb1.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb2 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb2.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb2.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb3 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb3.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb3.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb4 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb4.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb4.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb5 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb5.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb5.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb6 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb6.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb6.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb7 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb7.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb7.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same switch as tab1_Click, with wb8 as the selected control.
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
                Uri uri = new
Uri("http://www.google.com/s2/favicons?domain=" + wb8.Source.Host);
                System.Windows.Media.ImageSource imgSource = new
BitmapImage(uri);
                textBox1.ActionIcon = imgSource;
                textBox1.Text = wb8.Source.AbsoluteUri;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Begins OpenMenu or CloseMenu according to ismenuopen, then flips the flag, so presses
        /// alternate. OnBackKeyPress uses the same flag.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (ismenuopen==false)
            {
                OpenMenu.Begin();
                ismenuopen = true;
            }
            else
            {
                CloseMenu.Begin();
                ismenuopen = false;
            }
        }
        /// <summary>
        /// Goes forward one page by evaluating history.go(1) inside the enabled wb's document. Any
        /// exception thrown by InvokeScript is swallowed, so the button then does nothing.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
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
        /// <summary>
        /// After each completed navigation of wb1, clears PB1's indeterminate state and copies the
        /// new address into tab1's label and textBox1. The favicon goes into image2 and becomes the
        /// box's action icon. Image numbers run one ahead of wb numbers: wb1 pairs with image2 and
        /// wb8 with image9.
        /// </summary>
        private void wb1_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab1.Content = wb1.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb1.Source.Host);
            image2.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb1.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb2, tab2 and image3.
        /// </summary>
        private void wb2_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab2.Content = wb2.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb2.Source.Host);
            image3.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb2.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb3, tab3 and image4.
        /// </summary>
        private void wb3_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab3.Content = wb3.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb3.Source.Host);
            image4.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb3.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb4, tab4 and image5.
        /// </summary>
        private void wb4_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab4.Content = wb4.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb4.Source.Host);
            image5.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb4.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb5, tab5 and image6.
        /// </summary>
        private void wb5_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab5.Content = wb5.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb5.Source.Host);
            image6.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb5.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb6, tab6 and image7.
        /// </summary>
        private void wb6_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab6.Content = wb6.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb6.Source.Host);
            image7.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb6.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb7, tab7 and image8.
        /// </summary>
        private void wb7_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab7.Content = wb7.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb7.Source.Host);
            image8.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb7.Source.AbsoluteUri;
        }
        /// <summary>
        /// Same as wb1_Navigated, for wb8, tab8 and image9.
        /// </summary>
        private void wb8_Navigated(object sender,
NavigationEventArgs e)
        {
            PB1.IsIndeterminate = false;
            tab8.Content = wb8.Source.AbsoluteUri;
            Uri uri = new Uri("http://www.google.com/s2/favicons?domain=" + wb8.Source.Host);
            image9.Source = new BitmapImage(uri);
            textBox1.ActionIcon = new BitmapImage(uri);
            textBox1.Text = wb8.Source.AbsoluteUri;
        }
        /// <summary>
        /// Shows an about prompt with a thank-you body and a footer address. Nothing else on the
        /// page changes.
        /// </summary>
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            new Coding4Fun.Phone.Controls.AboutPrompt
           {
               Footer = "http://browser.example/",
               Body = new TextBlock
               {
                   Text = "Thank you for using my app!\r\n\r\nFeature suggestions, Rating and reviews:",
                TextWrapping = System.Windows.TextWrapping.Wrap
               }

           }.Show();
        }
        /// <summary>
        /// Tapping the address box's icon reloads the enabled wb exactly as Button_Click_1 does,
        /// with the same handling of a null Source.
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
        /// <summary>
        /// Selecting RB1 clears RB2 and RB3, switches useragent to the first header and saves.
        /// Together the three handlers make RB1–RB3 one exclusive choice, which DataKey records.
        /// The new header applies only to later Navigate calls, not to pages already loaded.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RB2.IsChecked = false;
            RB3.IsChecked = false;
            useragent = "User-Agent: Mozilla/5.0 (Linux; Android 4.0.4; LG-L160L Build/IML74K) AppleWebkit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.166 Mobile Safari/535.19";
            UpdateDataKey();
        }
        /// <summary>
        /// Same pattern for RB2: clears RB1 and RB3, then selects the second header.
        /// </summary>
        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            RB1.IsChecked = false;
            RB3.IsChecked = false;
            useragent = "User-Agent: Opera/12.02 (Android 4.1; Linux; Opera Mobi/ADR-1111101157; U; en-US) Presto/2.9.201 Version/12.02";
            UpdateDataKey();
        }
        /// <summary>
        /// Same pattern for RB3: clears RB1 and RB2, then selects the third header.
        /// </summary>
        private void RadioButton_Checked_2(object sender, RoutedEventArgs e)
        {
            RB1.IsChecked = false;
            RB2.IsChecked = false;
            useragent = "User-Agent: Mozilla/5.0 (compatible; MSIE 9.0; Windows Phone OS 7.5; Trident/5.0; IEMobile/9.0)";
            UpdateDataKey();
        }
        /// <summary>
        /// Begins the BackButtonClicked storyboard, then goes back one page by evaluating
        /// history.go(-1) in the enabled wb. The storyboard has already started before any script
        /// error, and the catch swallows that error, so the animation plays even when going back
        /// fails.
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BackButtonClicked.Begin();
                if (wb1.IsEnabled == true)
                {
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
        /// Saves settings for any checkbox wired to these handlers. UpdateDataKey reads every
        /// control itself, so the sender is not needed.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateDataKey();
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateDataKey();
        }
        /// <summary>
        /// Shows panorama1 and gives BrowserHost a 60 top margin alongside its 60 bottom margin,
        /// then saves. CB1_Unchecked reverses this with a 0 top margin and a collapsed panorama1.
        /// </summary>
        private void CB1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BrowserHost.Margin = new Thickness(0, 60, 0, 60);
                panorama1.Visibility = Visibility.Visible;
                UpdateDataKey();
            }
            catch
            {
            }
        }
        private void CB1_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BrowserHost.Margin = new Thickness(0, 0, 0, 60);
                panorama1.Visibility = Visibility.Collapsed;
                UpdateDataKey();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the TS1 state, which the Loaded handler reads to decide whether to fetch the
        /// stored place's weather.
        /// </summary>
        private void ts1checked(object sender, RoutedEventArgs e)
        {
            UpdateDataKey();
        }
        private void ts1unchecked(object sender, RoutedEventArgs e)
        {
            UpdateDataKey();
        }
        /// <summary>
        /// A vertical flick while in full screen restores the chrome. grid1show always runs;
        /// panorama1 and the 60 top margin come back only when CB1 is not false. IsChecked is
        /// nullable, so a null state takes the CB1-on branch.
        /// </summary>
        private void OnFlick(object sender, FlickGestureEventArgs e)
        {
            if (e.Direction == System.Windows.Controls.Orientation.Vertical)
            {
                if (isbrowserfullscreen==true)
                {
                    if (CB1.IsChecked == false)
                    {
                        BrowserHost.Margin = new Thickness(0, 0, 0, 60);
                        panorama1hide.Begin();
                        grid1show.Begin();
                    }
                    else
                    {
                        BrowserHost.Margin = new Thickness(0, 60, 0, 60);
                        panorama1show.Begin();
                        grid1show.Begin();
                    }
                    isbrowserfullscreen = false;
                }
            }
        }
        /// <summary>
        /// A hold outside full screen zeroes every BrowserHost margin and begins both hide
        /// storyboards. The two branches are identical, so CB1 makes no difference here.
        /// </summary>
        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (isbrowserfullscreen==false)
            {
                if (CB1.IsChecked == false)
                {
                    BrowserHost.Margin = new Thickness(0, 0, 0, 0);
                    panorama1hide.Begin();
                    grid1hide.Begin();
                }
                else
                {
                    BrowserHost.Margin = new Thickness(0, 0, 0, 0);
                    panorama1hide.Begin();
                    grid1hide.Begin();
                }
                isbrowserfullscreen = true;
            }
        }
        /// <summary>
        /// Hides IntroScreen; buttonHelp_Click shows it again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IntroScreen.Visibility = Visibility.Collapsed;
        }
        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            IntroScreen.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Fills the forecast list from the service's XML, one entry per &lt;weather&gt; element.
        /// After an error only the message is shown.
        /// </summary>
        private void webclient2_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // When Error is set, reading e.Result would throw, so the method returns after showing
            // the message.
            if (e.Error != null)
            {
                MessageBox.Show("error");
                return;
            }
            XElement root = XElement.Parse(e.Result);
            // The query is deferred, so elements are read only when listBox1 enumerates
            // ItemsSource. A <weather> entry missing any of these children throws at that point,
            // not here, because Element returns null and .Value is then read on it.
            listBox1.ItemsSource = from weather in root.Descendants("weather")
                                   select new WeatherInfo()
                                   {
                                       day_of_week = weather.Element("date").Value,
                                       high = weather.Element("tempMaxF").Value,
                                       low = weather.Element("tempMinF").Value,
                                       icon = weather.Element("weatherIconUrl").Value,
                                       condition = weather.Element("weatherDesc").Value
                                   };
        }
        /// <summary>
        /// Requests three days of XML for the place in textBox2, using a new WebClient each time.
        /// The place is saved under "Weather" at once, before any reply, so a place that fails to
        /// look up is still stored and can be reloaded later.
        /// </summary>
        private void textBox2_ActionIconTapped(object sender, EventArgs e)
        {
            WebClient client2 = new WebClient();
            client2.DownloadStringCompleted += webclient2_DownloadStringCompleted;
            // The city text is escaped, so an '&' or '#' in it stays part of the place.
            client2.DownloadStringAsync(new Uri("http://free.worldweatheronline.com/feed/weather.ashx?key=YOUR_WEATHER_API_KEY&q=" + Uri.EscapeDataString(textBox2.Text) + "&num_of_days=3&format=xml"));
            // Add throws for a key that already exists, so Contains chooses between Add and the
            // indexer; Save then writes the value to storage.
            IsolatedStorageSettings mysetting = IsolatedStorageSettings.ApplicationSettings;
            if (!mysetting.Contains("Weather"))
            {
                mysetting.Add("Weather", textBox2.Text);
            }
            else
                mysetting["Weather"] = textBox2.Text;
            mysetting.Save();
        }
        /// <summary>
        /// Acts on Enter only: KeyDown comes before the key's character is in the box, so any
        /// other key would request and save the place without it. The Loaded handler calls it
        /// with nulls to fetch the saved place.
        /// </summary>
        private void textBox2_KeyDown(object sender, KeyEventArgs e)
        {
            // e is null only in the call from PhoneApplicationPage_Loaded, which therefore passes
            // this check.
            if (e != null && e.Key != Key.Enter) return;
            WebClient client2 = new WebClient();
            client2.DownloadStringCompleted += webclient2_DownloadStringCompleted;
            // Same request as textBox2_ActionIconTapped. For example, "New York" is sent as
            // q=New%20York.
            client2.DownloadStringAsync(new Uri("http://free.worldweatheronline.com/feed/weather.ashx?key=YOUR_WEATHER_API_KEY&q=" + Uri.EscapeDataString(textBox2.Text) + "&num_of_days=3&format=xml"));
            IsolatedStorageSettings mysetting = IsolatedStorageSettings.ApplicationSettings;
            if (!mysetting.Contains("Weather"))
            {
                mysetting.Add("Weather", textBox2.Text);
            }
            else
                mysetting["Weather"] = textBox2.Text;
            mysetting.Save();
        }
        /// <summary>
        /// Leaves this page for the login page at that relative path.
        /// </summary>
        private void Facebook_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri(@"/Pages/FacebookLoginPage.xaml", UriKind.Relative));
        }
        #region Facebook codes
        /// <summary>
        /// Loads the OAuth login URL into authorizationBrowser and shows it;
        /// authorizationBrowser_Navigated handles each page that follows. Navigate returns before
        /// the page loads, so loadingGrid is shown and collapsed again within this one call.
        /// </summary>
        private void loadinformationclicked(object sender, RoutedEventArgs e)
        {
            loadingGrid.Visibility = Visibility.Visible;
            Uri loginUrl = GetFacebookLoginUrl(AppId, ExtendedPermissions);
            authorizationBrowser.Navigate(loginUrl);
            loadingGrid.Visibility = Visibility.Collapsed;
            authorizationBrowser.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Builds the token-flow login URL. response_type "token" asks for the access token in the
        /// redirect to the fixed login_success page, and display "touch" requests the touch layout.
        /// scope is added only when the permission string is not empty.
        /// </summary>
        private Uri GetFacebookLoginUrl(string appId, string extendedPermissions)
        {
            var parameters = new Dictionary<string, object>();
            parameters["client_id"] = appId;
            parameters["redirect_uri"] = "https://www.facebook.com/connect/login_success.html";
            parameters["response_type"] = "token";
            parameters["display"] = "touch";

            if (!string.IsNullOrEmpty(extendedPermissions))
            {
                parameters["scope"] = extendedPermissions;
            }

            return _fb.GetLoginUrl(parameters);
        }
        /// <summary>
        /// Runs for every page authorizationBrowser loads. TryParseOAuthCallbackUrl returns false
        /// for ordinary login pages, so only the redirect that carries a result goes further. A
        /// success passes the token on; a refusal shows its error description.
        /// </summary>
        private void authorizationBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult oauthResult;
            if (!_fb.TryParseOAuthCallbackUrl(e.Uri, out oauthResult))
            {
                return;
            }

            if (oauthResult.IsSuccess)
            {
                var accessToken = oauthResult.AccessToken;
                LoginSucceded(accessToken);
            }
            else
            {
                MessageBox.Show(oauthResult.ErrorDescription);
            }
        }
        /// <summary>
        /// Hides the login browser and asks for the user's id using the new token. Only after that
        /// request succeeds are _accessToken and _userId stored. They must be set before
        /// LoadFacebookData runs, because every request it starts reads them. An error only shows
        /// its message and leaves both fields unchanged.
        /// </summary>
        private void LoginSucceded(string accessToken)
        {
            authorizationBrowser.Visibility = Visibility.Collapsed;
            var fb = new FacebookClient(accessToken);
            fb.GetCompleted += (o, e) =>
            {
                if (e.Error != null)
                {
                    Dispatcher.BeginInvoke(() => MessageBox.Show(e.Error.Message));
                    return;
                }

                // The result is a dictionary whose "id" entry is cast to string; both casts throw
                // if the reply has a different shape.
                var result = (IDictionary<string, object>)e.GetResultData();
                var id = (string)result["id"];

                _accessToken = accessToken;
                _userId = id;

                LoadFacebookData();
            };
            fb.GetAsync("me?fields=id");
        }
        /// <summary>
        /// Starts three independent requests. Their results arrive and update the page in any
        /// order.
        /// </summary>
        private void LoadFacebookData()
        {
            GetUserProfilePicture();
            GetUserName();
            GetFriendCount();
        }
        /// <summary>
        /// Builds the square profile picture URL with the token and shows it in picProfile.
        /// </summary>
        private void GetUserProfilePicture()
        {
            string profilePictureUrl = string.Format("https://graph.facebook.com/{0}/picture?type={1}&access_token={2}", _userId, "square", _accessToken);
            Dispatcher.BeginInvoke(() => picProfile.Source = new BitmapImage(new Uri(profilePictureUrl, UriKind.Absolute)));
        }
        /// <summary>
        /// Fetches "me" and writes the greeting, first name and last name through the dispatcher.
        /// Each field is cast to string, and a missing key throws inside the dispatched action.
        /// </summary>
        private void GetUserName()
        {
            var fb = new FacebookClient(_accessToken);

            fb.GetCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    Dispatcher.BeginInvoke(() => MessageBox.Show(e.Error.Message));
                    return;
                }

                var result = (IDictionary<string, object>)e.GetResultData();

                Dispatcher.BeginInvoke(() =>
                {
                    ProfileName.Text = "Hi " + (string)result["name"];
                    FirstName.Text = "First Name: " + (string)result["first_name"];
                    LastName.Text = "Last Name: " + (string)result["last_name"];
                });
            };

            fb.GetAsync("me");
        }
        /// <summary>
        /// Counts friends with an FQL query for user rows whose uid is among the current user's
        /// friends, then shows how many rows came back in "data". For example, three rows give "You
        /// have 3 friend(s).".
        /// </summary>
        private void GetFriendCount()
        {
            var fb = new FacebookClient(_accessToken);
            fb.GetCompleted += (o, e) =>
            {
                if (e.Error != null)
                {
                    Dispatcher.BeginInvoke(() => MessageBox.Show(e.Error.Message));
                    return;
                }

                var result = (IDictionary<string, object>)e.GetResultData();
                var data = (IList<object>)result["data"];
                var count = data.Count;

                Dispatcher.BeginInvoke(() =>
                {
                    TotalFriends.Text = string.Format("You have {0} friend(s).", count);
                });
            };

            // me() is inserted as text, so the filter reads uid1=me() and the server resolves the
            // current user.
            var query = string.Format("SELECT uid,pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1={0})", "me()");
            fb.GetAsync("fql", new { q = query });
        }
        /// <summary>
        /// Posts the message text to the user's feed. An empty box stops before any request. On
        /// success the new post's id goes into _lastMessageId, the box is cleared and the delete
        /// button is enabled.
        /// </summary>
        private void PostToWall_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtMessage.Text))
            {
                MessageBox.Show("Enter message.");
                return;
            }

            var fb = new FacebookClient(_accessToken);
            fb.PostCompleted += new EventHandler<FacebookApiEventArgs>((o, args) =>
            {
                if (args.Error != null)
                {
                    Dispatcher.BeginInvoke(() => MessageBox.Show(args.Error.Message));
                    return;
                }

                IDictionary<string, object> postResult = (IDictionary<string, object>)args.GetResultData();
                _lastMessageId = (string)postResult["id"];

                Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("Message Posted successfully");
                    txtMessage.Text = string.Empty;
                    btnDeleteLastMessage.IsEnabled = true;
                });
            });

            var parameters = new Dictionary<string, object>();
            parameters["message"] = txtMessage.Text;
            fb.PostAsync("me/feed", parameters);
        }
        /// <summary>
        /// Deletes the post whose id is in _lastMessageId. The button is disabled before the
        /// request, so a second tap cannot send the same id again. It stays disabled after both
        /// success and failure, and only a later successful post enables it.
        /// </summary>
        private void DeleteLastMessage_Click(object sender, RoutedEventArgs e)
        {
            btnDeleteLastMessage.IsEnabled = false;

            FacebookClient fb = new FacebookClient(_accessToken);
            fb.DeleteCompleted += new EventHandler<FacebookApiEventArgs>((o, args) =>
            {
                if (args.Error != null)
                    Dispatcher.BeginInvoke(() => MessageBox.Show(args.Error.Message));
                else
                    Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show("Message deleted successfully");
                        btnDeleteLastMessage.IsEnabled = false;
                    });
            });
            fb.DeleteAsync(_lastMessageId);
        }
        #endregion

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            textBox1.Text = NavigationContext.QueryString["SearchBoxText"];
            if (textBox1.Text.Contains(" ") || !textBox1.Text.Contains("."))
            {
                string text = Uri.EscapeDataString(textBox1.Text).Replace("%20", "+");
                wb1.Navigate(new Uri("http://www.google.com/search?&q=" + text, UriKind.Absolute), null, useragent);
            }
            else if (textBox1.Text.StartsWith("http://") || textBox1.Text.StartsWith("www.") ||
                textBox1.Text.Contains("."))
            {
                try
                {
                    wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                }
                catch
                {
                    try
                    {
                        textBox1.Text = "http://" + textBox1.Text;
                        wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, useragent);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid URL");
                    }
                }
            }
            // Auto-loads the saved place only when the TS1 marker is in DataKey. A missing DataKey
            // (no setting changed yet) counts as no flags set.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Weather"))
            {
                string mystring = IsolatedStorageSettings.ApplicationSettings["Weather"] as string;
                string mystring2 = IsolatedStorageSettings.ApplicationSettings.Contains("DataKey") ? IsolatedStorageSettings.ApplicationSettings["DataKey"] as string : "";
                if (mystring2.Contains("ts1ischecked"))
                {
                    textBox2.Text = mystring;
                    TS1.IsChecked = true;
                    // Null arguments pass textBox2_KeyDown's Enter check, so this runs the same
                    // request and the same save as an Enter press.
                    textBox2_KeyDown(null, null);
                }
                else
                {
                    TS1.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Same reload as Button_Click_1, reached from a menu item.
        /// </summary>
        private void MenuItem_Refresh_Click(object sender, RoutedEventArgs e)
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
        /// <summary>
        /// Same forward step as button2_Click, reached from a menu item.
        /// </summary>
        private void MenuItem_Forward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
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
        /// <summary>
        /// Throws ExitException, as OnBackKeyPress does when the menu is closed, but without
        /// checking ismenuopen.
        /// </summary>
        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            throw new ExitException();
        }
    }
}
