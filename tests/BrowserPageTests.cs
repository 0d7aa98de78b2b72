/*
 * Drives the browser page through AppSession the way a user would: each test opens a fresh
 * session, searches from the intro screen with OpenBrowser, then sends tap, hold, flick, key and
 * type lines through Do and reads controls by name or the log lines collected in Output. Loads are
 * checked two ways, by the WebBrowser Source and by the "[wbN] url  (User-Agent)" lines written
 * for each load, which Count tallies. A session that quits and calls Start again keeps its
 * settings folder, so one test can check what survives a restart.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    /// <summary>The browser page's jobs, driven from the intro screen as a user does.</summary>
    public class BrowserPageTests
    {
        /// <summary>
        /// The user agent in the reload lines when no other radio button has been chosen, and again
        /// after RB1 is tapped; the lines end with it in parentheses.
        /// </summary>
        private const string Chrome = "User-Agent: Mozilla/5.0 (Linux; Android 4.0.4; LG-L160L Build/IML74K) AppleWebkit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.166 Mobile Safari/535.19";

        [Theory]
        [InlineData("news about example.com", "http://www.google.com/search?&q=news+about+example.com")]
        [InlineData("localhost", "http://www.google.com/search?&q=localhost")]
        [InlineData("https://example.org/a?b=c", "https://example.org/a?b=c")]
        [InlineData("example.com", "http://example.com/")]
        public void AddressBarSearchesOrOpensTheAddressInTheCurrentTab(string typed, string address)
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // The progress bar is sampled inside Navigating because by the time Do returns the
                // load is over and the bar is idle again, as the last assertion checks.
                var wb1 = app.Get<WebBrowser>("wb1");
                bool spinning = false;
                wb1.Navigating += (s, e) => spinning = app.Get<ProgressBar>("PB1").IsIndeterminate;
                app.Do("type textBox1 " + typed, "key textBox1 Enter");
                Assert.Equal(address, wb1.Source.AbsoluteUri);
                Assert.True(spinning);
                Assert.False(app.Get<ProgressBar>("PB1").IsIndeterminate);
            }
        }

        [Fact]
        public void AddressBarRefusesTextThatIsNoAddress()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // The opening bracket makes the text no valid address, so the app logs a message,
                // keeps the start search in the tab and goes on running.
                app.Do("type textBox1 [x.y", "key textBox1 Enter");
                Assert.Contains("[message] Invalid URL", app.Output);
                Assert.Equal("http://www.google.com/search?&q=start", app.Get<WebBrowser>("wb1").Source.AbsoluteUri);
                Assert.False(app.Phone.Ended);
            }
        }

        [Fact]
        public void TabsShowTheirOwnBrowserAndLabelIt()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // CB1 shows the tab strip, and the browser area moves down by a top margin of 60
                // to make room for it.
                app.Do("tap CB1");
                Assert.Equal(Visibility.Visible, app.Get<Panorama>("panorama1").Visibility);
                Assert.Equal(new Thickness(0, 60, 0, 60), app.Get<Grid>("BrowserHost").Margin);

                // Switching to tab2 enables its browser and both disables and collapses wb1, so
                // only the current tab's browser takes input.
                app.Do("tap tab2");
                Assert.True(app.Get<WebBrowser>("wb2").IsEnabled);
                Assert.False(app.Get<WebBrowser>("wb1").IsEnabled);
                Assert.Equal(Visibility.Collapsed, app.Get<WebBrowser>("wb1").Visibility);
                app.Do("type textBox1 example.com", "key textBox1 Enter");
                Assert.Equal("http://example.com/", app.Get<WebBrowser>("wb2").Source.AbsoluteUri);
                // After a load the tab's button shows the address and image3 gets the favicon
                // service URL for that host, while wb1 keeps its own page.
                Assert.Equal("http://example.com/", app.Get<Button>("tab2").Content);
                Assert.Equal("http://www.google.com/s2/favicons?domain=example.com", app.Get<Image>("image3").Source.ToString());
                Assert.Equal("http://www.google.com/search?&q=start", app.Get<WebBrowser>("wb1").Source.AbsoluteUri);

                app.Do("tap tab1");
                // Coming back to tab1 puts that tab's address into the bar.
                Assert.Equal("http://www.google.com/search?&q=start", app.Get<PhoneTextBox>("textBox1").Text);
                // A tab that has loaded nothing leaves the address bar as it was.
                app.Do("tap tab3");
                Assert.True(app.Get<WebBrowser>("wb3").IsEnabled);
                Assert.Equal("http://www.google.com/search?&q=start", app.Get<PhoneTextBox>("textBox1").Text);

                // Unticking CB1 hides the strip and the top margin goes back to 0.
                app.Do("tap CB1");
                Assert.Equal(Visibility.Collapsed, app.Get<Panorama>("panorama1").Visibility);
                Assert.Equal(new Thickness(0, 0, 0, 60), app.Get<Grid>("BrowserHost").Margin);
            }
        }

        [Fact]
        public void BackForwardAndRefreshMoveInTheCurrentTab()
        {
            using (var app = new AppSession().OpenBrowser("one.example"))
            {
                var wb1 = app.Get<WebBrowser>("wb1");
                // Two loads give wb1 a history, so backButton and button2 have somewhere to go;
                // after the hold, the context menu's forward item moves forward just as button2
                // does.
                app.Do("type textBox1 two.example", "key textBox1 Enter");
                app.Do("tap backButton");
                Assert.Equal("http://one.example/", wb1.Source.AbsoluteUri);
                app.Do("tap button2");
                Assert.Equal("http://two.example/", wb1.Source.AbsoluteUri);
                app.Do("tap backButton", "hold BrowserHost", "tap forward");
                Assert.Equal("http://two.example/", wb1.Source.AbsoluteUri);

                // Output only grows, so reloads are counted before and after: the refresh button,
                // the address bar's icon and the context menu's refresh each add one identical
                // line, three in all.
                string reload = "[wb1] http://two.example/  (" + Chrome + ")";
                int loads = Count(app.Output, reload);
                app.Do("tap refresh", "icon textBox1", "hold BrowserHost", "tap refresh");
                Assert.Equal(loads + 3, Count(app.Output, reload));
            }
        }

        [Fact]
        public void BackForwardAndRefreshInATabWithNothingLoadedDoNothing()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // Every back, forward and refresh path is tried on wb2, which has loaded nothing;
                // none may set a Source, log a load or end the app.
                app.Do("tap CB1", "tap tab2", "tap backButton", "tap button2", "tap refresh", "icon textBox1",
                    "hold wb2", "tap refresh", "hold wb2", "tap forward");
                Assert.Null(app.Get<WebBrowser>("wb2").Source);
                Assert.DoesNotContain("[wb2]", app.Output);
                Assert.False(app.Phone.Ended);

                string reload = "[wb1] http://www.google.com/search?&q=start  (" + Chrome + ")";
                int loads = Count(app.Output, reload);
                // The same controls still work in tab1 afterwards: one refresh gives one more load
                // line.
                app.Do("tap tab1", "tap refresh");
                Assert.Equal(loads + 1, Count(app.Output, reload));
            }
        }

        [Fact]
        public void UserAgentChoiceGoesWithEveryLaterNavigation()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // RB2's agent is used for the next load, and choosing it clears RB1.
                app.Do("tap RB2", "type textBox1 a.example", "key textBox1 Enter");
                Assert.Contains("[wb1] http://a.example/  (User-Agent: Opera/12.02 (Android 4.1; Linux; Opera Mobi/ADR-1111101157; U; en-US) Presto/2.9.201 Version/12.02)", app.Output);
                Assert.False(app.Get<RadioButton>("RB1").IsChecked);

                // A refresh alone picks up the new choice, so the agent is applied at each
                // navigation and not only on typed addresses.
                app.Do("tap RB3", "tap refresh");
                Assert.Contains("[wb1] http://a.example/  (User-Agent: Mozilla/5.0 (compatible; MSIE 9.0; Windows Phone OS 7.5; Trident/5.0; IEMobile/9.0))", app.Output);
                Assert.False(app.Get<RadioButton>("RB2").IsChecked);

                app.Do("tap RB1", "tap refresh");
                // EndsWith makes sure the last load line, not just an earlier one, uses the
                // default agent again.
                Assert.EndsWith("[wb1] http://a.example/  (" + Chrome + ")", app.Output.TrimEnd());
            }
        }

        [Fact]
        public void SettingsAreKeptForTheNextStart()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // Quit ends the phone but the session keeps its settings folder; Start brings the
                // app up on that same folder, so the choices must be read back from it.
                app.Do("tap CB1", "tap RB3", "tap TS1", "quit");
                app.Start();
                app.OpenBrowser("a.example");
                Assert.True(app.Get<CheckBox>("CB1").IsChecked);
                Assert.Equal(Visibility.Visible, app.Get<Panorama>("panorama1").Visibility);
                Assert.True(app.Get<RadioButton>("RB3").IsChecked);
                Assert.False(app.Get<RadioButton>("RB1").IsChecked);
                Assert.True(app.Get<ToggleSwitch>("TS1").IsChecked);
                // The stored agent choice applies to the first load after the restart.
                Assert.Contains("[wb1] http://a.example/  (User-Agent: Mozilla/5.0 (compatible; MSIE 9.0; Windows Phone OS 7.5; Trident/5.0; IEMobile/9.0))", app.Output);
            }
        }

        [Fact]
        public void MenuSlidesInAndOutAndTheBackKeyClosesItBeforeEndingTheApp()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // The menu grid slides through its CompositeTransform: TranslateY 0 while shown,
                // -800 while hidden.
                var settings = (CompositeTransform)app.Get<Grid>("settings").RenderTransform;
                app.Do("tap button1");
                Assert.Equal(0, settings.TranslateY);
                app.Do("tap button1");
                Assert.Equal(-800, settings.TranslateY);
                // With the menu open, the first back key only closes it; only the second back ends
                // the app.
                app.Do("tap button1", "back");
                Assert.Equal(-800, settings.TranslateY);
                Assert.False(app.Phone.Ended);
                app.Do("back");
                Assert.True(app.Phone.Ended);
            }
        }

        [Fact]
        public void ContextMenuExitEndsTheApp()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                app.Do("hold BrowserHost");
                // Holding the browser area opens the context menu, logged with its items in order.
                Assert.Contains("[menu] refresh | forward | exit", app.Output);
                app.Do("tap exit");
                Assert.True(app.Phone.Ended);
            }
        }

        [Fact]
        public void HoldGoesFullScreenAndAVerticalFlickComesBack()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                // A vertical flick outside full screen changes nothing.
                app.Do("flick BrowserHost vertical");
                Assert.Equal(new Thickness(0, 0, 0, 60), app.Get<Grid>("BrowserHost").Margin);

                // Holding the page goes full screen, with no margin and grid1 collapsed; a
                // horizontal flick keeps it, and only a vertical flick leaves it, restoring grid1
                // at full opacity and the bottom margin of 60.
                app.Do("hold wb1");
                Assert.Equal(new Thickness(0), app.Get<Grid>("BrowserHost").Margin);
                Assert.Equal(Visibility.Collapsed, app.Get<Grid>("grid1").Visibility);
                app.Do("flick wb1 horizontal");
                Assert.Equal(Visibility.Collapsed, app.Get<Grid>("grid1").Visibility);
                app.Do("flick wb1 vertical");
                Assert.Equal(Visibility.Visible, app.Get<Grid>("grid1").Visibility);
                Assert.Equal(1, app.Get<Grid>("grid1").Opacity);
                Assert.Equal(new Thickness(0, 0, 0, 60), app.Get<Grid>("BrowserHost").Margin);

                // With the tab strip on, full screen also hides the panorama, and leaving it
                // brings back both the strip and the top margin.
                app.Do("tap CB1", "hold wb1");
                Assert.Equal(Visibility.Collapsed, app.Get<Panorama>("panorama1").Visibility);
                app.Do("flick wb1 vertical");
                Assert.Equal(Visibility.Visible, app.Get<Panorama>("panorama1").Visibility);
                Assert.Equal(new Thickness(0, 60, 0, 60), app.Get<Grid>("BrowserHost").Margin);
            }
        }

        [Fact]
        public void HelpShowsTheIntroOverlayAndAboutShowsThePrompt()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                app.Do("tap help");
                Assert.Equal(Visibility.Visible, app.Get<Grid>("IntroScreen").Visibility);
                app.Do("tap got it");
                Assert.Equal(Visibility.Collapsed, app.Get<Grid>("IntroScreen").Visibility);
                app.Do("tap about");
                // About shows a prompt, logged with its message and a link.
                Assert.Contains("[about] Thank you for using my app!\r\n\r\nFeature suggestions, Rating and reviews: | http://browser.example/", app.Output);
            }
        }

        [Fact]
        public void FocusInTheAddressBarSelectsItAndDimsThePage()
        {
            using (var app = new AppSession().OpenBrowser())
            {
                app.Do("focus textBox1");
                var textBox1 = app.Get<PhoneTextBox>("textBox1");
                // Focus selects the whole address, so typing replaces it, and shows rectangle1
                // over the page; moving focus to textBox2 hides it again.
                Assert.Equal(textBox1.Text.Length, textBox1.SelectionLength);
                Assert.Equal(Visibility.Visible, app.Get<FrameworkElement>("rectangle1").Visibility);
                app.Do("focus textBox2");
                Assert.Equal(Visibility.Collapsed, app.Get<FrameworkElement>("rectangle1").Visibility);
            }
        }

        /// <summary>
        /// Counts output lines equal to line. Output is split on '\n' and each piece loses a
        /// trailing '\r', so "a\r\nb\r\na" holds two lines equal to "a"; lines that merely contain
        /// line do not count.
        /// </summary>
        private static int Count(string text, string line)
        {
            int n = 0;
            foreach (string l in text.Split('\n'))
                if (l.TrimEnd('\r') == line) n++;
            return n;
        }
    }
}
