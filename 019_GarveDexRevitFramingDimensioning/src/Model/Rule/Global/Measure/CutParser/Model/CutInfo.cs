/*
 * Holds the classification of a cut (direction, subtype, position and an alternative position for
 * openings) and maps positions to other labels. GetOpeningType maps the position to a horizontal,
 * front or vertical opening type. The FixPositionType overloads use GetFixData to rewrite Front
 * and Back into concrete sides relative to a reference position. ToString joins the main fields
 * with spaces.
 */
using GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public class CutInfo
    {
        private TypeOfCut _typeOfCut; //  cut horizontal | vertical;
        private TypeOfCut _subTypeOfCut;
        private CutSubType _cutSubType; // main faces cut | slat wise cut | opening cut 
        private PositionType _position;
        private PositionType _openingAlternativePosition;

        public PositionType OpeningAlternativePosition
        {
            get { return _openingAlternativePosition; }
            set { _openingAlternativePosition = value; }
        }

        public CutInfo() { }

        /// <summary>
        /// Only cutsType and position are required. The rest default to a Standart subtype, an
        /// INVALID sub-type of cut and the zero value of PositionType for the opening alternative.
        /// </summary>
        public CutInfo(TypeOfCut cutsType, PositionType position, CutSubType subType = CutSubType.Standart, TypeOfCut subTypeOfCut = TypeOfCut.INVALID, PositionType positionIfOpening = default)
        {
            TypeOfCut = cutsType;
            Position = position;
            CutSubType = subType;
            SubTypeOfCut = subTypeOfCut;
            OpeningAlternativePosition = positionIfOpening;
        }

        public PositionType Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public TypeOfCut TypeOfCut
        {
            get { return _typeOfCut; }
            set { _typeOfCut = value; }
        }

        public CutSubType CutSubType
        {
            get { return _cutSubType; }
            set { _cutSubType = value; }
        }

        public OpeningCutType OpeningType
        {
            get { return GetOpeningType(); }
        }

        public TypeOfCut SubTypeOfCut
        {
            get { return _subTypeOfCut; }
            set { _subTypeOfCut = value; }
        }

        /// <summary>
        /// Tests Position for exact equality, with combined flag values listed on their own. Left,
        /// Right or Left|Right give Horizontal. Front, Back or Front|Back give Front. Only a lone
        /// Top or Bottom gives Vertical. Any other value, such as Top|Bottom or Left|Top, gives
        /// INVALID.
        /// </summary>
        public OpeningCutType GetOpeningType()
        {
            try
            {
                if (Position == PositionType.Left || Position == PositionType.Right || Position == (PositionType.Left | PositionType.Right))
                    return OpeningCutType.Horizontal;
                else if (Position == PositionType.Front || Position == PositionType.Back || Position == (PositionType.Front | PositionType.Back))
                    return OpeningCutType.Front;
                else if (Position == PositionType.Top || Position == PositionType.Bottom)
                    return OpeningCutType.Vertical;
            }
            catch { }

            return OpeningCutType.INVALID;
        }

        /// <summary>
        /// Rewrites ci.Position in place. Front becomes the first side and Back the second side
        /// that GetFixData returns for positionType, and any other position is left alone. Example:
        /// with positionType Bottom, Back becomes Top. A null ci raises an exception that is
        /// swallowed, so nothing changes.
        /// </summary>
        public static void FixPositionType(CutInfo ci, PositionType positionType)
        {
            var cTop = PositionType.Top;
            var cBottom = PositionType.Bottom;

            try
            {
                GetFixData(positionType, out cTop, out cBottom);

                if (ci.Position == PositionType.Front)
                {
                    ci.Position = cTop;
                }
                else if (ci.Position == PositionType.Back)
                {
                    ci.Position = cBottom;
                }
            }
            catch { }
        }

        /// <summary>
        /// Does the same rewrite as the CutInfo overload, applied to a bare PositionType passed by
        /// ref.
        /// </summary>
        public static void FixPositionType(ref PositionType toFix, PositionType positionType)
        {
            var cTop = PositionType.Top;
            var cBottom = PositionType.Bottom;

            try
            {
                GetFixData(positionType, out cTop, out cBottom);

                if (toFix == PositionType.Front)
                {
                    toFix = cTop;
                }
                else if (toFix == PositionType.Back)
                {
                    toFix = cBottom;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the sides that stand for Front and Back for a reference position. Top gives
        /// Top/Bottom, Bottom gives Bottom/Top, Left gives Left/Right and Right gives Right/Left.
        /// Any other value, combined flags included, keeps Front/Back, so the FixPositionType
        /// callers change nothing.
        /// </summary>
        public static void GetFixData(PositionType positionType, out PositionType frontPositionType, out PositionType backPositionType)
        {
            frontPositionType = PositionType.Front;
            backPositionType = PositionType.Back;

            if (positionType == PositionType.Top)
            {
                frontPositionType = PositionType.Top;
                backPositionType = PositionType.Bottom;
                return;
            }
            if (positionType == PositionType.Bottom)
            {
                frontPositionType = PositionType.Bottom;
                backPositionType = PositionType.Top;
                return;
            }
            if (positionType == PositionType.Left)
            {
                frontPositionType = PositionType.Left;
                backPositionType = PositionType.Right;
                return;
            }
            if (positionType == PositionType.Right)
            {
                frontPositionType = PositionType.Right;
                backPositionType = PositionType.Left;
                return;
            }
        }

        public override string ToString()
        {
            return CutSubType.ToString() + " " + TypeOfCut.ToString() + " " + SubTypeOfCut.ToString() + " " + Position.ToString();
        }
    }
}
