/*
 * Loads the report dialog's markup once per instance, then binds its copy, report and close
 * buttons by name into fields.
 */
using System.Windows;
using System.Windows.Controls;

namespace AdReporting
{
    internal partial class ReportDialog : UserControl
    {
        internal System.Windows.Controls.Button copyButton;
        internal System.Windows.Controls.Button reportButton;
        internal System.Windows.Controls.Button closeButton;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/GoogleAds;component/AdReporting/ReportDialog.xaml", System.UriKind.Relative));
            this.copyButton = ((System.Windows.Controls.Button)(this.FindName("copyButton")));
            this.reportButton = ((System.Windows.Controls.Button)(this.FindName("reportButton")));
            this.closeButton = ((System.Windows.Controls.Button)(this.FindName("closeButton")));
        }
    }
}
