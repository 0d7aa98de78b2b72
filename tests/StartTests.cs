using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void SearchFromTheIntroScreenOpensInTabOne()
        {
            using (var app = new AppSession().OpenBrowser("cats and dogs"))
            {
                Assert.Contains("[page] /BrowserPage.xaml?SearchBoxText=cats and dogs", app.Output);
                Assert.Equal("http://www.google.com/search?&q=cats+and+dogs", app.Get<WebBrowser>("wb1").Source.AbsoluteUri);
                Assert.Equal("http://www.google.com/search?&q=cats+and+dogs", app.Get<PhoneTextBox>("textBox1").Text);
            }
        }
    }
}
