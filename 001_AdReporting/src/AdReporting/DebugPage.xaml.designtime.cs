/*
 * Loads the page's XAML only once, guarded by _contentLoaded, then fetches the elements named
 * DebugPanel and BackButton into their fields.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace AdReporting
{
    internal partial class DebugPage : PhoneApplicationPage
    {
        private static readonly DependencyProperty CanGoBackProperty;
        internal GoogleAds.Debugging.DebugPanel debugPanel;
        internal System.Windows.Controls.Button goBackButton;
        private bool _contentLoaded;
              
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/GoogleAds;component/ADUI/Debugging/DebugPage.xaml", System.UriKind.Relative));
            this.debugPanel = ((GoogleAds.Debugging.DebugPanel)(this.FindName("DebugPanel")));
            this.goBackButton = ((System.Windows.Controls.Button)(this.FindName("BackButton")));
        }
    }
}
