using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.ValueObjects;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Dimensions
{
    public class PartGabaritSetter
    {
        /// <summary>
        /// Setting length and height of parts should be done before merge so that re-merge can use those parameters
        /// </summary>
        public void SetDimensions(List<Part> parts, FrameVectorBase fv)
        {
            if (parts != null)
            {
                parts.ForEachExt(part => SetDimensions(part, fv));
            }
        }

        public void SetDimensions(Part part, FrameVectorBase fv)
        {
            if (part != null && fv != null)
            {
                List<XYZ> allPoints = part.GetAllPointsInGeometry();
                double height = PointUtils.GetDimensionInVector(allPoints, fv.BottomToTop);
                double length = PointUtils.GetDimensionInVector(allPoints, fv.LeftToRight);

                part.SetParameterValue("Calculated Height", height);
                part.SetParameterValue("Calculated Length", length);
            }
        }

        /// <summary>
        /// Writes the calculated height and length of the parts the user selects or picks, in the directions of the
        /// host each part was made from. Cancelled where no part is picked.
        /// </summary>
        public static Result PromptToSetDimensions(UIDocument uiDoc)
        {
            var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Parts }, false, x => x is Part);
            var parts = SelectionUtils.GetPreSelectedOrSelectWithHighlighting(uiDoc, ObjectType.Element, filter,
                FramingLocalizationUtils.GetString("globalCaptionSelectPart", "")).OfType<Part>().ToList();
            if (parts.Count == 0)
            {
                return Result.Cancelled;
            }
            var setter = new PartGabaritSetter();
            parts.ForEach(part => setter.SetDimensions(part, new FramingHost(PartUtilities.GetPartsHost(part)).Fv));
            return Result.Succeeded;
        }
    }
}
