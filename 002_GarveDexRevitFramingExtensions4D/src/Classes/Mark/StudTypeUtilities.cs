using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The families of stud types.
    /// </summary>
    public static class StudTypeUtilities
    {
        public static bool IsHorizontalNogging(StudType st)
        {
            return st == StudType.NoggingStud;
        }

        public static bool IsVerticalNogging(StudType st)
        {
            return st == StudType.VerticalNoggingStud || st == StudType.VerticalFreeNoggingStud;
        }

        /// <summary>
        /// The vertical noggings placed between two studs, not the free ones.
        /// </summary>
        public static bool IsVerticalNoggingSingle(StudType st)
        {
            return st == StudType.VerticalNoggingStud;
        }

        public static bool IsAdditionalStud(StudType st)
        {
            return st == StudType.HorAdditionalElementStud;
        }

        public static bool IsTopCoverOrBottomPad(StudType st)
        {
            return st == StudType.TopCover || st == StudType.BottomPad;
        }

        /// <summary>
        /// The plate that a top cover or a bottom pad lies on; other types stay as they are.
        /// </summary>
        public static StudType GetTopBottomPlateFromPadCover(StudType st)
        {
            switch (st)
            {
                case StudType.TopCover:
                    return StudType.TopStud;
                case StudType.BottomPad:
                    return StudType.BottomStud;
                default:
                    return st;
            }
        }

        /// <summary>
        /// The caption that the resources hold for this stud type in the tab, or empty where they hold none.
        /// </summary>
        public static string GetEnumName(StudType st, ConfigurationType ct, StructuralMaterialType mt, string tabTag)
        {
            return FramingLocalizationUtils.GetString($"{tabTag}_{st}", string.Empty);
        }
    }
}
