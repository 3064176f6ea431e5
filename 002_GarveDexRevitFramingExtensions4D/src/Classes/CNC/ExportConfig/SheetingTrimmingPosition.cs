/*
 * Names the sheeting edges, sides and holes that CNC export can trim, some numbered by an _Nr
 * suffix.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheetingTrimmingPosition
    {
        /// <summary>
        /// Underlying values follow declaration order, so inserting a member renumbers every later
        /// one.
        /// </summary>
        OpeningEdges_Nr1,
        SheetingEnds_Nr2,
        SheetingSides_Nr3,
        SheetingHoles_Nr4,
        SheetingHoles_Nr5,
        InternalSheatingEdges_Nr6,
        OpeningEdges,
        OpeningEdgesLeft,
        OpeningEdgesRight,
        OpeningEdgesBottom,
        OpeningEdgesTop,
        Bottom,
        Top,
        Left,
        Right,
        RoundOpenings,
        SideCutouts,
        InsideEdges,
    }
}
