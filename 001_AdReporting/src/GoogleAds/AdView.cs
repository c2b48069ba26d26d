using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AdReporting;
using GoogleAds.Debugging;

namespace GoogleAds
{
    /// <summary>
    /// A control that requests and shows banner ads.
    /// </summary>
    public class AdView : UserControl, IAdNotifier
    {
        /// <summary>
        /// Identifies the <see cref="Format" /> dependency property.
        /// </summary>
        private static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(
                "Format",
                typeof (AdFormats?),
                typeof (AdView),
                new PropertyMetadata(null, FormatStringCallback));

        /// <summary>
        /// Identifies the AdUnitID dependency property.
        /// </summary>
        private static readonly DependencyProperty AdUnitIDProperty =
            DependencyProperty.Register
                (
                    "AdUnitID",
                    typeof (String),
                    typeof (AdView),
                    new PropertyMetadata(string.Empty, null)
                );

        /// <summary>
        /// Identifies the params dependency property.
        /// </summary>
        private static readonly DependencyProperty ParametersProperty =
            DependencyProperty.Register
                (
                    "Parameters",
                    typeof (AdRequest),
                    typeof (AdView),
                    new PropertyMetadata(new AdRequest(), null)
                );

        internal DebugPanel InformationPanel;

        internal Grid AdGrid;

        private bool _contentLoaded;

        /// <summary>
        /// The EventHandler to listen to adcontainer onreceivedad event
        /// </summary>
        public event EventHandler<AdEventArgs> ReceivedAd;

        /// <summary>
        /// The EventHandler to listen to adcontainer failedtoreceivead event
        /// </summary>
        public event EventHandler<AdErrorEventArgs> FailedToReceiveAd;

        /// <summary>
        /// The EventHandler to listen to adcontainer showingoverlay event
        /// </summary>
        public event EventHandler<AdEventArgs> ShowingOverlay;

        /// <summary>
        /// The EventHandler to listen to adcontainer DismissingOverlay event
        /// </summary>
        public event EventHandler<AdEventArgs> DismissingOverlay;

        /// <summary>
        /// The EventHandler to listen to adcontainer leavingapplication event
        /// </summary>
        public event EventHandler<AdEventArgs> LeavingApplication;

        public AdView()
        {
            InitializeComponent();
            BindDebugPanel();
            WireEventHandlers();
            // The view model is the DataContext. The AdUnitID binding and the debug panel binding
            // resolve their paths against it, so it must be set before those bindings take effect.
            var viewModel = new AdView2();
            // The view model reports ad events through this delegate. HandleAdEvent turns them
            // into the public events below.
            viewModel.SendEvent = new AdView2.AdEventHandler(HandleAdEvent);
            ViewModel = viewModel;
            var adUnitBinding = new Binding
                {
                    Path = new PropertyPath("AdUnitID"),
                    Mode = (BindingMode)ResourceData.ReadInt32(292)
                };
            SetBinding(AdUnitIDProperty, adUnitBinding);
            SizeChanged += OnSizeChanged;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            // This control listens to its own ReceivedAd event, so the ad grid is shown again
            // whenever an ad arrives.
            ReceivedAd += OnReceivedAd;
        }

        internal AdView(nuint dummy)
        {
        }

        /// <summary>
        /// Updates the view model's ad format when the Format property changes.
        /// </summary>
        /// <param name="dependencyObject">AdView whose Format is being set.</param>
        /// <param name="args">Includes the new Format.</param>
        public static void FormatStringCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var adView = (AdView)dependencyObject;
            var newFormat = (AdFormats)args.NewValue;
            // The format comes from the registry and is stored in the view model. Measure and
            // arrange read it from there, and OnSizeChanged then only resizes it.
            adView.ViewModel.AdFormat = ObjectModelBridge.AsObjectModel(AdFormatRegistry.GetFormat(newFormat));
        }

        /// <summary>
        /// Gets or sets the AdUnitID dependency object.
        /// </summary>
        public string AdUnitID
        {
            get { return (string)GetValue(AdUnitIDProperty); }
            set { SetValue(AdUnitIDProperty, value); }
        }

