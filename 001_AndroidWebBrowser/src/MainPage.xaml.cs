/*
 * Runs an eight-tab web browser page in which eight WebBrowser controls, wb1 to wb8, share one
 * address box, one progress bar and one row of toolbar buttons. The current tab is recorded only
 * in the controls' IsEnabled flags. The constructor and every tab handler set exactly one flag
 * true and make that browser the only visible one, and every action then tests all eight flags and
 * acts on the enabled browser. Pressing Enter in the box runs a search or opens an address, and
 * back, forward and refresh run history script inside the current page. Each browser's Navigated
 * handler writes its address onto its tab button and stops the progress bar, and the hardware back
 * key never leaves the page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
namespace Android_Web_Browser
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Puts the page into the same state tab1_Click produces, with wb1 enabled and visible and
        /// the other seven disabled and collapsed, except that the color indicator is not set here.
        /// Every other handler depends on exactly one flag being true. With two enabled, each
        /// action would go to both browsers, and with none, the actions would do nothing. After
        /// that state is set, the constructor focuses the address box and starts loading a first
        /// page into wb1.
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
            textBox1.Focus();
            // In this Navigate overload the second argument is POST data, and null makes the
            // request a plain GET. The third argument is extra request header text, here a
            // User-Agent line. The same line is repeated on every later Navigate call except in
            // buttondonate_Click, so servers see a browser on an Android phone and not the
            // control's own user agent.
            wb1.Navigate(new Uri("http://www.google.com"), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
        }

        /// <summary>
        /// Moves the current tab one entry back by passing history.go(-1) to the page's eval
        /// function. Only one flag is true, so at most one of the eight calls runs. If that script
        /// call throws, for example in a tab that has loaded nothing, the empty catch ends the
        /// handler with no message and no change.
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
                    wb1.InvokeScript("eval", "history.go(-1)");
                }
                if (wb2.IsEnabled == true)
                {
                    wb2.InvokeScript("eval", "history.go(-1)");
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.InvokeScript("eval", "history.go(-1)");
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.InvokeScript("eval", "history.go(-1)");
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.InvokeScript("eval", "history.go(-1)");
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.InvokeScript("eval", "history.go(-1)");
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.InvokeScript("eval", "history.go(-1)");
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.InvokeScript("eval", "history.go(-1)");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is the refresh button. history.go(0) reloads the current page of the enabled
        /// browser. As with back and forward, the catch absorbs the failure in a tab that has
        /// loaded nothing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
                    wb1.InvokeScript("eval", "history.go(0)");
                }
                if (wb2.IsEnabled == true)
                {
                    wb2.InvokeScript("eval", "history.go(0)");
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.InvokeScript("eval", "history.go(0)");
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.InvokeScript("eval", "history.go(0)");
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.InvokeScript("eval", "history.go(0)");
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.InvokeScript("eval", "history.go(0)");
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.InvokeScript("eval", "history.go(0)");
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.InvokeScript("eval", "history.go(0)");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only on the Enter key, and other keys pass through unhandled. The text is sorted by
        /// its shape, not by checking that an address exists. For example, "weather" (no dot) and
        /// "what is 2.5" (a space) are searched, while "example.com" (a dot and no space) is
        /// treated as an address.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
            
                if (textBox1.Text.Contains(" ") || !textBox1.Text.Contains(".")) //  Searches if contains a space or no dot
                {
                    string searchtext;
                    // A space becomes '+', the query-string form of a space. For example, "cats
                    // and dogs" is sent as q=cats+and+dogs. Other characters such as '&', '#' or
                    // '+' are escaped, so they stay part of the query.
                    searchtext = Uri.EscapeDataString(textBox1.Text).Replace("%20", "+"); // escape, spaces as '+'
                    // The search address is the same for every tab, and the escaped text is
                    // appended after q=. Only the enabled browser is sent to it, with the same
                    // User-Agent header as the first page.
                    if (wb1.IsEnabled == true)
                    {
                        wb1.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb2.IsEnabled == true)
                    {
                        wb2.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb3.IsEnabled == true)
                    {
                        wb3.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb4.IsEnabled == true)
                    {
                        wb4.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb5.IsEnabled == true)
                    {
                        wb5.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb6.IsEnabled == true)
                    {
                        wb6.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb7.IsEnabled == true)
                    {
                        wb7.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                    if (wb8.IsEnabled == true)
                    {
                        wb8.Navigate(new Uri("http://www.google.com/search?&q=" + searchtext, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                    }
                }
                else
                
                {
                    if (!textBox1.Text.StartsWith("http://") || textBox1.Text.StartsWith("www.") || textBox1.Text.Contains(".")) // Opens the entered url
                    {
                        try // Tries the url as it was entered
                        {
                            // If new Uri throws, no browser has navigated yet, because the Uri is
                            // built before each Navigate call. Control then goes straight to the
                            // catch, which retries with a prefix.
                            if (wb1.IsEnabled == true)
                            {
                                wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb2.IsEnabled == true)
                            {
                                wb2.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb3.IsEnabled == true)
                            {
                                wb3.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb4.IsEnabled == true)
                            {
                                wb4.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb5.IsEnabled == true)
                            {
                                wb5.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb6.IsEnabled == true)
                            {
                                wb6.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb7.IsEnabled == true)
                            {
                                wb7.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                            if (wb8.IsEnabled == true)
                            {
                                wb8.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                            }
                        }
                        catch // Http problem so we use the given url anyway by adding http to it.
                        {
                            try
                            {
                                // The address box itself is rewritten, so the user sees the
                                // prefixed address. The enabled browser is then given a Uri built
                                // from the new text. If this retry also throws, the box keeps the
                                // added prefix.
                                textBox1.Text = "http://" + textBox1.Text;

                                if (wb1.IsEnabled == true)
                                {
                                    wb1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb2.IsEnabled == true)
                                {
                                    wb2.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb3.IsEnabled == true)
                                {
                                    wb3.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb4.IsEnabled == true)
                                {
                                    wb4.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb5.IsEnabled == true)
                                {
                                    wb5.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb6.IsEnabled == true)
                                {
                                    wb6.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb7.IsEnabled == true)
                                {
                                    wb7.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                                if (wb8.IsEnabled == true)
                                {
                                    wb8.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 4.0.3; ko-kr; LG-L160L Build/IML74K) AppleWebkit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30");
                                }
                            }
                            catch // Still invalid url
                            {
                                MessageBox.Show("Invalid url");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancel is set first and unconditionally, so the hardware back key never runs its default
        /// behavior and never leaves this page. The key has two roles in a fixed order. If the
        /// settings panel is visible it only closes the panel. If the panel is already collapsed,
        /// it steps the current tab back one history entry, the same as Back_Click.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (settings.Visibility == Visibility.Visible)
            {
                settings.Visibility = Visibility.Collapsed;
            }
            else
            {
                // history.go runs as script inside the page, which relies on IsScriptEnabled being
                // set on each browser in the XAML. In a tab that has loaded nothing it throws, and
                // the catch lets the key do nothing there.
                try
                {
                    if (wb1.IsEnabled == true)
                    {
                        wb1.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb2.IsEnabled == true)
                    {
                        wb2.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb3.IsEnabled == true)
                    {
                        wb3.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb4.IsEnabled == true)
                    {
                        wb4.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb5.IsEnabled == true)
                    {
                        wb5.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb6.IsEnabled == true)
                    {
                        wb6.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb7.IsEnabled == true)
                    {
                        wb7.InvokeScript("eval", "history.go(-1)");
                    }
                    if (wb8.IsEnabled == true)
                    {
                        wb8.InvokeScript("eval", "history.go(-1)");
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Selecting the whole address on focus lets the first keystroke replace it. rectangle1 is
        /// visible only while the box has focus, and textBox1_LostFocus collapses it again.
        /// </summary>
        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reverses the rectangle1 change made in textBox1_GotFocus, so the rectangle appears only
        /// while the address box is being edited.
        /// </summary>
        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Switches PB1 to its running indeterminate animation when a navigation starts. The eight
        /// Navigated handlers below turn it off again.
        /// </summary>
        private void webBrowser1_Navigating(object sender, NavigatingEventArgs e)
        {
            PB1.IsIndeterminate = true;
        }

        /// <summary>
        /// Makes wb1 the current tab. IsEnabled is what the other handlers test, and Visible or
        /// Collapsed decides what is drawn, so both sets of lines must change together. The other
        /// browsers are only disabled and hidden, not reset, so their pages stay loaded while
        /// another tab is shown.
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

            // Each tab gives tabscolorindicator its own color, red for tab 1, so the indicator
            // shows which browser is current.
            tabscolorindicator.Fill = new SolidColorBrush(Colors.Red);
        }

        /// <summary>
        /// Same switch as tab1_Click with wb2 as the one enabled and visible browser. The disabled
        /// lines come in a different order, which has no effect because each flag is set
        /// independently. Blue marks tab 2.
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

                tabscolorindicator.Fill = new SolidColorBrush(Colors.Blue);
           
        }

        /// <summary>
        /// Makes wb3 the current tab by the same rule: one flag true, one browser visible. Cyan
        /// marks tab 3.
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

             tabscolorindicator.Fill = new SolidColorBrush(Colors.Cyan);
        }

        /// <summary>
        /// Makes wb4 the current tab, with every other browser disabled and collapsed. Brown marks
        /// tab 4.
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

            tabscolorindicator.Fill = new SolidColorBrush(Colors.Brown);
        }

        /// <summary>
        /// Makes wb5 the current tab in the same way. Green marks tab 5.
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

            tabscolorindicator.Fill = new SolidColorBrush(Colors.Green);
        }

        /// <summary>
        /// Makes wb6 the current tab in the same way. Magenta marks tab 6.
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

            tabscolorindicator.Fill = new SolidColorBrush(Colors.Magenta);
        }

        /// <summary>
        /// Makes wb7 the current tab in the same way. Orange marks tab 7.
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

            tabscolorindicator.Fill = new SolidColorBrush(Colors.Orange);
        }

        /// <summary>
        /// Makes wb8 the current tab, the last of the eight. Purple marks tab 8.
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

            tabscolorindicator.Fill = new SolidColorBrush(Colors.Purple);
        }

        /// <summary>
        /// Only shows the settings panel. OnBackKeyPress is the code here that collapses it again.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            settings.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Moves the current tab one entry forward with history.go(1), mirroring Back_Click. When
        /// there is no forward entry, history.go leaves the page where it is. Any script failure is
        /// swallowed by the empty catch.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (wb1.IsEnabled == true)
                {
                    wb1.InvokeScript("eval", "history.go(1)");
                }
                if (wb2.IsEnabled == true)
                {
                    wb2.InvokeScript("eval", "history.go(1)");
                }
                if (wb3.IsEnabled == true)
                {
                    wb3.InvokeScript("eval", "history.go(1)");
                }
                if (wb4.IsEnabled == true)
                {
                    wb4.InvokeScript("eval", "history.go(1)");
                }
                if (wb5.IsEnabled == true)
                {
                    wb5.InvokeScript("eval", "history.go(1)");
                }
                if (wb6.IsEnabled == true)
                {
                    wb6.InvokeScript("eval", "history.go(1)");
                }
                if (wb7.IsEnabled == true)
                {
                    wb7.InvokeScript("eval", "history.go(1)");
                }
                if (wb8.IsEnabled == true)
                {
                    wb8.InvokeScript("eval", "history.go(1)");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// MessageBox.Show blocks until the message is dismissed, so the current tab opens the
        /// payment page only after the user closes it. These Navigate calls pass no header text, so
        /// the request goes out with the control's own user agent and not the Android one used
        /// elsewhere.
        /// </summary>
        private void buttondonate_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Thank you for donating!!\r\n\r\n1$ = A pair of glasses for my dad.\r\n\r\n2$ = A bottle of cola for me.\r\n\r\n3$+ = A step closer for a new phone!");
            if (wb1.IsEnabled == true)
            {
                wb1.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb2.IsEnabled == true)
            {
                wb2.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb3.IsEnabled == true)
            {
                wb3.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb4.IsEnabled == true) wb4.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            if (wb5.IsEnabled == true)
            {
                wb5.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb6.IsEnabled == true)
            {
                wb6.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb7.IsEnabled == true)
            {
                wb7.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
            if (wb8.IsEnabled == true)
            {
                wb8.Navigate(new Uri("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID", UriKind.Absolute));
            }
        }

        /// <summary>
        /// Hands off to App.Quit. Nothing on this page, such as open tabs or the address text, is
        /// stored before that call.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {

            App.Quit();
        }

        private void wb1_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab1.Content = wb1.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Same as wb1_Navigated for wb2 and tab2. PB1 is one bar for all eight browsers, so a
        /// navigation finishing in this tab stops it even while it is hidden behind another tab.
        /// </summary>
        private void wb2_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab2.Content = wb2.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb3's new address on tab3 and stops PB1, the same as for the other tabs.
        /// </summary>
        private void wb3_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab3.Content = wb3.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb4's new address on tab4 and stops PB1.
        /// </summary>
        private void wb4_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab4.Content = wb4.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb5's new address on tab5 and stops PB1.
        /// </summary>
        private void wb5_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab5.Content = wb5.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb6's new address on tab6 and stops PB1.
        /// </summary>
        private void wb6_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab6.Content = wb6.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb7's new address on tab7 and stops PB1.
        /// </summary>
        private void wb7_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab7.Content = wb7.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }

        /// <summary>
        /// Puts wb8's new address on tab8 and stops PB1. Each of the eight handlers reads only its
        /// own browser's Source.
        /// </summary>
        private void wb8_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tab8.Content = wb8.Source.AbsoluteUri;
            PB1.IsIndeterminate = false;
        }
    }
}
