/*
 * Builds wrappers that keep dimension side points within a view's crop region. Each Create returns
 * a function taking a side provider and whether the measurement is vertical. When crop bounds are
 * known, the function wraps the provider in SideNotFartherThanCropProvider; otherwise it returns
 * the provider unchanged, so callers can apply it without checking for a crop.
 */
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    public static class DimensionNotFartherThanCropOfViewFactory
    {
        /// <summary>
        /// A null bounds argument, or an exception, falls back to the pass-through function.
        /// </summary>
        public static Func<IMeasurementSideProvider, bool, IMeasurementSideProvider> Create(
            HeightAndWidthBoundingPlanes bounds)
        {
            try
            {
                if (bounds != null)
                {
                    return (IMeasurementSideProvider sideProvider, bool isVertical) =>
                    
                        new SideNotFartherThanCropProvider(sideProvider, bounds, isVertical);
                    
                }
            }
            catch
            {

            }
            
            return (IMeasurementSideProvider sideProvider, bool isVertical) => sideProvider;
        }
        
        public static Func<IMeasurementSideProvider, bool, IMeasurementSideProvider> Create(View view)
        {
            try
            {
                // The crop is used only when the view exists and its crop box is active; a null
                // view or an inactive crop yields the pass-through.
                if (view?.CropBoxActive == true)
                {
                    HeightAndWidthBoundingPlanes bounds = GetCropBounds(view);
                    if (bounds != null)
                    {
                        return (IMeasurementSideProvider sideProvider, bool isVertical) =>
                            new SideNotFartherThanCropProvider(sideProvider, bounds, isVertical);
                    }
                }
            }
            catch
            {
                
            }
            
            return (IMeasurementSideProvider sideProvider, bool isVertical) => sideProvider;
        }

        /// <summary>
        /// Collects the end points of every crop shape curve and builds bounding planes around them
        /// along the view's up and right directions. Any exception returns null, which the view
        /// overload treats as no crop.
        /// </summary>
        public static HeightAndWidthBoundingPlanes GetCropBounds(View view)
        {
            try {
                
                var segments = new List<XYZ>();
                foreach (var curve in view.GetCropRegionShapeManager().GetCropShape())
                {
                    segments.AddRange(CurveUtils.GetEndPoints(curve));
                }
                return FourBoundingPlanesExtensions.GetFromPointsByDirection(segments, 
                view.UpDirection, view.RightDirection);
            }
            catch
            {
                
            }

            return null;
        }
    }
}
