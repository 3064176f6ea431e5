/*
 * Gathers what a view needs before dimensioning reinforcement: shape, normal, spacing, layout,
 * system type and a driving centre line. The source can be a single rebar, a rebar in a system, or
 * one item of a rebar container. FillInfo runs in every constructor after the source and view are
 * set. It classifies the bar's driving direction and plane against the view's up, right and view
 * directions. It then picks a starting line index and a stride by bar style, detail level and
 * element kind. RebarOverlapInfo holds per-side overlap flags and an outline that can be stretched
 * toward a direction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Geometry;
using GarveDex.ElementUtils;
using System;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.TextNote;
using static GarveDex.Geometry.VectorUtils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public class RebarOverlapInfo
    {
        public bool IsOverlapedFromLeft;
        public bool IsOverlapedFromRight;
        public bool IsOverlapedFromBottom;
        public bool IsOverlapedFromTop;
        public Outline OutlineBox;
        public Line LineRepresentingForPriority;
        public RebarOverlapInfo()
        {
        }
        /// <summary>
        /// Returns a grown copy of OutlineBox that also contains a point 1000 units along vec from
        /// the box centre, leaving OutlineBox untouched. For example, box (0,0,0)-(2,2,2) with vec
        /// (1,0,0) gives centre (1,1,1), point (1001,1,1) and result (0,0,0)-(1001,2,2). Min and
        /// max are reordered before the result is built. Any exception, such as a null OutlineBox,
        /// yields null.
        /// </summary>
        public Outline ExpandOutlineByVec(XYZ vec)
        {
            try
            {
                XYZ p1 = PointUtils.GetMiddlePoint(OutlineBox.MinimumPoint, OutlineBox.MaximumPoint) + vec * 1000;
                var o = new Outline(OutlineBox);
                o.AddPoint(p1);
                XYZ p = o.MinimumPoint;
                XYZ l = o.MaximumPoint;
                BoundingBoxUtils.FixBBoxMinMax(ref p, ref l);
                return new Outline(p, l);
            }
            catch
            {

            }
            return null;
        }
    }

    public class RebarPredimensionInfo
    {
        private Rebar _r;
        private RebarShape _shape;
        private XYZ _normal;
        private RebarSystemType _rSystemType;
        private RebarLayoutRule _layoutRule;
        /// <summary>
        /// This 0.5 default never survives construction, because FillInfo overwrites it with
        /// GetMaxSpacing, which falls back to 0.
        /// </summary>
        private double _maxSpacing = 0.5;
        private RebarOverlapInfo _overlapInfo;
        private PositionType _position;
        private Element _rebarOrRebarInSystem;
        private RebarInSystem _rIs;
        private RebarContainerItem _rbContainerItem;
        public XYZ RebarStartP;
        public Line RebarDrivingCurveUnbound;
        public Curve RebarDrivingCurve;
        public XYZ RebarDrivingCurveVec;
        public DirectionOfRebars RebarDrivingCurveDirection;
        public View V;
        public Plane RebarPlaneWhereMainDrivingCurvesLies;
        public bool IsRebarAsSingleInView;
        public double RebarDistanceToSide1;
        public double RebarDistanceToSide2;
        public RebarOverlapInfo OverlapInfo
        {
            get { return _overlapInfo; }
            set { _overlapInfo = value; }
        }

        public RebarLayoutRule Layout
        {
            get { return _layoutRule; }
            set { _layoutRule = value; }
        }

        public RebarSystemType RSystemType
        {
            get { return _rSystemType; }
            set { _rSystemType = value; }
        }

        public XYZ Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        public RebarShape Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public double MaxSpacing
        {
            get { return _maxSpacing; }
            set { _maxSpacing = value; }
        }

        public RebarInSystem RIS
        {
            get { return _rIs; }
            set { _rIs = value; }
        }
        public Element RebarOrRebarInSystem
        {
            get { return _rebarOrRebarInSystem; }
            set { _rebarOrRebarInSystem = value; }
        }
        public Rebar R
        {
            get { return _r; }
            set { _r = value; }
        }
        public PositionType Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public RebarContainerItem RbContainerItem
        {
            get { return _rbContainerItem; }
            set { _rbContainerItem = value; }
        }
        /// <summary>
        /// These are the defaults (Diagonal, start index 1, stride 3) that FillInfo keeps unless
        /// the direction, detail level, stirrup style or container kind override them.
        /// </summary>
        public RebarPlanePossitionFromViewPerspective RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Diagonal;
        public int StartTakingLinesFromIndex = 1;
        public int TakeEveryOtherLine = 3;
        /// <summary>
        /// Each constructor sets exactly one of R, RIS or RbContainerItem, then the view, before
        /// FillInfo. The Get helpers test those sources in that order. For a container item,
        /// RebarOrRebarInSystem holds the container itself.
        /// </summary>
        public RebarPredimensionInfo(Rebar rebar, View v)
        {
            R = rebar;
            RebarOrRebarInSystem = rebar;
            V = v;
            FillInfo();
        }

        public RebarPredimensionInfo(RebarInSystem ris, View v)
        {
            RIS = ris;
            RebarOrRebarInSystem = ris;
            V = v;
            FillInfo();
        }
        public RebarPredimensionInfo(RebarContainer rc, RebarContainerItem rci, View v)
        {
            RbContainerItem = rci;
            RebarOrRebarInSystem = rc;
            V = v;
            FillInfo();
        }
        /// <summary>
        /// Order matters here: Shape must be read before the driving curve, because
        /// GetRebarDrivingCurve and the branches below read Shape.RebarStyle. The curve must exist
        /// before its vector is taken.
        /// </summary>
        public void FillInfo()
        {
            Shape = GetShape();
            Normal = GetNormal();
            MaxSpacing = GetMaxSpacing();
            RSystemType = GetRebarSystemType();
            Layout = GetLayoutRule();
            RebarDrivingCurve = GetRebarDrivingCurve();
            RebarDrivingCurveVec = GetVectorOfCurve(RebarDrivingCurve);
            RebarDrivingCurveDirection = DirectionOfRebars.Diagonal;
            // Non-stirrup bars are classified by their driving curve against the view axes via
            // IsVectorsEqualAnySide. A curve matching no axis stays Diagonal.
            if (Shape.RebarStyle != RebarStyle.StirrupTie)
            {


                if (IsVectorsEqualAnySide(RebarDrivingCurveVec, V.UpDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                }
                else if (IsVectorsEqualAnySide(RebarDrivingCurveVec, V.RightDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Horizontal;
                }
                else if (IsVectorsEqualAnySide(RebarDrivingCurveVec, V.ViewDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.FromViewer;
                }
            }
            else
            {
                // Stirrups are classified by their normal instead, with the axes swapped. A normal
                // along UpDirection gives Horizontal and one along RightDirection gives Vertical;
                // any other normal stays Diagonal.
                if (IsVectorsEqualAnySide(Normal, V.UpDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Horizontal;
                }
                else if (IsVectorsEqualAnySide(Normal, V.RightDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                }
            }

            IsRebarAsSingleInView = IsVectorsEqualAnySide(V.ViewDirection, Normal);
            // The cross product is perpendicular to both the normal and the driving curve. For
            // example, normal (0,0,1) and curve (1,0,0) give (0,1,0). It drives the plane
            // classification below and is the normal of the plane built at the end.
            XYZ p_dirVec = Normal.CrossProduct(RebarDrivingCurveVec);
            if (Shape.RebarStyle != RebarStyle.StirrupTie)
            {
                if (IsVectorsEqualAnySide(p_dirVec, V.ViewDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.FrontBack;
                }
                else if (IsVectorsEqualAnySide(p_dirVec, V.UpDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Horizontal;
                }
                else if (IsVectorsEqualAnySide(p_dirVec, V.RightDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Vertical;
                }

            }
            else
            {
                // A stirrup not seen flat gets FrontBack only when its normal lies along the up or
                // right axis. A stirrup seen flat keeps the Diagonal plane default, and its
                // direction is forced to Vertical.
                if (!IsRebarAsSingleInView)
                {
                    if (IsVectorsEqualAnySide(Normal, V.UpDirection) || IsVectorsEqualAnySide(Normal, V.RightDirection))
                    {
                        RebarPlanePossition = RebarPlanePossitionFromViewPerspective.FrontBack;
                    }
                }
                else
                {
                    if (IsRebarAsSingleInView)
                    {
                        RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                    }
                }
            }

            // The detail-level and direction adjustments run in sequence, so later blocks override
            // earlier ones.
            if (V.DetailLevel == ViewDetailLevel.Coarse)
            {
                TakeEveryOtherLine = 1;
            }

            if (RebarDrivingCurveDirection == DirectionOfRebars.FromViewer)
            {
                TakeEveryOtherLine = 1;

                StartTakingLinesFromIndex = 0;
            }

            // For stirrups, the detail-level block runs last within this branch and wins. For
            // example, a stirrup whose curve lies along the view direction in a Fine view first
            // gets stride 1 from index 0, then ends with stride 4 from index 1.
            if (Shape.RebarStyle == RebarStyle.StirrupTie)
            {
                if (IsVectorsEqualAnySide(RebarDrivingCurveVec, V.ViewDirection))
                {
                    TakeEveryOtherLine = 1;
                    StartTakingLinesFromIndex = 0;
                }

                if (V.DetailLevel == ViewDetailLevel.Coarse)
                {
                    TakeEveryOtherLine = 1;
                    StartTakingLinesFromIndex = 0;
                }
                else if (V.DetailLevel == ViewDetailLevel.Medium)
                {
                    TakeEveryOtherLine = 3;
                    StartTakingLinesFromIndex = 1;
                }
                else if (V.DetailLevel == ViewDetailLevel.Fine)
                {
                    TakeEveryOtherLine = 4;
                    StartTakingLinesFromIndex = 1;
                }
            }

            // Container items always end with start 0 and stride 1, whatever was set above, since
            // this check comes after all the others.
            if (RebarOrRebarInSystem is RebarContainer)
            {
                StartTakingLinesFromIndex = 0;
                TakeEveryOtherLine = 1;

            }
            // The plane passes through the driving curve's first end point with p_dirVec as its
            // normal.
            RebarPlaneWhereMainDrivingCurvesLies = PlaneUtils.NewPlane(p_dirVec, CurveUtils.GetEndPoint(RebarDrivingCurve, 0));
        }

        /// <summary>
        /// Reads the layout from the first source that is set. If no source is set or the read
        /// throws, it falls back to Single.
        /// </summary>
        private RebarLayoutRule GetLayoutRule()
        {
            try
            {
                if (R != null)
                {
                    return R.LayoutRule;
                }
                if (RIS != null)
                {
                    return RIS.LayoutRule;
                }
                if (RbContainerItem != null)
                {
                    return RbContainerItem.LayoutRule;
                }
            }
            catch 
            {

            }
            
            return RebarLayoutRule.Single;
        }
        /// <summary>
        /// Only a rebar in a system can be classified as path or area reinforcement, by the
        /// category of its host system element. Standalone bars, container items, and systems with
        /// a missing element or category all yield Rebar.
        /// </summary>
        private RebarSystemType GetRebarSystemType()
        {
            if (RIS != null)
            {
                Element e2 = CollectorUtils.GetElement(RIS.Document, RIS.SystemId);
                if (e2 != null&&e2.Category!=null)
                {
                    if (e2.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PathRein)
                    {
                        return RebarSystemType.RebarInSystemPath;
                    }
                    if (e2.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_AreaRein)
                    {
                        return RebarSystemType.RebarInSystemArea;
                    }
                }
            }
            return RebarSystemType.Rebar;
        }

        /// <summary>
        /// Takes the spacing from the first source that is set. It returns 0 if none is set or the
        /// read throws.
        /// </summary>
        private double GetMaxSpacing()
        {
            try
            {
                if (R != null)
                {
                    return R.MaxSpacing;
                }

                if (RIS != null)
                {
                    return RIS.MaxSpacing;
                }

                if (RbContainerItem != null)
                {
                    return RbContainerItem.MaxSpacing;
                }

            }
            catch 
            {

            }
            
            return 0;
        }
        /// <summary>
        /// Unlike the other getters, exceptions here propagate out of FillInfo and the constructor.
        /// It returns null only when no source is set.
        /// </summary>
        private XYZ GetNormal()
        {
            try
            {
                if (R != null)
                {
                    return RebarUtils.GetRebarNormal(R);
                }

                if (RIS != null)
                {
                    return RIS.Normal;
                }

                if (RbContainerItem != null)
                {
                    return RbContainerItem.Normal;
                }
            }
            catch 
            {
                throw;
            }
            
            return null;
        }

        /// <summary>
        /// Returns null when the element found is not a RebarShape. FillInfo and
        /// GetRebarDrivingCurve dereference Shape, so construction depends on a shape being found.
        /// </summary>
        private RebarShape GetShape()
        {
            if (R != null)
            {
                return CollectorUtils.GetElement(R.Document, RebarUtils.GetRebarShapeId(R)) as RebarShape;
            }
            if (RIS != null)
            {
                return CollectorUtils.GetElement(RIS.Document, RIS.RebarShapeId) as RebarShape;
            }
            if (RbContainerItem != null)
            {
                return CollectorUtils.GetElement(RebarOrRebarInSystem.Document, RbContainerItem.RebarShapeId) as RebarShape;
            }
            return null;
        }

        /// <summary>
        /// Stirrups use their first straight centre line; other bars use their longest centre line
        /// by ApproximateLength. First throws when the sequence yields nothing, so at least one
        /// qualifying line must exist.
        /// </summary>
        private Curve GetRebarDrivingCurve()
        {

            if (Shape.RebarStyle == RebarStyle.StirrupTie)
            {
                return RebarDimensionManager.GetRebarCenterLines(this).First(x => x is Line);
            }
            return RebarDimensionManager.GetRebarCenterLines(this).OrderByDescending(x=>x.ApproximateLength).First();
        }

        /// <summary>
        /// Every classified direction except FromViewer counts as parallel, including Diagonal.
        /// </summary>
        public bool IsParallelToView()
        {
            try
            {
                return (RebarDrivingCurveDirection != DirectionOfRebars.FromViewer);
            }
            catch 
            {

            }
            return false;
        }

        /// <summary>
        /// Returns null when the distribution path is not a Line, when the lookup throws, or when
        /// no source is set.
        /// </summary>
        public Line GetDistributionPath()
        {
            try
            {
                if (R != null)
                {
                    return RebarUtils.GetRebarDistributionPath(R) as Line;
                }
                if (RIS != null)
                {
                    return RebarUtils.GetRebarDistributionPath(RIS) as Line;
                }
                if (RbContainerItem != null)
                {
                    return RebarUtils.GetRebarDistributionPath(RbContainerItem) as Line;
                }
            }
            catch 
            {
            }
            return null;
        }

        /// <summary>
        /// The diameter parameter is read from RebarOrRebarInSystem first. For container items it
        /// falls back to the item's bar type. When neither gives a value or anything throws, 0.001
        /// is returned instead of 0.
        /// </summary>
        public Double GetBarDiameter()
        {
            try
            {
                var d = ParameterUtilsAc.GetParameterValueAsDoubleNullable(RebarOrRebarInSystem, BuiltInParameter.REBAR_BAR_DIAMETER);
                if (d != null)
                {
                    return d.Value;
                }
                if (RbContainerItem != null)
                {
                    Element rbType = CollectorUtils.GetElement(RebarOrRebarInSystem.Document, RbContainerItem.BarTypeId);
                    if (rbType != null)
                    {
                        d = ParameterUtilsAc.GetParameterValueAsDoubleNullable(rbType, BuiltInParameter.REBAR_BAR_DIAMETER);
                        if (d != null)
                        {
                            return d.Value;
                        }
                    }
                }
            }
            catch 
            {

            }
            
            return 0.001;
        }
    }
}
