/*
 * Rotates assembly section views in Revit by 90 or 180 degrees, in either sense, and produces the
 * matching Transform. The rotation axis starts at the crop box centre, projected onto the plane
 * through the view origin that is normal to the view direction. The axis points along the view
 * direction, and is reversed for some view types. The RotateSectionViewer methods rotate the first
 * element that ViewSectionHidingUtils.GetAllViewersFromView returns, which changes the document
 * and so needs an open transaction. The Get...Transform methods only compute a rotation and leave
 * the document untouched.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    public class ViewSectionRotater
    {
        /// <summary>
        /// A view that is not a ViewSection reaches the rotators as null, and their catch returns
        /// Identity. None or any other value also yields Identity.
        /// </summary>
        public Transform RotateViewSection(View view, ViewSectionRotation viewRotationType)
        {
            if (viewRotationType == ViewSectionRotation.Rotate90)
            {
                return RotateSectionViewer90(view as ViewSection);
            }

            if (viewRotationType == ViewSectionRotation.Rotate90CounterClockwise)
            {
                return RotateSectionViewer90(view as ViewSection, true);
            }

            if (viewRotationType == ViewSectionRotation.Rotate180)
            {
                return RotateSectionViewer180(view as ViewSection);
            }

            if (viewRotationType == ViewSectionRotation.Rotate180CounterClockwise)
            {
                return RotateSectionViewer180(view as ViewSection, true);
            }


            return Transform.Identity;
        }

        /// <summary>
        /// Turns the element by half a turn about an axis that lies in the view plane. The axis is
        /// world Z by default, the view's up direction for detail sections A and B, and its right
        /// direction for plan details. Any exception is swallowed, so the caller gets no signal
        /// when the flip fails.
        /// </summary>
        public void FlipSectionViewer180(View view)
        {

            try
            {

                BoundingBoxXYZ box = view.CropBox;

                // Min and Max are in the crop box's own coordinates, so the midpoint is taken
                // there first and then mapped to model space. For example, Min (0,0,-5) and Max
                // (4,2,5) give (2,1,0).
                XYZ midPointOfCrop = .5 * (box.Max + box.Min);
                Plane cropPlane = PlaneUtils.NewPlane(view.ViewDirection, view.Origin);

                midPointOfCrop = view.CropBox.Transform.OfPoint(midPointOfCrop);
                // Projecting onto the view plane moves the crop centre to the depth of the view
                // origin.
                XYZ rotAxisPnt = ProjectionUtils.PointProjectionOnPlane(cropPlane, midPointOfCrop);

                XYZ rotAxisDir = XYZ.BasisZ;

                RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(view);

                if (viewType.IsDetailSectionB())
                {
                    rotAxisDir = view.UpDirection;
                }
                else if (viewType.IsDetailSectionA())
                {
                    rotAxisDir = view.UpDirection;
                }
                else if (viewType.IsPlanDetail())
                {
                    rotAxisDir = view.RightDirection;
                }

                Line rotAxis = Line.CreateBound(rotAxisPnt, rotAxisPnt + rotAxisDir);

                Element assemblyOrView = ViewSectionHidingUtils.GetAllViewersFromView(view)[0];

                // Math.PI is half a turn, and rotating by π or by -π ends in the same orientation,
                // so no sense is chosen here.
                ElementTransformUtils.RotateElement(view.Document, assemblyOrView.Id, rotAxis, Math.PI);
            }
            catch
            {

            }

        }

        public Transform RotateSectionViewer90(ViewSection view, bool roateMinus90 = false)
        {
            try
            {
                // The axis and the signed angle come from the same helper that
                // GetRotateSectionView90Transform uses, so the returned Transform matches the
                // rotation applied to the element.
                Line rotAxis = GetRotateSectionView90Data(view, roateMinus90, out double angle);

                // Index 0 throws on an empty list, and the catch then returns Identity without
                // rotating anything.
                Element assemblyOrView = ViewSectionHidingUtils.GetAllViewersFromView(view)[0];

                ElementTransformUtils.RotateElement(view.Document, assemblyOrView.Id, rotAxis, angle);

                // This rotation is about the axis point, so it maps positions as well as
                // directions.
                return Transform.CreateRotationAtPoint(rotAxis.Direction, angle, rotAxis.Origin);
            }
            catch
            { 
            }

            return Transform.Identity;
        }

        public Transform RotateSectionViewer180(ViewSection view, bool roateMinus180 = false)
        {
            try
            {
                // Angle is π or -π, and both end in the same orientation.
                Line rotAxis = GetRotateSectionView180Data(view, roateMinus180, out double angle);

                Element assemblyOrView = ViewSectionHidingUtils.GetAllViewersFromView(view)[0];

                ElementTransformUtils.RotateElement(view.Document, assemblyOrView.Id, rotAxis, angle);

                return Transform.CreateRotationAtPoint(rotAxis.Direction, angle, rotAxis.Origin);
            }
            catch 
            {
            }

            return Transform.Identity;
        }

        public Line GetRotateSectionView90Data(View view, bool roateMinus90, out double angle)
        {
            // Half of π radians is 90 degrees. The flag only flips the sign, while the axis from
            // GetRotationAxis decides which way a positive angle turns.
            angle = .5*Math.PI;

            if (roateMinus90)
            {
                angle = -angle;
            }

            return GetRotationAxis(view);
        }

        public Line GetRotateSectionView180Data(View view, bool roateMinus180, out double angle)
        {
            // The sign is kept even though π and -π reach the same orientation, so both rotation
            // kinds follow one path.
            angle = Math.PI;

            if (roateMinus180)
            {
                angle = -angle;
            }

            return GetRotationAxis(view);
        }

        /// <summary>
        /// Builds a bound axis that starts at the crop centre projected onto the view plane and
        /// runs along the view direction.
        /// </summary>
        private Line GetRotationAxis(View view)
        {
            BoundingBoxXYZ box = view.CropBox;

            XYZ midPointOfCrop = .5 * (box.Max + box.Min);
            Plane cropPlane = PlaneUtils.NewPlane(view.ViewDirection, view.Origin);

            midPointOfCrop = view.CropBox.Transform.OfPoint(midPointOfCrop);
            XYZ rotAxisPnt = ProjectionUtils.PointProjectionOnPlane(cropPlane, midPointOfCrop);

            XYZ rotAxisDir = view.ViewDirection;

            RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(view);

            // Reversing the axis reverses the turning sense. For example, +π/2 about the negated
            // axis equals -π/2 about the view direction.
            if (
                AssemblyViewTypeUtiltes.IsFlipableSection(viewType) ||
                viewType == RevitAssemblyViewType.DetailSectionB ||
                viewType == RevitAssemblyViewType.DetailSectionC
                )
            {
                rotAxisDir = rotAxisDir.Negate();
            }

            Line rotAxis = Line.CreateBound(rotAxisPnt, rotAxisPnt + rotAxisDir);

            return rotAxis;
        }

        /// <summary>
        /// Computes the rotation for a stored rotation kind without changing the document. The
        /// counterclockwise check only decides the sign, and None yields Identity.
        /// </summary>
        public Transform GeSectionViewRotateTransform(View view, ViewSectionRotation rotationType)
        {
            if (rotationType.IsSomeTypeOf90DegreeRotation())
            {
                return GetRotateSectionView90Transform(view, rotationType.IsSomeTypeOfCounterClockwiseRotation());
            }
            else if (rotationType.IsSomeTypeOf180DegreeRotation())
            {
                return GetRotateSectionView180Transform(view, rotationType.IsSomeTypeOfCounterClockwiseRotation());
            }

            return Transform.Identity;
        }

        public Transform GetRotateSectionView90Transform(View view, bool roateMinus90 = false)
        {
            Line rotAxis = GetRotateSectionView90Data(view, roateMinus90, out double angle);

            // CreateRotation turns about the model origin and drops the axis point, so this
            // Transform suits directions rather than positions.
            return Transform.CreateRotation(rotAxis.Direction, angle);
        }

        public Transform GetRotateSectionView180Transform(View view, bool roateMinus180 = false)
        {
            Line rotAxis = GetRotateSectionView180Data(view, roateMinus180, out double angle);

            return Transform.CreateRotation(rotAxis.Direction, angle);
        }
    }
}
