/*
 * Stores a join item's center, start and end translations and its side relative to an external
 * axis. Callers set TranslationToCenter first, then SetStartEndFromCenter derives the two ends.
 * SetDelta then moves all three together, so their spacing is kept.
 */
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class RotatedYCustomJoinItemTranslations : CustomJoinItemTranslations
    {
        public JoinItemRotatedPositionType RotatedPosition { get; set; }
        /// <summary>
        /// Stays Center until SetIsExternalInternal runs.
        /// </summary>
        public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;


        public RotatedYCustomJoinItemTranslations(JoinItemRotatedPositionType rotatedPosition)
        {
            RotatedPosition = rotatedPosition;
        }



        public RotatedYCustomJoinItemTranslations()
        {
        }

        public void SetStartEndFromCenter(double dimensionInYAxis, XYZ startToEndDirection)
        {

            // Example: center (0,0,0), direction (1,0,0), dimension 2 gives end (1,0,0) and start
            // (-1,0,0). A non-unit direction stretches the span.
            TranslationToEnd = TranslationToCenter + startToEndDirection * dimensionInYAxis / 2;
            TranslationToStart = TranslationToCenter - startToEndDirection * dimensionInYAxis / 2;
        }

        public void SetDelta(XYZ delta)
        {
           TranslationToCenter += delta;
            TranslationToEnd += delta;
            TranslationToStart += delta;
        }

        public void SetIsExternalInternal(XYZ externalAxis, XYZ usedAxis)
        {
            // Same direction gives External, opposite gives Internal, and anything else, such as a
            // perpendicular axis, falls through to Center.
            if (VectorUtils.IsVectorsEqual(externalAxis, usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.External;
                return;
            }
            if (VectorUtils.IsVectorsEqual(externalAxis.Negate(), usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.Internal;
                return;
            }
            IsExternalInternal = JoinItemRotatedPositionType.Center;
        }
    }
}
