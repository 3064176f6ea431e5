// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Whether the ends (0, 1) of a framing member are extended.</summary>
    public interface IExtension
    {
        void set_Extended(int end, bool extended);
    }
}
