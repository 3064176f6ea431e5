// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>An image loaded into the document, named after its file.</summary>
    public partial class ImageType : ElementType
    {
        public static ImageType Create(Document document, ImageTypeOptions options) =>
            document.New(new ImageType { Name = System.IO.Path.GetFileName(options.Path) });
    }
}
