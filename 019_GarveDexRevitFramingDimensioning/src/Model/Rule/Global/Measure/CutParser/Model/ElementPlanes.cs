/*
 * Geometry model types for a cut parser that tests faces against an element's six side planes and
 * picks annotation sides for framing dimensions. ElementPlanes holds one ElementSidePlane per side
 * and answers whether a face or an edge join lies on any of them, within the TRESHOLD distance.
 * PositionVectors maps a view, a view type or an assembly transform onto six direction vectors,
 * and it can re-express them as if seen from the front. OpeningHoleAndFaces and
 * TopOrBottomLeftOrRightConfig turn geometry or an earlier position into a TextNote position. Most
 * methods catch every exception and fall back to false, a default position, null or an unchanged
 * value.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using TextNote = GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    /// <summary>
    /// Six side planes of one framing element, named relative to the element. The static plane
    /// tests below compare point-to-plane distances against TRESHOLD.
    /// </summary>
    public class ElementPlanes
    {
        /// <summary>
        /// Distance tolerance in model units. A point counts as on a plane when its distance to its
        /// projection onto that plane is strictly less than this value. It is public and static, so
        /// changing it affects every test in this class.
        /// </summary>
        public static double TRESHOLD = 0.0131233596d;

        public ElementSidePlane Left { get; set; }
        public ElementSidePlane Right { get; set; }
        public ElementSidePlane Top { get; set; }
        public ElementSidePlane Bottom { get; set; }
        public ElementSidePlane Front { get; set; }
        public ElementSidePlane Back { get; set; }

        public ElementPlanes(ElementSidePlane left, ElementSidePlane right, ElementSidePlane top, ElementSidePlane bottom, ElementSidePlane front, ElementSidePlane back)
        {
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
            this.Front = front;
            this.Back = back;
        }

        /// <summary>
        /// Start and End of the bounding planes become Front and Back. None of the six planes built
        /// here is marked as an edge plane.
        /// </summary>
        public ElementPlanes(SixBoundingPlanes boundingPlanes)
        {
            this.Left = new ElementSidePlane(boundingPlanes.Left, false);
            this.Right = new ElementSidePlane(boundingPlanes.Right, false);
            this.Top = new ElementSidePlane(boundingPlanes.Top, false);
            this.Bottom = new ElementSidePlane(boundingPlanes.Bottom, false);
            this.Front = new ElementSidePlane(boundingPlanes.Start, false);
            this.Back = new ElementSidePlane(boundingPlanes.End, false);
        }

        /// <summary>
        /// Tests the planes in the order Left, Right, Top, Bottom, Front, Back and returns on the
        /// first hit. The plane that matches previousPosition is skipped, so the same side is not
        /// reported again. The default InsideOnly matches no plane, so all six are tried. Any
        /// exception gives false.
        /// </summary>
        public bool IsFaceOnAnyPlane(JoinedFaceInfo face, TextNote.PositionType previousPosition = TextNote.PositionType.InsideOnly)
        {
            try
            {
                if (previousPosition != TextNote.PositionType.Left && IsFaceOnPlane(face, this.Left))
                    return true;
                if (previousPosition != TextNote.PositionType.Right && IsFaceOnPlane(face, this.Right))
                    return true;
                if (previousPosition != TextNote.PositionType.Top && IsFaceOnPlane(face, this.Top))
                    return true;
                if (previousPosition != TextNote.PositionType.Bottom && IsFaceOnPlane(face, this.Bottom))
                    return true;
                if (previousPosition != TextNote.PositionType.Front && IsFaceOnPlane(face, this.Front))
                    return true;
                if (previousPosition != TextNote.PositionType.Back && IsFaceOnPlane(face, this.Back))
                    return true;
            }
            catch { }
            return false;
        }


        /// <summary>
        /// A face matches a plane only if previousFace is null or also lies on that same plane. If
        /// the face is on Left but previousFace is not, the search goes on to Right and the later
        /// planes. previousFace is always tested in the full endpoint mode, whatever onlyParallel
        /// says.
        /// </summary>
        public bool IsFaceOnAnyPlane(FaceAndReference face, FaceAndReference previousFace = null, bool onlyParallel = false)
        {
            try
            {
                if (IsFaceOnPlane(face, this.Left, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Left))
                       return true;
                if (IsFaceOnPlane(face, this.Right, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Right))
                       return true;
                if (IsFaceOnPlane(face, this.Top, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Top))
                        return true;
                if (IsFaceOnPlane(face, this.Bottom, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Bottom))
                      return true;
                if (IsFaceOnPlane(face, this.Front, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Front))
                      return true;
                if (IsFaceOnPlane(face, this.Back, onlyParallel))
                    if (previousFace == null || IsFaceOnPlane(previousFace, this.Back))
                     return true;
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Default mode evaluates the face at the two corners of its UV bounding box, moves them by
        /// face.T when it is set, and succeeds if either corner is within TRESHOLD of the plane.
        /// With onlyParallel, only the face center from FaceUtils is tested and T is not applied. A
        /// null face or plane, or any exception, gives false.
        /// </summary>
        public static bool IsFaceOnPlane(FaceAndReference face, ElementSidePlane p, bool onlyParallel = false)
        {
            try
            {
                if (face != null && p != null)
                {
                    if (onlyParallel == false)
                    {
                        var bb = face.Face.GetBoundingBox();
                        XYZ pstart = face.Face.Evaluate(bb.Min);
                        XYZ pend = face.Face.Evaluate(bb.Max);
                        if (face.T != null)
                        {
                            pstart = face.T.OfPoint(pstart);
                            pend = face.T.OfPoint(pend);
                        }

                        return ProjectionUtils.PointProjectionOnPlane(p.Plane, pstart).DistanceTo(pstart) < TRESHOLD ||
                               ProjectionUtils.PointProjectionOnPlane(p.Plane, pend).DistanceTo(pend) < TRESHOLD;
                    }
                    else
                    {
                        XYZ c = FaceUtils.GetFaceCenter(face.Face, null);
                        return ProjectionUtils.PointProjectionOnPlane(p.Plane, c).DistanceTo(c) < TRESHOLD;
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Uses the two end points of the edge curve held in EdgeJoin, not the main or joined face,
        /// and moves them by EdgeJoin.T when it is set. One end point within TRESHOLD of the plane
        /// is enough.
        /// </summary>
        public static bool IsFaceOnPlane(JoinedFaceInfo face, ElementSidePlane p)
        {
            try
            {
                if (face != null && p != null)
                {
                    Curve c = face.EdgeJoin.Edge.Item.AsCurve();
                    XYZ pstart = CurveUtils.GetEndPoint(c, 0);
                    XYZ pend = CurveUtils.GetEndPoint(c, 1);
                    if (face.EdgeJoin.T != null)
                    {
                        pstart = face.EdgeJoin.T.OfPoint(pstart);
                        pend = face.EdgeJoin.T.OfPoint(pend);
                    }

                    return ProjectionUtils.PointProjectionOnPlane(p.Plane, pstart).DistanceTo(pstart) < TRESHOLD ||
                           ProjectionUtils.PointProjectionOnPlane(p.Plane, pend).DistanceTo(pend) < TRESHOLD;
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Perpendicular distance from the Bottom plane's origin to the Top plane. It returns
        /// double.MaxValue if either plane is missing or the projection throws, so callers that
        /// take a minimum ignore it.
        /// </summary>
        internal double GetTopBottomDistance()
        {
            double d = double.MaxValue;
            try
            {
                d=ProjectionUtils.PointProjectionOnPlane(this.Top.Plane, this.Bottom.Plane.Origin).DistanceTo(this.Bottom.Plane.Origin);
            }
            catch { }
            return d;
        }

        /// <summary>
        /// Only the four side planes are passed on, in the order Top, Bottom, Left, Right. Front
        /// and Back are dropped.
        /// </summary>
        public FourBoundingPlanes ToFourBoundingPlanes()
        {
            return new FourBoundingPlanes(this.Top.Plane, this.Bottom.Plane, this.Left.Plane, this.Right.Plane);
        }
    }

    /// <summary>
    /// A plane together with a flag that marks it as an edge plane. The ElementPlanes constructor
    /// that takes bounding planes always sets the flag to false.
    /// </summary>
    public class ElementSidePlane
    {
        public Plane Plane { get; set; }
        public bool IsEdgePlane { get; set; }

        public ElementSidePlane(Plane p, bool isEdgePlane)
        {
            this.Plane = p;
            this.IsEdgePlane = isEdgePlane;
        }
    }
    /// <summary>
    /// Groups the faces involved in a joint. Only EdgeJoin, its edge and its transform are read by
    /// ElementPlanes.IsFaceOnPlane.
    /// </summary>
    public class JoinedFaceInfo
    {
        public FaceAndReference MainFace { get; set; }
        public FaceAndReference JoinedFace { get; set; }
        public FaceAndReference EdgeJoin { get; set; }
    }
    /// <summary>
    /// An opening or hole loop paired with the faces that belong to it. The pick methods use the
    /// loop's faces to decide which side of the main element the opening lies nearer to.
    /// </summary>
    public class OpeningHoleAndFaces
    {
        #region Private Fields    

        List<FaceAndReference> _faces = new List<FaceAndReference>();
        ClosedFaceLoop _openingOrHole;
        #endregion Private Fields

        #region Constructor
        public OpeningHoleAndFaces(ClosedFaceLoop openingOrHole, List<FaceAndReference> faces)
        {
            this._openingOrHole = openingOrHole;
            this._faces = faces;
        }

        #endregion Constructor

        public List<FaceAndReference> Faces { get => _faces; set => _faces = value; }
        public ClosedFaceLoop OpeningOrHole { get => _openingOrHole; set => _openingOrHole = value; }

        /// <summary>
        /// Treats the first face of mainElementLeftRight as the left side and the last as the right
        /// side. It averages the origins of the opening's faces and measures that point's distance
        /// to each side plane. Example: a middle point 0.3 from left and 0.7 from right gives Left.
        /// A tie gives Left. defaultPossition is returned when there is no opening or when any step
        /// throws.
        /// </summary>
        public TextNote.PositionType PickLeftOrRightPossitionCloserToSides(View view, List<FaceAndReference> mainElementLeftRight, TextNote.PositionType defaultPossition)
        {
            TextNote.PositionType p = defaultPossition;
            try
            {
                if (this.OpeningOrHole != null)
                {
                    Plane leftP = mainElementLeftRight.FirstOrDefault().GetPlane();
                    Plane rightP = mainElementLeftRight.LastOrDefault().GetPlane();
                    List<XYZ> orgs = this.OpeningOrHole.Faces.Select(x => { return x.GetOrigin(); }).ToList();
                    XYZ middle = PointUtils.GetMiddlePoint(orgs);

                    double distanceFromLeft = middle.DistanceTo(ProjectionUtils.PointProjectionOnPlane(leftP, middle));
                    double distanceFromRight = middle.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rightP, middle));
                    p = TextNote.PositionType.Left;
                    if (distanceFromRight < distanceFromLeft)
                        p = TextNote.PositionType.Right;
                }
            }
            catch
            {

            }
            return p;
        }
        /// <summary>
        /// Same method as the left/right pick, but the first face of the list is taken as bottom
        /// and the last as top. Bottom wins a tie, and defaultPossition is kept when there is no
        /// opening or on any exception.
        /// </summary>
        public TextNote.PositionType PickTopBottomPossitionCloserToSides(View view, List<FaceAndReference> mainElementTopBottom, TextNote.PositionType defaultPossition)
        {
            TextNote.PositionType p = defaultPossition;
            try
            {
                if (this.OpeningOrHole != null)
                {
                    Plane bottomP = mainElementTopBottom.FirstOrDefault().GetPlane();
                    Plane topP = mainElementTopBottom.LastOrDefault().GetPlane();
                    List<XYZ> orgs = this.OpeningOrHole.Faces.Select(x => { return x.GetOrigin(); }).ToList();
                    XYZ middle = PointUtils.GetMiddlePoint(orgs);

                    double distanceFromB = middle.DistanceTo(ProjectionUtils.PointProjectionOnPlane(bottomP, middle));
                    double distanceFromT = middle.DistanceTo(ProjectionUtils.PointProjectionOnPlane(topP, middle));
                    p = TextNote.PositionType.Bottom;
                    if (distanceFromT < distanceFromB)
                        p = TextNote.PositionType.Top;
                }
            }
            catch
            {

            }
            return p;
        }


    }
    /// <summary>
    /// Holds a list of planar faces. The list starts empty, never null, unless a caller assigns
    /// null.
    /// </summary>
    public class PlananrFaces
    {
        List<PlanarFace> _faces = new List<PlanarFace>();

        public PlananrFaces()
        {

        }
        public List<PlanarFace> Faces { get => _faces; set => _faces = value; }

    }
    /// <summary>
    /// Six world direction vectors, named from the element's point of view, for a given view. Each
    /// pair of opposite vectors is set as exact negations of each other by every setter and
    /// constructor here.
    /// </summary>
    public class PositionVectors
    {
        public XYZ Top { get; set; }
        public XYZ Bottom { get; set; }

        public XYZ Left { get; set; }

        public XYZ Right { get; set; }

        public XYZ Front { get; set; }

        public XYZ Back { get; set; }
        public RevitAssemblyViewType ViewType { get; set; }

        /// <summary>
        /// With useCurrentView, the view's own up, right and view directions become Top, Right and
        /// Front directly, whatever the view type. Otherwise the mapping depends on the view type
        /// through Init.
        /// </summary>
        public PositionVectors(View v, RevitAssemblyViewType viewType, bool useCurrentView)
        {
            if (useCurrentView)
            {
                this.ViewType = viewType;
                this.Top = v.UpDirection;
                this.Right = v.RightDirection;
                this.Front = v.ViewDirection;
                this.Bottom = this.Top.Negate();
                this.Left = this.Right.Negate();
                this.Back = this.Front.Negate();
                return;
            }
            else
                this.Init(v, viewType);
        }

        public PositionVectors(View v, RevitAssemblyViewType viewType)
        {
            this.Init(v, viewType);
        }

        /// <summary>
        /// Detail sections and plan details are tested before the elevation switch. Opposite
        /// elevations share one mapping: Top and Bottom use SetTop, Left and Right use SetLeft,
        /// Front and Back use SetFront. A type matched by none of these, such as Invalid, leaves
        /// all six vectors null and never touches the view.
        /// </summary>
        void Init(View v, RevitAssemblyViewType viewType)
        {
            this.ViewType = viewType;
            bool processed = false;
            if (viewType.IsDetailSectionA())
            {
                 processed = true;
                SetFront(v);

            }
            else
            if (viewType.IsDetailSectionB())
            {
                processed = true;
                SetLeft(v);

            }
            else if (viewType.IsPlanDetail())
            {
                processed = true;
                SetTop(v);
            }
            if (!processed)
                switch (viewType)
                {

                    case RevitAssemblyViewType.ElevationTop:
                        {
                            SetTop(v);
                            break;
                        }
                    case RevitAssemblyViewType.ElevationBottom:
                        {
                            SetTop(v);
                            break;
                        }
                    case RevitAssemblyViewType.ElevationRight:
                        {
                            SetLeft(v);
                            break;
                        }
                    case RevitAssemblyViewType.ElevationLeft:
                        {
                            SetLeft(v);
                            break;
                        }
                    case RevitAssemblyViewType.ElevationFront:
                        {
                            SetFront(v);
                            break;
                        }
                    case RevitAssemblyViewType.ElevationBack:
                        {
                            SetFront(v);
                            break;
                        }
                }
        }
        void NegateAll()
        {
            this.Top = this.Top.Negate();
            this.Right = this.Right.Negate();
            this.Front = this.Front.Negate();
            this.Bottom = this.Top.Negate();
            this.Left = this.Right.Negate();
            this.Back = this.Front.Negate();

        }

        /// <summary>
        /// Starts from fixed axes, with Top +Z, Left −X and Front −Y. A non-null transform turns
        /// them with OfVector, which applies rotation but no translation. The opposite vectors are
        /// derived after the transform, so they stay exact negations.
        /// </summary>
        public PositionVectors(Transform assemblyTransform)
        {
            this.Top = XYZ.BasisZ;
            this.Left = XYZ.BasisX.Negate();
            this.Front = XYZ.BasisY.Negate();
            if (assemblyTransform != null)
            {
                this.Top = assemblyTransform.OfVector(this.Top);
                this.Left = assemblyTransform.OfVector(this.Left);
                this.Front = assemblyTransform.OfVector(this.Front);
            }
            this.Bottom = this.Top.Negate();
            this.Right = this.Left.Negate();
            this.Back = this.Front.Negate();
        }

        /// <summary>
        /// For a side view, the view's up direction is Top. Right points against the view
        /// direction, toward the viewer, and the view's right direction is taken as Front.
        /// </summary>
        void SetLeft(View v)
        {
            this.Top = v.UpDirection;
            this.Right = v.ViewDirection.Negate();
            this.Front = v.RightDirection;
            this.Bottom = this.Top.Negate();
            this.Left = this.Right.Negate();
            this.Back = this.Front.Negate();

        }
        /// <summary>
        /// For a plan-like view, the view direction is taken as Top. The view's right direction is
        /// Right, and Front is the reverse of the view's up direction.
        /// </summary>
        void SetTop(View v)
        {
            this.Top = v.ViewDirection;
            this.Right = v.RightDirection;
            this.Front = v.UpDirection.Negate();
            this.Bottom = this.Top.Negate();
            this.Left = this.Right.Negate();
            this.Back = this.Front.Negate();

        }
        /// <summary>
        /// A front-like view maps its axes directly: up to Top, right to Right, view direction to
        /// Front.
        /// </summary>
        void SetFront(View v)
        {
            this.Top = v.UpDirection;
            this.Right = v.RightDirection;
            this.Front = v.ViewDirection;
            this.Bottom = this.Top.Negate();
            this.Left = this.Right.Negate();
            this.Back = this.Front.Negate();

        }

        /// <summary>
        /// Re-expresses vectors built for viewType as the vectors a front elevation would have. For
        /// ElevationFront the same instance is returned, not a copy. Otherwise a new object built
        /// with the Invalid type gets pv's Top, Right and Front, and those are then swapped per
        /// type. Example for ElevationTop: Top becomes pv.Front and Front becomes pv.Bottom.
        /// Bottom, Left and Back are derived last. An exception gives null or a partly filled
        /// result.
        /// </summary>
        public static PositionVectors GetForntViewPositionVectors(PositionVectors pv, RevitAssemblyViewType viewType)
        {
            PositionVectors r = null;
            try
            {


                if (viewType == RevitAssemblyViewType.ElevationFront)
                {
                    r = pv;
                    return r;
                }

                try
                {
                    r = new PositionVectors(null, RevitAssemblyViewType.Invalid);
                }
                catch
                { }
                r.Top = pv.Top;
                r.Right = pv.Right;
                r.Front = pv.Front;
                if (viewType == RevitAssemblyViewType.ElevationBottom || viewType.IsPlanDetail())
                {
                    r.Top = pv.Back;
                    r.Front = pv.Top;
                }
                if (viewType == RevitAssemblyViewType.ElevationTop)
                {
                    r.Top = pv.Front;
                    r.Front = pv.Bottom;
                }
                if (viewType == RevitAssemblyViewType.ElevationLeft || viewType.IsDetailSectionB())
                {
                    r.Right = pv.Back;
                    r.Front = pv.Right;
                }
                if (viewType == RevitAssemblyViewType.ElevationRight)
                {
                    r.Right = pv.Front;
                    r.Front = pv.Left;
                }
                if (viewType == RevitAssemblyViewType.ElevationBack)
                {
                    r.Right = pv.Left;
                    r.Front = pv.Back;
                }

                r.Bottom = r.Top.Negate();
                r.Left = r.Right.Negate();
                r.Back = r.Front.Negate();
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Only the last three assignments matter: Top becomes pvFront.Back, Front becomes
        /// pvFront.Top, and Right is unchanged. Example: Top +Z and Front −Y give Top +Y and Front
        /// +Z. The opposite vectors are then derived from these.
        /// </summary>
        internal static PositionVectors RotateFrontToTop(PositionVectors pvFront)
        {
            PositionVectors r = new PositionVectors(null);
            try
            {


                r.Front = pvFront.Front;
                r.Back = pvFront.Back;
                r.Top = pvFront.Top;
                r.Bottom = pvFront.Bottom;
                r.Left = pvFront.Left;
                r.Right = pvFront.Right;
                r.Top = pvFront.Back;
                r.Right = pvFront.Right;
                r.Front = pvFront.Top;
                r.Bottom = r.Top.Negate();
                r.Left = r.Right.Negate();
                r.Back = r.Front.Negate();
            }
            catch { }
            return r;
        }
    }

    /// <summary>
    /// Pairs a value with an integer priority. Nothing here sorts the items or gives the priority a
    /// meaning.
    /// </summary>
    public class PriorityItem<T>
    {
        int _priority;
        T _item;

        public int Priority { get => _priority; set => _priority = value; }
        public T Item { get => _item; set => _item = value; }

        public PriorityItem()
        {

        }

        public PriorityItem(int priority, T item)
        {
            _priority = priority;
            _item = item;
        }
    }

    /// <summary>
    /// Each check groups the two enum members that PositionVectors handles alike.
    /// </summary>
    public static class RevitAssemblyViewTypeExtensions
    {
        public static bool IsDetailSectionA(this RevitAssemblyViewType viewType)
        {

            return viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionABack;
        }

        public static bool IsDetailSectionB(this RevitAssemblyViewType viewType)
        {

            return viewType == RevitAssemblyViewType.DetailSectionB || viewType == RevitAssemblyViewType.DetailSectionBRight;
        }
        public static bool IsPlanDetail(this RevitAssemblyViewType viewType)
        {

            return viewType == RevitAssemblyViewType.PlanDetail || viewType == RevitAssemblyViewType.PlanDetailUp;
        }
    }
    /// <summary>
    /// A cut whose depth is measured from the reference face DepthFrom down to the cut's bottom
    /// face.
    /// </summary>
    public class StandartCut : Cut
    {
        #region Private Fields    

        /// <summary>
        /// Stays at −1 until CalculateDepth succeeds, so −1 marks a depth that was never computed.
        /// </summary>
        double _depth = -1;
        FaceAndReference _depthFrom;
        FaceAndReference _cutBottom;
        #endregion Private Fields

        #region Constructor
        public StandartCut(CutInfo ci, List<FaceAndReference> facesInCut, FaceAndReference depthFrom, FaceAndReference cutBottom, bool isSlatWise) : base(ci, facesInCut, isSlatWise, false)
        {

            this._depthFrom = depthFrom;
            this._cutBottom = cutBottom;
        }
        #endregion Constructor

        public FaceAndReference DepthFrom { get => _depthFrom; set => _depthFrom = value; }
        public double Depth { get => _depth; set => _depth = value; }

        /// <summary>
        /// Depth is the distance from the cut bottom's origin to the plane of DepthFrom. If either
        /// face is null or any call throws, Depth keeps its previous value.
        /// </summary>
        public void CalculateDepth()
        {
            try
            {
                if (this._cutBottom != null && this._depthFrom != null)
                {
                    XYZ pointOnCut = _cutBottom.GetOrigin();
                    XYZ pp = ProjectionUtils.PointProjectionOnPlane(this._depthFrom.GetPlane(), pointOnCut);
                    this.Depth = pointOnCut.DistanceTo(pp);
                }
            }
            catch { }
        }



    }



    /// <summary>
    /// Reduces any position to one of two sides. The top mode gives Top or Bottom, and the left
    /// mode gives Left or Right.
    /// </summary>
    public class TopOrBottomLeftOrRightConfig
    {
        Dictionary<TextNote.PositionType, TextNote.PositionType> _settings = new Dictionary<TextNote.PositionType, TextNote.PositionType>();
        TextNote.PositionType _defaultPosition = TextNote.PositionType.Top;

        /// <summary>
        /// Each instance fills its dictionary once in the constructor, so the Add calls cannot meet
        /// duplicate keys.
        /// </summary>
        public TopOrBottomLeftOrRightConfig(TextNote.PositionType defaultPosition, bool initTop)
        {
            this._defaultPosition = defaultPosition;
            if (initTop)
                InitTop();
            else
                InitLeft();
        }

        /// <summary>
        /// Top, Left and Front map to Top. Bottom, Right, Back and InsideOnly map to Bottom.
        /// </summary>
        void InitTop()
        {
            _settings.Add(TextNote.PositionType.InsideOnly, TextNote.PositionType.Bottom);
            _settings.Add(TextNote.PositionType.Top, TextNote.PositionType.Top);
            _settings.Add(TextNote.PositionType.Bottom, TextNote.PositionType.Bottom);
            _settings.Add(TextNote.PositionType.Left, TextNote.PositionType.Top);
            _settings.Add(TextNote.PositionType.Right, TextNote.PositionType.Bottom);
            _settings.Add(TextNote.PositionType.Front, TextNote.PositionType.Top);
            _settings.Add(TextNote.PositionType.Back, TextNote.PositionType.Bottom);
        }

        /// <summary>
        /// Top, Left, Front and InsideOnly map to Left. Bottom, Right and Back map to Right.
        /// </summary>
        void InitLeft()
        {
            _settings.Add(TextNote.PositionType.InsideOnly, TextNote.PositionType.Left);
            _settings.Add(TextNote.PositionType.Top, TextNote.PositionType.Left);
            _settings.Add(TextNote.PositionType.Bottom, TextNote.PositionType.Right);
            _settings.Add(TextNote.PositionType.Left, TextNote.PositionType.Left);
            _settings.Add(TextNote.PositionType.Right, TextNote.PositionType.Right);
            _settings.Add(TextNote.PositionType.Front, TextNote.PositionType.Left);
            _settings.Add(TextNote.PositionType.Back, TextNote.PositionType.Right);
        }
        /// <summary>
        /// Looks the position up in the table chosen at construction. The constructor's default
        /// position is returned only for a position the table does not contain.
        /// </summary>
        public TextNote.PositionType PickTopOrBottomLeftOrRight(TextNote.PositionType position)
        {
            try
            {
                if (_settings.ContainsKey(position))
                    return this._settings[position];
            }
            catch
            {

            }
            return this._defaultPosition;
        }
    }

}
