// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Opening : Element
    {
        /// <summary>Stand-in: settable so the host can give the opening its host.</summary>
        public Element Host { get; set; }

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || Host?.Id == id;
    }
}
