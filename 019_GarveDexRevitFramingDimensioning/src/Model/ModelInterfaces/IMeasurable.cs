/*
 * Geometry of something measurable: three Line extents, a center, its right, up and view
 * directions, and whether it has measures.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces
{
    public interface IMeasurable
    {
        Line LengthCurve { get; }

        Line WidthCurve { get; }

        Line HeightCurve { get; }

        XYZ Center { get; }

        XYZ RightDirection { get; }

        XYZ UpDirection { get; }

        XYZ ViewDirection { get; }

        bool HasMeasures { get; }
    }
}
