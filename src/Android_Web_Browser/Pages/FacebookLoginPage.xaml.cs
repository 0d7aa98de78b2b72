using System;
using Microsoft.Phone.Controls;

namespace Android_Web_Browser.Pages
{
    /// <summary>
    /// The login page that "open login page" goes to: Facebook's own login in a browser. The back
    /// key returns to the browser page.
    /// </summary>
    public partial class FacebookLoginPage : PhoneApplicationPage
    {
        public FacebookLoginPage()
        {
            InitializeComponent();
            loginBrowser.Navigate(new Uri("https://m.facebook.com/login.php", UriKind.Absolute));
        }
    }
}
