using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AdServiceStandIn;
using Microsoft.Phone.Controls;
using Xunit;

namespace AdReporting.Tests
{
    /// <summary>
    /// The phone the tests run the SDK on: the stand-in's UI thread with an application and its frame,
    /// and the ad service stand-in, reached through the proxy setting as the SDK's addresses are.
    /// </summary>
    public static class Phone
    {
        public const string NoFillUnit = "nofill-unit";

        private static readonly object gate = new object();
        private static AdService service;

        public static AdService Service
        {
            get
            {
                Start();
                return service;
            }
        }

        public static PhoneApplicationFrame Frame { get; private set; }

        public static void Start()
        {
            lock (gate)
            {
                if (service != null)
                    return;
                service = new AdService(unfilledUnits: new[] { NoFillUnit }, log: TextWriter.Null);
                service.Start(0);
                UseProxy(service.ProxyUri);
                UI(() =>
                {
                    new Application();
                    Frame = new PhoneApplicationFrame();
                    Application.Current.RootVisual = Frame;
                });
            }
        }

        /// <summary>Points both HTTP paths (the web view's and the SDK's requests) at the given proxy.</summary>
        public static void UseProxy(Uri proxy)
        {
            HttpClient.DefaultProxy = new WebProxy(proxy);
            WebRequest.DefaultWebProxy = HttpClient.DefaultProxy;
        }

        public static void UI(Action action)
        {
            Deployment.Current.Dispatcher.Invoke(action);
        }

        public static T UI<T>(Func<T> func)
        {
            return Deployment.Current.Dispatcher.Invoke(func);
        }

        /// <summary>Waits (up to 15 s) until the condition, checked on the UI thread, holds.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!UI(condition))
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(15))
                    Assert.Fail("timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>Lets pending work run out, so that an outcome raised twice would show.</summary>
        public static void Settle()
        {
            Thread.Sleep(500);
            UI(() => { });
        }

        /// <summary>A fresh page in the frame, with a grid to put controls on.</summary>
        public static Grid ShowPage()
        {
            Start();
            return UI(() =>
            {
                var grid = new Grid();
                Frame.Content = new PhoneApplicationPage { Content = grid };
                return grid;
            });
        }

        public static List<string> Hits(string pathStart)
        {
            return Service.Hits.Select(h => h.PathAndQuery).Where(p => p.StartsWith(pathStart)).ToList();
        }

        public static IEnumerable<DependencyObject> Descendants(DependencyObject element)
        {
            yield return element;
            for (int i = 0; ; i++)
            {
                DependencyObject child;
                try
                {
                    child = VisualTreeHelper.GetChild(element, i);
                }
                catch (ArgumentOutOfRangeException)
                {
                    yield break;
                }
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }
    }
}
