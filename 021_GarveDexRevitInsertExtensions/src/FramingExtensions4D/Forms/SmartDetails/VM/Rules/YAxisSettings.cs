using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// The array of a rule: how the rows of details repeat along the array line (lengths in internal units).
    /// </summary>
    public class YAxisSettings
    {
        public LayoutDirection YLayoutDirection { get; set; } = LayoutDirection.CenterAtCenterOfLine;

        public LayoutRule YLayoutRule { get; set; }

        public int YFixedNumberInteger { get; set; } = 1;

        public double YFixedMaximalDistance { get; set; }

        public double RelativeToLength { get; set; }

        /// <summary>
        /// The step that spacings computed from the length are rounded to; 0 keeps them as they are.
        /// </summary>
        public double LayoutPrecision { get; set; }

        public double YSideOffset { get; set; }

        public double YStartOffset { get; set; }

        public double YEndOffset { get; set; }

        public double GetStartYOffsetDistance(Line arrayLine) => Math.Min(YStartOffset, arrayLine.Length);

        public double GetEndYOffsetDistance(Line arrayLine) => Math.Min(YEndOffset, arrayLine.Length);
    }
}
