/*
 * Extension methods that turn a trimming position into a localized caption and a short group
 * number string. SheetingTrimmingConfigItem shows both through its display properties. Positions
 * with no case fall to a fixed placeholder. That includes the obsolete _Nr values.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class SheetingTrimmingTypeUtils
    {
        public static string GetCaption(this SheetingTrimmingPosition position)
        {
            // Each case passes a resource key and an English fallback text to
            // FramingLocalizationUtils.GetString. Any value without a case returns "--No
            // Translation--".
            switch(position)
            {
                case SheetingTrimmingPosition.OpeningEdges: return FramingLocalizationUtils.GetString("globalCaptionCncOpeningEdges_Nr1", "Interior Opening Edges");
                
                case SheetingTrimmingPosition.OpeningEdgesLeft: return FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeLeft_Nr2", "Opening Left Edge");
                case SheetingTrimmingPosition.OpeningEdgesRight: return FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeRight_Nr2", "Opening Right Edge");
                case SheetingTrimmingPosition.OpeningEdgesBottom: return FramingLocalizationUtils.GetString("globalCaptionCncOpeningBottomEdge_Nr3", "Opening Bottom Edge");
                case SheetingTrimmingPosition.OpeningEdgesTop: return FramingLocalizationUtils.GetString("globalCaptionCncOpeningTopEdge_Nr1", "Opening Top Edge");

                case SheetingTrimmingPosition.Bottom: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingBottomSide", "Bottom Edges");
                case SheetingTrimmingPosition.Top: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingTopSide", "Top Edges");
                case SheetingTrimmingPosition.Left: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingLeftSide", "Left Side Edges");
                case SheetingTrimmingPosition.Right: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingRightSide", "Right Side Edges");

                case SheetingTrimmingPosition.RoundOpenings: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr4", "Holes");
                case SheetingTrimmingPosition.SideCutouts: return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr5", "Side Opening Edges");
                case SheetingTrimmingPosition.InsideEdges: return FramingLocalizationUtils.GetString("globalCaptionCncInternalSheatingEdges_Nr6", "Internal Edges");

                default: return "--No Translation--";
            }
        }

        /// <summary>
        /// The groups line up with the obsolete positions that SheetingTrimmingConfig maps forward.
        /// SheetingEnds_Nr2 becomes Bottom, which is in group "2". SheetingSides_Nr3 becomes Left,
        /// in group "3". The opening-edge variants all share "1".
        /// </summary>
        public static string GetPosition(this SheetingTrimmingPosition position)
        {
            switch (position)
            {

                case SheetingTrimmingPosition.OpeningEdges: return "1";
                
                case SheetingTrimmingPosition.OpeningEdgesLeft: return "1";
                case SheetingTrimmingPosition.OpeningEdgesRight: return "1";
                case SheetingTrimmingPosition.OpeningEdgesBottom: return "1";
                case SheetingTrimmingPosition.OpeningEdgesTop: return "1";

                // Paired sides share one number; for example, both Bottom and Top return "2".
                case SheetingTrimmingPosition.Bottom: 
                case SheetingTrimmingPosition.Top: return "2";
                
                case SheetingTrimmingPosition.Left: 
                case SheetingTrimmingPosition.Right: return "3";

                case SheetingTrimmingPosition.RoundOpenings: return "4";
                case SheetingTrimmingPosition.SideCutouts: return "5";
                case SheetingTrimmingPosition.InsideEdges: return "6";

                // Any other value, including the obsolete positions, returns "-".
                default: return "-";
            }
        }
    }
}
