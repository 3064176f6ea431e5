/*
 * Shows whether a tab's details or holes are inserted, and the type chosen for them, as two rows,
 * and writes both back to the shared VerticalHolesElementInfo. The rows have to be made before
 * they are read back, because the reading step looks them up by the same name and group that made
 * them.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.DetailsOnPlateVM
{
    /// <summary>
    /// A tab of the details configuration dialog: whether the details (or holes) of its tab are inserted on the plates
    /// (or studs) and their type (one of the document's types), written back to the tab's settings.
    /// </summary>
    public class VerticalHolesElementVM : RuleParameterProviderBase
    {
        /// <summary>
        /// Key of the switch row, used both to make it and to read it back.
        /// </summary>
        private const string InsertDetailsRule = "insertDetails_Rule";

        /// <summary>
        /// The settings that both the rows and the write-back work on.
        /// </summary>
        public VerticalHolesElementInfo _base;

        /// <summary>
        /// Chooses between the details caption and the holes caption for the switch row.
        /// </summary>
        private readonly bool _isDetails;

        public VerticalHolesElementVM(VerticalHolesElementInfo info, ConfigurationType ct, bool isDetails, bool isOnStud, string caption, TypesFilter typesFilter)
        {
            _base = info;
            _isDetails = isDetails;
            // For example, details on a stud give "DetailsOnStud" and holes on a plate give
            // "HolesOnPlate".
            GroupName = (isDetails ? "Details" : "Holes") + (isOnStud ? "OnStud" : "OnPlate");
            DisplayName = caption;
        }

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce detailTypes, ConfigurationType ct)
        {
            // Replaces any earlier rows with the insert switch followed by the type row, which is
            // scoped by GroupName.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter(InsertDetailsRule,
                    FramingLocalizationUtils.GetString(_isDetails ? "globalCaptionInsertDetails" : "globalCaptionInsertHoles"), _base.InsertDetails),
                CommonTypeInfoBaseVM.CreateTypeRow(_base, doc, null, false, GroupName)
            };
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            // The value already held is passed as the fallback for the lookup.
            _base.InsertDetails = RuleParameters.UpdateBoolean(InsertDetailsRule, _base.InsertDetails);
            // Uses the same GroupName as when the rows were made, so it finds this tab's type row.
            CommonTypeInfoBaseVM.ReadTypeRow(RuleParameters, _base, doc, GroupName);
        }
    }
}
