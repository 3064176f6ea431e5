/*
 * Decorates another side provider so the side point it returns stays within the crop bounds on one
 * axis. Vertical measurements are checked against the Width planes and horizontal ones against the
 * Height planes. A point outside is projected onto the closer plane. A static helper separately
 * moves a point onto a crop mid-plane.
 */
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public class SideNotFartherThanCropProvider : IMeasurementSideProvider
    {
        private readonly IMeasurementSideProvider _sideProvider;
        private readonly HeightAndWidthBoundingPlanes _boundingPlanes;
        private readonly bool _isVerticalMeasurement;

        public SideNotFartherThanCropProvider(IMeasurementSideProvider sideProvider,
            HeightAndWidthBoundingPlanes boundingPlanes, bool isVerticalMeasurement)
        {
            _isVerticalMeasurement = isVerticalMeasurement;
            _boundingPlanes = boundingPlanes;
            _sideProvider = sideProvider;
        }

        public XYZ Provide(Measurement measurement)
        {
            // The inner provider is always asked first, and points already between the bounds are
            // returned as they are.
            XYZ side = _sideProvider.Provide(measurement);
            if (_isVerticalMeasurement)
            {
                if (!_boundingPlanes.Width.IsPointBetweenBounds(side, true))
                {
                    side = _boundingPlanes.Width.ProjectOnCloserPlane(side);
                }
            }
            else
            {
                if (!_boundingPlanes.Height.IsPointBetweenBounds(side, true))
                {
                    side = _boundingPlanes.Height.ProjectOnCloserPlane(side);
                }
            }

            return side;
        }


        /// <summary>
        /// With no crop bounds the center comes back unchanged. Otherwise a vertical measurement's
        /// center goes onto the Height mid-plane and a horizontal one onto the Width mid-plane, the
        /// opposite pair from the one Provide clamps against.
        /// </summary>
        public static XYZ RecalculateCenterIfCropBoxActive(
            XYZ center, HeightAndWidthBoundingPlanes cropBounds,
            bool isVerticalMeasurement)
        {
            if (cropBounds != null)
            {
                if (isVerticalMeasurement)
                {
                    return ProjectionUtils.PointProjectionOnPlane(cropBounds.Height.GetMidPlane(), center);
                }

                return ProjectionUtils.PointProjectionOnPlane(cropBounds.Width.GetMidPlane(), center);
            }

            return center;
        }
    }
}
