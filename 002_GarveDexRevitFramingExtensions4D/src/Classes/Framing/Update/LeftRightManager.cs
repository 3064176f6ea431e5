/*
 * Decides, from two segment counts fixed at construction, whether one side holds exactly one
 * segment and the other side holds none.
 */
using GarveDex.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class LeftRightManager
    {
        private int _leftSegmentsCount;
        private int _rightSegmentsCount;

        public LeftRightManager(int leftSegmentsCount, int rightSegmentsCount)
        {
            _leftSegmentsCount = leftSegmentsCount;
            _rightSegmentsCount = rightSegmentsCount;
        }

        public bool IsTopOrBottomSegmentSingleOne()
        {
            try
            {
                // For example, counts of 1 and 0, or 0 and 1, return true, while 1 and 1, 0 and 0,
                // or 2 and 0 fall through to false.
                if (_leftSegmentsCount == 1 && _rightSegmentsCount == 0)
                {
                    return true;
                }
                if (_leftSegmentsCount == 0 && _rightSegmentsCount == 1)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
