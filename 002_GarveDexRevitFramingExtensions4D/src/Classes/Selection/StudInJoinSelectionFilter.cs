using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows what the stud filter allows where it stands in a wall join: at an end of its wall's location line,
    /// no farther from it than the wall is wide.
    /// </summary>
    public class StudInJoinSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;

        public StudInJoinSelectionFilter(ISelectionFilter studFilter)
        {
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
            if (!_studFilter.AllowElement(elem))
                return false;
            var wall = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(elem)?.DirectFrameHost as Wall;
            var wallLine = wall?.GetLocationCurveCurve();
            var studLine = elem.GetLocationCurveCurve();
            if (wallLine == null || studLine == null)
                return false;
            var studPoint = studLine.Evaluate(0.5, true);
            var studAtWall = wallLine.Project(studPoint)?.XYZPoint ?? studPoint;
            return studAtWall.DistanceTo(wallLine.GetEndPoint(0)) <= wall.Width ||
                   studAtWall.DistanceTo(wallLine.GetEndPoint(1)) <= wall.Width;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _studFilter.AllowReference(reference, position);
        }
    }
}
