using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace AdReporting
{
	/// <summary>
	/// The HTTP exchange itself: the web request is built from the HttpRequest by CopyHeaders, the body
	/// is written from Content, and the answer is read by CopyResponse. An error status comes back with
	/// its failure in HttpResponse.Exception beside the status and content; a request that gets no
	/// answer at all gives no response (null).
	/// </summary>
	internal partial class CacheBypassHandler
	{
		public async Task<HttpResponse> HandleAsync(HttpRequest request)
		{
			HttpResponse result = new HttpResponse();
			try
			{
				HttpWebRequest webRequest = WebRequest.CreateHttp(request.RequestUri);
				CopyHeaders(request, webRequest);
				if (request.Content != null)
				{
					using (Stream body = await webRequest.GetRequestStreamAsync())
					{
						await request.Content.CopyToAsync(body);
					}
				}
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)await webRequest.GetResponseAsync();
				}
				catch (WebException e) when (e.Response is HttpWebResponse)
				{
					response = (HttpWebResponse)e.Response;
					result.Exception = e;
				}
				CopyResponse(response, result);
			}
			catch (Exception e)
			{
				Log.LogWarn(string.Format("No answer from {0}", request.RequestUri), e);
				return null;
			}
			return result;
		}
	}
}
