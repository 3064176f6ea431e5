/*
 * Shared base for opening configuration windows. It keeps the window, the document, the opening
 * type and the join type, and adds an Apply button that forwards to the virtual OnApply, which
 * derived managers override.
 */
using System.Windows;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Common.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class OpeningApplyConfigurationManagerBase
    {
        protected readonly MainWindow _window;
        protected readonly UIDocument _uiDoc;
        private readonly OpeningOpeningJoinType _openingToOpeningJoinType;
        protected readonly WallOpeningType _openingType;
        /// <summary>
        /// Created for each manager; derived classes show their window through it.
        /// </summary>
        protected readonly RunModeManager _runModeManager = new RunModeManager();

        public OpeningApplyConfigurationManagerBase(MainWindow window, UIDocument uiDoc,
            OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType)
        {
            _window = window;
            _uiDoc = uiDoc;
            _openingToOpeningJoinType = openingToOpeningJoinType;
            _openingType = openingType;
        }

        /// <summary>
        /// The Apply button is shown and the window given its Revit owner only when the join type
        /// is Invalid; for any other join type neither happens.
        /// </summary>
        protected void InjectApplyButton()
        {
            if (_openingToOpeningJoinType == OpeningOpeningJoinType.Invalid)
            {
                InjectApplyButton(_window);

                RevitOwnerWindowHandler.SetOwner(_window);
            }
        }

        private void InjectApplyButton(MainWindow window)
        {
            window.buttonApply.Visibility = Visibility.Visible;

            // Each call adds another click handler, so calling InjectApplyButton twice would run
            // OnApply twice per click.
            window.buttonApply.Click += ButtonApplyOnClick;
        }


        private void ButtonApplyOnClick(object sender, RoutedEventArgs e)
        {
            OnApply();
        }

        /// <summary>
        /// Does nothing here, so Apply has no effect unless a subclass overrides it.
        /// </summary>
        protected virtual void OnApply()
        {
        }
    }
}
