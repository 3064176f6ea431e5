/*
 * Splits the crop region of a section view into two parts when the shown extent is larger than a
 * configured maximum. ViewCropManager receives two ViewCropSettings, and its constructor picks the
 * one that applies and whether it works on width or height, storing that choice in _cropWidth.
 * Crop then clears any earlier split and crop shape and measures the crop along the chosen axis.
 * When the extent exceeds MaxElementSize, Crop splits region 0 with part values from
 * LeftRightPartPercentage. Errors while cropping or measuring are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using XYZ_ByDirectionComparer = GarveDex.Geometry.Comparers.XYZ_ByDirectionComparer;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// Plain holder for planes bounding the main element; ViewCropManager reads only Left, Right,
    /// Top and Bottom, and only in MeasureSize.
    /// </summary>
    public class ElementBoundingPlanes
    {
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Front { get; set; }
        public Plane Back { get; set; }

        public ElementBoundingPlanes(Plane l, Plane r, Plane t, Plane b, Plane f, Plane back)
        {
            Left = l;
            Right = r;
            Top = t;
            Bottom = b;
            Front = f;
            Back = back;
        }
    }

    public class ViewCropManager
    {
        private readonly ViewSection _view;
        private readonly ViewCropSettings _viewCropSettingsSplitVertically;
        private readonly ViewCropSettings _viewCropSettingsSplitHorizontally;
        private readonly ViewCropSettings _pickedViewCropSettings;
        private readonly ElementBoundingPlanes _mainElementBouningPlanes;
        /// <summary>
        /// Set only by PickEffectiveSettings. True means the extent is measured along
        /// RightDirection and the region is split with SplitRegionHorizontally; false means
        /// UpDirection and SplitRegionVertically.
        /// </summary>
        private bool _cropWidth;

        public ViewCropManager(ViewSection view, ViewCropSettings cropSettingsSplitVertically,
            ViewCropSettings cropSettingsSplitHorizontally, ElementBoundingPlanes mainElementBouningPlanes)
        {
            _mainElementBouningPlanes = mainElementBouningPlanes;
            _viewCropSettingsSplitVertically = cropSettingsSplitVertically;
            _viewCropSettingsSplitHorizontally = cropSettingsSplitHorizontally;
            _view = view;
            // This call runs outside any try block, so both settings objects must be non-null. The
            // choice is based on the crop shape as it is at construction.
            _pickedViewCropSettings = PickEffectiveSettings();
        }

        public void Crop()
        {
            try
            {
                var cropRegionManager = _view.GetCropRegionShapeManager();
                if (_pickedViewCropSettings != null && _pickedViewCropSettings.SplitCropRegion)
                {
                    // Removing the split and any custom crop shape first means the measurement
                    // below sees the plain crop box, and a view that turns out small enough is
                    // left unsplit.
                    cropRegionManager.RemoveSplit();
                    cropRegionManager.RemoveCropRegionShape();

                    // Both sides of the comparison use the same units: paper units when
                    // DimensionsAreInPaperspace is set, model units otherwise.
                    if (MeasureSize(cropRegionManager, _pickedViewCropSettings.DimensionsAreInPaperspace, _cropWidth) >
                        _pickedViewCropSettings.MaxElementSize)
                    {
                        _view.CropBoxActive = true;
                        _view.CropBoxVisible = true;
                        if (cropRegionManager.CanBeSplit)
                        {
                            LeftRightPartPercentage(cropRegionManager, out double leftPartPercentage,
                                out double rightPartPercentage);

                            if (_cropWidth )
                            {
                                cropRegionManager.SplitRegionHorizontally(0, leftPartPercentage, rightPartPercentage);
                            }
                            else
                            {
                                cropRegionManager.SplitRegionVertically(0, leftPartPercentage, rightPartPercentage);
                            }
                        }

                        _view.CropBoxActive = true;
                        _view.CropBoxVisible = true;
                    }
                }
                else
                {
                    // With no applicable settings the split is removed, but any custom crop shape
                    // stays.
                    cropRegionManager.RemoveSplit();
                }
            }

            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns null when neither setting enables splitting. If only one does, that one is used,
        /// with the vertical settings tied to width. When both do, the crop shape is compared in
        /// model units. A shape taller than it is wide picks the horizontal settings on height;
        /// otherwise, ties included, the vertical settings on width are used. For example, a crop
        /// 10 high by 4 wide picks horizontal.
        /// </summary>
        private ViewCropSettings PickEffectiveSettings()
        {
            if (!_viewCropSettingsSplitVertically.SplitCropRegion &&
                !_viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                return null;
            }

            if (!_viewCropSettingsSplitVertically.SplitCropRegion &&
                _viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                return _viewCropSettingsSplitHorizontally;
            }

            if (_viewCropSettingsSplitVertically.SplitCropRegion &&
                !_viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                _cropWidth = true;
                return _viewCropSettingsSplitVertically;
            }

            if (MeasureSize(_view.GetCropRegionShapeManager(), false, false) >
                MeasureSize(_view.GetCropRegionShapeManager(), false, true))
            {
                return _viewCropSettingsSplitHorizontally;
            }
            else
            {
                _cropWidth = true;
                return _viewCropSettingsSplitVertically;
            }
        }

        private void LeftRightPartPercentage(Autodesk.Revit.DB.ViewCropRegionShapeManager cropRegionManager,
            out double leftPartPercentage, out double rightPartPercentage)
        {
            leftPartPercentage = 0.25;
            rightPartPercentage = 0.75;

            var size = MeasureSize(cropRegionManager, false, _cropWidth);

            var sizeInPaperspace = size;

            if (_pickedViewCropSettings.DimensionsAreInPaperspace)
            {
                // Dividing a model length by the view scale gives its paper length, for example
                // 9.6 at scale 48 gives 0.2.
                sizeInPaperspace = size / _view.Scale;
            }

            if (sizeInPaperspace > _pickedViewCropSettings.SplitSize)
            {
                // xmm is half the difference between MaxElementSize and SplitSize, as a fraction
                // of the measured extent. With an extent of 200, MaxElementSize 100 and SplitSize
                // 20, xmm is 40 / 200 = 0.2, giving parts 0.2 and 0.8. xmm stays between 0 and 0.5
                // only while that difference lies between 0 and the extent.
                var xmm = (_pickedViewCropSettings.MaxElementSize - _pickedViewCropSettings.SplitSize) / 2d /
                          sizeInPaperspace;

                leftPartPercentage = xmm;
                rightPartPercentage = 1 - xmm;
            }
        }

        /// <summary>
        /// Measures the main element rather than the crop. It takes the distance from the Left (or
        /// Bottom) plane's origin to that point's projection on the Right (or Top) plane, which is
        /// the gap between the planes when they are parallel. The result is divided by the view
        /// scale for paper units, and any exception returns 0.
        /// </summary>
        public double MeasureSize(bool paperspace, bool width)
        {
            double r = 0;
            try
            {
                if (width)
                {
                    r = _mainElementBouningPlanes.Left.Origin.DistanceTo(
                        ProjectionUtils.PointProjectionOnPlane(_mainElementBouningPlanes.Right, _mainElementBouningPlanes.Left.Origin));
                }
                else
                {
                    r = _mainElementBouningPlanes.Bottom.Origin.DistanceTo(
                        ProjectionUtils.PointProjectionOnPlane(_mainElementBouningPlanes.Top, _mainElementBouningPlanes.Bottom.Origin));
                }

                if (paperspace)
                {
                    r /= _view.Scale;
                }
            }
            catch
            {
                // ignored
            }

            return r;
        }

        /// <summary>
        /// Measures the crop shape's extent along RightDirection or UpDirection. It gathers the
        /// endpoints of every curve in every loop, sorts them with a comparer on that direction,
        /// and takes the distance between the first and last point along it. For a crop whose right
        /// coordinates run from 0 to 12, width gives 12 in model units and 0.25 on paper at scale
        /// 48. Any exception leaves the result at 0.
        /// </summary>
        public double MeasureSize(Autodesk.Revit.DB.ViewCropRegionShapeManager cropRegionManager, bool paperspace, bool width)
        {
            double r = 0;

            try
            {
                var cps = cropRegionManager.GetCropShape();
                var pts = new List<XYZ>();
                foreach (var loop in cps)
                {
                    foreach (var curve in loop)
                    {
                        pts.Add(curve.GetEndPoint(0));
                        pts.Add(curve.GetEndPoint(1));
                    }
                }

                XYZ direction;
                if (width)
                {
                    direction = _view.RightDirection;
                }
                else
                {
                    direction = _view.UpDirection;
                }

                var xyzByDirectionComparer = new XYZ_ByDirectionComparer(direction, false);
                pts.Sort(xyzByDirectionComparer);

                r = GarveDex.Geometry.PointUtils.GetDistance(pts.FirstOrDefault(), pts.LastOrDefault(), direction, 0d);

                if (paperspace)
                {
                    r /= _view.Scale;
                }
            }
            catch
            {
                // ignored
            }

            return r;
        }
    }
}
