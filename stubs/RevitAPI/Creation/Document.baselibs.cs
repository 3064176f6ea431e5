// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>A model curve drawn on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane) =>
            Model.Add(new ModelCurve { Location = new LocationCurve(curve) });
    }
}
