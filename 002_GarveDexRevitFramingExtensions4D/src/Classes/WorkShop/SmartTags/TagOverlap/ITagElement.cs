/*
 * Wraps a tag behind an interface. It exposes leader settings, head position, type change,
 * orientation and bounding box, and returns the underlying Element through GetElement.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public interface ITagElement
    {
        bool HasLeader
        {
            get; set;
        }

        LeaderEndCondition LeaderEndCondition
        {
            get; set;
        }

        XYZ TagHeadPosition
        {
            get; set;
        }

        ElementId ChangeTypeId(ElementId typeId);

        /// <summary>
        /// Orientation is kept as a plain int, not as an enum.
        /// </summary>
        int TagOrientation
        {
            get; set;
        }

        /// <summary>
        /// Follows the naming of the Revit API bounding box accessor and takes the view to measure
        /// in.
        /// </summary>
        BoundingBoxXYZ get_BoundingBox(View view);

        Element GetElement();
    }
}
