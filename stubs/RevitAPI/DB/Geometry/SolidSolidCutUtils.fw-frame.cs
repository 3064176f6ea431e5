// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public static partial class SolidSolidCutUtils
    {
        /// <summary>Removes the cut between the two elements, whichever of them cuts the other.</summary>
        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            foreach (var cut in document.SolidCuts.ToArray())
            {
                if ((cut.Cut.Id == first.Id && cut.Cutting.Id == second.Id) || (cut.Cut.Id == second.Id && cut.Cutting.Id == first.Id))
                {
                    document.SolidCuts.Remove(cut);
                    cut.Cut.Changed(() => document.SolidCuts.Add(cut));
                }
            }
        }
    }
}
