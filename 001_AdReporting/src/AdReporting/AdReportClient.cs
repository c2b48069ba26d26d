/*
 * Sends a piece of ad text to a remote endpoint and logs the reply. The constructor chooses the
 * request handler. ReportAd serializes the text, builds the request, sends it through that
 * handler, and logs either the response text or the caught exception. ReportAdBridge lets native
 * callers reach ReportAd by turning a GC handle back into the client and reading a UTF-16 string
 * pointer from the first argument slot.
 */
using GoogleAds.Logging;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Uri = System.Uri;
namespace AdReporting
{
    internal class AdReportClient
    {
        private static readonly ILogger logger = LogManager.GetLogger(Type.GetTypeFromHandle(ReferencedTypeFiveHandle.GetTypeHandle()));
        private readonly IAsyncRequestHandler requestHandler;
        private readonly JsonSerializer serializer;
        /// <summary>
        /// Leaving requestHandler null, which is the default, makes the client use a new
        /// CacheBypassHandler.
        /// </summary>
        public AdReportClient(IAsyncRequestHandler requestHandler = null)
        {
            this.serializer = new JsonSerializer();
            IAsyncRequestHandler handler = requestHandler;
            if (requestHandler == null)
            {
                handler = new CacheBypassHandler();
            }
            this.requestHandler = handler;
        }

        public async void ReportAd(string adText)
        {
            // The ad text is wrapped in a DebugHolder and serialized, and the resulting string is
            // used for both the request body and the length header.
            string body = this.serializer.Serialize(new DebugHolder<string>(adText));
            HttpRequest request = new HttpRequest();
            request.Method = StringToken.Secondary;
            request.RequestUri = new Uri(ResourceStrings.ReadString(5951));
            request.Headers.Set(ResourceStrings.ReadString(2507), ResourceStrings.ReadString(2730));
            request.Headers.Set(ResourceStrings.ReadString(2520), ResourceStrings.ReadString(2730));
            request.Headers.Set(ResourceStrings.ReadString(2545), body.Length.ToString());
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            MemoryStream bodyStream = new MemoryStream(bytes);
            request.Content = new StreamContent(bodyStream);
            try
            {
                // Any failure while sending or reading the reply is caught below and logged as
                // fatal rather than rethrown.
                HttpResponse response = await this.requestHandler.HandleAsync(request);
                string responseText = await response.Content.ReadTextAsync();
                AdReportClient.logger.LogInfo(string.Format(ResourceStrings.ReadString(6030), responseText), ExceptionHolder.LastException);
            }
            catch (Exception e)
            {
                AdReportClient.logger.LogFatal(ResourceStrings.ReadString(6113), e);
            }
        }

        protected internal AdReportClient(nuint dummy)
        {
        }

        public static unsafe long ReportAdBridge(long instance, long* args)
        {
            // instance holds a GC handle value, and args points to argument slots whose first
            // entry is the string pointer.
            AdReportClient client = (AdReportClient)WinRTBridge.GCHandledObjects.GCHandleToObject(instance);
            client.ReportAd(Marshal.PtrToStringUni(*(IntPtr*)args));
            return -1;
        }
    }
}
