using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>The ends of a beam whose formula values are calculated.</summary>
    public enum CalculateFormulasForEnds
    {
        Start,
        End,
        Both,
    }

    /// <summary>
    /// Writes on framing beams the values that their families' formulas take from the frame.
    /// </summary>
    public static class BeamAutoParameterFiller
    {
        /// <summary>
        /// Where the frame's settings enable formulas for wood elements: at the ends asked for, the slope angle of
        /// each beam's end against a face across <paramref name="startToEnd"/> (its angle with that direction).
        /// </summary>
        public static void AutoCalculateFormulas(Document doc, TotalFrame frame, List<FamilyInstance> beams, XYZ startToEnd, CalculateFormulasForEnds ends)
        {
            if (frame.CommonWallFrameInfo?.ToolsSettings?.EnableFormulasForWoodElements != true)
                return;

            foreach (var beam in beams)
            {
                var angle = beam.GetVectorOfElementLocationCurve()?.GetMinAngle(startToEnd);
                if (angle == null)
                    continue;
                if (ends != CalculateFormulasForEnds.End)
                    beam.SetParameterValue("#Slope Angle Start", angle.Value);
                if (ends != CalculateFormulasForEnds.Start)
                    beam.SetParameterValue("#Slope Angle End", angle.Value);
            }
        }
    }
}
