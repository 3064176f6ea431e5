/*
 * Holds the layout of one placed note: its anchor on the dimension, line direction, width, side,
 * position type and dimension type name, plus the dimension endpoint nearest the anchor. Only
 * ClosestDimensionEndPoint and TextNotePositionType can change after construction.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.WorkshopDrawings.TextNote.Persistance
{
    public class TextNoteExtendedInfo
    {
        public readonly Autodesk.Revit.DB.TextNote TNote;
        public string TextNotedDimensionTypeName { get; }
        public readonly XYZ DimensionOrigin;
        public readonly XYZ TextNoteLineDirection;
        public readonly double TextNoteWidth;
        public readonly PositionType SimplifiedPosition;
        public XYZ ClosestDimensionEndPoint;
        public TextNotePosition TextNotePositionType;

        public TextNoteExtendedInfo(Autodesk.Revit.DB.TextNote textNote, XYZ dimensionOrigin, XYZ textNoteLineDirection, double textNoteWidth, PositionType simplifiedPosition, string textNotedDimensionTypeName, Dimension dim, TextNotePosition textNotePositionType)
        {
            ClosestDimensionEndPoint = PickClosestPoint(dim, dimensionOrigin);
            TextNotedDimensionTypeName = textNotedDimensionTypeName;
            TNote = textNote;
            DimensionOrigin = dimensionOrigin;
            TextNoteLineDirection = textNoteLineDirection;
            TextNoteWidth = textNoteWidth;
            SimplifiedPosition = simplifiedPosition;
            TextNotePositionType = textNotePositionType;
        }

        /// <summary>
        /// Returns the endpoint of dim nearest to dimensionOrigin; any exception while collecting
        /// or comparing endpoints yields null, so construction does not fail here.
        /// </summary>
        XYZ PickClosestPoint(Dimension dim, XYZ dimensionOrigin)
        {
            try
            {
                return dimensionOrigin.GetClossetPointTo(DimensionUtils.GetDimensionEndpoints(new List<Dimension> { dim }).ToArray());
            }
            catch { }
            return null;
        }
    }
}
