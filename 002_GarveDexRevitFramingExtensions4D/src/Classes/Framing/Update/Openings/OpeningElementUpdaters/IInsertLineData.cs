using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// The line that a frame element is placed on, with what its placing found.
    /// </summary>
    public interface IInsertLineData
    {
        Line InsertLine { get; set; }

        /// <summary>The element was moved aside where it met another element.</summary>
        bool ElementIsMovedWhenIntersectsWithOtherElement { get; set; }

        /// <summary>A copy with the line moved by the transform.</summary>
        IInsertLineData Transform(Transform transform);
    }
}
