/*
 * Keeps one process-wide IDeviceIdentity, which starts as a StoreAppInfo and can be replaced
 * through Instance or SetInstanceHandle; readers get the last value stored.
 */
namespace AdReporting
{
	internal static class InstanceProvider
	{
		private static IDeviceIdentity currentInstance;

		static InstanceProvider()
		{
			Instance = new StoreAppInfo();
		}

		public static IDeviceIdentity Instance
		{
			get
			{
				return currentInstance;
			}
			set
			{
				currentInstance = value;
			}
		}

		public static unsafe long GetInstanceHandle(long instance, long* args)
		{
			return WinRTBridge.GCHandledObjects.ObjectToGCHandle(Instance);
		}

		public static unsafe long SetInstanceHandle(long instance, long* args)
		{
			// A handle to an object that is not an IDeviceIdentity makes this cast throw
			// InvalidCastException.
			Instance = (IDeviceIdentity)WinRTBridge.GCHandledObjects.GCHandleToObject(*args);
			return -1L;
		}
	}
}
