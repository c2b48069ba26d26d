/*
 * Shows a debug panel for an ad overlay view model that is handed over through SharedDictionary.
 * On arrival, the page reads an ID from the query string, takes the stored AdOverlayView and
 * removes its entry. It then sets that view model as DataContext and calls RaiseShow. The panel
 * binds one-way to its AdInformation, and leaving the page calls RaiseHide.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using GoogleAds.Debugging;
using GoogleAds.Logging;
using GoogleAds.Logging.Targets;
using Microsoft.Phone.Controls;
using System.Windows;

namespace AdReporting
{
    internal partial class DebugPage : PhoneApplicationPage
    {
        private AdOverlayView _viewModel;

        static DebugPage()
        {
            CanGoBackProperty = DependencyProperty.Register("CanGoBack", typeof (bool), typeof (DebugPage),
                                                            new PropertyMetadata(true, PropertyChangedHolder.changedCallback));
        }

        public DebugPage()
        {
            InitializeComponent();
            goBackButton.Click += HandleGoBack;
            // The binding path resolves against DataContext, so the panel fills once ViewModel is
            // set.
            debugPanel.SetBinding(DebugPanel.AdInformationProperty,
                                  new Binding("AdInformation") { Mode = BindingMode.OneWay });
        }

        protected internal DebugPage(nuint dummy)
        {
        }

        public AdOverlayView ViewModel
        {
            get { return (AdOverlayView)DataContext; }
            set { DataContext = value; }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // The view model is cached here because its shared entry is removed below, so
            // returning to this page cannot look it up again.
            if (_viewModel == null)
            {
                string viewModelIndex = "debugConsoleStateIndex";
                string viewModelID = this.NavigationContext.QueryString[viewModelIndex];
                if (!SharedDictionary.Instance.ContainsKey(viewModelID))
                {
                    // An unknown ID leaves nothing to show, so the page returns at once.
                    NavigationService.GoBack();
                    return;
                }

                _viewModel = (AdOverlayView)SharedDictionary.Instance[viewModelID];

                SharedDictionary.Instance.Remove(viewModelID);

            }
            ViewModel = _viewModel;
            ViewModel.RaiseShow();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.RaiseHide();
            }
            base.OnNavigatedFrom(e);
        }

        private void HandleGoBack(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
    }
}
