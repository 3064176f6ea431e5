using Autodesk.Revit.DB;

namespace GarveDex.Revit.SortAndCope.Classes
{
    /// <summary>
    /// A coping of CutBeam by MainBeam.
    /// </summary>
    public class CopingInfo
    {
        public FamilyInstance CutBeam;
        public FamilyInstance MainBeam;

        public CopingInfo(FamilyInstance cutBeam, FamilyInstance mainBeam)
        {
            CutBeam = cutBeam;
            MainBeam = mainBeam;
        }
    }
}
