// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>Stand-in: settable; a new view looks down on the XY plane at 1:100.</summary>
        public XYZ RightDirection { get; set; } = XYZ.BasisX;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;
        public int Scale { get; set; } = 100;
    }
}
