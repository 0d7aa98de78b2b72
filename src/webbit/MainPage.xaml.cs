/*
 * This is the app's start page. On construction it reads the stored "DataKey2" setting to set the
 * TS1 toggle, creating the setting as "autodownloadbackground" on first run. When the setting is
 * on, it downloads Bing's image archive XML and paints the listed image as the page background.
 * The toggle handlers only rewrite that setting, so a change takes effect the next time the page
 * is built. Pressing Enter in the text box opens BrowserPage with the typed text.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.Windows.Input;
using System.Net;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace webbit
{
    public partial class IntroScreen : PhoneApplicationPage
    {
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// ISSetting refers to the same application settings store used directly in Initialazation,
        /// so writes through either are seen by both.
        /// </summary>
        System.IO.IsolatedStorage.IsolatedStorageSettings ISSetting = IsolatedStorageSettings.ApplicationSettings;
        public IntroScreen()
        {
            InitializeComponent();
            Initialazation();
        }
        private void Initialazation()
        {
            // Any stored value containing "autodownloadbackground" counts as enabled; the
            // unchecked handler stores "no", which disables the download.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("DataKey2") == true)
            {
                string valueis = IsolatedStorageSettings.ApplicationSettings["DataKey2"] as string;
                if (valueis.Contains("autodownloadbackground"))
                {
                    TS1.IsChecked = true;
                    bingClient = new WebClient();
                    string wallpaper = "http://www.bing.com/HPImageArchive.aspx?format=xml&idx=0&n=1";
                    bingClient.DownloadStringAsync(new Uri(wallpaper));
                    bingClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(bingClient_DownloadStringCompleted);
                }
                else { TS1.IsChecked = false; }
            }
            else
            {
                // The key is absent on first run, so it is created here with auto-download turned
                // on.
                ISSetting.Add("DataKey2", "autodownloadbackground");
                TS1.IsChecked = true;
                bingClient = new WebClient();
                string wallpaper = "http://www.bing.com/HPImageArchive.aspx?format=xml&idx=0&n=1";
                bingClient.DownloadStringAsync(new Uri(wallpaper));
                bingClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(bingClient_DownloadStringCompleted);

            }
        }

        #region Getting and Changing the Phone's Background
        WebClient bingClient;
        string _url;

        /// <summary>
        /// Runs once the archive XML has arrived; on an error or a cancellation the existing
        /// background is left unchanged.
        /// </summary>
        private void bingClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                //Parse and set URL for image
                XElement xdoc = XElement.Parse(e.Result);
                // The url value is appended to the Bing host below, so it is treated as a path on
                // that site.
                URL = xdoc.Element("image").Element("url").Value;

                //Load Internet Image
                BitmapImage bitmapImageD = new BitmapImage(new Uri("http://www.bing.com" + URL, UriKind.Absolute));

                // UniformToFill scales the image to cover the whole area, cropping the edges
                // rather than leaving empty bars.
                ImageBrush myBrush = new ImageBrush();
                myBrush.Stretch = Stretch.UniformToFill;

                myBrush.ImageSource = bitmapImageD;
                LayoutRoot.Background = myBrush;
                ContentPanel.Background = myBrush;
            }
        }

        #endregion




        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // BrowserPage receives the typed text as the SearchBoxText query value, escaped so
                // that an '&', '#' or '%' in it stays part of the value.
                string url2 = string.Format("/BrowserPage.xaml?SearchBoxText={0}", Uri.EscapeDataString(this.textBox1.Text));
                this.NavigationService.Navigate(new Uri(url2, UriKind.Relative));
            }
        }
        /// <summary>
        /// rec1 is shown only while the text box has focus and is collapsed again when focus
        /// leaves.
        /// </summary>
        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            rec1.Visibility = Visibility.Visible;
        }

        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {

            rec1.Visibility = Visibility.Collapsed;
        }


        private void ts1unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Storing "no" makes the next launch skip the download; any exception here is
                // swallowed and the stored value stays as it was.
                ISSetting["DataKey2"] = "no";
            }
            catch
            {
            }
        }


        private void ts1checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ISSetting["DataKey2"] = "autodownloadbackground";
            }
            catch
            {
            }
        }
    }
}
