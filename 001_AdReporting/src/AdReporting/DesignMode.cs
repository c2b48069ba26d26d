using System.ComponentModel;
using System.Windows;

namespace AdReporting
{
    /// <summary>
    /// Design mode detection utility.
    /// </summary>
    internal class DesignMode
    {
        public DesignMode ()
        {
        }

        protected internal DesignMode (nuint dummy)
        {
        }

        /// <summary>
        /// Returns true if the app is running in design mode inside of visual studio.
        /// </summary>
        public static bool IsInDesignMode
        {
            get {
                // Reflects whether the code runs inside a design tool rather than on a device.
                return DesignerProperties.IsInDesignTool;
            }
        }
    }
}
