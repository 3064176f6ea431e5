// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public partial class Application
    {
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding { Categories = categorySet };
    }
}
