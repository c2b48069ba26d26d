using System;
using System.Windows;
using System.Windows.Controls;

namespace AdReporting
{
    internal partial class ReportDialog : UserControl
    {
        #region Properties

        /// <summary>
        /// Stored as the DataContext, so the XAML bindings and the button handlers share one view
        /// model; returns null if DataContext holds another type.
        /// </summary>
        public ReportViewModel ViewModel
        {
            get { return this.DataContext as ReportViewModel; }
            set { this.DataContext = value; }
        }

        #endregion

        #region Constructors

        public ReportDialog()
        {
            // Must be set before any click can arrive, so raising CloseRequested never hits a null
            // delegate.
            CloseRequested = delegate
            {
                // Needed to prevent a null pointer exception if we try to close before the consumer has set their handler
            };

            InitializeComponent();

            reportButton.Click += ReportButtonClick;
            copyButton.Click += CopyButtonOnClick;
            closeButton.Click += CloseButtonOnClick;
        }

        protected internal ReportDialog(nuint dummy)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Provides an event to listen for when the close button is clicked
        /// </summary>
        public event EventHandler<EventArgs> CloseRequested;

        /// <summary>
        /// Each button handler assumes ViewModel has been set; clicking before then throws.
        /// </summary>
        private void CopyButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            this.ViewModel.CopyToClipboardCommand.Execute(null);
        }

        private void ReportButtonClick(object sender, RoutedEventArgs routedEventArgs)
        {
            this.ViewModel.ReportCommand.Execute(null);
        }

        /// <summary>
        /// The dialog never hides itself; the subscriber decides how to close it.
        /// </summary>
        private void CloseButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            this.CloseRequested(this, EventArgs.Empty);
        }

        #endregion
    }
}
