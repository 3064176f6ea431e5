/*
 * Selection filter that passes an element only when one of the given frames finds it as a segment
 * whose stud type is a top or bottom stud, a top cover or a bottom pad. Reference picks are never
 * allowed, so only whole elements can be chosen.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames
{
    /// <summary>
    /// Allows a top or bottom plate, top cover or bottom pad of the given frames.
    /// </summary>
    public class OnlyTopBottomPlateSelectionFilter : ISelectionFilter
    {
        private readonly List<TotalFrame> _frames;

        public OnlyTopBottomPlateSelectionFilter(List<TotalFrame> frames)
        {
            _frames = frames;
        }

        public bool AllowElement(Element elem)
        {
            // One matching frame is enough, and an empty frame list lets nothing through.
            return _frames.Any(x =>
            {
                // The call's return value is ignored; only the stud type it writes out decides.
                x.FindAnySegmentByBeamUid(elem.UniqueId, out var studType);
                return studType == StudType.TopStud || studType == StudType.BottomStud || studType == StudType.TopCover || studType == StudType.BottomPad;
            });
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
