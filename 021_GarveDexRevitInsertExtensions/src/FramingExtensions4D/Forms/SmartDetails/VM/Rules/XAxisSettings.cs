using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// The layout of a rule: the face the details go on and how they are spaced along the layout line
    /// (lengths in internal units, rotations in radians).
    /// </summary>
    public class XAxisSettings
    {
        public Location Location { get; set; }

        public LayoutDirection LayoutDirection { get; set; }

        public LayoutRule LayoutRule { get; set; }

        public int FixedNumberInteger { get; set; } = 1;

        /// <summary>
        /// The rule lays out a given total number of details, so the number can be edited.
        /// </summary>
        public bool IsEnabledFixedNumber => LayoutRule is LayoutRule.ByTotalNumber_and_maxDist or LayoutRule.ByTotalNumber_and_fixedMaxDist or LayoutRule.ByTotalNumber_and_Side;

        public double FixedMaximalDistance { get; set; }

        public double RelativeToLength { get; set; }

        /// <summary>
        /// The step that spacings computed from the length are rounded to; 0 keeps them as they are.
        /// </summary>
        public double LayoutPrecision { get; set; }

        public double SideOffset { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double StartLayoutRotate { get; set; }

        public double EndLayoutRotate { get; set; }

        public bool IsRotated90Degrees { get; set; }

        /// <summary>
        /// The offset of the first detail from the start of the line, no longer than the line.
        /// </summary>
        public double GetStartOffsetDistance(Line layoutLine) => Math.Min(StartOffset, layoutLine.Length);

        public double GetEndOffsetDistance(Line layoutLine) => Math.Min(EndOffset, layoutLine.Length);
    }
}
