using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using Android_Web_Browser;
using PhoneStandIn;
using Services;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in as example/ does, with a settings folder of its own, and
    /// the web services stand-in behind the http_proxy and Graph settings.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        private static ServicesServer services = ServicesServer.Start();
        private static readonly int servicesPort = services.Port;

        static AppSession()
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + servicesPort);
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", "http://127.0.0.1:" + servicesPort + "/");
        }

        private readonly string storage = Directory.CreateTempSubdirectory("phone-").FullName;
        private StringWriter output;

        public AppSession() { Start(); }

        public Phone Phone { get; private set; }
        public string Output { get { return output.ToString(); } }

        /// <summary>Starts the app again, as the user does from the phone's start screen.</summary>
        public void Start()
        {
            Environment.SetEnvironmentVariable("PHONE_STORAGE", storage);
            output = new StringWriter();
            Phone = Phone.Start(TextWriter.Synchronized(output));
            Phone.Invoke(() => new App().RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)));
        }

        /// <summary>Searches from the intro screen, which opens the browser page.</summary>
        public AppSession OpenBrowser(string search = "start")
        {
            Do("type textBox1 " + search, "key textBox1 Enter");
            return this;
        }

        public void Do(params string[] lines)
        {
            foreach (string line in lines) Phone.Do(line);
        }

        public T Get<T>(string name) where T : FrameworkElement
        {
            return (T)Phone.Find(name);
        }

        /// <summary>Lets web replies arrive until the condition holds (ten seconds at most).</summary>
        public void WaitFor(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            bool met = false;
            while (!met && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(20);
                Phone.Invoke(() => met = condition());
                if (Phone.Ended) return;
            }
        }

        /// <summary>The web services are unreachable until the returned object is disposed.</summary>
        public static IDisposable ServicesDown()
        {
            services.Dispose();
            return new Restart();
        }

        private sealed class Restart : IDisposable
        {
            public void Dispose() { services = ServicesServer.Start(servicesPort); }
        }

        public void Dispose()
        {
            if (!Phone.Ended) Phone.Do("quit");
        }
    }
}
