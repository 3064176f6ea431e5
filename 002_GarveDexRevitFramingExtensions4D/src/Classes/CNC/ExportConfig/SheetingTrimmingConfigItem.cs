/*
 * Holds the settings for one trimming position: whether to perform it, control and command codes,
 * tilt, cut-line offsets and direction. The XmlIgnore properties are computed from Position, so
 * XmlSerializer does not write them. They tell the view which fields to show and supply a caption
 * and group number through SheetingTrimmingTypeUtils. The comparison and zero-offset checks each
 * look at a fixed subset of the fields.
 */
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities.Extensions.DoubleExtensionMethods;
using GarveDex.Utilities;
using GarveDex.Utilities.Extentions.ListExtentions;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheetingTrimmingConfigItem
    {
        private SheetingTrimmingPosition _position;
        public SheetingTrimmingPosition Position {get { return _position; } set { _position = value; } }
        public bool Perform { get; set; }

        public bool CombineTrimmingBetweenLayers { get; set; }

        /// <summary>
        /// Only the RoundOpenings position offers combining trimming between layers.
        /// </summary>
        [XmlIgnore]
        public bool CombineTrimmingBetweenLayersVisible { get { return _position == SheetingTrimmingPosition.RoundOpenings; } }

        public int ControlCode { get; set; }
        public TrimmingOperationType CommandCode { get; set; }
        public double TiltAngle { get; set; }
        public double CutLineSideOffset { get; set; }
        public double CutLineStartOffset { get; set; }

        /// <summary>
        /// Start and end offsets are shown for every position except RoundOpenings.
        /// </summary>
        [XmlIgnore]
        public bool CutStartOffsetVisible { get { return _position != SheetingTrimmingPosition.RoundOpenings; } }


        public double CutLineEndOffset { get; set; }

        [XmlIgnore]
        public bool CutEndOffsetVisible { get { return _position != SheetingTrimmingPosition.RoundOpenings; } }

        public double CutLineDepthOffset { get; set; }

        /// <summary>
        /// The side and depth offsets are shown only for the four outer edges.
        /// </summary>
        [XmlIgnore]
        public bool CutLineOffsetsVisible { get {return _position == SheetingTrimmingPosition.Left || _position == SheetingTrimmingPosition.Right
                                                     || _position == SheetingTrimmingPosition.Bottom || _position == SheetingTrimmingPosition.Top ; } }

        [XmlIgnore]
        public string SheetingTrimmingTypeCaption { get { return SheetingTrimmingTypeUtils.GetCaption(Position); } }

        [XmlIgnore]
        public string SheetingTrimmingTypePosition { get { return SheetingTrimmingTypeUtils.GetPosition(Position); } }


        public TrimmingDirection Direction { get; set; }

        /// <summary>
        /// Of the current positions, only InsideEdges is left out. The obsolete _Nr positions also
        /// return false.
        /// </summary>
        [XmlIgnore]
        public bool CutDirectionSelectionVisible
        {
            get
            {
                return _position == SheetingTrimmingPosition.Left
                 || _position == SheetingTrimmingPosition.Right
                 || _position == SheetingTrimmingPosition.Bottom
                 || _position == SheetingTrimmingPosition.Top
                 || _position == SheetingTrimmingPosition.SideCutouts
                 || _position == SheetingTrimmingPosition.OpeningEdges
                 || _position == SheetingTrimmingPosition.OpeningEdgesLeft
                 || _position == SheetingTrimmingPosition.OpeningEdgesRight
                 || _position == SheetingTrimmingPosition.OpeningEdgesBottom
                 || _position == SheetingTrimmingPosition.OpeningEdgesTop
                 || _position == SheetingTrimmingPosition.RoundOpenings;
            }
        }
        

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances; the position
        /// then defaults to the enum's zero value.
        /// </summary>
        public SheetingTrimmingConfigItem() { }


        /// <summary>
        /// Offsets, Direction and CombineTrimmingBetweenLayers keep their defaults of zero, the
        /// enum default and false.
        /// </summary>
        public SheetingTrimmingConfigItem(SheetingTrimmingPosition position, bool perform, int controlCode, TrimmingOperationType commandCode, double tiltAngle)
        {
            _position = position;
            Perform = perform;
            ControlCode = controlCode;
            CommandCode = commandCode;
            TiltAngle = tiltAngle;
        }

        /// <summary>
        /// The offsets and Direction are not compared. For example, two items that differ only in
        /// CutLineDepthOffset count as equal. A null argument throws inside the try and yields
        /// false.
        /// </summary>
        public bool AreConfigItemEqual(SheetingTrimmingConfigItem other)
        {
            try
            {
                // Tilt goes through DoubleUtilities.IsDoublesEqual while the other fields use
                // exact equality.
                if (_position == other.Position
                  && this.Perform == other.Perform
                  && this.CombineTrimmingBetweenLayers == other.CombineTrimmingBetweenLayers
                  && this.ControlCode == other.ControlCode
                  && this.CommandCode == other.CommandCode
                  && DoubleUtilities.IsDoublesEqual(this.TiltAngle, other.TiltAngle))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// The depth offset is excluded here; AllOffsetsAreZero adds it.
        /// </summary>
        public bool CutLinePositionOffsetsAreZero()
        {
            return CutLineStartOffset.IsZero() && CutLineEndOffset.IsZero() && CutLineSideOffset.IsZero();
        }

        public bool AllOffsetsAreZero()
        {
            return CutLineStartOffset.IsZero() && CutLineEndOffset.IsZero() && CutLineSideOffset.IsZero() && CutLineDepthOffset.IsZero();
        }

        /// <summary>
        /// RoundOpenings counts as an opening here, while SideCutouts and InsideEdges do not.
        /// </summary>
        public bool IsOpening()
        {
            return _position == SheetingTrimmingPosition.OpeningEdges ||
                    _position == SheetingTrimmingPosition.OpeningEdgesLeft ||
                    _position == SheetingTrimmingPosition.OpeningEdgesRight ||
                    _position == SheetingTrimmingPosition.OpeningEdgesBottom ||
                    _position == SheetingTrimmingPosition.OpeningEdgesTop ||
                    _position == SheetingTrimmingPosition.RoundOpenings;
        }
    }
}
