/*
 * Gives XAML bindings objects whose Value property fetches a localized string from Localization
 * each time it is read. Each static property of ResourcesLoc passes its own name, taken with
 * nameof, to a new ResourceLoc. Renaming a property therefore changes the resource key it looks
 * up. ResourceLoc turns that name into the key by lowering only its first character. The lookup
 * happens on every read of Value, not once when the object is built.
 */
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Resources
{
    /// <summary>
    /// Captions for XAML (Source={x:Static ResourcesLoc.Name}, Path=Value): each reads the string of its name, with
    /// a lower-case first letter, in the language in force.
    /// </summary>
    public static class ResourcesLoc
    {
        /// <summary>
        /// Each access returns a new ResourceLoc. The key is the property name with a lower-case
        /// first letter, so GlobalCaption1_Layer reads globalCaption1_Layer.
        /// </summary>
        public static ResourceLoc GlobalCaption1_Layer => new ResourceLoc(nameof(GlobalCaption1_Layer));
        public static ResourceLoc GlobalCaption2_Layer => new ResourceLoc(nameof(GlobalCaption2_Layer));
        public static ResourceLoc GlobalCaption3_Layer => new ResourceLoc(nameof(GlobalCaption3_Layer));
        public static ResourceLoc GlobalCaption4_Layer => new ResourceLoc(nameof(GlobalCaption4_Layer));
        public static ResourceLoc GlobalCaption5_Layer => new ResourceLoc(nameof(GlobalCaption5_Layer));
        public static ResourceLoc GlobalCaptionCncCmd => new ResourceLoc(nameof(GlobalCaptionCncCmd));
        public static ResourceLoc GlobalCaptionCncDirection => new ResourceLoc(nameof(GlobalCaptionCncDirection));
        public static ResourceLoc GlobalCaptionCncItem => new ResourceLoc(nameof(GlobalCaptionCncItem));
        public static ResourceLoc GlobalCaptionCncLocation => new ResourceLoc(nameof(GlobalCaptionCncLocation));
        public static ResourceLoc GlobalCaptionCncPosition => new ResourceLoc(nameof(GlobalCaptionCncPosition));
        public static ResourceLoc GlobalCaptionCncTiltAngle => new ResourceLoc(nameof(GlobalCaptionCncTiltAngle));
        public static ResourceLoc GlobalCaptionCombineTrimmingBetweenLayers => new ResourceLoc(nameof(GlobalCaptionCombineTrimmingBetweenLayers));
        public static ResourceLoc GlobalCaptionConfigureMaterialLayers => new ResourceLoc(nameof(GlobalCaptionConfigureMaterialLayers));
        public static ResourceLoc GlobalCaptionCutLineDepthOffset => new ResourceLoc(nameof(GlobalCaptionCutLineDepthOffset));
        public static ResourceLoc GlobalCaptionCutLineEndOffset => new ResourceLoc(nameof(GlobalCaptionCutLineEndOffset));
        public static ResourceLoc GlobalCaptionCutLineSideOffset => new ResourceLoc(nameof(GlobalCaptionCutLineSideOffset));
        public static ResourceLoc GlobalCaptionCutLineStartOffset => new ResourceLoc(nameof(GlobalCaptionCutLineStartOffset));
        public static ResourceLoc GlobalCaptionIncludeSheathingMaterialOperations => new ResourceLoc(nameof(GlobalCaptionIncludeSheathingMaterialOperations));
        public static ResourceLoc GlobalCaptionPerform => new ResourceLoc(nameof(GlobalCaptionPerform));
        public static ResourceLoc GlobalCaptionSheathingTrimmingItemConfiguration => new ResourceLoc(nameof(GlobalCaptionSheathingTrimmingItemConfiguration));
        /// <summary>
        /// The rest of the name keeps its casing: GlobalTypeDescriptionOutSideCut is looked up as
        /// globalTypeDescriptionOutSideCut, with the capital S kept.
        /// </summary>
        public static ResourceLoc GlobalTypeDescriptionBothCut => new ResourceLoc(nameof(GlobalTypeDescriptionBothCut));
        public static ResourceLoc GlobalTypeDescriptionInnerCut => new ResourceLoc(nameof(GlobalTypeDescriptionInnerCut));
        public static ResourceLoc GlobalTypeDescriptionOutSideCut => new ResourceLoc(nameof(GlobalTypeDescriptionOutSideCut));
    }

    public class ResourceLoc
    {
        /// <summary>
        /// Holds the name as given, leading capital included; it is lowered only when Value is
        /// read.
        /// </summary>
        private readonly string _name;

        public ResourceLoc(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The invariant culture keeps the key the same whatever the user's locale. The name must
        /// have at least one character, because _name[0] is read.
        /// </summary>
        public string Value => Localization.GetString(char.ToLowerInvariant(_name[0]) + _name.Substring(1));
    }
}
