/*
 * Provides the editing tab for a vertical block added to a frame, built on the custom join editor
 * of CustomJoinVmBase with the settings' Block. The constructor keeps an optional callback and
 * fixes the group name. When rows are created, the base rows come first. Then, if a callback was
 * given, the select-external-element row made by VerAdditionalElementVM is appended, and each
 * property change of that row passes its current tick to the callback.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// The tab of a vertical block added to a frame: the block the user edits, and whether an external element is
    /// selected to place it by (told to the dialog, which renames its OK button).
    /// </summary>
    public class AdditionalVerticalBlockVm : CustomJoinVmBase
    {
        /// <summary>
        /// Null means no select-external-element row is ever added.
        /// </summary>
        private readonly Action<bool> _selectExternalElementChanged;

        /// <summary>
        /// Only settings.Block reaches the base, always as a standard opening.
        /// </summary>
        public AdditionalVerticalBlockVm(AdditionalVerticalBlockSettings settings, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, Action<bool> selectExternalElementChanged, bool isReadOnly, IEventAggregator eventAggregator,
            WeakFunc<string, bool> elementBelongsPredicate)
            : base(settings.Block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isReadOnly, eventAggregator,
                elementBelongsPredicate, FrameOpeningType.StandardOpening, default, false)
        {
            _selectExternalElementChanged = selectExternalElementChanged;
            // Fixed here, whereas VerAdditionalElementVM takes its group name from its info.
            GroupName = "AdditionalVerticalBlock";
        }

        /// <summary>The elements of a vertical block are studs.</summary>
        public static StudType GetStudType() => StudType.VerticalStud;

        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, isReadOnly);
            // The lookup stops a repeated call from adding the row twice; the row always starts
            // unticked.
            if (_selectExternalElementChanged != null && _ruleParameters.FindParameter(VerAdditionalElementVM.SelectExternalElementRule) == null)
                _ruleParameters.Add(VerAdditionalElementVM.CreateSelectExternalElementRow(false, _selectExternalElementChanged));
        }
    }
}
