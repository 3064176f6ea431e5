using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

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
    }
}
