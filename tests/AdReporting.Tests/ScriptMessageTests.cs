/*
 * Feeds a fixed list of ad-page messages to the message handler and checks the ping it sends and
 * the log lines it writes. The handler is wired to a script browser holding a small page, and each
 * message is dispatched on the UI thread as if that page had sent it. Only log events written
 * after the test starts and named for the handler are compared, as an ordered list.
 */
using System;
using System.Linq;
using GoogleAds.Logging;
using Xunit;

namespace AdReporting.Tests
{
    public class ScriptMessageTests
    {
        private const string Page =
            "<html><body><script>function AFMA_deliverMessage(name, value) {" +
            " window.external.notify('gmsg://ads/log?string=' + encodeURIComponent(name + ' ' + JSON.stringify(value))); }" +
            "</script></body></html>";

        [Fact]
        public void AdPageMessagesReachTheirHandlersAndMalformedOnesAreLoggedAndDropped()
        {
            Phone.Start();
            // The log is shared by the whole run, so events up to this count are skipped when the
            // log is read.
            int before = TestLog.Target.Events.Count;
            var (handler, page) = Phone.UI(() =>
            {
                var messages = new WebAppMessageHandler<RefreshingAdInformation>(new RefreshingAdView(new AdView2()));
                var browser = new ScriptBrowser();
                browser.ScriptNotify += messages.DispatchMessage;
                browser.LoadHtml(Page);
                return (messages, browser);
            });
            Phone.WaitFor(() => page.SourceCode.Contains("AFMA_deliverMessage"), "the ad page");
            string ping = "http://ads.adservice.example/ping?event=track&n=7";

            // The ping is escaped so that its own ? and & stay inside u. Heartbeat and the plain
            // http message must log nothing, since seven messages are expected to give four lines.
            foreach (var message in new[]
            {
                "gmsg://ads/canOpenURLs?urls=" + Uri.EscapeDataString("http://a.example,http://b.example"),
                "gmsg://ads/track?u=" + Uri.EscapeDataString(ping),
                "gmsg://ads/open?a=webapp&u=not%20a%20url",
                "gmsg://ads/open?a=webapp&html=",
                "gmsg://ads/resize",
                "gmsg://ads/heartbeat",
                "http://ads/log?string=not-a-message",
            })
            {
                Phone.UI(() => handler.DispatchMessage(page, new TextEventArgs { Value = message }));
            }

            Phone.WaitFor(() => Phone.Hits("/ping?event=track&n=7").Count == 1, "the tracking ping");
            var logged = TestLog.Target.Events.Skip(before).Where(e => e.Name.StartsWith("WebAppMessageHandler"))
                .Select(e => e.Level + " " + e.Message).ToList();
            Assert.Equal(new[]
            {
                "Info openableURLs {\"http://a.example\":false,\"http://b.example\":false}",
                "Fatal Not a valid URL to open: not a url",
                "Fatal Webapp message with empty html",
                "Fatal Unhandled message /resize",
            }, logged);
        }
    }
}
