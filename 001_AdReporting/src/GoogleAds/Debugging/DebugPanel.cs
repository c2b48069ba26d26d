using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AdReporting;
using GoogleAds.Logging;
using Microsoft.Phone.Controls;

namespace GoogleAds.Debugging
{
/// <summary>
/// A debug panel placed on top of the unity player on windows phone. Shows an
/// info popup about the current ad after a horizontal swipe.
/// </summary>
public class DebugPanel : ContentControl
    {
        #region DependencyPropery Boilerplate

        internal static readonly DependencyProperty AdInformationProperty =
                DependencyProperty.Register("AdInformation",
                                            Type.GetTypeFromHandle(ReferencedTypeEightHandle.GetTypeHandle()),
                                            typeof(DebugPanel),
                                            new PropertyMetadata(PropertyChangedHolder.changedCallback));

        #endregion

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DebugPanel));

        private const int ScrollMargin = 10;
        private const int EdgeWidth = 100;
        private const double InfoPanelWidth = 40;
        private const int OpenGestureBounceLimit = 3;

        /// <summary>
        /// Collapsed and Expanded double as the two ends of the swipe: the constraint field names
        /// the threshold the gesture is expected to cross next.
        /// </summary>
        internal enum PanelState
        {
            Collapsed = 0,
            Expanded = 1,
        }

        private readonly ReportDialog _infoPanelView;
        private readonly Popup _infoPanel;

        private PanelState _manipulationSlideDirection;
        private PanelState _manipulationSlideConstraint;
        private double _manipulationCloseX;
        private double _manipulationOpenX;
        private int _manipulationMoveBounceCountdown;
        private double _manipulationStartX;

        public DebugPanel()
        {
            // In design mode no popup is built and no handlers are attached, so every field stays
            // unset and the panel is inert.
            if (DesignMode.IsInDesignMode)
            {
                return;
            }

            _infoPanel = new Popup();

            _infoPanelView = new ReportDialog();
            // The dialog is sized from the host content's current actual size, read once at
            // construction, so it does not follow later size changes.
            _infoPanelView.Width = Application.Current.Host.Content.ActualWidth - ResourceData.ReadDouble(888);
            _infoPanelView.Height = Application.Current.Host.Content.ActualHeight - ResourceData.ReadDouble(896);

            _infoPanel.Child = _infoPanelView;
            // The popup is placed by fixed offsets rather than by layout, since a Popup is not
            // positioned by its parent's layout.
            _infoPanel.HorizontalOffset = ResourceData.ReadDouble(904);
            _infoPanel.VerticalOffset = ResourceData.ReadDouble(912);

            _infoPanelView.CloseRequested += (s, ea) => ContractInfoPanel();

            // Handlers are added through AddHandler so the third argument can decide whether they
            // also receive events already marked handled by child elements.
            AddHandler(ManipulationStartedEvent,
                       new EventHandler<ManipulationStartedEventArgs>(OnManipulationStarted),
                       ResourceData.ReadInt32(920) != 0);
            AddHandler(ManipulationDeltaEvent,
                       new EventHandler<ManipulationDeltaEventArgs>(OnManipulationDelta),
                       ResourceData.ReadInt32(924) != 0);
            AddHandler(ManipulationCompletedEvent,
                       new EventHandler<ManipulationCompletedEventArgs>(OnManipulationCompleted),
                       ResourceData.ReadInt32(928) != 0);
        }

        internal DebugPanel(nuint dummy)
        {
        }

        internal AdResponse AdInformation
        {
            get { return (AdResponse) GetValue(AdInformationProperty); }
            set { SetValue(AdInformationProperty, value); }
        }

        /// <summary>
        /// Setup for the manipulation gesture, ensuring that the manipulation is in a clean state.
        /// </summary>
        protected void OnManipulationStarted(object sender,
                                             ManipulationStartedEventArgs ea)
        {
            Logger.LogTrace("started manipulation", ExceptionHolder.LastException);

            // The gesture origin anchors every threshold for this manipulation.
            _manipulationStartX = ea.ManipulationOrigin.X;

            // Both thresholds are derived from the start point, so nothing is left from the
            // previous gesture.
            _manipulationCloseX = _manipulationStartX;
            _manipulationOpenX = _manipulationStartX + ResourceData.ReadDouble(796);
            _manipulationSlideConstraint = (PanelState) ResourceData.ReadInt32(804);
            _manipulationSlideDirection = (PanelState) ResourceData.ReadInt32(808);
        }

        /// <summary>
        /// Tracks the gesture against the close and open anchors, as measured by _manipulationOpenX and
        /// _manipulationCloseX, and counts each crossing of them.
        /// </summary>
        protected void OnManipulationDelta(object sender,
                                           ManipulationDeltaEventArgs ea)
        {
            // Where is the gesture now: its start plus how far the user dragged.
            double currentX = _manipulationStartX + ea.CumulativeManipulation.Translation.X;

            // Bounce protection: while the gesture moves away from the threshold it is heading for, the
            // close and open thresholds are pushed along with it.
            if (currentX < _manipulationCloseX &&
                _manipulationSlideConstraint == PanelState.Collapsed)
            {
                _manipulationCloseX = currentX;
                _manipulationOpenX = currentX + ResourceData.ReadDouble(812);
            }
            else if (currentX > _manipulationOpenX &&
                     (int) _manipulationSlideConstraint == ResourceData.ReadInt32(820))
            {
                _manipulationOpenX = currentX;
                _manipulationCloseX = currentX - ResourceData.ReadDouble(824);
            }

            // Either the user dragged past the open threshold.
            if (currentX > _manipulationOpenX && _manipulationSlideConstraint == PanelState.Collapsed)
            {
                _manipulationSlideConstraint = (PanelState) ResourceData.ReadInt32(832);
                _manipulationMoveBounceCountdown += ResourceData.ReadInt32(836);
            }
            // Or the user dragged back past the close threshold.
            else if (currentX < _manipulationCloseX &&
                     (int) _manipulationSlideConstraint == ResourceData.ReadInt32(840))
            {
                _manipulationSlideConstraint = (PanelState) ResourceData.ReadInt32(844);
                _manipulationMoveBounceCountdown += ResourceData.ReadInt32(848);
            }
        }

        /// <summary>
        /// Decides if we should show the info panel based on all the gesture input.
        /// </summary>
        protected void OnManipulationCompleted(object sender,
                                               ManipulationCompletedEventArgs ea)
        {
            Logger.LogTrace("completed manipulation", ExceptionHolder.LastException);

            // The swipe counts as intentional only when the crossing count exceeds the stored
            // limit; shorter or hesitant drags leave the popup closed.
            if (_manipulationMoveBounceCountdown > ResourceData.ReadInt32(852))
            {
                Logger.LogInfo("submitted for slide completion", ExceptionHolder.LastException);
                ExpandInfoPanel();
            }
            else
            {
                Logger.LogTrace("withheld slide completion from unintentional swipe", ExceptionHolder.LastException);
            }

            // Resetting here means each gesture is judged only on the crossings counted during
            // that gesture.
            _manipulationMoveBounceCountdown = ResourceData.ReadInt32(856);
        }

        /// <summary>
        /// Detects the horizontal direction given two sequential delta manipulation points.
        /// </summary>
        /// <param name="e">delta manipulation values</param>
        private PanelState GetHorizontalDirection(ManipulationDeltaEventArgs e)
        {
            if (e.DeltaManipulation.Translation.X > ResourceData.ReadDouble(860))
            {
                return (PanelState) ResourceData.ReadInt32(868);
            }

            return (PanelState) ResourceData.ReadInt32(872);
        }

        /// <summary>
        /// Swaps the slide constraint and the slide direction.
        /// </summary>
        private void FlipOpenSwitches()
        {
            // Plain swap of two fields; calling it twice restores the original values.
            PanelState tmp = _manipulationSlideConstraint;
            _manipulationSlideConstraint = _manipulationSlideDirection;
            _manipulationSlideDirection = tmp;
        }

        /// <summary>
        /// Shows the info panel which reliably appearing above unity.
        /// </summary>
        private void ExpandInfoPanel()
        {
            // A fresh view model is built on every open, so the dialog shows the ad information
            // current at the time of the swipe rather than when the panel was created.
            _infoPanelView.DataContext = new ReportViewModel
            {
                AdInformation = AdInformation
            };
            _infoPanel.IsOpen = ResourceData.ReadInt32(876) != 0;

            var frame = (PhoneApplicationFrame) Application.Current.RootVisual;
            var page = (PhoneApplicationPage) frame.Content;
            // Subscribes on whichever page is the frame's content at the moment of opening; the
            // handler casts its sender back to that page to unsubscribe.
            page.BackKeyPress += PageOnBackKeyPress;
        }

        /// <summary>
        /// Hides the info panel.
        /// </summary>
        private void ContractInfoPanel()
        {
            _infoPanel.IsOpen = ResourceData.ReadInt32(880) != 0;
            // However the popup was closed, the page's back key is the page's own again.
            var page = (PhoneApplicationPage) ((PhoneApplicationFrame) Application.Current.RootVisual).Content;
            page.BackKeyPress -= PageOnBackKeyPress;
        }

        private void PageOnBackKeyPress(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            var page = (PhoneApplicationPage) sender;
            // The handler removes itself before deciding on cancel, so only the first back press
            // after the popup opens is intercepted: it closes the popup instead of leaving the
            // page. A later open subscribes again.
            page.BackKeyPress -= PageOnBackKeyPress;
            ContractInfoPanel();

            cancelEventArgs.Cancel = ResourceData.ReadInt32(884) != 0;
        }
    }
}
