/*
 * Holds a URI split into scheme, path and a name-to-value parameter dictionary, with nothing
 * parsed or checked here. The static *Handle methods let bridge code read and write those three
 * properties. In each, instance is a GC handle to the UriParts. Getters return a GC handle to the
 * property's value, and setters take the value from args and return -1.
 */
using System.Runtime.InteropServices;

using WinRTBridge;

namespace AdReporting
{
	internal class UriParts
	{
		private string scheme;
		
		/// <summary>
		/// Keeps the dictionary reference it is given, so later changes to that dictionary show
		/// through Parameters.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, string> parameters;
		
		private string path;

		public UriParts()
		{
		}

		public string Scheme
		{
			get
			{
				return scheme;
			}
			set
			{
				scheme = value;
			}
		}

		public System.Collections.Generic.IDictionary<string, string> Parameters
		{
			get
			{
				return parameters;
			}
			set
			{
				parameters = value;
			}
		}

		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// Like the parameterless constructor, leaves every property null.
		/// </summary>
		protected internal UriParts(nuint dummy)
		{
		}

		public static unsafe long GetParametersHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			return GCHandledObjects.ObjectToGCHandle(parts.Parameters);
		}

		public static unsafe long GetPathHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			return GCHandledObjects.ObjectToGCHandle(parts.Path);
		}

		public static unsafe long GetSchemeHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			return GCHandledObjects.ObjectToGCHandle(parts.Scheme);
		}

		public static unsafe long SetParametersHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			// args[0] is a GC handle whose object must be an IDictionary<string, string>, or the
			// cast throws.
			parts.Parameters = (System.Collections.Generic.IDictionary<string, string>)GCHandledObjects.GCHandleToObject(*args);
			return -1L;
		}

		public static unsafe long SetPathHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			// args[0] is read as a pointer to a null-terminated UTF-16 string and copied into a
			// managed string; a zero pointer yields null.
			parts.Path = Marshal.PtrToStringUni(*(nint*)args);
			return -1L;
		}

		public static unsafe long SetSchemeHandle(long instance, long* args)
		{
			UriParts parts = (UriParts)GCHandledObjects.GCHandleToObject(instance);
			parts.Scheme = Marshal.PtrToStringUni(*(nint*)args);
			return -1L;
		}
	}
}
