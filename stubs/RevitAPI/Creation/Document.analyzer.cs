// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>A detail line along the curve, drawn in the view.</summary>
        public Autodesk.Revit.DB.DetailCurve NewDetailCurve(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Curve geometryCurve) =>
            Model.Add(new Autodesk.Revit.DB.DetailCurve { Location = new Autodesk.Revit.DB.LocationCurve(geometryCurve), OwnerViewId = view.Id });
    }
}
