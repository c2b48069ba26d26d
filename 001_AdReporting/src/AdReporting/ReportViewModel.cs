/*
 * Holds the ad response shown in the report dialog and exposes two commands, which the dialog's
 * Report and Copy buttons run. Both commands read the DebugInfo text from AdInformation: one
 * passes it to an AdReportClient and the other puts it on the clipboard. AdInformation must be set
 * before either command runs, or reading DebugInfo throws.
 */
using System.Linq.Expressions;
using System.Windows;

namespace AdReporting
{
    internal class ReportViewModel : ObservableBase
    {
        #region Constructors

        public ReportViewModel()
        {
            this.ReportCommand = new ActionCommand(this.OnReport);
            this.CopyToClipboardCommand = new ActionCommand(this.OnCopyToClipboard);
            // The client gets whatever PendingLoadHolder.PendingLoad holds at the moment this view
            // model is constructed.
            this._adReportClient = new AdReportClient(PendingLoadHolder.PendingLoad);
        }

        #endregion

        #region Properties

        private readonly AdReportClient _adReportClient;

        private ActionCommand _reportCommand;
        
        public ActionCommand ReportCommand
        {
            get { return _reportCommand; }
            set { _reportCommand = value; }
        }

        private ActionCommand _copyToClipboardCommand;
 
        public ActionCommand CopyToClipboardCommand
        {
            get { return _copyToClipboardCommand; }
            set { _copyToClipboardCommand = value; }
        }

        private AdResponse _adInformation;

        public AdResponse AdInformation
        {
            get
            {
                return this._adInformation;
            }
            set
            {
                this._adInformation = value;
                this.RaisePropertyChanged(() => this.AdInformation);
            }
        }
        #endregion

        #region Functions

        void OnReport()
        {
            // Only the DebugInfo string of the current ad goes into the report.
            this._adReportClient.ReportAd(this.AdInformation.DebugInfo);
        }

        void OnCopyToClipboard()
        {
            Clipboard.SetText(this.AdInformation.DebugInfo);
        }

        #endregion
    }
}
