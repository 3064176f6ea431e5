// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    /// <summary>Creates objects that belong to no document (ApplicationServices.Application.Create).</summary>
    public class Application
    {
        public Options NewGeometryOptions() => new Options();

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding { Categories = categorySet };
    }
}
