/*
 * Picks whichever of two fixed side points lies on the measurement's half, splitting the line
 * between them at its midpoint.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class SideProviderByCenter : IMeasurementSideProvider
    {
        private XYZ _side1;
        private XYZ _side2;
        private Line _lineForProjection;

        private IEqualityComparer<XYZ> _pointEqualityComparer;

        public SideProviderByCenter(XYZ side1, XYZ side2)
        {
            _side1 = side1;
            _side2 = side2;
            _lineForProjection = Line.CreateUnbound(side1, (side2 - side1).Normalize());
            _pointEqualityComparer = new PointEqualityComparer();
        }

        public XYZ Provide(Measurement measurement)
        {
            // Example: with sides (0,0,0) and (10,0,0), center (7,3,0) projects to (7,0,0). Minus
            // the midpoint (5,0,0) that gives (2,0,0), which normalizes to the line direction, so
            // side2 is returned. Any other result gives side1.
            XYZ projectOfCenter = ProjectionUtils.GetPointProjected(_lineForProjection, measurement.Center);
            XYZ direction = (projectOfCenter - (_side1 + _side2) / 2).Normalize();
            return _pointEqualityComparer.Equals(direction, _lineForProjection.Direction) ? _side2 : _side1;
        }
    }
}
