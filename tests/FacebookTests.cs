/*
 * Exercises the facebook pivot against the web services server whose address AppSession puts into
 * the proxy and Graph URL settings. Sign-in is done by moving authorizationBrowser to the
 * login-success callback with an access token in the URL fragment, and the profile, post and
 * delete results that follow come back as web replies. Those replies arrive later, so tests wait
 * with WaitFor and then assert, because WaitFor returns without failing once ten seconds pass.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    /// <summary>The facebook pivot: sign in, profile, friends, wall posts, and the login page.</summary>
    public class FacebookTests
    {
        private const string Callback = "https://www.facebook.com/connect/login_success.html";

        /// <summary>
        /// Returns a running session after the callback with token has been seen; the caller owns
        /// it and disposes it through using.
        /// </summary>
        private static AppSession SignIn(string token)
        {
            var app = new AppSession().OpenBrowser("news");
            app.Do("tap log in", "browse authorizationBrowser " + Callback + "#access_token=" + token + "&expires_in=0");
            return app;
        }

        [Fact]
        public void SignInFillsTheProfile()
        {
            using (var app = SignIn("alice-token"))
            {
                // Tapping log in first loads the OAuth dialog asking for a token response, touch
                // display and three scopes, all URL-encoded.
                Assert.Contains("[authorizationBrowser] https://www.facebook.com/dialog/oauth?client_id=YOUR_FACEBOOK_APP_ID&redirect_uri=https%3A%2F%2Fwww.facebook.com%2Fconnect%2Flogin_success.html&response_type=token&display=touch&scope=user_about_me%2Cread_stream%2Cpublish_stream", app.Output);
                // The wait covers name, friend count and picture together, since all three must be
                // filled before any is asserted.
                app.WaitFor(() => app.Get<TextBlock>("TotalFriends").Text != "" && app.Get<TextBlock>("LastName").Text != "" && app.Get<Image>("picProfile").Source != null);
                // Once the callback is seen the authorization browser is collapsed.
                Assert.Equal(Visibility.Collapsed, app.Get<WebBrowser>("authorizationBrowser").Visibility);
                Assert.Equal("Hi Alice Walker", app.Get<TextBlock>("ProfileName").Text);
                Assert.Equal("First Name: Alice", app.Get<TextBlock>("FirstName").Text);
                Assert.Equal("Last Name: Walker", app.Get<TextBlock>("LastName").Text);
                Assert.Equal("You have 3 friend(s).", app.Get<TextBlock>("TotalFriends").Text);
                // The picture URL carries the user's id and the signed-in token.
                Assert.Equal("https://graph.facebook.com/100001/picture?type=square&access_token=alice-token", app.Get<Image>("picProfile").Source.ToString());
            }
        }

        [Fact]
        public void OtherPagesAndFailedCallbacksSignNobodyIn()
        {
            using (var app = new AppSession().OpenBrowser("news"))
            {
                // A page that is not the callback leaves the login browser open and shows no
                // message.
                app.Do("tap log in", "browse authorizationBrowser https://www.facebook.com/login.php?next=dialog");
                Assert.Equal(Visibility.Visible, app.Get<WebBrowser>("authorizationBrowser").Visibility);
                Assert.DoesNotContain("[message]", app.Output);

                // An error callback shows its error_description with '+' decoded to spaces.
                app.Do("browse authorizationBrowser " + Callback + "?error=access_denied&error_description=The+user+denied+your+request.");
                Assert.Contains("[message] The user denied your request.", app.Output);

                // A token the Graph service refuses shows the service's error text and leaves the
                // profile empty.
                app.Do("browse authorizationBrowser " + Callback + "#access_token=stale-token&expires_in=0");
                app.WaitFor(() => app.Output.Contains("[message] Invalid OAuth access token."));
                Assert.Contains("[message] Invalid OAuth access token.", app.Output);
                Assert.Equal("", app.Get<TextBlock>("ProfileName").Text);
            }
        }

        [Fact]
        public void PostToWallNeedsAMessageAndEnablesDelete()
        {
            using (var app = SignIn("bob-token"))
            {
                app.WaitFor(() => app.Get<TextBlock>("ProfileName").Text != "");
                app.Do("tap post to wall");
                // An empty message is refused at once; the short wait gives a post time to appear
                // in the log if one had been sent.
                Assert.Contains("[message] Enter message.", app.Output);
                app.Do("wait 0.2");
                Assert.DoesNotContain("Posted", app.Output);

                app.Do("type txtMessage hello from the phone", "tap post to wall");
                // A successful post clears the box and enables deleting.
                app.WaitFor(() => app.Get<Button>("btnDeleteLastMessage").IsEnabled);
                Assert.Contains("[message] Message Posted successfully", app.Output);
                Assert.Equal("", app.Get<TextBox>("txtMessage").Text);
                Assert.True(app.Get<Button>("btnDeleteLastMessage").IsEnabled);
            }
        }

        [Fact]
        public void DeleteLastMessageRemovesThePost()
        {
            using (var app = SignIn("chloe-token"))
            {
                app.WaitFor(() => app.Get<TextBlock>("ProfileName").Text != "");
                app.Do("type txtMessage short lived", "tap post to wall");
                app.WaitFor(() => app.Get<Button>("btnDeleteLastMessage").IsEnabled);
                app.Do("tap delete last message");
                // The delete button is disabled right on the tap, before the reply confirms the
                // deletion.
                Assert.False(app.Get<Button>("btnDeleteLastMessage").IsEnabled);
                app.WaitFor(() => app.Output.Contains("[message] Message deleted successfully"));
                Assert.Contains("[message] Message deleted successfully", app.Output);
            }
        }

        [Fact]
        public void OpenLoginPageShowsFacebookLoginAndBackReturns()
        {
            using (var app = new AppSession().OpenBrowser("news"))
            {
                app.Do("tap open login page");
                // The login page opens with loginBrowser on the mobile login; back then returns
                // the root frame to MainPage instead of ending the app.
                Assert.Contains("[loginBrowser] https://m.facebook.com/login.php", app.Output);
                Assert.Contains("[page] /Pages/FacebookLoginPage.xaml", app.Output);
                app.Do("back");
                Assert.False(app.Phone.Ended);
                Assert.IsType<Android_Web_Browser.MainPage>(((PhoneApplicationFrame)Application.Current.RootVisual).Content);
            }
        }
    }
}
