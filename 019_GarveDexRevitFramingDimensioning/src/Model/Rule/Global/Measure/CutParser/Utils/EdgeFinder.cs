/*
 * Finds, for a view, the two edges lying farthest apart along one direction. The edges come from
 * faces passed to a constructor or are added to the public AllEdges list. Each constructor stores
 * the view and an optional transform, then InitHorizontal or InitVertcal fixes the search
 * direction, the cross vectors and a test line, mapped through the transform's inverse when one is
 * given. GetMostDistantEdges then searches once along that direction and once against it, passing
 * the work to EdgeUtils.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils
{
    public class EdgeFinder
    {
        private Document Doc;
        private View View;
        private Transform T;
        /// <summary>
        /// The constructor without faces leaves this empty, so callers must fill it before
        /// searching.
        /// </summary>
        public List<Edge> AllEdges = new List<Edge>();
        private ViewTypeAbstarct ViewTypeAbstarct;
        private XYZ CrossWith = XYZ.BasisZ;
        private Line TstLine;
        private XYZ FindEdgeDirection;
        private XYZ CrossWithZResult;
        private XYZ searchDirection;
        /// <summary>
        /// searchDirection replaces the view's right direction only in the horizontal setup;
        /// InitVertcal ignores it.
        /// </summary>
        public EdgeFinder(View view, Transform t, bool horizontal = true, XYZ searchDirection = null)
        {
            this.searchDirection = searchDirection;
            this.Doc = view.Document;
            this.View = view;
            this.T = t;
            if (horizontal)
                InitHorizontal();
            else
                InitVertcal();
        }
        public EdgeFinder(View view, Transform t, List<Face> allFaces, bool horizontal = true, XYZ searchDirection = null)
        {
            this.searchDirection = searchDirection;
            this.Doc = view.Document;
            this.View = view;
            this.T = t;
            this.AllEdges = FaceUtils.GetEdges(allFaces);
            if (horizontal)
                InitHorizontal();
            else
                InitVertcal();

        }
        public EdgeFinder(View view, Transform t, List<FaceAndReference> allFaces, bool horizontal = true, XYZ searchDirection = null)
        {
            this.searchDirection = searchDirection;
            this.Doc = view.Document;
            this.View = view;
            this.T = t;
            this.AllEdges = FaceUtils.GetEdges(allFaces.Select(x => x.Face).ToList());

            if (horizontal)
                InitHorizontal();
            else
                InitVertcal();

        }
        /// <summary>
        /// The vertical setup searches along the view's right direction from a test line through
        /// the origin along the view's up direction, with CrossWithZResult set to the view
        /// direction. With a transform, each vector and the test line's origin are mapped by
        /// T.Inverse. CrossWith is overwritten with its mapped value, so running an Init again on
        /// the same instance maps it a second time.
        /// </summary>
        public void InitVertcal()
        {
            ViewTypeAbstarct = GetViewPosition();
            TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(XYZ.Zero, View.UpDirection);
            FindEdgeDirection = View.RightDirection;
            CrossWithZResult = View.ViewDirection;
            if (ViewTypeAbstarct == FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.ViewTypeAbstarct.TopBottom)
            {
                CrossWithZResult = View.RightDirection;
            }
            if (T != null)
            {
                CrossWithZResult = T.Inverse.OfVector(CrossWithZResult);
                CrossWith = T.Inverse.OfVector(CrossWith);
                FindEdgeDirection = T.Inverse.OfVector(FindEdgeDirection);
                TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(T.Inverse.OfPoint(XYZ.Zero), T.Inverse.OfVector(View.UpDirection));
            }
        }
        /// <summary>
        /// Always answers FrontBack. As a result, GetMostDistantEdges takes the
        /// GetMostDistantEdgesOther path, and CrossWithZResult keeps its first value in both Init
        /// methods.
        /// </summary>
        private ViewTypeAbstarct GetViewPosition()
        {
            return FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.ViewTypeAbstarct.FrontBack;
        }
        /// <summary>
        /// The horizontal setup uses searchDirection, or the view's right direction when that is
        /// null, as the search direction, the test line direction and CrossWithZResult.
        /// </summary>
        private void InitHorizontal()
        {

            XYZ vector = View.RightDirection;
            if (searchDirection != null)
                vector = searchDirection;
            ViewTypeAbstarct = GetViewPosition();
            TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(XYZ.Zero, vector);

            FindEdgeDirection = vector;
            CrossWithZResult = vector;
            if (ViewTypeAbstarct == FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.ViewTypeAbstarct.TopBottom)
            {
                CrossWithZResult = vector;
            }
            if (T != null)
            {
                CrossWithZResult = T.Inverse.OfVector(CrossWithZResult);
                CrossWith = T.Inverse.OfVector(CrossWith);
                FindEdgeDirection = T.Inverse.OfVector(FindEdgeDirection);
                TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(T.Inverse.OfPoint(XYZ.Zero), T.Inverse.OfVector(vector));
            }

        }
        public void GetMostDistantEdges(ref Edge e1, ref Edge e2)
        {
            e1 = null;
            e2 = null;
            if (ViewTypeAbstarct == FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.ViewTypeAbstarct.TopBottom)
            {
                GetMostDistantEdgesTopBottom(ref e1, ref e2);
            }
            else
            {
                GetMostDistantEdgesOther(ref e1, ref e2);
            }

        }
        /// <summary>
        /// e1 is the farthest edge along FindEdgeDirection, measured from TstLine. e2 repeats the
        /// search in the opposite direction, from a second line that starts at raw parameter 1 of
        /// TstLine and points against FindEdgeDirection. Both searches use the whole AllEdges pool
        /// and the same two cross vectors.
        /// </summary>
        private void GetMostDistantEdgesOther(ref Edge e1, ref Edge e2)
        {
            e1 = EdgeUtils.GetMostDistantEdgeDontCheckNoDirectionOfEdges(Doc, AllEdges,
                 FindEdgeDirection,
                 CrossWithZResult,
                 CrossWith,
                 TstLine);
            Line tstLine1 = GarveDex.Geometry.LineUtils.NewLineUnbound(TstLine.Evaluate(1.0d, false), FindEdgeDirection.Negate());
            e2 = EdgeUtils.GetMostDistantEdgeDontCheckNoDirectionOfEdges(Doc, AllEdges,
              FindEdgeDirection.Negate(),
              CrossWithZResult,
              CrossWith,
              tstLine1);

        }
        /// <summary>
        /// Gathers groups of farthest edges along the view direction, forward into g1 and backward
        /// into g2. It then picks one edge from each group along FindEdgeDirection, assigning g1's
        /// pick to e2 and g2's pick to e1. Afterwards TstLine stays along the view direction and
        /// FindEdgeDirection is reset to the view's right direction, mapped by the transform, and
        /// later searches on this instance use those values.
        /// </summary>
        private void GetMostDistantEdgesTopBottom(ref Edge e1, ref Edge e2)
        {
            TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(XYZ.Zero, View.ViewDirection);
            if (T != null)
            {
                TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(T.Inverse.OfPoint(XYZ.Zero), T.Inverse.OfVector(View.ViewDirection));
            }
            List<Edge> g1 = EdgeUtils.GetMostDistantEdges(Doc, AllEdges,
                FindEdgeDirection,
                CrossWithZResult,
                CrossWith,
                TstLine);
            // The reverse line starts at raw parameter 1 of the forward line and runs opposite to
            // it.
            TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(TstLine.Evaluate(1.0d, false), TstLine.Direction.Negate());
            List<Edge> g2 = EdgeUtils.GetMostDistantEdges(Doc, AllEdges,
                FindEdgeDirection.Negate(),
                CrossWithZResult,
                CrossWith,
               TstLine);
            // Rebuilt because the previous step replaced TstLine with the reversed line.
            TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(XYZ.Zero, View.ViewDirection);
            if (T != null)
            {
                TstLine = GarveDex.Geometry.LineUtils.NewLineUnbound(T.Inverse.OfPoint(XYZ.Zero), T.Inverse.OfVector(View.ViewDirection));
            }
            e2 = EdgeUtils.GetMostDistantEdge(Doc, g1,
              FindEdgeDirection,
              CrossWithZResult,
              CrossWith,
              TstLine);
            e1 = EdgeUtils.GetMostDistantEdge(Doc, g2,
                FindEdgeDirection,
                CrossWithZResult,
                CrossWith,
               TstLine);
            FindEdgeDirection = View.RightDirection;
            if (T != null)
            {
                FindEdgeDirection = T.Inverse.OfVector(FindEdgeDirection);
            }
        }
    }
}
