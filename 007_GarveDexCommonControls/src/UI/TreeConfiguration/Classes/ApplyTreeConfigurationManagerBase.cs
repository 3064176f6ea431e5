using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// Shows a configuration window modeless, once per key, with its Apply button (the window's "buttonApply") shown
    /// and handed to <see cref="OnApply"/>; Hide and Show take a shown window out of sight and back.
    /// </summary>
    public class ApplyTreeConfigurationManagerBase
    {
        protected readonly Window _window;
        protected readonly UIApplication _uiApp;
        protected readonly UIDocument _uiDoc;
        private readonly string _guid;
        private readonly RunModeManager _runModeManager = new RunModeManager();
        private bool _shown;

        public ApplyTreeConfigurationManagerBase(Window window, UIApplication uiApp, string guid)
        {
            _window = window;
            _uiApp = uiApp;
            _uiDoc = uiApp?.ActiveUIDocument;
            _guid = guid;
        }

        public bool? Show()
        {
            if (_shown)
            {
                _window.Show();
                return true;
            }
            _shown = true;
            if (_window.FindName("buttonApply") is Button buttonApply)
            {
                buttonApply.Visibility = Visibility.Visible;
                buttonApply.Click += (sender, args) => OnApply();
            }
            var result = _runModeManager.Show(_window, _guid, out bool windowWasAlreadyOpened);
            if (!windowWasAlreadyOpened)
            {
                OnFirstTimeShowing();
            }
            return result;
        }

        public void Hide()
        {
            _window?.Hide();
        }

        protected virtual void OnApply()
        {
        }

        protected virtual void OnFirstTimeShowing()
        {
        }
    }
}
