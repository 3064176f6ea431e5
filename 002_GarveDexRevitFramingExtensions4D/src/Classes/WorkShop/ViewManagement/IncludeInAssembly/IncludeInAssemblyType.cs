/*
 * Chooses which families are included in an assembly: none, nested and hosted, nested only, hosted
 * only, left unchanged, or base families only.
 */
using GarveDex.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly
{
    public enum IncludeInAssemblyType
    {
        [LocalizedAttribute("globalCaptionNone", "None")]
        None,

        [LocalizedAttribute("globalCaptionNestedHostedFamilies", "nested hosted")]
        NestedAndHostedFamilies,

        [LocalizedAttribute("globalCaptionNestedFamilies", "NestedFamilies")]
        NestedFamilies,

        [LocalizedAttribute("globalCaptionHostedFamilies", "HostedFamilies")]
        HostedFamilies,

        [LocalizedAttribute("globalCaptionLeaveAsItIs", "LeaveAsItIs")]
        LeaveAsItIs,

        /// <summary>
        /// Has no Localized attribute and so no caption key; its implicit value is 5.
        /// </summary>
        ShowOnlyBaseFamilies
    }
}
