// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An element that only carries extensible storage.</summary>
    public partial class DataStorage : Element
    {
        public static DataStorage Create(Document document) => document.New(new DataStorage());
    }
}
