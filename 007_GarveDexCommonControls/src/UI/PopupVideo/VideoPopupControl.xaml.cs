/*
 * Shows a short looping help video in a popup beside a button. StartPopupWindow waits a few
 * seconds and then, if the button's window is still active, opens a popup that stays out of the
 * topmost layer and follows that window as it moves or resizes. Open starts playback and schedules
 * an automatic close; the close button, the "got it" button and the global help-button event also
 * close it. Only the "got it" and help-event closes record the version for the helper, and a
 * slider shows progress and allows seeking.
 */
using GarveDex.DataAnalytics.GoogleAnalytics;
using GarveDex.HelpWindow.Events;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Common;
using Prism.Events;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;

namespace GarveDex.CommonControls.UI.PopupVideo
{
   public partial class VideoPopupControl : UserControl
    {
        private DispatcherTimer _progressTimer;
        private bool _mediaIsPlaying = false;
        private bool _isDragging = false;

        /// <summary>
        /// Version recorded by Close(true), so that the popup is not offered again for it.
        /// </summary>
        int _versionMinor;
        /// <summary>
        /// Seconds StartPopupWindow waits before it opens the popup.
        /// </summary>
        private const int _waitToStart = 6;
        /// <summary>
        /// Seconds after Open before the popup closes itself.
        /// </summary>
        private const int _waitToClose = 14;

        /// <summary>
        /// Use this to close this by other classes
        /// Use Singleton only within this class
        /// </summary>
        public static VideoPopupControl Singleton = null;

        //Preload properties
        private bool _isMediaPreloaded = false;

        VideoPopupControlVm _vm;

        // In VideoPopupControl.xaml.cs
        public static void StartPopupWindow(Button popupButton, int versionMinor, string gaKey)
        {
            // Without a button there is nothing to anchor the popup to, so the call does nothing.
            if (popupButton == null)
            {
                return;
            }

            // One-shot timer: every path through its Tick handler stops it, so each call opens the
            // popup at most once.
            var autoCloseTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(_waitToStart) };
            VideoPopupControl videoControl = new VideoPopupControl(versionMinor, new VideoPopupControlVm { GaKey = gaKey });

            // Preload the media here so that it is ready to play
            videoControl.Preload();

            autoCloseTimer.Tick += (s, e) =>
            {
                // If the user switched to another window during the wait, the popup is dropped.
                // When the button is in no window, windowToFollow is null and the popup still
                // opens, but does not follow a window.
                Window windowToFollow = Window.GetWindow(popupButton);
                if (windowToFollow != null && !windowToFollow.IsActive)
                {
                    autoCloseTimer.Stop();
                    return;
                }

                // With Placement Right the popup's left edge starts at the button's right edge. An
                // offset of minus the control width plus 33 pulls the popup back over the button
                // side; for example, a control 400 wide gives -367.
                NonTopmostPopup popup = new NonTopmostPopup
                {
                    PlacementTarget = popupButton,
                    Placement = PlacementMode.Right,
                    StaysOpen = true,
                    AllowsTransparency = true,
                    PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.None,
                    HorizontalOffset = -videoControl.Width + 33,
                };

                // Explicitly set the popup to be non-topmost right away to keep the Z-order.
                popup.SetValue(Window.TopmostProperty, false);

                popup.Child = videoControl;
                videoControl.Open(popup);
                popup.IsOpen = true;

                if (windowToFollow != null)
                {
                    // A Popup does not move with its window by itself; changing HorizontalOffset
                    // and restoring it makes the popup recompute its position against the button.
                    EventHandler updatePopupOffsetsEvent = (sender1, args1) =>
                    {
                        popup.HorizontalOffset += 0.1;
                        popup.HorizontalOffset -= 0.1;
                    };
                    
                    EventHandler detachPopupEvent;

                    detachPopupEvent = (sender2, args2) =>
                    {
                        windowToFollow.LocationChanged -= updatePopupOffsetsEvent;
                        // SizeChanged needs a SizeChangedEventHandler, so the Invoke method group
                        // is converted. Converted delegates compare equal by target and method,
                        // which lets this removal undo the addition.
                        windowToFollow.SizeChanged -= updatePopupOffsetsEvent.Invoke;
                    };
                    
                    windowToFollow.LocationChanged += updatePopupOffsetsEvent;
                    windowToFollow.SizeChanged += updatePopupOffsetsEvent.Invoke;
                    // Unsubscribing when the popup closes stops the window from holding the
                    // handlers and, through them, the popup.
                    popup.Closed += detachPopupEvent;
                }

                autoCloseTimer.Stop();
            };

