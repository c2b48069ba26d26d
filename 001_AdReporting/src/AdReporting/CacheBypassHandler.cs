/*
 * Turns an HttpRequest into an HttpWebRequest and copies an HttpWebResponse back into an
 * HttpResponse. CopyHeaders sets the method and redirect flag. It then sends each header that has
 * an entry in headerSetters to a typed HttpWebRequest property and removes it from the incoming
 * request. Every remaining header goes into the web request's header collection. CopyResponse
 * copies headers, final URI, status code and body stream the other way. The static *Handle methods
 * turn GC handles and raw pointers from args back into objects, call one member, and return -1 or
 * a GC handle to the result.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Collections.Generic;
using GoogleAds.Logging;

using System.Runtime.InteropServices;

using WinRTBridge;

namespace AdReporting
{
	internal partial class CacheBypassHandler : IAsyncRequestHandler
	{
		private const string NoCacheTokenHeader = "No-Cache-Token";
		
		private static readonly ILogger Log = GoogleAds.Logging.LogManager.GetLogger(Type.GetTypeFromHandle(ServiceTypeHandleBridge.GetTypeHandle()));
		
		/// <summary>
		/// Maps a header name to the setter that writes it through a typed HttpWebRequest property;
		/// only the public constructor fills it.
		/// </summary>
		private readonly IDictionary<string, HeaderSetter> headerSetters;
		
		private bool allowAutoRedirect;
		
		/// <summary>
		/// The three setter delegates are static and created on first construction, so every
		/// instance's dictionary shares the same delegate objects.
		/// </summary>
		private static HeaderSetter acceptSetter;
		
		private static HeaderSetter contentTypeSetter;
		
		private static HeaderSetter contentLengthSetter;

		public CacheBypassHandler()
		{
			Dictionary<string, HeaderSetter> setters = new Dictionary<string, HeaderSetter>();
			string acceptName = ResourceStrings.ReadString(2507);
			if (acceptSetter == null)
			{
				acceptSetter = new HeaderSetter(SetAccept);
			}
			// Dictionary.Add throws ArgumentException if two of the names read from
			// ResourceStrings turn out equal.
			setters.Add(acceptName, acceptSetter);
			string contentTypeName = ResourceStrings.ReadString(2520);
			if (contentTypeSetter == null)
			{
				contentTypeSetter = new HeaderSetter(SetContentType);
			}
			setters.Add(contentTypeName, contentTypeSetter);
			string contentLengthName = ResourceStrings.ReadString(2545);
			if (contentLengthSetter == null)
			{
				contentLengthSetter = new HeaderSetter(SetContentLength);
			}
			setters.Add(contentLengthName, contentLengthSetter);
			headerSetters = setters;
		}

		public bool AllowAutoRedirect
		{
			get
			{
				return allowAutoRedirect;
			}
			
			set
			{
				allowAutoRedirect = value;
			}
		}

		private void CopyHeaders(HttpRequest requestMessage, HttpWebRequest webRequest)
		{
			HeaderCopier headerCopier = new HeaderCopier();
			headerCopier.request = webRequest;
			headerCopier.request.Method = requestMessage.Method.ToString();
			// AllowAutoRedirect is read at copy time, so changing the property affects only
			// requests copied afterwards.
			headerCopier.request.AllowAutoRedirect = AllowAutoRedirect;
			IEnumerator<KeyValuePair<string, HeaderSetter>> enumerator = headerSetters.GetEnumerator();
			
			try
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, HeaderSetter> current = enumerator.Current;
					// For a header that has a setter, only its first value is applied.
					if (requestMessage.Headers.ContainsKey(current.Key))
					{
						HeaderSetter setter = current.Value;
						string headerValue = requestMessage.Headers.GetFirstValue(current.Key);
						setter.Invoke(headerCopier.request, headerValue);
						// Removing the key changes the caller's request and keeps the ForEach
						// below from writing the same header a second time into
						// webRequest.Headers.
						requestMessage.Headers.Remove(current.Key);
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			// Every header left over goes through HeaderCopier.CopyHeader, which joins all its
			// values into one string.
			EnumerableExtensions.ForEach<KeyValuePair<string, IList<string>>>(requestMessage.Headers, new Action<KeyValuePair<string, IList<string>>>(headerCopier.CopyHeader));
		}

		private void CopyResponse(HttpWebResponse response, HttpResponse result)
		{
			ResponseCopier responseCopier = new ResponseCopier();
			responseCopier.response = response;
			responseCopier.result = result;
			// The body stream is wrapped as it is, so nothing is read or closed here; consumers of
			// Content read it.
			EnumerableExtensions.ForEach<string>(responseCopier.response.Headers.AllKeys, new Action<string>(responseCopier.CopyResponseHeader));
			responseCopier.result.ResponseUri = responseCopier.response.ResponseUri;
			responseCopier.result.StatusCode = responseCopier.response.StatusCode;
			responseCopier.result.Content = new StreamContent(responseCopier.response.GetResponseStream());
		}

		private static void SetAccept(HttpWebRequest request, string value)
		{
			request.Accept = value;
		}

		private static void SetContentType(HttpWebRequest request, string value)
		{
			request.ContentType = value;
		}

		private static void SetContentLength(HttpWebRequest request, string value)
		{
			// long.Parse throws FormatException for non-numeric text and OverflowException past
			// long's range, and ContentLength rejects negatives with ArgumentOutOfRangeException;
			// "1024" becomes 1024.
			long length = long.Parse(value);
			request.ContentLength = length;
		}

		/// <summary>
		/// Runs none of the parameterless constructor's setup, so headerSetters stays null.
		/// </summary>
		protected internal CacheBypassHandler(nuint dummy)
		{
		}

		/// <summary>
		/// args[0] holds a GC handle to the HttpWebRequest and args[1] a pointer to a UTF-16
		/// string, where a zero pointer becomes null; the content-type and content-length handles
		/// use the same layout.
		/// </summary>
		public static unsafe long SetAcceptHandle(long instance, long* args)
		{
			HttpWebRequest request = (HttpWebRequest)GCHandledObjects.GCHandleToObject(*args);
			SetAccept(request, Marshal.PtrToStringUni(*(nint*)(args + 1)));
			return -1L;
		}

		/// <summary>
		/// instance is a GC handle to the handler; the request from args[0] goes to HandleAsync,
		/// and a new GC handle to its result is returned instead of -1.
		/// </summary>
		public static unsafe long SendAsyncHandle(long instance, long* args)
		{
			CacheBypassHandler handler = (CacheBypassHandler)GCHandledObjects.GCHandleToObject(instance);
			return GCHandledObjects.ObjectToGCHandle(handler.HandleAsync((HttpRequest)GCHandledObjects.GCHandleToObject(*args)));
		}

		public static unsafe long SetContentTypeHandle(long instance, long* args)
		{
			HttpWebRequest request = (HttpWebRequest)GCHandledObjects.GCHandleToObject(*args);
			SetContentType(request, Marshal.PtrToStringUni(*(nint*)(args + 1)));
			return -1L;
		}

		public static unsafe long CopyResponseHandle(long instance, long* args)
		{
			CacheBypassHandler handler = (CacheBypassHandler)GCHandledObjects.GCHandleToObject(instance);
			// args[0] is a GC handle to the web response and args[1] one to the HttpResponse being
			// filled.
			handler.CopyResponse((HttpWebResponse)GCHandledObjects.GCHandleToObject(*args), (HttpResponse)GCHandledObjects.GCHandleToObject(args[1]));
			return -1L;
		}

		public static unsafe long SetContentLengthHandle(long instance, long* args)
		{
			HttpWebRequest request = (HttpWebRequest)GCHandledObjects.GCHandleToObject(*args);
			SetContentLength(request, Marshal.PtrToStringUni(*(nint*)(args + 1)));
			return -1L;
		}

		public static unsafe long CopyHeadersHandle(long instance, long* args)
		{
			CacheBypassHandler handler = (CacheBypassHandler)GCHandledObjects.GCHandleToObject(instance);
			handler.CopyHeaders((HttpRequest)GCHandledObjects.GCHandleToObject(*args), (HttpWebRequest)GCHandledObjects.GCHandleToObject(args[1]));
			return -1L;
		}

		public static unsafe long GetAllowAutoRedirectHandle(long instance, long* args)
		{
			CacheBypassHandler handler = (CacheBypassHandler)GCHandledObjects.GCHandleToObject(instance);
			// Returns a GC handle to the flag's value rather than the value itself.
			return GCHandledObjects.ObjectToGCHandle(handler.AllowAutoRedirect);
		}

		public static unsafe long SetAllowAutoRedirectHandle(long instance, long* args)
		{
			CacheBypassHandler handler = (CacheBypassHandler)GCHandledObjects.GCHandleToObject(instance);
			// The flag arrives as the first byte at args; any nonzero byte means true, so 1 and
			// 255 both enable redirects.
			handler.AllowAutoRedirect = *(sbyte*)args != 0;
			return -1L;
		}

		/// <summary>
		/// Holds the target web request so CopyHeader can be passed as an Action to ForEach.
		/// </summary>
		private sealed class HeaderCopier
		{
			public HttpWebRequest request;
			
			private static Func<string, string, string> valueJoiner;

			public HeaderCopier()
			{
			}

			public void CopyHeader(KeyValuePair<string, IList<string>> header)
			{
				if (valueJoiner == null)
				{
					valueJoiner = new Func<string, string, string>(JoinValues);
				}
				// Aggregate without a seed joins left to right: values a, b, c become a,
				// separator, b, separator, c; a single value is used as is and an empty list
				// throws InvalidOperationException. The indexer replaces any earlier value for the
				// name.
				request.Headers[header.Key] = System.Linq.Enumerable.Aggregate<string>(header.Value, valueJoiner);
			}

			private static string JoinValues(string first, string second)
			{
				return StringConcatBridge.Concat(first, ResourceStrings.ReadString(3216), second);
			}
		}

		private sealed class ResponseCopier
		{
			public HttpWebResponse response;
			
			public HttpResponse result;

			public ResponseCopier()
			{
			}

			public void CopyResponseHeader(string name)
			{
				List<string> list = new List<string>();
				// The response collection's indexer yields one string per name, so each header
				// ends up as a one-element list in result.
				list.Add(response.Headers[name]);
				result.Headers.Add(name, list);
			}
		}

		/// <summary>
		/// Shared signature that lets SetAccept, SetContentType and SetContentLength sit in one
		/// dictionary.
		/// </summary>
		private delegate void HeaderSetter(HttpWebRequest request, string value);
	}
}