        /// <summary>
        /// Gets or sets the FormatString dependency object.
        /// </summary>
        public AdFormats? Format
        {
            get { return (AdFormats?)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// GetOrSet the AdRequest dependency object.
        /// </summary>
        public AdRequest Parameters
        {
            get { return (AdRequest)GetValue(ParametersProperty); }
            set { SetValue(ParametersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view model held in the data context.
        /// </summary>
        internal AdView2 ViewModel
        {
            get { return (AdView2)DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Measures the dimension of user control and display the correct amount of content as per the format.
        /// </summary>
        /// <param name="availableSize">Size available for UI rendering.</param>
        /// <returns>Return the new available size for the display</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Before any format is set, the control measures like a plain UserControl. Once a
            // format exists, its DisplaySizeFunc replaces the offered size, so the ad can take
            // less space than it is given.
            if (ViewModel.AdFormat != null)
                availableSize = ViewModel.AdFormat.DisplaySizeFunc(availableSize);
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Arranges the dimension of user control to display the correct amount of content as per the format.
        /// </summary>
        /// <param name="finalSize">Size for this element to render</param>
        /// <returns>Return the new final size for the display</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // This uses the same size rule as measuring, so arrange and measure agree on the ad
            // size.
            if (ViewModel.AdFormat != null)
                finalSize = ViewModel.AdFormat.DisplaySizeFunc(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private void ViewModelOnPropertyChanged(object sender,
                                                System.ComponentModel.PropertyChangedEventArgs
                                                    propertyChangedEventArgs)
        {
            // Only a change to CurrentView starts a cross-fade. Every other view model property is
            // ignored here.
            if (propertyChangedEventArgs.PropertyName != "CurrentView")
            {
                return;
            }

            // Toggle visibility.
            var sb = new Storyboard();
            // CurrentView may be null or some other type. In that case nothing new is added, and
            // any old view still fades out and is removed.
            var newView = ViewModel.CurrentView as ScriptBrowser;
            ScriptBrowser oldView = null;
            // AdGrid.Children[0] is the ad view added by the previous change. It fades from 1 to 0
            // and is removed only after the storyboard completes, so it stays under the new view
            // for the whole fade. With an empty grid, as on the first ad, there is nothing to fade
            // out.
            if (AdGrid.Children.Count > 0)
            {
                oldView = (ScriptBrowser)AdGrid.Children[0];
                sb.Children.Add(CreateFadeOutAnimation(oldView));
                sb.Completed += (o, args) =>
                    {
                        AdGrid.Children.Remove(oldView);
                    };
            }

            if (newView != null)
            {
                // Opacity starts at 0 before the view joins the grid, so it never flashes at full
                // opacity in the frame before the fade-in begins.
                newView.Opacity = 0;
                sb.Children.Add(CreateFadeInAnimation(newView));
                // The new view takes taps again only when the whole storyboard completes. That
                // happens after the longest child animation, which is the 1 s fade of the old
                // view, not the 0.25 s fade-in.
                sb.Completed += (o, args) =>
                    {
                        newView.IsHitTestVisible = true;
                    };
                // The new view is added after the old one, so it sits on top of it in the grid
                // while both are present.
                AdGrid.Children.Add(newView);
            }

            // The storyboard starts one tick later, about 16 ms or roughly one frame at 60 fps, so
            // that the view just added to AdGrid is in the visual tree before its animation
            // targets it.
            var startTimer = new DispatcherTimer();
            startTimer.Interval = TimeSpan.FromMilliseconds(16);
            startTimer.Tick += (o, args) =>
            {
                // Both views ignore taps while the cross-fade runs, so a tap cannot land on an ad
                // that is half faded.
                if (oldView != null)
                {
                    oldView.IsHitTestVisible = false;
                }
                if (newView != null)
                {
                    newView.IsHitTestVisible = false;
                }
                sb.Begin();
                startTimer.Stop();
            };
            startTimer.Start();
        }

        private DoubleAnimation CreateFadeOutAnimation(DependencyObject targetView)
        {
            // The old view fades over 1 s. The new view on top fades in over 0.25 s and covers it
            // long before the old view is removed.
            var animation = new DoubleAnimation
                {
                    From = 1,
                    To = 0,
                    Duration = new Duration(TimeSpan.FromSeconds(1)),
                    AutoReverse = false
                };
            Storyboard.SetTarget(animation, targetView);
            Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
            return animation;
        }
        
        private DoubleAnimation CreateFadeInAnimation(DependencyObject targetView)
        {
            var animation = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = new Duration(TimeSpan.FromSeconds(0.25f)),
                AutoReverse = false
            };
            Storyboard.SetTarget(animation, targetView);
            Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
            return animation;
        }

        /// <summary>
        /// Fits the ad format to the new size and loads an ad.
        /// </summary>
        /// <param name="sender">AdView which tiggers the SizeChanged event.</param>
        /// <param name="e">Includes the new size</param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // In the designer no ad is requested. The content is replaced by a stretched
            // placeholder text on every size change.
            if (DesignMode.IsInDesignMode)
            {
                LoadPlaceholder();
                return;
            }

            // When no Format was set, the first size seen decides a sized banner. Later size
            // changes keep that format and only update its DisplaySize.
            if (ViewModel.AdFormat == null)
                ViewModel.AdFormat = AdFormatRegistry.CreateSizedBanner(e.NewSize);
            AdGrid.Visibility = Visibility.Visible;
            if (ViewModel.WebView != null)
            {
                ViewModel.WebView.Visibility = Visibility.Visible;
            }
            // Every size change clears the current view and requests a fresh ad, so resizing the
            // control triggers a new load each time.
            ViewModel.CurrentView = null;
            ViewModel.AdFormat.DisplaySize = e.NewSize;
            ViewModel.LoadAd();
        }

        /// <summary>
        /// Handler to turn on the visibility of the ad grid so that
        /// the google ad could be displayed.
        /// </summary>
        /// <param name="sender">AdView which tiggers the OnReceivedAd event.</param>
        /// <param name="e">Includes event name</param>
        private void OnReceivedAd(object sender, AdEventArgs e)
        {
            AdGrid.Visibility = Visibility.Visible;
        }

        private void LoadPlaceholder()
        {
            var viewBox = new Viewbox();
            var placeholderText =
                new TextBlock
                    {
                        Text = "Google Ad",
                        Foreground = new SolidColorBrush(Color.FromArgb(255, 29, 166, 186))
                    };
            viewBox.Child = placeholderText;
            viewBox.Stretch = Stretch.Fill;
            Content = viewBox;
        }

        /// <summary>
        /// Requests and loads an ad with the given request.
        /// </summary>
        /// <param name="adRequest">Call adview to load ad.</param>
        public void LoadAd(AdRequest adRequest)
        {
            // This passes the caller's request straight to the view model. The Parameters property
            // is not used here.
            ViewModel.LoadAd(adRequest);
        }

        private void WireEventHandlers()
        {
            // Each event starts with an empty handler, so it is never null unless a caller removes
            // that handler.
            ReceivedAd = delegate { };
            FailedToReceiveAd = delegate { };
            ShowingOverlay = delegate { };
            DismissingOverlay = delegate { };
            LeavingApplication = delegate { };
        }

        /// <summary>
        /// Raises the public event that matches the reported ad event on the UI thread.
        /// </summary>
        /// <param name="kind">Kind of ad event.</param>
        /// <param name="error">AdErrorCode received from the ad manager.</param>
        internal void HandleAdEvent(Priority kind, AdErrorCode error)
        {
            // The public events are always raised through UISyncContext, so handlers can touch UI
            // elements whichever thread reported the event.
            UISyncContext.Post(
                () =>
                    {
                        switch (kind)
                        {
                            case Priority.ReceivedAd:
                                if (ReceivedAd != null)
                                {
                                    ReceivedAd(this, new AdEventArgs());
                                }
                                break;

                            case Priority.ShowingOverlay:
                                if (ShowingOverlay != null)
                                {
                                    ShowingOverlay(this, new AdEventArgs());
                                }
                                break;

                            case Priority.DismissingOverlay:
                                if (DismissingOverlay != null)
                                {
                                    DismissingOverlay(this, new AdEventArgs());
                                }
                                break;

                            case Priority.LeavingApplication:
                                if (LeavingApplication != null)
                                {
                                    LeavingApplication(this, new AdEventArgs());
                                }
                                break;

                            // Any kind not listed above is reported as a failure. The error code
                            // is used only in this case.
                            default:
                                if (FailedToReceiveAd != null)
                                {
                                    FailedToReceiveAd(this, new AdErrorEventArgs { ErrorCode = error });
                                }
                                break;
                        }
                    });
        }

        private void BindDebugPanel()
        {
            var informationBinding = new Binding
                {
                    Path = new PropertyPath(ResourceStrings.ReadString(104)),
                    Mode = (BindingMode)ResourceData.ReadInt32(276)
                };
            InformationPanel.SetBinding(DebugPanel.AdInformationProperty, informationBinding);
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri(ResourceStrings.ReadString(131), UriKind.Relative));
            InformationPanel = (DebugPanel)FindName(ResourceStrings.ReadString(208));
            AdGrid = (Grid)FindName(ResourceStrings.ReadString(229));
        }
    }
}
