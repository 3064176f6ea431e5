using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// The frame end types a join's configuration offers, their captions and the tags of their pictures.
    /// </summary>
    public static class FrameEndTypeUtils
    {
        /// <summary>
        /// Whether the end type may be chosen: not the unset one, and the metal end only for a metal (steel) tool.
        /// </summary>
        public static bool IsConfigurationAllowed(FrameEndType endType, WallJoinType joinType, ConfigurationType ct, StructuralMaterialType mt)
        {
            if (endType == FrameEndType._0Y0X0Z)
                return false;
            return endType != FrameEndType._1Y0XMetal || mt == StructuralMaterialType.Steel;
        }

        public static IEnumerable<FrameEndType> GetSortedLJoinEnumValues()
            => Enum.GetValues(typeof(FrameEndType)).Cast<FrameEndType>().OrderBy(x => x.GetDescription());

        public static string GetDescription(this FrameEndType endType) => EnumHellper.GetDescription(endType);

        /// <summary>The tag of the end type's picture for the join type, e.g. "L_0Y2X".</summary>
        public static string GenereateFrameEndTag(this FrameEndType endType, WallJoinType joinType) => joinType + endType.ToString();
    }
}
