// Local stand-in for the web services the app calls (worldweatheronline, the Bing picture
// archive, the Facebook Graph API), written from the app's callers, not from the real services.
using System;
using System.Threading;

namespace Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (ServicesServer server = ServicesServer.Start(port))
            {
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("services on http://127.0.0.1:" + server.Port + "/");
                stop.WaitOne();
            }
        }
    }
}
