/*
 * An interstitial format whose Format text is a fixed resource string with no size calculation;
 * GetInterstitialFormatNative reads it from the object behind a GC handle.
 */
namespace AdReporting
{
    
    
    internal class InterstitialFormat : GoogleAds.IAdFormat
    {
        public InterstitialFormat()
        {
        }
        
        public string Format
        {
            get
            {
                return ResourceStrings.ReadString(29);
            }
        }
        
        protected internal InterstitialFormat(System.UIntPtr dummy)
        {
        }
        
        public static unsafe long GetInterstitialFormatNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((InterstitialFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(instance))).Format);
        }
    }
}
