/*
 * Holds the line a frame element is placed on and whether it was moved aside; Transform builds a
 * new object and leaves this one unchanged.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// The line that a frame element is placed on.
    /// </summary>
    public class InsertLineData : IInsertLineData
    {
        public InsertLineData(Line insertLine)
        {
            InsertLine = insertLine;
        }

        public Line InsertLine { get; set; }

        public bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }

        /// <summary>
        /// The moved-aside flag is carried over to the copy.
        /// </summary>
        public IInsertLineData Transform(Transform transform) =>
            new InsertLineData((Line)InsertLine.CreateTransformed(transform)) { ElementIsMovedWhenIntersectsWithOtherElement = ElementIsMovedWhenIntersectsWithOtherElement };
    }
}
