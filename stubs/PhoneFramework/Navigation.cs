// Stand-in for Windows Phone 8's page navigation (System.Windows.Navigation and the phone's frame and
// pages in Microsoft.Phone.Controls): pages opened by component URI with a query string, a back stack
// and the back key.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Unlike the phone's NavigationEventArgs, these carry no NavigationMode, so OnNavigatedTo
    /// cannot tell a new page from a return through the back stack.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri) { Content = content; Uri = uri; }
        public object Content { get; }
        public Uri Uri { get; }
    }

    public delegate void LoadCompletedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception) { Uri = uri; Exception = exception; }
        public Uri Uri { get; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    /// <summary>The page's way back, through the frame that shows it.</summary>
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool CanGoBack { get { return frame.CanGoBack; } }
        public void GoBack() { frame.GoBack(); }
    }
}

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, PortraitDown = 9, LandscapeLeft = 18, LandscapeRight = 34
    }

    public class PhoneApplicationPage : Page
    {
        public NavigationContext NavigationContext { get; internal set; } = new NavigationContext();
        public NavigationService NavigationService { get; internal set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }

        internal void CallNavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void CallNavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }
        internal void CallBackKeyPress(CancelEventArgs e) { BackKeyPress?.Invoke(this, e); }
    }

    /// <summary>
    /// Shows one page at a time. Navigate creates the page named by the XAML's x:Class and keeps the
    /// one it replaces on the back stack; both navigations run on the UI thread after the call returns.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<(PhoneApplicationPage Page, Uri Uri)> backStack = new Stack<(PhoneApplicationPage Page, Uri Uri)>();
        private Uri currentUri;

        public PageOrientation Orientation { get; set; } = PageOrientation.PortraitUp;

        public bool CanGoBack
        {
            get
            {
                lock (backStack)
                {
                    return backStack.Count > 0;
                }
            }
        }

        public bool Navigate(Uri source)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => NavigateNow(source));
            // Always true. Unlike the phone's frame, this stub raises no Navigating or
            // NavigationFailed event, so nothing can cancel the navigation or see it fail.
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }
            Deployment.Current.Dispatcher.BeginInvoke(GoBackNow);
        }

        /// <summary>Host-facing: the phone's back key. The page may cancel it; else the frame goes back when it can.</summary>
        public void RaiseBackKeyPress()
        {
            var e = new CancelEventArgs();
            (Content as PhoneApplicationPage)?.CallBackKeyPress(e);
            // When there is no page to go back to, the phone would close the app, but this stub
            // just leaves the current page showing.
            if (!e.Cancel && CanGoBack)
            {
                GoBack();
            }
        }

        private void NavigateNow(Uri source)
        {
            var type = XamlLoader.ReadClass(source, Application.Current?.GetType().Assembly, out string query);
            var page = (PhoneApplicationPage)Activator.CreateInstance(type, nonPublic: true);
            page.NavigationContext.QueryString.Clear();
            foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = equals >= 0 ? pair.Substring(0, equals) : pair;
                string value = equals >= 0 ? pair.Substring(equals + 1) : "";
                page.NavigationContext.QueryString[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
            page.NavigationService = new NavigationService(this);

            var e = new NavigationEventArgs(page, source);
            var oldPage = Content as PhoneApplicationPage;
            if (oldPage != null)
            {
                oldPage.CallNavigatedFrom(e);
                lock (backStack)
                {
                    backStack.Push((oldPage, currentUri));
                }
            }
            currentUri = source;
            Content = page;
            page.CallNavigatedTo(e);
        }

        private void GoBackNow()
        {
            (PhoneApplicationPage Page, Uri Uri) previous;
            lock (backStack)
            {
                if (backStack.Count == 0)
                {
                    return;
                }
                previous = backStack.Pop();
            }
            var e = new NavigationEventArgs(previous.Page, previous.Uri);
            (Content as PhoneApplicationPage)?.CallNavigatedFrom(e);
            currentUri = previous.Uri;
            Content = previous.Page;
            previous.Page.CallNavigatedTo(e);
        }
    }
}
