// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The MEP side of a family instance; the host gives its connectors.</summary>
    public partial class MEPModel
    {
        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();
    }
}
