using System;
using Windows.ApplicationModel.Store;

namespace AdReporting
{
#if !UNITY_WSA && !UNITY_WP8
    public
#endif
    class StoreAppInfo : IDeviceIdentity
    {
        public Guid DeviceId
        {
            get
            {
                return CurrentApp.AppId;
            }
        }

        public string GetDeviceName()
        {
            return CurrentApp.GetAppReceiptAsync().GetAwaiter().GetResult();
        }
    }
}
