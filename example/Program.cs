// The phone's part and no more: turn the phone on, create the app, go to the start page that the
// phone's manifest names, and hand the screen and keys over to the console.
using System;
using Android_Web_Browser;
using PhoneStandIn;

Phone phone = Phone.Start(Console.Out);
phone.Invoke(() => new App().RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative)));
phone.RunConsole(Console.In);
