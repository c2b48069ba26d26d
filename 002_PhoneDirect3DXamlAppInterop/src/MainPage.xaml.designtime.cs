using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace PhoneDirect3DXamlAppInterop
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Loads the page's markup at most once per instance and binds the root grid, to which the
        /// banner is added.
        /// </summary>
        internal System.Windows.Controls.Grid LayoutRoot;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/PhoneDirect3DXamlAppInterop;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
        }
    }
}
