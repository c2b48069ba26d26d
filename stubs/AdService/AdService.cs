// Stand-in for the ad service the SDK talks to (ads.adservice.example): the URL-builder page, ad requests
// with the headers the SDK reads, no-fill replies, pings, clicks and the report endpoint. Clients reach it
// through the standard proxy setting, so it takes proxy-form ("GET http://host/path HTTP/1.1") requests as
// well as origin-form ones; the host in the request is not looked at, the addresses it hands out use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace AdServiceStandIn
{
    /// <summary>One request the service answered: method, path with query, and body ("" when none).</summary>
    public sealed record AdServiceHit(string Method, string PathAndQuery, string Body);

    public sealed class AdService : IDisposable
    {
        /// <summary>The format text of the full-screen ad; its replies carry the interstitial timeout.</summary>
        public const string InterstitialFormat = "interstitial_mb";

        /// <summary>Host of the gmsg messages the served pages send (the SDK ignores it).</summary>
        private const string MessageHost = "ads.adservice.example";

        private readonly HashSet<string> unfilledUnits;
        private readonly int refreshRate;
        private readonly int interstitialTimeout;
        private readonly TextWriter log;
        private readonly List<AdServiceHit> hits = new List<AdServiceHit>();
        private WebApplication app;

        /// <param name="unfilledUnits">Ad unit ids answered with the no-fill reply.</param>
        /// <param name="refreshRate">Seconds sent in X-Afma-Refresh-Rate; 0 sends no header.</param>
        /// <param name="interstitialTimeout">Value sent in X-Afma-Interstitial-Timeout for the interstitial format; 0 sends no header.</param>
        /// <param name="log">Where each served request is printed (Console.Out by default).</param>
        public AdService(IEnumerable<string> unfilledUnits = null, int refreshRate = 0, int interstitialTimeout = 60, TextWriter log = null)
        {
            this.unfilledUnits = new HashSet<string>(unfilledUnits ?? Enumerable.Empty<string>());
            this.refreshRate = refreshRate;
            this.interstitialTimeout = interstitialTimeout;
            this.log = log ?? Console.Out;
        }

        public int Port { get; private set; }

        /// <summary>The address to use as HTTP proxy (http_proxy, or a WebProxy) so the SDK's addresses reach the service.</summary>
        public Uri ProxyUri { get { return new Uri("http://127.0.0.1:" + Port + "/"); } }

        /// <summary>The requests served so far, in order (a snapshot).</summary>
        public IReadOnlyList<AdServiceHit> Hits
        {
            get
            {
                lock (hits)
                {
                    return hits.ToArray();
                }
            }
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free port (see Port).</summary>
        public void Start(int port = 0)
        {
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore();
            // The service lives inside a test or host process: it leaves Ctrl+C and SIGTERM to that process.
            builder.Services.AddSingleton<IHostLifetime, EmbeddedLifetime>();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.Run(HandleAsync);
            app.StartAsync().GetAwaiter().GetResult();
            Port = new Uri(app.Urls.First()).Port;
        }

        public void Stop()
        {
            if (app == null) return;
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            app = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task HandleAsync(HttpContext context)
        {
            HttpRequest request = context.Request;
            string body;
            using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync();
            }
            string pathAndQuery = request.Path.Value + request.QueryString.Value;
            lock (hits)
            {
                hits.Add(new AdServiceHit(request.Method, pathAndQuery, body));
            }
            Print(request.Method + " " + pathAndQuery + (body.Length > 0 ? " " + body : ""));

            string baseUrl = "http://" + request.Host.Value;
            HttpResponse response = context.Response;
            if (HttpMethods.IsGet(request.Method))
            {
                switch (request.Path.Value)
                {
                    case "/sdk/url-builder.html":
                        await WriteAsync(response, 200, "text/html; charset=utf-8", UrlBuilderPage(baseUrl));
                        return;
                    case "/ad":
                        response.StatusCode = 302;
                        response.Headers.Location = baseUrl + "/creative" + request.QueryString.Value;
                        return;
                    case "/creative":
                        await ServeCreativeAsync(request, response, baseUrl);
                        return;
                    case "/ping":
                        response.StatusCode = 204;
                        return;
                    case "/click":
                        await WriteAsync(response, 200, "text/html; charset=utf-8", ClickPage(request.Query["unit"]));
                        return;
                }
            }
            else if (HttpMethods.IsPost(request.Method) && request.Path.Value == "/report")
            {
                await ServeReportAsync(response, body);
                return;
            }
            await WriteAsync(response, 404, "text/plain; charset=utf-8", "not found: " + request.Method + " " + pathAndQuery);
        }

        private async Task ServeCreativeAsync(HttpRequest request, HttpResponse response, string baseUrl)
        {
            string unit = request.Query["ad_unit"];
            string format = request.Query["format"];
            if (string.IsNullOrEmpty(unit))
            {
                await WriteAsync(response, 400, "text/plain; charset=utf-8", "bad ad request: no ad unit");
                return;
            }
            if (unfilledUnits.Contains(unit))
            {
                string noFillUrl = baseUrl + "/ping?event=nofill&unit=%%ADUNIT%%&sdk=%%SDKVER%%&session=%%SESSION%%&seq=%%SEQNUM%%&udid=%%UDID%%&x=%%EXTRA%%&ts=%%TS%%";
                string json = "{\"ad_type\":\"nofill\",\"settings\":{\"nofill_urls\":[\"" + noFillUrl + "\"]}}";
                await WriteAsync(response, 200, "application/json", json);
                return;
            }

            string escapedUnit = Uri.EscapeDataString(unit);
            response.Headers["X-Afma-Tracking-Urls"] =
                baseUrl + "/ping?event=impression&n=1&unit=" + escapedUnit + "," + baseUrl + "/ping?event=impression&n=2&unit=" + escapedUnit;
            response.Headers["X-Afma-Click-Tracking-Urls"] = baseUrl + "/ping?event=click&unit=" + escapedUnit;
            response.Headers["X-Afma-Debug-Dialog"] =
                "Stand-in ad; unit " + unit + "; format " + format + "; request " + request.QueryString.Value.TrimStart('?');
            if (refreshRate > 0)
            {
                response.Headers["X-Afma-Refresh-Rate"] = refreshRate.ToString();
            }
            if (format == InterstitialFormat && interstitialTimeout > 0)
            {
                response.Headers["X-Afma-Interstitial-Timeout"] = interstitialTimeout.ToString();
            }
            await WriteAsync(response, 200, "text/html; charset=utf-8", AdPage(baseUrl, unit, format));
        }

        private static async Task ServeReportAsync(HttpResponse response, string body)
        {
            string debugHeader = null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(body))
                {
                    if (document.RootElement.ValueKind == JsonValueKind.Object
                        && document.RootElement.TryGetProperty("debugHeader", out JsonElement value))
                    {
                        debugHeader = value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
                    }
                }
            }
            catch (JsonException)
            {
            }
            if (debugHeader == null)
            {
                await WriteAsync(response, 400, "text/plain; charset=utf-8", "report not understood: " + body);
                return;
            }
            await WriteAsync(response, 200, "text/plain; charset=utf-8", "report received: " + debugHeader);
        }

        /// <summary>
        /// The page the SDK's hidden web view loads. Its AFMA_buildAdURL(params) turns the request
        /// parameters into the ad URL and hands it to the SDK as a loadAdURL message.
        /// </summary>
        private static string UrlBuilderPage(string baseUrl)
        {
            return "<!DOCTYPE html>\n<html>\n<head><title>Ad URL builder</title></head>\n<body>\n<script>\n"
                + "var adRequestUrl = " + JsonSerializer.Serialize(baseUrl + "/ad?") + ";\n"
                + "function AFMA_buildAdURL(params) {\n"
                + "    var parts = [];\n"
                + "    for (var key in params) {\n"
                + "        var value = params[key];\n"
                + "        if (value === null || value === undefined) continue;\n"
                + "        if (typeof value === 'object') value = JSON.stringify(value);\n"
                + "        parts.push(key + '=' + encodeURIComponent(value));\n"
                + "    }\n"
                + "    var adUrl = adRequestUrl + parts.join('&');\n"
                + "    window.external.notify('gmsg://" + MessageHost + "/loadAdURL?url=' + encodeURIComponent(adUrl));\n"
                + "    return adUrl;\n"
                + "}\n"
                + "</script>\n</body>\n</html>\n";
        }

        /// <summary>
        /// The ad: names its format and unit, links to the advertiser (the click), and logs through a
        /// gmsg message once the page has loaded (the SDK listens to an ad page only from then on).
        /// </summary>
        private static string AdPage(string baseUrl, string unit, string format)
        {
            string clickUrl = baseUrl + "/click?unit=" + Uri.EscapeDataString(unit);
            string message = "ad shown: unit " + unit + ", format " + format;
            return "<!DOCTYPE html>\n<html>\n<head>\n"
                + "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0\" />\n"
                + "<title>Ad " + WebUtility.HtmlEncode(unit) + "</title>\n</head>\n<body>\n"
                + "<p>Stand-in ad for unit <b>" + WebUtility.HtmlEncode(unit) + "</b>, format <b>" + WebUtility.HtmlEncode(format)
                + "</b>, platform %P%.</p>\n"
                + "<a href=\"" + WebUtility.HtmlEncode(clickUrl) + "\">Visit the advertiser</a>\n"
                + "<script>\n"
                + "setTimeout(function () {\n"
                + "    window.external.notify('gmsg://" + MessageHost + "/log?string=' + encodeURIComponent(" + JsonSerializer.Serialize(message) + "));\n"
                + "}, 0);\n"
                + "</script>\n</body>\n</html>\n";
        }

        private static string ClickPage(string unit)
        {
            return "<!DOCTYPE html>\n<html>\n<head><title>Advertiser</title></head>\n<body>\n"
                + "<p>The advertiser of ad unit " + WebUtility.HtmlEncode(unit) + " thanks you for your visit.</p>\n"
                + "</body>\n</html>\n";
        }

        private static async Task WriteAsync(HttpResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength = bytes.Length;
            await response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        private sealed class EmbeddedLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
            public Task StopAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
        }

        private void Print(string line)
        {
            lock (log)
            {
                log.WriteLine("ad service: " + line);
                log.Flush();
            }
        }
    }
}
