using System;
using System.Windows;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using Microsoft.Phone.Controls;

namespace PhoneDirect3DXamlAppInterop
{
    /// <summary>
    /// The app's start: the SDK logs to the debug output, and the frame opens the game's page.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            // Loggers copy the target when they are made, so it is set before the SDK is used.
            LogManager.Target = Targets.DebugTarget("ads");
            LogManager.MinimumLogLevel = LogLevel.Info;
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
            RootFrame.Navigate(new Uri("/PhoneDirect3DXamlAppInterop;component/MainPage.xaml", UriKind.Relative));
        }

        public static PhoneApplicationFrame RootFrame { get; private set; }
    }
}
