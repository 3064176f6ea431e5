using GarveDex.CollectionExtensions;
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.TextNote;
using System;
using System.Collections.Generic;
using System.Linq;
using BoundingBoxUtils = GarveDex.Geometry.BoundingBoxUtils;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// Class containing key information/links to nessesary elements.
    /// </summary>
    public class RebarPredimensionInfo: RebarElement
    {
        #region --Fields--

        /// <summary>
        /// The driving curve self start point get from calling the <see cref="GetRebarDrivingCurve()"/> method.
        /// </summary>
        public Autodesk.Revit.DB.XYZ RebarStartP;

        /// <summary>
        /// A line created from the unbound curve self. Needed in case if it is needed to determine direction of rebar bar.
        /// </summary>
        public Autodesk.Revit.DB.Line RebarDrivingCurveUnbound;

        /// <summary>
        /// The driving curve of the rebar main line. Got from calling the <see cref="GetRebarDrivingCurve()"/> method.
        /// </summary>
        public Autodesk.Revit.DB.Curve RebarDrivingCurve;

        /// <summary>
        /// The direction in which the driving curve passes. 
        /// If the direction of driving curve coincide with view direction the positive it will be set to <see cref="DirectionOfRebars.FromViewer"/>,
        /// if the direction of driving curve coincide with view right direction it will be set to <see cref="DirectionOfRebars.Horizontal"/>,
        /// if the direction of driving curve coincide with view up direction it will be set to <see cref="DirectionOfRebars.Vertical"/>, 
        /// if not, it will be set to <see cref="DirectionOfRebars.Diagonal"/>.
        /// </summary>
        public DirectionOfRebars RebarDrivingCurveDirection;
        /// <summary>
        /// The direction vector of RebarDrivingCurve. It is compared with the view axes in either
        /// sign to classify RebarDrivingCurveDirection.
        /// </summary>
        public Autodesk.Revit.DB.XYZ RebarDrivingCurveVec;

        /// <summary>
        /// The plane where the rebars lies.
        /// </summary>
        public Autodesk.Revit.DB.Plane RebarPlaneWhereMainDrivingCurvesLies;

        /// <summary>
        /// Determines in what possition are rebars relative to the view.
        /// </summary>
        public RebarPlanePossitionFromViewPerspective RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Diagonal;
        /// <summary>
        /// Set by FillInfo to true when the view direction is parallel to Normal, in either sign.
        /// </summary>
        public bool IsRebarAsSingleInView;

        /// <summary>
        /// The left orth distance of the rebar extraplated center line to the left(down) side(edge) of the IsHost Elements.
        /// </summary>
        public double RebarDistanceToSide1;

        /// <summary>
        /// The left orth distance of the rebar extraplated center line to the right(up) side(edge) of the IsHost Elements.
        /// </summary>
        public double RebarDistanceToSide2;
        /// <summary>
        /// The collection of the center lines of rebar. Same rebar represented as lines nigh next to each other.
        /// </summary>
        public List<Autodesk.Revit.DB.Line> RebarCenterLines;

        /// <summary>
        /// Determines from what line to start taking lines from main line array.
        /// 0 - start from 0 index
        /// 1 - start from 1 index
        /// For large to small detail level it can be or 1 or 0
        /// </summary>
        public int StartTakingLinesFromIndex = 1;
        /// <summary>
        /// Determines the take direction of the lines.
        /// 3 is set normally. Index 1 - the second line, index 4 - the fifth line.
        /// For coarse detail level it is set to 1, and then 4 or 5 lines are omitted:
        /// 1, 5, 9
        /// For medium detail level:
        /// 0, 4, 8
        /// For fine detail level:
        /// 1, 2, 3
        /// 4, 5, 6
        /// 7, 8, 9
        /// Used when there are too many lines.
        /// </summary>
        public int TakeEveryOtherLine = 3;

        /// <summary>
        /// Determines the Layout Rule of rebar.
        /// </summary>
        public Autodesk.Revit.DB.Structure.RebarLayoutRule Layout { get; set; }

        /// <summary>
        /// Determines the system type. If it is rebar in structural path then it is set to <see cref="RebarSystemType.RebarInSystemPath"/>,
        /// if it is rebar in structural area then it is set to <see cref="RebarSystemType.RebarInSystemArea"/>, otherwise it is <see cref="RebarSystemType.Rebar"/>
        /// </summary>
        public RebarSystemType RSystemType { get; set; }

        /// <summary>
        /// The normal direction of the rebar.
        /// </summary>
        public Autodesk.Revit.DB.XYZ Normal { get; set; }

        /// <summary>
        /// A shape type of rebar. Represents shape of one bar.
        /// </summary>
        public Autodesk.Revit.DB.Structure.RebarShape Shape { get; set; }

        /// <summary>
        /// The maximal distance between the rebar bars.
        /// </summary>
        public double MaxSpacing { get; set; } = 0.5;

        /// <summary>
        /// A class instance containing information about overlap of this element.
        /// </summary>
        public RebarOverlapInfo OverlapInfo { get; set; }

        /// <summary>
        /// The position type(up or down) of the rebar text node which will describe rebar.
        /// </summary>
        public PositionType Position { get; set; }

        #endregion

        #region --Constructors--

        /// <summary>
        /// Another constructor of rebar info. Needed if someRebar is a rebar or rebarInSystem.
        /// </summary>
        /// <param name="someRebar">The rebar or rebarInSystem element. Needd if the rebarInfo element represents a single rebar or rebarInSystem.</param>
        /// <param name="v">The View from which this rebar is seen</param>
        /// <param name="fillFields">If <see langword="true"/> the information is filled immediately.</param>
        public RebarPredimensionInfo(Autodesk.Revit.DB.Element someRebar, Autodesk.Revit.DB.View v, bool fillFields = true)
        {
            // For a Rebar or RebarInSystem argument exactly one of R and RIS is non-null. FillInfo
            // needs one of them, because this constructor never sets RbContainerItem.
            R = (someRebar as Autodesk.Revit.DB.Structure.Rebar);
            RIS = (someRebar as Autodesk.Revit.DB.Structure.RebarInSystem);
            RebarOrRebarInSystem = someRebar;
            V = v;
            if (fillFields)
                FillInfo();
        }
        public RebarPredimensionInfo(Autodesk.Revit.DB.Structure.Rebar rebar, Autodesk.Revit.DB.View v, bool fillFields = true)
        {
            R = rebar;
            RebarOrRebarInSystem = rebar;
            V = v;
            if (fillFields)
                FillInfo();
        }
        public RebarPredimensionInfo(Autodesk.Revit.DB.Structure.RebarInSystem ris, Autodesk.Revit.DB.View v, bool fillFields = true)
        {
            RIS = ris;
            RebarOrRebarInSystem = ris;
            V = v;
            if (fillFields)
                FillInfo();
        }
        /// <summary>
        /// R and RIS stay null, so every getter falls through to RbContainerItem. Shape and bar
        /// type lookups use the container's Document through RebarOrRebarInSystem.
        /// </summary>
        public RebarPredimensionInfo(Autodesk.Revit.DB.Structure.RebarContainer rc, Autodesk.Revit.DB.Structure.RebarContainerItem rci, Autodesk.Revit.DB.View v, bool fillFields = true)
        {
            RbContainerItem = rci;
            RebarOrRebarInSystem = rc;
            V = v;
            if (fillFields)
                FillInfo();
        }
        /// <summary>
        /// FillInfo is not called and V stays null. This instance only carries the container, for
        /// example for ApplySettings, which takes the view as a separate argument.
        /// </summary>
        public RebarPredimensionInfo(Autodesk.Revit.DB.Structure.RebarContainer rc)
        {
            RbContainer = rc;
            RebarOrRebarInSystem = rc;
        }


        #endregion

        #region --Methods--

        /// <summary>
        /// Calling all nessesary methods to fill RebarInfo class with information.
        /// </summary>
        public void FillInfo()
        {
            // The order matters. Shape must come first because GetRebarDrivingCurve and the style
            // checks below dereference it, and GetRebarDrivingCurve also fills RebarCenterLines.
            // V, Shape and Normal must be non-null or this method throws.
            Shape = GetShape();
            Normal = GetNormal();
            MaxSpacing = GetMaxSpacing();
            RSystemType = GetRebarSystemType();
            Layout = GetLayoutRule();
            RebarDrivingCurve = GetRebarDrivingCurve();
            RebarDrivingCurveVec = RebarDrivingCurve.GetVectorOfCurve();
            // Stays Diagonal when no view axis matches.
            RebarDrivingCurveDirection = DirectionOfRebars.Diagonal;

            // For standard bars, the classification uses the bar's own direction.
            if (Shape.RebarStyle != Autodesk.Revit.DB.Structure.RebarStyle.StirrupTie)
            {
                if (RebarDrivingCurveVec.IsVectorsEqualAnySide(V.UpDirection))
                    RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                else if (RebarDrivingCurveVec.IsVectorsEqualAnySide(V.RightDirection))
                    RebarDrivingCurveDirection = DirectionOfRebars.Horizontal;
                else if (RebarDrivingCurveVec.IsVectorsEqualAnySide(V.ViewDirection))
                    RebarDrivingCurveDirection = DirectionOfRebars.FromViewer;
            }
            else
            {
                // For stirrups, the classification comes from the normal with the axes swapped: a
                // normal along view up gives Horizontal, and a normal along view right gives
                // Vertical. A normal along the view direction is handled at the
                // IsRebarAsSingleInView step.
                if (Normal.IsVectorsEqualAnySide(V.UpDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Horizontal;
                }
                else if (Normal.IsVectorsEqualAnySide(V.RightDirection))
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                }
            }

            IsRebarAsSingleInView = V.ViewDirection.IsVectorsEqualAnySide(Normal);
            // The cross product is perpendicular to both the bar and the normal, so the plane
            // built from it at the end of this method contains the bar and its distribution
            // direction. Example: a bar along X with a normal along Y gives Y×X = -Z, so the plane
            // is horizontal. If the normal is parallel to the bar, the vector is zero.
            var RebarPlaneDirection = Normal.CrossProduct(RebarDrivingCurveVec);
            if (Shape.RebarStyle != Autodesk.Revit.DB.Structure.RebarStyle.StirrupTie)
            {
                // FrontBack means the plane of the set faces the viewer.
                if (RebarPlaneDirection.IsVectorsEqualAnySide(V.ViewDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.FrontBack;
                }
                else if (RebarPlaneDirection.IsVectorsEqualAnySide(V.UpDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Horizontal;
                }
                else if (RebarPlaneDirection.IsVectorsEqualAnySide(V.RightDirection))
                {
                    RebarPlanePossition = RebarPlanePossitionFromViewPerspective.Vertical;
                }
            }
            else
            {
                // Stirrups become FrontBack only when the normal lies along view up or view right.
                // Otherwise they keep the Diagonal field default.
                if (!IsRebarAsSingleInView)
                {
                    if (Normal.IsVectorsEqualAnySide(V.UpDirection) || Normal.IsVectorsEqualAnySide(V.RightDirection))
                    {
                        RebarPlanePossition = RebarPlanePossitionFromViewPerspective.FrontBack;
                    }
                }
                if (IsRebarAsSingleInView)
                {
                    RebarDrivingCurveDirection = DirectionOfRebars.Vertical;
                }
            }

            // Coarse views take every line for standard bars, and StartTakingLinesFromIndex keeps
            // its default of 1.
            if (V.DetailLevel == Autodesk.Revit.DB.ViewDetailLevel.Coarse)
            {
                TakeEveryOtherLine = 1;
            }
            
            // Bars seen end-on take every line starting from index 0.
            if (RebarDrivingCurveDirection == DirectionOfRebars.FromViewer)
            {
                TakeEveryOtherLine = 1;
                StartTakingLinesFromIndex = 0;
            }

            // Stirrup settings replace the values chosen above.
            if (Shape.RebarStyle == Autodesk.Revit.DB.Structure.RebarStyle.StirrupTie)
            {
                // The detail-level branches that follow overwrite both values for Coarse, Medium
                // and Fine views.
                if (RebarDrivingCurveVec.IsVectorsEqualAnySide(V.ViewDirection))
                {
                    TakeEveryOtherLine = 1;
                    StartTakingLinesFromIndex = 0;
                }

                if (V.DetailLevel == Autodesk.Revit.DB.ViewDetailLevel.Coarse)
                {
                    TakeEveryOtherLine = 1;
                    StartTakingLinesFromIndex = 0;
                }
                else if (V.DetailLevel == Autodesk.Revit.DB.ViewDetailLevel.Medium)
                {
                    TakeEveryOtherLine = 3;
                    StartTakingLinesFromIndex = 1;
                }
                else if (V.DetailLevel == Autodesk.Revit.DB.ViewDetailLevel.Fine)
                {
                    TakeEveryOtherLine = 4;
                    StartTakingLinesFromIndex = 1;
                }
            }

            // This runs last, so containers always take every line from index 0, whatever the
            // style and detail level.
            if(RebarOrRebarInSystem is Autodesk.Revit.DB.Structure.RebarContainer)
            {
                StartTakingLinesFromIndex = 0;
                TakeEveryOtherLine = 1;
            }
            // The plane passes through the start point of the driving curve, with
            // RebarPlaneDirection as its normal.
            RebarPlaneWhereMainDrivingCurvesLies = PlaneUtils.NewPlane(RebarPlaneDirection, CurveUtils.GetEndPoint(RebarDrivingCurve, 0));
        }
        /// <summary>
        /// Getting the layout rule of rebar.
        /// </summary>
        /// <returns>The <see cref="RebarLayoutRule"/> of rebar.</returns>
        private Autodesk.Revit.DB.Structure.RebarLayoutRule GetLayoutRule()
        {
            // Returns Single when no source is set or when reading the rule throws.
            try
            {
                if (R != null)
                    return R.LayoutRule;
                else if (RIS != null)
                    return RIS.LayoutRule;
                else if (RbContainerItem != null)
                    return RbContainerItem.LayoutRule;
            }
            catch { }

            return Autodesk.Revit.DB.Structure.RebarLayoutRule.Single;
        }
        /// <summary>
        /// Determines what type of rebar this is.
        /// </summary>
        /// <returns>If this rebar is in structural area reinforcment then <see cref="RebarSystemType.RebarInSystemArea"/>,
        /// if it is rebar in structural path reinforcemnt then <see cref="RebarSystemType.RebarInSystemPath"/>, otherwise <see cref="RebarSystemType.Rebar"/>.</returns>
        private RebarSystemType GetRebarSystemType()
        {
            // For a RebarInSystem, SystemId gives the owning reinforcement element, and its
            // category decides between path and area. Standalone rebars and container items always
            // report Rebar.
            if (RIS != null)
            {
                var catElement = CollectorUtils.GetElement(RIS.Document, RIS.SystemId);

                if (catElement != null && catElement.Category != null)
                {
                    if (catElement.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_PathRein)
                        return RebarSystemType.RebarInSystemPath;
                    else if (catElement.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_AreaRein)
                        return RebarSystemType.RebarInSystemArea;
                }
            }

            return RebarSystemType.Rebar;
        }

        /// <summary>
        /// Same logic as the instance method, for callers that have no RebarPredimensionInfo. Keep
        /// both in step.
        /// </summary>
        public static RebarSystemType GetRebarSystemType(Autodesk.Revit.DB.Structure.RebarInSystem ris)
        {
            if (ris != null)
            {
                var catElement = CollectorUtils.GetElement(ris.Document, ris.SystemId);

                if (catElement != null && catElement.Category != null)
                {
                    if (catElement.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_PathRein)
                        return RebarSystemType.RebarInSystemPath;
                    else if (catElement.Category.Id.IntOrLong() == (int)Autodesk.Revit.DB.BuiltInCategory.OST_AreaRein)
                        return RebarSystemType.RebarInSystemArea;
                }
            }

            return RebarSystemType.Rebar;
        }
        /// <summary>
        /// Gets the maximal distance between rebars.
        /// </summary>
        /// <returns>The maximal distance between rebars.</returns>
        private double GetMaxSpacing()
        {
            // Returns 0 on failure or when no source is set, replacing the 0.5 initializer once
            // FillInfo runs.
            try
            {
                if (R != null)
                    return R.MaxSpacing;
                else if (RIS != null)
                    return RIS.MaxSpacing;
                else if (RbContainerItem != null)
                    return RbContainerItem.MaxSpacing;
            }
            catch { }

            return 0;
        }
        /// <summary>
        /// Gets the normal of the rebar.
        /// </summary>
        /// <returns>The normal of the rebar.</returns>
        private Autodesk.Revit.DB.XYZ GetNormal()
        {
            // A failure to read the normal is thrown on, not hidden behind a null that FillInfo dereferences.
            try
            {
                if (R != null)
                    return RebarUtils.GetRebarNormal(R);
                else if (RIS != null)
                    return RIS.Normal;
                else if (RbContainerItem != null)
                    return RbContainerItem.Normal;
            }
            catch { throw; }

            return null;
        }
        /// <summary>
        /// Gets the shape of rebar. 
        /// </summary>
        /// <returns>The <see cref="RebarShape"/> of rebar.</returns>
        private Autodesk.Revit.DB.Structure.RebarShape GetShape()
        {
            // A container item has no Document of its own, so its shape is looked up in the
            // container's document.
            if (R != null)
                return CollectorUtils.GetElement(R.Document, RebarUtils.GetRebarShapeId(R)) as Autodesk.Revit.DB.Structure.RebarShape;
            else if (RIS != null)
                return CollectorUtils.GetElement(RIS.Document, RIS.RebarShapeId) as Autodesk.Revit.DB.Structure.RebarShape;
            else if (RbContainerItem != null)
                return CollectorUtils.GetElement(RebarOrRebarInSystem.Document, RbContainerItem.RebarShapeId) as Autodesk.Revit.DB.Structure.RebarShape;

            return null;
        }
        /// <summary>
        /// Gets the curve representation of the rebar or rebarInSystem.
        /// </summary>
        /// <returns>The <see cref="Curve"/> representing the rebar. If rebar straight line then the curve would be of type <see cref="Line"/>, otherwise it would be an arc.</returns>
        private Autodesk.Revit.DB.Curve GetRebarDrivingCurve()
        {
            // Side effect: this fills RebarCenterLines. Only straight segments are kept and arcs
            // are dropped, so the result is always a Line. If no straight segment exists, First
            // throws.
            RebarCenterLines = RebarDimensionManager.GetRebarCenterLines(this).Where(x => x is Autodesk.Revit.DB.Line).Cast<Autodesk.Revit.DB.Line>().ToList();

            if (Shape.RebarStyle == Autodesk.Revit.DB.Structure.RebarStyle.StirrupTie)
            {
                // Stirrups use the first straight segment, not the longest one.
                return RebarCenterLines.First(x => x != null);
            }

            // Other styles use the longest straight segment. Example: an L bar with legs of 2.0
            // and 0.5 uses the 2.0 leg.
            return RebarCenterLines.OrderByDescending(x => x.ApproximateLength).First();
        }
        /// <summary>
        /// Determines whether multiple rebying lines can be used to measure the where ClikedLocation point is located (thin or thick rebar layout)
        /// </summary>
        /// <param name="measureWidth"></param>
        /// <returns></returns>
        public bool CanMeasureWithMultiLines(bool measureWidth)
        {
            // For width: a set facing the viewer with vertical bars, or a horizontal set seen
            // end-on. For height: the transposed pair, a set facing the viewer with horizontal
            // bars, or a vertical set seen end-on.
            if (measureWidth)
            {
                return ((RebarPlanePossition == RebarPlanePossitionFromViewPerspective.FrontBack && RebarDrivingCurveDirection == DirectionOfRebars.Vertical) ||
                    (RebarPlanePossition == RebarPlanePossitionFromViewPerspective.Horizontal && RebarDrivingCurveDirection == DirectionOfRebars.FromViewer));
            }
            else
            {
                return ((RebarPlanePossition == RebarPlanePossitionFromViewPerspective.FrontBack && RebarDrivingCurveDirection == DirectionOfRebars.Horizontal) ||
                    (RebarPlanePossition == RebarPlanePossitionFromViewPerspective.Vertical && RebarDrivingCurveDirection == DirectionOfRebars.FromViewer));
            }
        }
        /// <summary>
        /// True only when the bars are seen end-on. IsParallelToView is its exact complement.
        /// </summary>
        public bool IsPerpendicularToView()
        {
            try
            {
                if (RebarDrivingCurveDirection == DirectionOfRebars.FromViewer)
                    return true;
            }
            catch { }

            return false;
        }
        public bool IsParallelToView()
        {
            try
            {
                if (RebarDrivingCurveDirection != DirectionOfRebars.FromViewer)
                    return true;
            }
            catch { }

            return false;
        }
        /// <summary>
        /// Horizontal means either bars running along view right, or end-on bars lying in a
        /// horizontal plane.
        /// </summary>
        private bool IsHorizontal()
        {
            try
            {
                if (RebarDrivingCurveDirection == DirectionOfRebars.FromViewer && RebarPlanePossition == RebarPlanePossitionFromViewPerspective.Horizontal)
                    return true;

                if (RebarDrivingCurveDirection == DirectionOfRebars.Horizontal)
                    return true;
            }
            catch { }

            return false;
        }
        /// <summary>
        /// Gets the mid point of the rebar main line [Driving curve].
        /// </summary>
        /// <param name="rInfo">An insance of the <see cref="RebarPredimensionInfo"/> class.</param>
        /// <returns>The mid point of the rebar driving curve</returns>
        private static Autodesk.Revit.DB.XYZ GetMidPointOfRebarMainLine(RebarPredimensionInfo rInfo)
        {
            // Unlike GetRebarDrivingCurve, arcs are not filtered out here, so the longest curve of
            // any kind is used. Returns null on failure.
            try
            {
                return RebarDimensionManager.GetRebarCenterLines(rInfo).OrderByDescending(x => x.ApproximateLength).First().GetMiddlePointOfCurve();
            }
            catch { }

            return null;
        }
        /// <summary>
        /// The system type is checked before the shape style, so area and path bars obey only their
        /// own flags, whatever their style. Unknown styles, and any exception such as a null Shape,
        /// let the bar through.
        /// </summary>
        internal bool Allow(RebarTypeFilter rebarTypeFilter)
        {
            try
            {
                if (RSystemType == RebarSystemType.RebarInSystemArea)
                    return rebarTypeFilter.StructuralAreaReinforcement;

                if (RSystemType == RebarSystemType.RebarInSystemPath)
                    return rebarTypeFilter.StructuralPathReinforcement;

                if (Shape.RebarStyle == Autodesk.Revit.DB.Structure.RebarStyle.Standard)
                    return rebarTypeFilter.StructuralRebarStandart;

                if (Shape.RebarStyle == Autodesk.Revit.DB.Structure.RebarStyle.StirrupTie)
                    return rebarTypeFilter.StructuralRebarStirrupTie;
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Gets the distribution path curve of a rebar. If the rebar has more than one rebar bars, than distribution path is the curve where the rebars are lying.
        /// </summary>
        /// <returns></returns>
        internal Autodesk.Revit.DB.Line GetDistributionPath()
        {
            // Returns null when the path is not a Line, when no source is set, or when the lookup
            // throws.
            try
            {
                if (R != null)
                    return RebarUtils.GetRebarDistributionPath(R) as Autodesk.Revit.DB.Line;
                else if (RIS != null)
                    return RebarUtils.GetRebarDistributionPath(RIS) as Autodesk.Revit.DB.Line;
                else if (RbContainerItem != null)
                    return RebarUtils.GetRebarDistributionPath(RbContainerItem) as Autodesk.Revit.DB.Line;
            }
            catch { }

            return null;
        }
        /// <summary>
        /// Replaces OverlapInfo on every call. If computing the outline throws, OverlapInfo exists
        /// but OutlineBox stays null.
        /// </summary>
        public void CalculateOutlines()
        {
            try
            {
                OverlapInfo = new RebarOverlapInfo();
                OverlapInfo.OutlineBox = RebarDimensionManager.GetRebarOutline(this);
            }
            catch { }
        }
        /// <summary>
        /// Gets the diameter of the rebar bar.
        /// </summary>
        /// <returns></returns>
        public double GetBarDiameter()
        {
            try
            {
                // The element parameter is tried first. A container item falls back to its bar
                // type element, looked up in the container's document.
                double? DiametersOfBarType = RebarOrRebarInSystem.GetParameterValueAsDoubleNullable(Autodesk.Revit.DB.BuiltInParameter.REBAR_BAR_DIAMETER);
                if (DiametersOfBarType != null)
                    return DiametersOfBarType.Value;
                else
                {
                    if (RbContainerItem != null)
                    {
                        var barType = CollectorUtils.GetElement(RebarOrRebarInSystem.Document, RbContainerItem.BarTypeId);
                        if (barType != null)
                        {
                            DiametersOfBarType = barType.GetParameterValueAsDoubleNullable(Autodesk.Revit.DB.BuiltInParameter.REBAR_BAR_DIAMETER);
                            if (DiametersOfBarType != null)
                                return DiametersOfBarType.Value;
                        }
                    }
                }
            }
            catch { }

            // When no diameter is found, returns 0.001 in internal units rather than 0.
            return 0.001;
        }

        /// <summary>
        /// Changes the document, so it must run inside an open Revit transaction. Container items
        /// only get the presentation mode, and the container only gets the unobscured and hide
        /// settings. Any exception silently skips the remaining steps.
        /// </summary>
        public void ApplySettings(Model.Rule.RebarCommonMeasureSettings settings, Autodesk.Revit.DB.View v)
        {
            if (settings != null && v != null)
            {
                try
                {
                    if (R != null)
                    {
                        R.SetUnobscuredInView(v, settings.SetUnobscuredInView);
                        // Presentation mode is applied only where Revit reports that it can be
                        // applied in this view.
                        if (R.CanApplyPresentationMode(v))
                            R.SetPresentationMode(v, settings.PresentationMode);

                        v.HideUnHideElement(R, settings.HideInView);
                    }

                    if (RIS != null)
                    {
                        RIS.SetUnobscuredInView(v, settings.SetUnobscuredInView);
                        if (RIS.CanApplyPresentationMode(v))
                            RIS.SetPresentationMode(v, settings.PresentationMode);

                        v.HideUnHideElement(RIS, settings.HideInView);
                    }

                    if (RbContainerItem != null)
                    {
                        if (RbContainerItem.CanApplyPresentationMode(v))
                            RbContainerItem.SetPresentationMode(v, settings.PresentationMode);
                    }

                    if (RbContainer != null)
                    {
                        RbContainer.SetUnobscuredInView(v, settings.SetUnobscuredInView);
                        v.HideUnHideElement(RbContainer, settings.HideInView);
                    }
                }
                catch { }
            }
        }

        public bool SimilarCenterLineExists(Autodesk.Revit.DB.Line line)
        {
            try
            {
                // Matches direction in either sign and length within the IsDoublesEqual tolerance;
                // position is ignored. Returns false when RebarCenterLines is null, because
                // FillInfo has not run.
                return RebarCenterLines.Any(c => c.Direction.IsVectorsEqualAnySide(line.Direction) && c.ApproximateLength.IsDoublesEqual(line.ApproximateLength));
            }
            catch { }

            return false;
        }

        #endregion
    }
}
