/*
 * Keeps the ad formats the rest of the code reads. The static constructor builds the banner and
 * smart banner as SizedAdFormat objects wired to this class's size functions, and makes the
 * interstitial an InterstitialFormat. It then fills a lookup table by reflection through
 * LoadFormats. GetFormat answers from that table, while Banner, SmartBanner and Interstitial come
 * straight from their fields. The Native methods read arguments from a raw slot array, call the
 * matching managed member and return a GC handle to the result, or -1 when there is nothing to
 * return.
 */
namespace AdReporting
{
    using System.Windows;
    using System;
    
    
    internal static class AdFormatRegistry
    {
        internal const double ScaleFactor = 1.5;
        
        /// <summary>
        /// Filled only by LoadFormats, keyed by the enum values whose names matched a reflected
        /// property name.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<GoogleAds.AdFormats, GoogleAds.IAdFormat> formats;
        
        private static GoogleAds.IAdFormat interstitial;
        
        private static GoogleAds.IAdFormat banner;
        
        private static GoogleAds.IAdFormat smartBanner;
        
        static AdFormatRegistry()
        {
            SizedAdFormat bannerFormat;
            SizedAdFormat smartBannerFormat;
            formats = new System.Collections.Generic.Dictionary<GoogleAds.AdFormats, GoogleAds.IAdFormat>();
            // No DisplaySize is set on this format, so its Format text is computed from a zero
            // Size unless DisplaySize is assigned later.
            bannerFormat = new SizedAdFormat();
            bannerFormat.RequestSizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(GetBannerRequestSize);
            bannerFormat.DisplaySizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(GetBannerDisplaySize);
            bannerFormat.Postfix = ResourceStrings.ReadString(1);
            Banner = bannerFormat;
            smartBannerFormat = new SizedAdFormat();
            smartBannerFormat.RequestSizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(GetSmartBannerRequestSize);
            smartBannerFormat.DisplaySizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(GetSmartBannerDisplaySize);
            smartBannerFormat.Postfix = ResourceStrings.ReadString(1);
            SmartBanner = smartBannerFormat;
            Interstitial = new InterstitialFormat();
            LoadFormats();
        }
        
        /// <summary>
        /// Builds a banner fixed at the given size. The size is stored in DisplaySize and also
        /// captured in a DisplaySizeCapture, whose delegate returns it whatever argument it gets.
        /// The request size is worked out later, in Format, by dividing that size by the divisors
        /// read in GetSizedBannerRequestSize.
        /// </summary>
        internal static SizedAdFormat CreateSizedBanner(System.Windows.Size size)
        {
            SizedAdFormat sizedFormat;
            AdFormatRegistry.DisplaySizeCapture capture = new AdFormatRegistry.DisplaySizeCapture();
            capture.capturedSize = size;
            sizedFormat = new SizedAdFormat();
            sizedFormat.DisplaySize = capture.capturedSize;
            sizedFormat.DisplaySizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(capture.ReturnCapturedSize);
            sizedFormat.Postfix = ResourceStrings.ReadString(1);
            sizedFormat.RequestSizeFunc = new System.Func<System.Windows.Size, System.Windows.Size>(GetSizedBannerRequestSize);
            return sizedFormat;
        }
        
