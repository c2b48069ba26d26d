/*
 * Supplies property-change notification for bindable objects such as AdView2. Subscribers are
 * merged into one delegate field through a lock-free compare-and-swap loop. RaisePropertyChanged
 * invokes that delegate with a property name, given either as a string or taken from a lambda that
 * reads the property. Static Proxy methods let bridge callers add and remove handlers and raise
 * notifications by GC handle.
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
    
    
    /// <summary>
    /// Base for bindable objects: the handler field always holds at least a no-op delegate when
    /// built with the public constructor.
    /// </summary>
    internal class ObservableBase : System.ComponentModel.INotifyPropertyChanged {
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Shared by every instance built with the public constructor; its target does nothing.
        /// </summary>
        private static System.ComponentModel.PropertyChangedEventHandler emptyHandler = new System.ComponentModel.PropertyChangedEventHandler(IgnorePropertyChanged);
        
        public ObservableBase() {
            propertyChanged = emptyHandler;
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                // Reads the field, builds the combined delegate, and swaps it in only if the field
                // still holds what was read. If another thread changed the field in between, the
                // loop retries with the newer value. When the field is null, Combine returns the
                // new handler alone.
                System.ComponentModel.PropertyChangedEventHandler h = propertyChanged;System.ComponentModel.PropertyChangedEventHandler h0; do {h0 = h;
                h = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler) System.Delegate.Combine(h0, value), h);} while((object)h != (object)h0);
            }
            remove {
                // Same retry loop as add. Removing the last subscriber leaves the field null again
                // on a bridge-built instance, while an instance from the public constructor keeps
                // the no-op handler.
                System.ComponentModel.PropertyChangedEventHandler h = propertyChanged;System.ComponentModel.PropertyChangedEventHandler h0; do {h0 = h;
                h = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler) System.Delegate.Remove(h0, value), h);} while((object)h != (object)h0);
            }
        }
        
        public void RaisePropertyChanged(string propertyName) {
            // An instance built with the nuint constructor has no handler until one is added.
            if(propertyChanged != null) {
                    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Takes the name from an expression such as () =&gt; this.Width, which gives "Width". A
        /// body wrapped in a unary node, such as a conversion, is unwrapped first. Any body that is
        /// still not a member access throws InvalidCastException.
        /// </summary>
        public void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> propertyExpression) {
            System.Linq.Expressions.LambdaExpression lambda = propertyExpression;
            System.Linq.Expressions.MemberExpression memberExpression;
            if((lambda.Body as System.Linq.Expressions.UnaryExpression)!=null) {
                    var unaryExpression = ((System.Linq.Expressions.UnaryExpression)(lambda.Body));
                    memberExpression = ((System.Linq.Expressions.MemberExpression)(unaryExpression.Operand));
            }
            else {
                    memberExpression = ((System.Linq.Expressions.MemberExpression)(lambda.Body));
            }
            RaisePropertyChanged(memberExpression.Member.Name);
        }
        
        protected virtual void OnPropertyChanged(string propertyName) {
            // The field is copied to a local before the null check, so the delegate that is
            // invoked is the one that was checked.
            System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
            if(handler != null) {
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        private static void IgnorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
        }
        
        /// <summary>
        /// Bridge constructor: it leaves the handler field null until a subscriber is added.
        /// </summary>
        protected internal ObservableBase(nuint dummy) {
        }
        
        public static unsafe long ProxyAddPropertyChanged(long instance, long* args) {
            // Slot 0 holds a GC handle to the handler to add.
            GCHandledObjects.GCHandleToObject<AdReporting.ObservableBase>(instance).PropertyChanged += (global::System.ComponentModel.PropertyChangedEventHandler)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
        
        public static unsafe long ProxyOnPropertyChanged(long instance, long* args) {
            GCHandledObjects.GCHandleToObject<AdReporting.ObservableBase>(instance).OnPropertyChanged(Marshal.PtrToStringUni(*(System.IntPtr*)(args)));
            return -1;
        }
        
        public static unsafe long ProxyIgnorePropertyChanged(long instance, long* args) {
            // Static target, so instance is not read; slots 0 and 1 hold the handles of the sender
            // and the event args.
            AdReporting.ObservableBase.IgnorePropertyChanged(GCHandledObjects.GCHandleToObject(*args), (global::System.ComponentModel.PropertyChangedEventArgs)GCHandledObjects.GCHandleToObject(args[1]));
            return -1;
        }
        
        public static unsafe long ProxyRaisePropertyChanged(long instance, long* args) {
            // Slot 0 holds a pointer to the property name as a UTF-16 string.
            GCHandledObjects.GCHandleToObject<AdReporting.ObservableBase>(instance).RaisePropertyChanged(Marshal.PtrToStringUni(*(System.IntPtr*)(args)));
            return -1;
        }
        
        public static unsafe long ProxyRemovePropertyChanged(long instance, long* args) {
            // Slot 0 holds a GC handle to the handler to remove; the removal uses the same retry
            // loop as the event's remove accessor.
            GCHandledObjects.GCHandleToObject<AdReporting.ObservableBase>(instance).PropertyChanged -= (global::System.ComponentModel.PropertyChangedEventHandler)GCHandledObjects.GCHandleToObject(*args);
            return -1;
        }
    }
}
