/*
 * Checks that an intro search reaches the browser page escaped and loads in tab one as a Google
 * query: "fish & chips" is passed as fish%20%26%20chips and searched as q=fish+%26+chips.
 */
using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("cats and dogs", "cats%20and%20dogs", "cats+and+dogs")]
        [InlineData("fish & chips", "fish%20%26%20chips", "fish+%26+chips")]
        public void SearchFromTheIntroScreenOpensInTabOne(string typed, string passed, string query)
        {
            using (var app = new AppSession().OpenBrowser(typed))
            {
                Assert.Contains("[page] /BrowserPage.xaml?SearchBoxText=" + passed, app.Output);
                Assert.Equal("http://www.google.com/search?&q=" + query, app.Get<WebBrowser>("wb1").Source.AbsoluteUri);
                Assert.Equal("http://www.google.com/search?&q=" + query, app.Get<PhoneTextBox>("textBox1").Text);
            }
        }
    }
}
