using System;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using BraceAddPossiton = GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public partial class HorAdditionalElementVM
    {
        /// <summary>The choice of the side of the frame layer that an element is added to ("ruleFrameSide" + index).</summary>
        public static RuleParameterExtended CreateFrameSideRule(BraceAddPossiton addToSide, string index)
        {
            var rule = new RuleParameterExtended
            {
                Name = "ruleFrameSide" + index,
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide"),
                ValueString = Enum.GetName(typeof(BraceAddPossiton), addToSide)
            };
            foreach (BraceAddPossiton side in Enum.GetValues(typeof(BraceAddPossiton)))
                rule.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), side), side.GetDescription(), "");
            rule.SetDataType(typeof(string));
            return rule;
        }
    }
}