        private static void LoadFormats()
        {
            System.Reflection.PropertyInfo[] properties;
            GoogleAds.AdFormats adFormat;
            // GetProperties lists only public properties of the type whose handle
            // AdSettingsTypeBridge returns, in no order the runtime promises.
            properties = System.Type.GetTypeFromHandle(AdSettingsTypeBridge.GetAdSettingsTypeHandle()).GetProperties();
            System.Reflection.PropertyInfo property;
            // The start index and the step are read from ResourceData, so which properties get
            // visited depends on those stored values; the array length bounds the loop.
            for (int index = ResourceData.ReadInt32(4); index < (int)PropertyArrayLength.GetLength(properties); index += ResourceData.ReadInt32(8))
            {
                property = properties[index];
                // Properties whose names don't parse as an AdFormats member are skipped; this
                // TryParse overload matches names case-sensitively.
                if (System.Enum.TryParse<GoogleAds.AdFormats>(property.Name, out adFormat))
                {
                    // Assigns through the indexer rather than Add, so a second LoadFormats run (as
                    // LoadFormatsNative does) overwrites entries instead of throwing. Each value
                    // is read with UIContextHolder.cachedValue as the target object and converted
                    // through AdFormatBridge.
                    formats[adFormat] = AdFormatBridge.AsAdFormat(property.GetValue(UIContextHolder.cachedValue));
                }
            }
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for a format that LoadFormats never stored. Banner,
        /// SmartBanner and Interstitial are kept apart from this table.
        /// </summary>
        internal static GoogleAds.IAdFormat GetFormat(GoogleAds.AdFormats format)
        {
            return formats[format];
        }
        
        internal static GoogleAds.IAdFormat Interstitial
        {
            get
            {
                return interstitial;
            }
            private set
            {
                interstitial = value;
            }
        }
        
        public static GoogleAds.IAdFormat Banner
        {
            get
            {
                return banner;
            }
            private set
            {
                banner = value;
            }
        }
        
        public static GoogleAds.IAdFormat SmartBanner
        {
            get
            {
                return smartBanner;
            }
            private set
            {
                smartBanner = value;
            }
        }
        
        /// <summary>
        /// Divides each axis by its own stored divisor; if both divisors were 2, a 480 by 80 size
        /// would become 240 by 40. CreateSizedBanner formats and GetShrinkBannerSizeNative use it.
        /// </summary>
        private static System.Windows.Size GetSizedBannerRequestSize(System.Windows.Size size)
        {
            return new System.Windows.Size(size.Width / ResourceData.ReadDouble(12), size.Height / ResourceData.ReadDouble(20));
        }
        
        /// <summary>
        /// Does the same division as GetSizedBannerRequestSize but with its own pair of divisors;
        /// GetShrinkSmartBannerSizeNative returns this result.
        /// </summary>
        private static System.Windows.Size GetBannerRequestSize(System.Windows.Size size)
        {
            return new System.Windows.Size(size.Width / ResourceData.ReadDouble(28), size.Height / ResourceData.ReadDouble(36));
        }
        
        /// <summary>
        /// Ignores its argument and returns the same size built from two stored values every time.
        /// </summary>
        private static System.Windows.Size GetBannerDisplaySize(System.Windows.Size size)
        {
            return new System.Windows.Size(ResourceData.ReadDouble(44), ResourceData.ReadDouble(52));
        }
        
        /// <summary>
        /// Divides by a third pair of stored divisors; GetShrinkMediumRectangleSizeNative returns
        /// this result.
        /// </summary>
        private static System.Windows.Size GetSmartBannerRequestSize(System.Windows.Size size)
        {
            return new System.Windows.Size(size.Width / ResourceData.ReadDouble(60), size.Height / ResourceData.ReadDouble(68));
        }
        
        /// <summary>
        /// Keeps the requested width and picks one of three stored heights from the screen side
        /// that the orientation check selects. It needs a running Application whose RootVisual the
        /// bridge turns into a phone frame.
        /// </summary>
        private static System.Windows.Size GetSmartBannerDisplaySize(System.Windows.Size size)
        {
            double screenHeight = System.Windows.Application.Current.Host.Content.ActualHeight;
            Microsoft.Phone.Controls.PhoneApplicationFrame frame = PhoneApplicationFrameBridge.AsPhoneFrame(System.Windows.Application.Current.RootVisual);
            // When the frame's orientation value equals any of three stored values, the content's
            // width replaces its height.
            if ((int)frame.Orientation == ResourceData.ReadInt32(76) || (int)frame.Orientation == ResourceData.ReadInt32(80) || (int)frame.Orientation == ResourceData.ReadInt32(84))
            {
                screenHeight = System.Windows.Application.Current.Host.Content.ActualWidth;
            }
            double bannerHeight;
            // The tiers are tested in order: the first ratio at or below its threshold wins, and a
            // screen past both thresholds gets the last height.
            if (screenHeight / ResourceData.ReadDouble(88) <= ResourceData.ReadDouble(96))
            {
                bannerHeight = ResourceData.ReadDouble(104);
            }
            else
            {
                if (screenHeight / ResourceData.ReadDouble(112) <= ResourceData.ReadDouble(120))
                {
                    bannerHeight = ResourceData.ReadDouble(128);
                }
                else
                {
                    bannerHeight = ResourceData.ReadDouble(136);
                }
            }
            return new System.Windows.Size(size.Width, bannerHeight);
        }
        
        public static unsafe long GetFixedBannerSizeNative(long instance, long* args)
        {
            // args points to a slot that holds a pointer to the Size, hence the double
            // dereference.
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetBannerDisplaySize(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long GetFormatNative(long instance, long* args)
        {
            // The first slot holds the enum value as a 32-bit int. A format that was never loaded
            // throws the same way GetFormat does.
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetFormat(((GoogleAds.AdFormats)(*((int*)args)))));
        }
        
        public static unsafe long GetShrinkBannerSizeNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetSizedBannerRequestSize(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long GetShrinkSmartBannerSizeNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetBannerRequestSize(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long LoadFormatsNative(long instance, long* args)
        {
            LoadFormats();
            return -1;
        }
        
        public static unsafe long GetShrinkMediumRectangleSizeNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetSmartBannerRequestSize(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long GetInterstitialSizeNative(long instance, long* args)
        {
            // Returns GetSmartBannerDisplaySize's orientation-dependent size, so it needs the same
            // running frame.
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetSmartBannerDisplaySize(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long CreateSizedBannerNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(CreateSizedBanner(*((System.Windows.Size*)(*((nint*)args)))));
        }
        
        public static unsafe long GetBannerNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(Banner);
        }
        
        public static unsafe long GetInterstitialNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(Interstitial);
        }
        
        public static unsafe long GetSmartBannerNative(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(SmartBanner);
        }
        
        public static unsafe long SetBannerNative(long instance, long* args)
        {
            // The slot holds a GC handle to the new format, and the cast throws
            // InvalidCastException for anything that isn't an IAdFormat. Replacing Banner leaves
            // the formats table unchanged.
            Banner = ((GoogleAds.IAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long SetInterstitialNative(long instance, long* args)
        {
            Interstitial = ((GoogleAds.IAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        public static unsafe long SetSmartBannerNative(long instance, long* args)
        {
            SmartBanner = ((GoogleAds.IAdFormat)(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
            return -1;
        }
        
        /// <summary>
        /// Closure holder for CreateSizedBanner: each call makes one instance, so each sized banner
        /// keeps its own size.
        /// </summary>
        private sealed class DisplaySizeCapture
        {
            public System.Windows.Size capturedSize;
            
            public DisplaySizeCapture()
            {
            }
            
            /// <summary>
            /// Ignores its argument and returns the size given to CreateSizedBanner.
            /// </summary>
            public System.Windows.Size ReturnCapturedSize(System.Windows.Size size)
            {
                return capturedSize;
            }
        }
    }
}
