/*
 * Enumerable set of points that tests whether it hides a point, a line or another shape, and lists
 * its edges as lines.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Shapes
{
    public interface IShape : IEnumerable<XYZ>
    {
        bool IsHiding(XYZ point);

        bool IsHiding(Line line);

        bool IsHiding(IShape shape);

        IEnumerable<Line> GetEdges();
    }
}
