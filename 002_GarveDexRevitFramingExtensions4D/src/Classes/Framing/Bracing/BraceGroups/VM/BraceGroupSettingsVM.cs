/*
 * Shows a brace group's settings as two type rows of the configuration dialog, one for the braces
 * and one for the horizontal members, and writes the chosen types back into the settings it was
 * built with. CreateRuleParameters has to run first, because it fills the RuleParameters that
 * UpdateFromRuleParameters reads.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>The brace group tab of the configuration dialog: the type of the braces and of the horizontal members.</summary>
    public class BraceGroupSettingsVM : RuleParameterProviderBase
    {
        private readonly BraceGroupSettings _base;

        public BraceGroupSettingsVM(BraceGroupSettings settings, FormShowReason formShowReason, TypesFilter typesFilter, ConfigurationType ct, bool enableFormulasForWoodElements)
        {
            _base = settings;
            GroupName = settings.GroupName;
        }

        /// <summary>
        /// Each row is named after the GroupName of the settings it shows, and the brace row and
        /// the horizontal row are read back by those same names.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                BracingInfoVM.CreateTypeRow(_base, doc),
                BracingInfoVM.CreateTypeRow(_base.HorizontalType, doc)
            };
        }

        /// <summary>
        /// Both reads go into the settings given to the constructor, the horizontal type through
        /// its HorizontalType.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            BracingInfoVM.ReadTypeRow(RuleParameters, _base, doc);
            BracingInfoVM.ReadTypeRow(RuleParameters, _base.HorizontalType, doc);
        }
    }
}