            autoCloseTimer.Start();
        }


        public VideoPopupControl(int versionMinor, VideoPopupControlVm vm)
        {
            _versionMinor = versionMinor;
            _vm = vm;
            // DataContext is set before InitializeComponent so that XAML bindings resolve against
            // the view model from the start.
            DataContext = _vm;
            InitializeComponent();
            InitializeMedia();
            InitializeUiInteractions();
            // Pressing the help button anywhere closes the popup and records it as seen.
            EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<PressWindowsChromeHelpButtonEvent>().Subscribe(WindowsChromeHelpButtonPressed);
        }

        public void Preload()
        {
            // InitializeMedia runs from the constructor before any Preload call, so the source is
            // already set there; this flag only makes repeated Preload calls do nothing.
            if (_isMediaPreloaded) return;

            SetVideoMediaSource();
            // Play followed by Pause starts opening the file without leaving it playing, so Open
            // can start playback sooner.
            media.Play();
            media.Pause();
            _isMediaPreloaded = true;
        }

        private void WindowsChromeHelpButtonPressed(PressWindowsChromeHelpButtonPayload payload)
        {
            Close(true);
        }

        private void InitializeUiInteractions()
        {
            closeButton.Click += (s, e) =>
            {
                Close();
            };

            gotItButton.Click += (s, e) =>
            {
                Close(true);
            };

            // While the mouse is down on the slider, the timer stops updating it and each value
            // change seeks; releasing the mouse seeks once more to the final value.
            progress.PreviewMouseDown += (s, e) =>
            {
                _isDragging = true;
            };

            progress.PreviewMouseUp += (s, e) =>
            {
                _isDragging = false;
                SeekToSliderValue();
            };

            progress.ValueChanged += (s, e) =>
            {
                if (_isDragging) SeekToSliderValue();
            };
        }

        private void InitializeMedia()
        {
            if (!_isMediaPreloaded)
            {
                SetVideoMediaSource();
            }

            // Polls playback every 100 ms to move the slider.
            _progressTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            _progressTimer.Tick += (s, e) =>
            {
                if (!_isDragging)
                {
                    // NaturalDuration has no TimeSpan until the media is open, so nothing is
                    // updated before then.
                    if (media.NaturalDuration.HasTimeSpan)
                    {
                        // Position as a percentage of duration: 15 s into a 60 s video gives 25.
                        double value = (media.Position.TotalSeconds / media.NaturalDuration.TimeSpan.TotalSeconds) * 100;
                        progress.Value = value;
                    }
                }
            };

            media.MediaOpened += (s, e) =>
            {
                // Polling starts only once the media is open and its duration is known.
                _progressTimer.Start();
            };

            media.MediaEnded += (s, e) =>
            {
                _mediaIsPlaying = false;
                // Reset the progress bar
                progress.Value = 0;
                media.Position = TimeSpan.Zero; // To play from the beginning
                // Restarting here makes the video loop until the popup is closed.
                media.Play();
            };
        }

