using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Divides one part of a framed host along curves drawn on a sketch plane across the host's face.
    /// </summary>
    public class SinglePartSplitter
    {
        private readonly FramingHost _frameHost;

        public SinglePartSplitter(FramingHost frameHost)
        {
            _frameHost = frameHost;
        }

        public PartMaker Split(Part part, List<SplittingCurve> splittingCurves)
        {
            var doc = part.Document;
            var curves = splittingCurves.Select(x => x.Curve).ToList();
            var sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, curves[0].GetEndPoint(0)));
            return PartUtils.DivideParts(doc, new List<ElementId> { part.Id }, new List<ElementId>(), curves, sketchPlane.Id);
        }

        /// <summary>
        /// Divides the part the user selects or picks along the line between the two points the user picks next.
        /// Cancelled where a pick is cancelled.
        /// </summary>
        public static Result PromptToSplit(UIDocument uiDoc)
        {
            var part = SheathingPartManagerBase.SelectPart(uiDoc, new PartSelectionFilter());
            if (part == null)
            {
                return Result.Cancelled;
            }
            try
            {
                var start = uiDoc.Selection.PickPoint(FramingLocalizationUtils.GetString("pickStartPointPromptMessage", ""));
                var end = uiDoc.Selection.PickPoint(FramingLocalizationUtils.GetString("pickEndPointPromptMessage", ""));
                new SinglePartSplitter(new FramingHost(PartUtilities.GetPartsHost(part)))
                    .Split(part, new List<SplittingCurve> { new SplittingCurve(Line.CreateBound(start, end), "Line") });
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
        }
    }
}
