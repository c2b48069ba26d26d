/*
 * Extends AdResponse with a refresh rate. The public constructor loads the rate from ResourceData,
 * while the bridge constructor leaves it at zero. Proxies read and write the rate by GC handle.
 */
namespace AdReporting {
    using global::System;
    using global::System.Diagnostics;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.IO;
    using global::System.Text.RegularExpressions;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using global::System.Reflection;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::System.Windows.Markup;
    using global::System.Windows.Media.Animation;
    using global::WinRTBridge;
    using global::System.Reflection.Emit;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.WindowsRuntime;
    using global::System.Windows.Controls;
    using global::System.ComponentModel;
    using global::System.Windows.Input;
    using global::GoogleAds;
    
    
    internal class RefreshingAdInformation : AdReporting.AdResponse {
        
        private int refreshRate;
        
        public RefreshingAdInformation() {
            // Read from a fixed ResourceData offset each time an instance is built with this
            // constructor.
            RefreshRate = AdReporting.ResourceData.ReadInt32(484);
        }
        
        public int RefreshRate {
            get {
                return refreshRate;
            }
            set {
                refreshRate = value;
            }
        }
        
        /// <summary>
        /// Does not touch refreshRate, so instances built this way start with a rate of 0 until it
        /// is set.
        /// </summary>
        protected internal RefreshingAdInformation(nuint dummy) : 
                base(dummy) {
        }
        
        public static unsafe long ProxyGetRefreshRate(long instance, long* args) {
            // The int is boxed before it is turned into a handle.
            return GCHandledObjects.ObjectToGCHandle(GCHandledObjects.GCHandleToObject<AdReporting.RefreshingAdInformation>(instance).RefreshRate);
        }
        
        public static unsafe long ProxySetRefreshRate(long instance, long* args) {
            // Reads the first four bytes of the slot as the new rate, with no range check.
            GCHandledObjects.GCHandleToObject<AdReporting.RefreshingAdInformation>(instance).RefreshRate = *(int*)args;
            return -1;
        }
    }
}
