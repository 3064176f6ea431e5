using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The vertical studs of a framing configuration: their type, and how they are spaced along the frame.
    /// </summary>
    public class VerticalStudsInfo : RuleParameterTypeInfoBase
    {
        public VerticalStudsInfo()
        {
            GroupName = nameof(VerticalStudsInfo);
        }

        public SpacingType StudSpacingType { get; set; }

        public SpacingType FirstStudSpacingType { get; set; }

        /// <summary>The spacing between studs.</summary>
        public double Spacing { get; set; }

        /// <summary>The distance of the first stud from the start.</summary>
        public double SPLM { get; set; }

        /// <summary>The offset of the first stud at the left end.</summary>
        public double DGL1 { get; set; }

        /// <summary>The offset of the first stud at the right end.</summary>
        public double DGR1 { get; set; }

        public bool SameStartEndOffset { get; set; }

        /// <summary>The framing types that the configuration's material offers, for the noggings' type lists.</summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; }

        /// <summary>
        /// The rows of the tab; a change of any row is told to <see cref="RuleParameterTypeInfoBase.PropertyChangedHandler"/>.
        /// A frame's settings (isInstance) show its own calculated first spacings, a configuration's its defaults.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string space, BeamTypesCahce beamCache,
            TypesFilter typesFilter, ConfigurationType ct, IEventAggregator eventAggregator,
            WeakFunc<string, bool> elementBelongsPredicate, bool isInstance)
        {
            var spacingVm = new VerticalSpacingVM { StudSpacingType = StudSpacingType, FormDefaultConfig = !isInstance };
            var spacingRow = new RuleParameterExtended
            {
                Name = "ruleStudSpacingVM",
                Caption = space + FramingLocalizationUtils.GetString("globalCaptionStudSpacingType"),
                ValueObject = spacingVm,
                ValueString = StudSpacingType.ToString()
            };
            spacingVm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(VerticalSpacingVM.StudSpacingType))
                    spacingRow.ValueString = spacingVm.StudSpacingType.ToString();
            };
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                BracingInfoVM.CreateTypeRow(this, doc),
                spacingRow,
                RuleParameterExtended.CreateLength(doc, "SPLM", space + FramingLocalizationUtils.GetString("globalCaptionSPLM"), SPLM, lengthFormat),
                RuleParameterExtended.CreateLength(doc, "SPACING", space + FramingLocalizationUtils.GetString("globalCaptionSPACING"), Spacing, lengthFormat),
                RuleParameterExtended.CreateLength(doc, "DGL1", space + FramingLocalizationUtils.GetString("globalCaptionDGL1"), DGL1, lengthFormat),
                RuleParameterExtended.CreateLength(doc, "DGR1", space + FramingLocalizationUtils.GetString("globalCaptionDGR1"), DGR1, lengthFormat)
            };
            RuleParameters.SetPropertyChangedEventHandler((sender, e) => PropertyChangedHandler?.Invoke(sender, e));
        }

        /// <summary>Takes the values of the rows; a value a row doesn't hold stays.</summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            BracingInfoVM.ReadTypeRow(RuleParameters, this, doc);
            StudSpacingType = RuleParameters.UpdateEnum("ruleStudSpacingVM", StudSpacingType);
            SPLM = RuleParameters.UpdateDoubleLength("SPLM", doc, SPLM);
            Spacing = RuleParameters.UpdateDoubleLength("SPACING", doc, Spacing);
            DGL1 = RuleParameters.UpdateDoubleLength("DGL1", doc, DGL1);
            DGR1 = RuleParameters.UpdateDoubleLength("DGR1", doc, DGR1);
        }
    }
}
