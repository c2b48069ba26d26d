/*
 * Holds the data of an HTTP request and response and exposes each field to native callers through
 * static bridge functions. Every bridge function takes the object as a GC handle in `instance` and
 * resolves it with `GCHandledObjects.GCHandleToObject`. It then reads or writes one property:
 * getters return the value wrapped in a new GC handle, and setters take the new value from the
 * first slot of `args` and return -1. `StreamContent` hands back the stream it was built with as
 * an already completed task. `StringContent` encodes text into an in-memory stream and passes that
 * stream to `StreamContent`.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
namespace AdReporting
{
    /// <summary>
    /// Plain container for one outgoing request; it does no sending or validation, and any property
    /// can be replaced at any time.
    /// </summary>
    internal class HttpRequest
    {
        private string version;
        private System.Uri requestUri;
        private HttpHeaderCollection headers;
        private StringToken method;
        private ContentReader content;
        /// <summary>
        /// `Headers` is filled here because its setter is private, so a request made with this
        /// constructor always starts with an empty header collection; the version comes from the
        /// resource strings.
        /// </summary>
        public HttpRequest()
        {
            Headers = new HttpHeaderCollection();
            Version = ResourceStrings.ReadString(2590);
        }

        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        public System.Uri RequestUri
        {
            get
            {
                return requestUri;
            }

            set
            {
                requestUri = value;
            }
        }

        public HttpHeaderCollection Headers
        {
            get
            {
                return headers;
            }

            private set
            {
                headers = value;
            }
        }

        public StringToken Method
        {
            get
            {
                return method;
            }

            set
            {
                method = value;
            }
        }

        public ContentReader Content
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
            }
        }

        /// <summary>
        /// The body is empty, so `Headers`, `Version` and every other field stay null until a
        /// bridge setter fills them.
        /// </summary>
        protected internal HttpRequest(System.UIntPtr dummy) {
        }

        /// <summary>
        /// The `instance` handle is cast back to `HttpRequest`, so a handle to any other type
        /// throws `InvalidCastException`; `args` is not read, and a null `Content` is still wrapped
        /// and returned as a handle.
        /// </summary>
        public static unsafe long GetRequestContent(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Content);
        }

        public static unsafe long GetRequestHeaders(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Headers);
        }

        public static unsafe long GetRequestMethod(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Method);
        }

        public static unsafe long GetRequestUri(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).RequestUri);
        }

        public static unsafe long GetRequestVersion(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Version);
        }

        /// <summary>
        /// The first slot of `args` holds a GC handle to the new `ContentReader`; -1 is returned
        /// because a setter has no value to report.
        /// </summary>
        public static unsafe long SetRequestContent(long instance, long* args) {
            ((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Content = ((AdReporting.ContentReader)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        /// <summary>
        /// This replaces the whole header collection, not just single entries; it can use the
        /// private setter because the bridge function is a member of the class.
        /// </summary>
        public static unsafe long SetRequestHeaders(long instance, long* args) {
            ((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Headers = ((AdReporting.HttpHeaderCollection)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long SetRequestMethod(long instance, long* args) {
            ((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Method = ((AdReporting.StringToken)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long SetRequestUri(long instance, long* args) {
            ((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).RequestUri = ((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        /// <summary>
        /// Unlike the other setters, the slot here holds a pointer to a null-terminated UTF-16
        /// string, read with `PtrToStringUni`; a zero pointer yields a null `Version`.
        /// </summary>
        public static unsafe long SetRequestVersion(long instance, long* args) {
            ((AdReporting.HttpRequest)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Version = System.Runtime.InteropServices.Marshal.PtrToStringUni(*(System.IntPtr*)args);
            return -1;
        }
    }

    /// <summary>
    /// Container for a request's outcome, where `Exception` can carry a failure next to the status
    /// code. `StatusCode` stays at the enum's zero value until it is set.
    /// </summary>
    internal class HttpResponse
    {
        private System.Net.HttpStatusCode statusCode;
        private HttpHeaderCollection headers;
        private ContentReader content;
        private System.Uri responseUri;
        private System.Exception exception;
        /// <summary>
        /// As in `HttpRequest`, a response made here starts with an empty header collection,
        /// because the setter is private.
        /// </summary>
        public HttpResponse()
        {
            Headers = new HttpHeaderCollection();
        }

        public System.Net.HttpStatusCode StatusCode
        {
            get
            {
                return statusCode;
            }

            set
            {
                statusCode = value;
            }
        }

        public HttpHeaderCollection Headers
        {
            get
            {
                return headers;
            }

            private set
            {
                headers = value;
            }
        }

        public ContentReader Content
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
            }
        }

        public System.Uri ResponseUri
        {
            get
            {
                return responseUri;
            }

            set
            {
                responseUri = value;
            }
        }

        public System.Exception Exception
        {
            get
            {
                return exception;
            }

            set
            {
                exception = value;
            }
        }

        /// <summary>
        /// Leaves `Headers` null, unlike the parameterless constructor.
        /// </summary>
        protected internal HttpResponse(System.UIntPtr dummy) {
        }

        public static unsafe long GetResponseContent(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Content);
        }

        public static unsafe long GetResponseException(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Exception);
        }

        public static unsafe long GetResponseHeaders(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Headers);
        }

        public static unsafe long GetResponseUri(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ResponseUri);
        }

        /// <summary>
        /// `HttpStatusCode` is an enum, so it is boxed before the handle is made; the caller gets
        /// an object handle, not the raw number.
        /// </summary>
        public static unsafe long GetResponseStatusCode(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).StatusCode);
        }

        public static unsafe long SetResponseContent(long instance, long* args) {
            ((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Content = ((AdReporting.ContentReader)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long SetResponseException(long instance, long* args) {
            ((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Exception = ((System.Exception)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long SetResponseHeaders(long instance, long* args) {
            ((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Headers = ((AdReporting.HttpHeaderCollection)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        public static unsafe long SetResponseUri(long instance, long* args) {
            ((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).ResponseUri = ((System.Uri)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1;
        }

        /// <summary>
        /// Here the slot holds the raw number, not a handle, cast straight to the enum; a slot
        /// value of 404 gives `HttpStatusCode.NotFound`. Numbers outside the named values are kept
        /// as they are.
        /// </summary>
        public static unsafe long SetResponseStatusCode(long instance, long* args) {
            ((AdReporting.HttpResponse)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).StatusCode = ((global::System.Net.HttpStatusCode)(*args));
            return -1;
        }
    }

    /// <summary>
    /// Content source backed by one stream that the caller supplies.
    /// </summary>
    internal class StreamContent : ContentReader
    {
        private readonly System.IO.Stream stream;
        public StreamContent(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Each call returns the same stream object, so the read position carries over from one
        /// reader to the next. `Task.FromResult` avoids any asynchronous work.
        /// </summary>
        protected override System.Threading.Tasks.Task<System.IO.Stream> OpenStreamAsync()
        {
            return System.Threading.Tasks.Task.FromResult<System.IO.Stream>(stream);
        }

        protected internal StreamContent(System.UIntPtr dummy) : base(dummy) {
        }

        /// <summary>
        /// The returned handle wraps the `Task&lt;Stream&gt;`, not the stream itself, so the native
        /// side must take the task's result to reach the bytes.
        /// </summary>
        public static unsafe long GetStreamHandle(long instance, long* args) {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((AdReporting.StreamContent)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).OpenStreamAsync());
        }
    }

    internal class StringContent : StreamContent
    {
        private readonly System.IO.Stream stream;
        /// <summary>
        /// `Encoding.Unicode` writes UTF-16 little-endian with two bytes per character and no byte
        /// order mark, so "ab" becomes the 4 bytes 61 00 62 00. A null `text` makes `GetBytes`
        /// throw `ArgumentNullException`.
        /// </summary>
        public StringContent(string text) : base(new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(text))) {
        }

        /// <summary>
        /// Forwards to the `StreamContent` constructor that takes `UIntPtr`.
        /// </summary>
        protected internal StringContent(System.UIntPtr dummy) : base(dummy) {
        }
    }
}
