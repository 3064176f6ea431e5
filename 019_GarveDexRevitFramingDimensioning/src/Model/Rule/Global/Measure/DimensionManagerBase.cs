/*
 * Holds the Revit view, document and ElementCuts used to place dimensions. It picks which of two
 * candidate lines a dimension sits on. Each Pick method returns a line and also writes
 * perpendicularDirToDimension, so callers must read that field right after the call. Dimensions
 * are only created when a static debug flag on CutsDimensionManager is on.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.WorkshopDrawings.TextNote;
using System.Collections.Generic;
using GarveDex.Geometry.Extensions;
using GarveDex.Utilities.EnumUtils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public class DimensionManagerBase
    {
        /// <summary>
        /// Read only by PickTopOrBottomLine. There it swaps the up/down offset for a right/left one
        /// while leaving the line choice unchanged.
        /// </summary>
        public bool isDimensioningHeight = false;
        /// <summary>
        /// Output of the last Pick call, set as a side effect. If the call throws, the field keeps
        /// whatever earlier value it had.
        /// </summary>
        public XYZ perpendicularDirToDimension;
        View _view;
        Document _doc;
        ElementCuts _EC;
        /// <summary>
        /// Leaves View and Doc null. A Pick call then throws inside its try, returns its first line
        /// argument, and leaves the direction unchanged.
        /// </summary>
        public DimensionManagerBase()
        {

        }
        public DimensionManagerBase(View view)
        {
            _view = view;
            _doc = view.Document;
        }

        public View View { get => _view; set => _view = value; }
        public Document Doc { get => _doc; set => _doc = value; }
        public ElementCuts EC { get => _EC; set => _EC = value; }

        /// <summary>
        /// Returns a new list holding the same elements, so adding or removing items leaves the
        /// input list untouched.
        /// </summary>
        public List<FaceAndReference> Copy(List<FaceAndReference> item)
        {
            List<FaceAndReference> copy = new List<FaceAndReference>();

            copy.AddRange(item);
            return copy;
        }

        /// <summary>
        /// Returns null when the debug flag is off or when Revit rejects the line or references,
        /// because the exception is swallowed.
        /// </summary>
        public Dimension CreateDimension(Line l, ReferenceArray ra)
        {
            Dimension d = null;

            try
            {
                if (CutsDimensionManager.CreateDebugDimensionsOldWay)
                {
                    d = _doc.Create.NewDimension(_view, l, ra);
                }
            }
            catch { }
            return d;
        }
        /// <summary>
        /// TopEdge selects topLine with View.UpDirection. Any other position selects bottomLine
        /// with the up direction negated.
        /// </summary>
        public Line PickTopOrBottomLine(Line topLine, Line bottomLine, PositionType pickedPosition)
        {
            Line dimLine = topLine;
            try
            {
                perpendicularDirToDimension = View.UpDirection;
                if (pickedPosition == PositionType.TopEdge)
                {
                    dimLine = topLine;
                }
                else
                {
                    dimLine = bottomLine;
                    perpendicularDirToDimension = View.UpDirection.Negate();
                }
                // Overrides only the direction. For example, LeftCenterLine still returns
                // bottomLine but points along the negated RightDirection.
                if (isDimensioningHeight)
                {
                    perpendicularDirToDimension = View.RightDirection;
                    if (pickedPosition == PositionType.LeftCenterLine)
                    {
                        perpendicularDirToDimension = View.RightDirection.Negate();
                    }
                }
            }
            catch { }
            return dimLine;
        }
        /// <summary>
        /// Both ref overloads forward the value to the plain overloads, so pickedPosition is never
        /// changed through the reference.
        /// </summary>
        public Line PickTopOrBottomLine(Line topLine, Line bottomLine, ref PositionType pickedPosition) => PickTopOrBottomLine(topLine, bottomLine, pickedPosition);

        public Line PickLeftOrRightLine(Line leftLine, Line rightLine, ref PositionType pickedPosition) => PickLeftOrRightLine(leftLine, rightLine, pickedPosition);

        /// <summary>
        /// LeftCenterLine selects leftLine with the negated RightDirection. Any other value selects
        /// rightLine with RightDirection.
        /// </summary>
        public Line PickLeftOrRightLine(Line leftLine, Line rightLine, PositionType pickedPosition)
        {
            Line dimLine = leftLine;
            try
            {
                perpendicularDirToDimension = View.RightDirection;
                if (pickedPosition == PositionType.LeftCenterLine)
                {                    
                    dimLine = leftLine;
                    perpendicularDirToDimension = View.RightDirection.Negate();
                }
                else
                {
                    dimLine = rightLine;
                }

                // These flag checks run last and override the side direction. If both flags are
                // set, RightCenterLine wins, giving the negated ViewDirection.
                if (pickedPosition.Has(PositionType.ForgeCenterLine))
                {
                    perpendicularDirToDimension = View.ViewDirection;
                }
                if (pickedPosition.Has(PositionType.RightCenterLine))
                {
                    perpendicularDirToDimension = View.ViewDirection.Negate();
                }
                    
            }
            catch { }
            return dimLine;
        }
    }
}