        private void SetVideoMediaSource()
        {
            // The video is expected in a Resources folder next to the executing assembly's file.
            Uri resource = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"/Resources/video.mp4", UriKind.RelativeOrAbsolute);
            media.Source = resource;
        }

        /// <summary>
        /// Close the popup window. Save to xml to simulate 'do not show again' functionality.
        /// </summary>
        public void Close(bool writeXmlLog=false)
        {
            // Stops playback and polling, then closes the hosting popup; SetCurrentValue changes
            // IsOpen without removing any binding on it. Clearing Singleton tells other classes
            // that no popup is open.
            media.Stop();
            _progressTimer.Stop();
            (Parent as Popup)?.SetCurrentValue(Popup.IsOpenProperty, false);
            Singleton = null;

            // Only the close paths that pass true record the version; the close button and the
            // timeout leave the popup eligible to show again.
            if (writeXmlLog)
            {
                VideoPopupControlHelpers.SaveShownPopup(_versionMinor);
            }
        }

        private void SeekToSliderValue()
        {
            if (media.NaturalDuration.HasTimeSpan)
            {
                // Maps the 0-100 slider onto the duration: a value of 25 on a 60 s video seeks to
                // 15 s.
                var timeSpan = TimeSpan.FromSeconds(media.NaturalDuration.TimeSpan.TotalSeconds * (progress.Value / 100));
                media.Position = timeSpan;
            }
        }

        public void Open(Popup popup)
        {
            // Singleton is set here and cleared in Close, so it refers to the popup opened most
            // recently.
            Singleton = this;
            
            Ga4TrackerHelper.AttachGATrakcingToWindow(Singleton, false);
            
            popup.Child = this;
            popup.IsOpen = true;
            media.Play();

            _mediaIsPlaying = true;
           
            // One-shot timer that closes the popup after _waitToClose seconds without recording
            // the version.
            DispatcherTimer closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(_waitToClose) };
            closeTimer.Tick += (s2, e2) =>
            {
                closeTimer.Stop();
                popup.IsOpen = false;
                Close();
            };
            closeTimer.Start();
        }

        public void Stop()
        {
            // Resets playback and the slider without closing the popup.
            media.Stop();
            _progressTimer.Stop();
            progress.Value = 0;
        }
    }

    /// <summary>
    /// A Popup whose native window is taken out of the topmost layer each time it opens and is
    /// owned by the window of its placement target. This keeps it above that window but not above
    /// other applications.
    /// </summary>
    public class NonTopmostPopup : Popup
    {
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            const int GWL_EXSTYLE = -20;
            const int WS_EX_TOPMOST = 0x00000008;

            // This is the crucial step for removing the topmost property via WinAPI.
            // It forces the popup window to no longer have the extended style WS_EX_TOPMOST.
            var source = (HwndSource)PresentationSource.FromVisual(this.Child);
            // If the child has no window source yet, the popup stays as WPF created it.
            if (source == null) return;

            IntPtr hwnd = source.Handle;
            int exStyle = NativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE);
            // Clears only the topmost extended-style bit and leaves the other style bits
            // unchanged.
            exStyle &= ~WS_EX_TOPMOST;
            NativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, exStyle);

            // Also, set the owner of the popup window to its placement target (the revit window)
            // Which will ensure that the popup stays above Revit windows
            var parentHwnd = ((HwndSource)PresentationSource.FromVisual(this.PlacementTarget)).Handle;
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_HWNDPARENT, (int)parentHwnd);

            // Third, we remove the window's association with the top z-order
            var HWND_NOTOPMOST = new IntPtr(-2);

            // Move the window to the top of the non-topmost z-order stack (HWND_NOTOPMOST)
            // and ensure it doesn't activate or move itself (SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE)
            NativeMethods.SetWindowPos(hwnd, HWND_NOTOPMOST, 0, 0, 0, 0, NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOACTIVATE);
        }

        // P/Invoke declarations to access Windows API for forcing any kind of window to the background
        private static class NativeMethods
        {
            public const int GWL_HWNDPARENT = -8;             // Index for setting parent handle
            public const int SWP_NOMOVE = 0x0002;             // Don't change position
            public const int SWP_NOSIZE = 0x0001;             // Don't change size
            public const int SWP_NOACTIVATE = 0x0010;         // Don't change activation state

            [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
            public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
            public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        }
    }
}
