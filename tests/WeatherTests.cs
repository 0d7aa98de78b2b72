/*
 * Tests the picture of the day behind the intro screen and the weather pivot, with all web replies
 * coming from the services server that AppSession starts. Settings are checked both on screen and
 * directly in IsolatedStorageSettings, and restarts within one session show what is kept. Forecast
 * rows are compared as flat strings built by Rows and Text from whatever each list item holds,
 * with dates taken from today so the expected rows follow the clock.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    /// <summary>The Bing picture behind the intro screen, and the forecast in the weather pivot.</summary>
    public class WeatherTests
    {
        private const string Picture = "http://www.bing.com/az/hprichbg/rb/HarbourLighthouseDawn_EN-US4817203956_1366x768.jpg";
        private const string Icons = "http://www.worldweatheronline.com/images/wsymbols01_png_64/";

        [Fact]
        public void IntroBackgroundIsThePictureOfTheDayUntilSwitchedOff()
        {
            using (var app = new AppSession())
            {
                // The background comes after a reply, so the test waits for ContentPanel to get an
                // ImageBrush; DataKey2 then holds the value for downloading it.
                app.WaitFor(() => app.Get<Grid>("ContentPanel").Background is ImageBrush);
                Assert.Equal("autodownloadbackground", IsolatedStorageSettings.ApplicationSettings["DataKey2"]);
                Assert.Equal(Picture, ((ImageBrush)app.Get<Grid>("LayoutRoot").Background).ImageSource.ToString());
                Assert.Equal(Picture, ((ImageBrush)app.Get<Grid>("ContentPanel").Background).ImageSource.ToString());

                // After TS1 is switched off and the app restarted, nothing should arrive, and
                // there is nothing to wait for, so a fixed half-second wait is used.
                app.Do("tap TS1", "quit");
                app.Start();
                app.Do("wait 0.5");
                Assert.False(app.Get<ToggleSwitch>("TS1").IsChecked);
                Assert.Null(app.Get<Grid>("ContentPanel").Background);
                Assert.Equal("no", IsolatedStorageSettings.ApplicationSettings["DataKey2"]);
            }
        }

        /// <summary>
        /// Types a place into textBox2 without submitting it; each test submits in its own way.
        /// </summary>
        private static AppSession OpenWeather(string place)
        {
            var app = new AppSession().OpenBrowser("news");
            app.Do("type textBox2 " + place);
            return app;
        }

        private static string[] Rows(AppSession app)
        {
            return app.Get<ListBox>("listBox1").Items.Cast<UIElement>().Select(Text).ToArray();
        }

        /// <summary>
        /// Flattens an element to text: a panel joins its children's non-empty texts with spaces, a
        /// TextBlock gives its trimmed text, an Image its source in brackets, anything else an
        /// empty string. A panel holding an Image with source x.png and a TextBlock " Mist " gives
        /// "[x.png] Mist".
        /// </summary>
        private static string Text(UIElement e)
        {
            return e is Panel p ? string.Join(" ", p.Children.Select(Text).Where(t => t != ""))
                : e is TextBlock t ? t.Text.Trim() : e is Image i ? "[" + i.Source + "]" : "";
        }

        [Fact]
        public void PlaceAndEnterOrItsIconFillsTheForecastAndIsSaved()
        {
            using (var app = OpenWeather("New"))
            {
                // Space does not submit, so no place is saved yet.
                app.Do("key textBox2 Space");
                Assert.False(IsolatedStorageSettings.ApplicationSettings.Contains("Weather"));

                // Enter fetches three days starting today and saves the place.
                app.Do("type textBox2 London", "key textBox2 Enter");
                app.WaitFor(() => Rows(app).Length > 0);
                Assert.Equal(new[]
                {
                    "[" + Icons + "light_rain.png] " + DateTime.Today.ToString("yyyy-MM-dd") + " Light rain 57 / 46",
                    "[" + Icons + "partly_cloudy.png] " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + " Partly cloudy 60 / 48",
                    "[" + Icons + "overcast.png] " + DateTime.Today.AddDays(2).ToString("yyyy-MM-dd") + " Overcast 55 / 44",
                }, Rows(app));
                Assert.Equal("London", IsolatedStorageSettings.ApplicationSettings["Weather"]);

                // The box's icon submits too, and the new place replaces the rows instead of
                // adding to them.
                app.Do("type textBox2 Seattle", "icon textBox2");
                app.WaitFor(() => Rows(app)[0].Contains("Mist"));
                Assert.Equal(3, Rows(app).Length);
                Assert.Equal("Seattle", IsolatedStorageSettings.ApplicationSettings["Weather"]);
            }
        }

        [Fact]
        public void LoadWeatherOnStartFetchesTheSavedPlaceByItself()
        {
            using (var app = OpenWeather("London"))
            {
                // With a place saved and TS1 tapped, the restarted app fills textBox2 and fetches
                // the forecast with no Enter.
                app.Do("key textBox2 Enter", "tap TS1", "quit");
                app.Start();
                app.OpenBrowser("news");
                Assert.Equal("London", app.Get<PhoneTextBox>("textBox2").Text);
                app.WaitFor(() => Rows(app).Length == 3);
                Assert.Equal(3, Rows(app).Length);
            }
        }

        [Fact]
        public void UnknownPlaceLeavesTheListEmpty()
        {
            using (var app = OpenWeather("London"))
            {
                // Waiting for three rows first makes the later empty list a change, not the
                // starting state.
                app.Do("key textBox2 Enter");
                app.WaitFor(() => Rows(app).Length == 3);
                app.Do("type textBox2 Atlantis", "key textBox2 Enter");
                app.WaitFor(() => Rows(app).Length == 0);
                Assert.Empty(Rows(app));
                Assert.False(app.Phone.Ended);
            }
        }

        [Fact]
        public void FailedRequestShowsErrorAndTheAppGoesOn()
        {
            // The services go down after the app has started and come back when the inner using
            // ends, before the session quits.
            using (var app = OpenWeather("London"))
            using (AppSession.ServicesDown())
            {
                app.Do("key textBox2 Enter");
                app.WaitFor(() => app.Output.Contains("[message] error"));
                // The short wait lets any late reply land before the list is checked.
                app.Do("wait 0.2");
                Assert.Contains("[message] error", app.Output);
                Assert.False(app.Phone.Ended);
                Assert.Empty(Rows(app));
            }
        }

        [Fact]
        public void SavedPlaceWithoutAnySettingChangedOpensTheBrowserPage()
        {
            using (var app = OpenWeather("London"))
            {
                // TS1 is never tapped here: after the restart textBox2 stays empty and the browser
                // page opens as usual.
                app.Do("key textBox2 Enter", "quit");
                app.Start();
                app.OpenBrowser("news");
                Assert.False(app.Phone.Ended);
                Assert.Equal("http://www.google.com/search?&q=news", app.Get<WebBrowser>("wb1").Source.AbsoluteUri);
                Assert.Equal("", app.Get<PhoneTextBox>("textBox2").Text);
            }
        }
    }
}
