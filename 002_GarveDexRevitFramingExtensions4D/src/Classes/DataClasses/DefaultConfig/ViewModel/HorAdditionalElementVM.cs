/*
 * Sets up the horizontal additional elements as a nogging row of long noggings with their own stud
 * type. It also builds the row that picks the side of the frame layer an element is added to.
 */
using System;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using BraceAddPossiton = GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>The tab of the horizontal additional elements, which are placed in rows as noggings are.</summary>
    public partial class HorAdditionalElementVM : NoggingInfoVM
    {
        /// <summary>
        /// Index 1 gives no roman number, so the insert caption stays plain.
        /// </summary>
        public HorAdditionalElementVM(NoggingInfo noggingInfo, ConfigurationType ct, TypesFilter typesFilter)
            : base(noggingInfo, ct, TypeOfNogging.LongNogging, 1, typesFilter)
        {
            // Replaces the NoggingStud that the base sets for long noggings.
            StudsType = StudType.HorAdditionalElementStud;
        }

        /// <summary>The choice of the side of the frame layer that an element is added to ("ruleFrameSide" + index).</summary>
        public static RuleParameterExtended CreateFrameSideRule(BraceAddPossiton addToSide, string index)
        {
            // With index "2" the row is named "ruleFrameSide2", so each array has its own row.
            var rule = new RuleParameterExtended
            {
                Name = "ruleFrameSide" + index,
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide"),
                ValueString = Enum.GetName(typeof(BraceAddPossiton), addToSide)
            };
            // Each side becomes a choice keyed by its enum name and shown by its description.
            foreach (BraceAddPossiton side in Enum.GetValues(typeof(BraceAddPossiton)))
                rule.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), side), side.GetDescription(), "");
            // The value is kept as the enum name string, not as the enum itself.
            rule.SetDataType(typeof(string));
            return rule;
        }
    }
}
