/*
 * Measures a face for dimensioning. It builds a transform from the face's UV parameters, derives
 * four bounding planes in that frame, and reports length as the left-to-right plane distance and
 * width as the bottom-to-top plane distance. Create must be followed by Analyze before any getter
 * or swap, because those read the transform and boundary that only Analyze sets. The swap methods
 * exchange the X/Y basis and the plane pairs together, so length and width trade places
 * consistently.
 */
using Autodesk.Revit.DB;

using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.ExtensionMethods;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Utils;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities.Extensions;
using GarveDex.Utilities.GenericUtils;
using System;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Common
{
    public class FaceAnalyzerForDimensions: IAnalyze<FaceAnalyzerForDimensions>
    {
        private readonly Face _face;

        private Transform _tr;
        private BoundingPlanes _faceBoundary;


        private FaceAnalyzerForDimensions(Face face)
        {
            _face = face;
        }

        public static IAnalyze<FaceAnalyzerForDimensions> Create(Face face)
        {
            // A null face is rejected here rather than failing later inside Analyze.
            if (face == null)
            {
                throw new ArgumentNullException();
            }

            return new FaceAnalyzerForDimensions(face);
        }

        public FaceAnalyzerForDimensions Analyze()
        {
            _tr = _face.ComputeTransformByUVNotNullable();

            // The boundary planes are defined from the frame vectors of the transform computed
            // just above, so the left/right and bottom/top assignment depends on that transform's
            // axes.
            _faceBoundary = BoundingPlanesUtils.DefineBoundingPlanesForFace(_face, _tr.GetFrameVectorsBase());

            return this;
        }

        public double GetLength()
        {
            return _faceBoundary.Left.DistanceTo(_faceBoundary.Right);
        }

        public double GetWidth()
        {
            return _faceBoundary.Bottom.DistanceTo(_faceBoundary.Top);
        }

        public Curve GetLengthLine()
        {
            return _faceBoundary.CenterL;
        }

        public Curve GetWidthLine() 
        {
            // The width line is drawn through the midpoint of the length centre line, projected
            // onto the bottom and top planes, so it spans the face at mid-length.
            XYZ center = _faceBoundary.CenterL.Evaluate(0.5, true);
            return Line.CreateBound(_faceBoundary.Bottom.Project(center), _faceBoundary.Top.Project(center));
        }

        public FaceAnalyzerForDimensions SwapForBiggerLength()
        {
            // On a tie, with equal length and width, the swap still happens.
            if (GetLength().IsLesOrEqual(GetWidth()))
            {

                SwapXandY();

                SwapLeftRightWithBottomTop();
            }

            return this;
        }

        /// <summary>
        /// Swaps unconditionally, so calling it twice restores the original orientation.
        /// </summary>
        public FaceAnalyzerForDimensions Swap()
        {
            SwapXandY();

            SwapLeftRightWithBottomTop();

            return this;
        }

        private void SwapLeftRightWithBottomTop()
        {
            Plane l = _faceBoundary.Left;
            Plane r = _faceBoundary.Right;
            Plane b = _faceBoundary.Bottom;
            Plane t = _faceBoundary.Top;

            SwapUtills.Swap(ref l, ref b);
            SwapUtills.Swap(ref r, ref t);

            _faceBoundary.Left = l;
            _faceBoundary.Right = r;
            _faceBoundary.Bottom = b;
            _faceBoundary.Top = t;
        }

        private void SwapXandY()
        {
            XYZ xBase = _tr.BasisX;
            XYZ yBase = _tr.BasisY;

            SwapUtills.Swap(ref xBase, ref yBase);

            _tr.BasisX = xBase;
            _tr.BasisY = yBase;
        }
    }
}
