// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>How a view draws an element (View.SetElementOverrides): the stand-in keeps the projection line colour.</summary>
    public partial class OverrideGraphicSettings
    {
        private Color _projectionLineColor;

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            _projectionLineColor = color;
            return this;
        }
    }
}
