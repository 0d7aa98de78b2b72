using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;

namespace Android_Web_Browser
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Page holding the address bar, navigation buttons and the browser control.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            // Focusing the address bar on start raises GotFocus, which shows the overlay so the
            // user can type straight away.
            textBox1.Focus();
        }
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Back runs through page script, so it only works while the loaded page allows script;
            // IsScriptEnabled is set in the markup. With no page loaded yet the script throws, and
            // the catch lets back, forward and reload do nothing.
            try {webBrowser1.InvokeScript("eval", new string[] { "history.go(-1)" });} catch {}
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try {webBrowser1.InvokeScript("eval", new string[] { "history.go(1)" });} catch {}
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // history.go(0) reloads the current page inside the browser's own history.
            try {webBrowser1.InvokeScript("eval", new string[] { "history.go(0)" });} catch {}
        }
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Any space makes the text a search query, even if it looks like an address, for
                // example "news today" searches for news+today. Other characters such as '&' or
                // '#' are escaped, so they stay part of the query.
                if (textBox1.Text.Contains(" ")){
                    string srch = Uri.EscapeDataString(textBox1.Text).Replace("%20", "+");
                    webBrowser1.Navigate(new Uri("http://www.google.com/search?&q=" + srch, UriKind.Absolute),null, "User-Agent: Mozilla/5.0 (Linux; U; Android 2.2; en-gb; Nexus One Build/FRF50) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1");
                }
                else if (!textBox1.Text.StartsWith("http://") && !textBox1.Text.StartsWith("https://")){
                    // An empty bar gives "http://" alone, which is no address; the catch says so.
                    textBox1.Text=("http://" + textBox1.Text);
                    try {webBrowser1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 2.2; en-gb; Nexus One Build/FRF50) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1");} catch {MessageBox.Show("Invalid url");}
                }
                else
                {
                    webBrowser1.Navigate(new Uri(textBox1.Text, UriKind.Absolute), null, "User-Agent: Mozilla/5.0 (Linux; U; Android 2.2; en-gb; Nexus One Build/FRF50) AppleWebKit/533.1 (KHTML, like Gecko) Version/4.0 Mobile Safari/533.1");
                }
                // Source may still be null or the previous page right after Navigate, so the catch
                // falls back to an empty bar; Navigated sets the host later.
                try {textBox1.Text=(webBrowser1.Source.Host);} catch {textBox1.Text = ("");}
                rectangle1.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Cancelling stops the hardware Back key from leaving the app and steps back through page
        /// history instead; with no page loaded yet, the catch lets it do nothing.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            try {webBrowser1.InvokeScript("eval", new string[] { "history.go(-1)" });} catch {}
        }

        private void webBrowser1_Navigated(object sender, NavigationEventArgs e)
        {
            textBox1.Text=(webBrowser1.Source.Host);
            PB1.IsIndeterminate = false;
        }
        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            // While editing, the full address is shown and selected so typing replaces it; with no
            // page yet, the bar is empty.
            try{textBox1.Text=(webBrowser1.Source.AbsoluteUri);} catch {textBox1.Text=("");}
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Visible;
        }
        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            try{textBox1.Text=(webBrowser1.Source.Host);} 
            catch {textBox1.Text=("");}
            textBox1.SelectAll();
            rectangle1.Visibility = Visibility.Collapsed;
        }

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This is an attampt to clone the Google Chrome browser.\r\n\r\nThis app is designed and developed by Alex Sample, NL.");
        }

        private void ApplicationBarMenuItem_Click_1(object sender, EventArgs e)
        {
            App.Quit();
        }

        /// <summary>
        /// The bar spins from Navigating until Navigated clears it.
        /// </summary>
        private void webBrowser1_Navigating(object sender, NavigatingEventArgs e)
        {
            PB1.IsIndeterminate = true;
        }



    }
}
