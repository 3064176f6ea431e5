// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance
    {
        public bool CanFlipFacing => true;

        public bool FacingFlipped { get; private set; }

        /// <summary>Turns the instance's facing side over.</summary>
        public bool flipFacing()
        {
            FacingOrientation = FacingOrientation.Negate();
            FacingFlipped = !FacingFlipped;
            return true;
        }
    }
}
