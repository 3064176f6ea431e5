/*
 * Overrides three hooks of VerticalCustomElementUpdaterBase so that a vertical block is laid along
 * its segment's curve as it is. A centre line is given only where the segment's curve is a
 * straight line; any other curve gives null. The insert line passes through unchanged, with no top
 * or bottom segment joined. Each beam is placed on the host's level.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays a vertical block's items along its segment's line, as long as the line: each a frame element of the
    /// block's type, else of the stud type it is given, marked as the frame's.
    /// </summary>
    public class AdditionalVerticalBlockUpdater : VerticalCustomElementUpdaterBase
    {
        /// <summary>
        /// The type used for any item whose own symbol is null.
        /// </summary>
        private readonly FamilySymbol _studSymbol;

        public AdditionalVerticalBlockUpdater(WallFramingManager frameManager, AdditionalVerticalBlockSettings settings, FamilySymbol studSymbol)
            : base(frameManager, settings.Block)
        {
            _studSymbol = studSymbol;
        }

        protected override IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment) =>
            verticalSegment.ProfileCurve.GetCurve() is Line line ? new InsertLineData(line) : null;

        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = joinsToBottomSegment = null;
            return line;
        }

        protected override FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            var symbol = item.Symbol.Symbol ?? _studSymbol;
            // Revit needs a symbol to be active before NewFamilyInstance can place it.
            if (!symbol.IsActive)
                symbol.Activate();
            var beam = _doc.Create.NewFamilyInstance(insertLine.InsertLine, symbol,
                _doc.GetElement(_frameManager.FrameHost.DirectFrameHost.LevelId) as Level, StructuralType.Beam);
            // Stores the host's unique id and the frame's layer number on the beam. The layer
            // number is an empty string where the frame has no layer info.
            StudInfo.PersistOn(beam, _frameManager.FrameHost.UniqueId, _frameManager.Frame.LayerInfo?.Number.ToString() ?? string.Empty);
            return beam;
        }
    }
}
