/*
 * Builds the section box, a BoundingBoxXYZ with its own transform, for detail views of framing
 * hosts, assembly elements and groups of hosts. Each box method starts from the host's frame
 * vectors as a transform, flips it when front and back views are reversed, and turns it to the
 * requested side. GetViewSectionTransform then derives the box axes, and the gabarit methods
 * measure height, length and depth from extreme points and supply the origin. Half extents plus a
 * margin become Min and Max, which the Modify helpers narrow for top-based, left-based and
 * one-sided views. The global floor/roof flag switches several measurements, and updateOperation
 * re-anchors the box at a corner.
 */
using GarveDex.ElementExtentions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingHelper;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Holds no fields: results depend only on the arguments and on the global floor/roof flag read
    /// through GLOBAL_STATE.IsFloorRoof().
    /// </summary>
    public static class DetailViewSectionBoxCalculator
    {
        /// <summary>
        /// Builds the box for one framing host. Axes come from the frame vectors turned to the
        /// configured side, and origin and extents come from GetGabaritsOfElement. Each half extent
        /// gets a margin, which is larger in height for top-based views of walls hosting doors.
        /// Returns null if any step throws.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBox(IViewConfig assemblyConfig,
            IViewConfigItem itemConfig, FramingHost frameHost, bool updateOperation = false)
        {


            try
            {
                var fv = frameHost.Fv;
                // When the config reverses front and back views, the flipped transform replaces
                // the plain one, so every later side (back, top, left) is taken relative to the
                // flipped front.
                var fvTransform = fv.ToTransform();
                if (assemblyConfig.GetReverseFrontBackViews(frameHost))
                {
                    fvTransform = fv.ToFlipedFrontViewTransform();
                }

                FrameVectorBase houseFvFloor = null;
                // GetFloorRoofVectorsAsWall writes rotated bases back into fvTransform, so it must
                // run before GetNeededViewDirections; its returned frame is what the non-wall
                // gabarit branch uses to choose the depth measure.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    houseFvFloor = GetFloorRoofVectorsAsWall(fvTransform);
                }

                fvTransform = GetNeededViewDirections(fvTransform, itemConfig);

                // The origin of this transform is still zero here; the gabarits below use its
                // BasisZ as the view direction and then supply the origin.
                var bbCsTransform = GetViewSectionTransform(fvTransform,
                    itemConfig.AssemblieViewType);

                var gabarits = GetGabaritsOfElement(frameHost, fv, houseFvFloor,
                    bbCsTransform);
                // Min and Max set below are offsets from this origin in the box's own axes.
                bbCsTransform.Origin = gabarits.Origin;

                var bbXyz = new BoundingBoxXYZ();
                bbXyz.Enabled = true;

                // Margins added to each half extent, in model units; only the height margin is
                // ever raised, by the door case below.
                double additionalHeight = 1;
                double additionalLenght = 1;
                double additionalThickness = 1;

                #region Adjustments based on element category

                var wall = frameHost.DirectFrameHost as Wall;
                // In top-based views the height extent becomes half the width plus this margin
                // (ModifyHeightByViewType). A door family instance hosted in the wall raises the
                // margin from 1 to 3, so a wall 0.5 thick gives ±3.25 instead of ±1.25.
                if (wall != null && itemConfig.AssemblieViewType.IsTopBasedView())
                {
                    var hostedInWall =
                        from he in HostUtils.GetHostedElements(wall, (h) => h.GetHostElement())
                        where (he is FamilyInstance) &&
                              he.Category.Id.IntOrLong() == (long) BuiltInCategory.OST_Doors
                        select he;

                    if (hostedInWall.Any())
                    {
                        additionalHeight = 3;
                    }
                }

                #endregion

                // Thickness already holds the half depth seen along the view direction, so the box
                // spans ±(that + 1) in its Z; one-sided view types then raise the minimum to 0.
                var wallthic = gabarits.Thickness + additionalThickness;
                var wallthicMin = -wallthic;
                ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref wallthicMin,
                    ref wallthic);
                // Width that replaces the height or length extent in top- and left-based views; by
                // default the parent host's thickness.
                var wallwidth = HostObjectUtilities.GetThickness(frameHost.ParentHost);
                // For floors and roofs the measured depth and the height trade places. With
                // RealThickness 0.8 and Height 10, wallwidth becomes 10 and Height becomes 0.8, so
                // the box height follows the slab depth.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    wallwidth = gabarits.RealThickness;
                    var tmpWallWidth = wallwidth;
                    wallwidth = gabarits.Height;
                    gabarits.Height = tmpWallWidth;
                }

                // Half height plus margin, symmetric about the origin: Height 10 gives ±6 unless a
                // top-based view replaces it.
                var wallheight = gabarits.Height / 2 + additionalHeight;
                var wallheightMin = -wallheight;
                ModifyHeightByViewType(itemConfig.AssemblieViewType, ref wallheightMin, ref wallheight,
                    wallwidth, additionalHeight);
                // Half length plus margin: Length 20 gives ±11 unless a left-based view replaces
                // it with ±(wallwidth / 2 + 1).
                var walllenght = gabarits.Length / 2 + additionalLenght;
                var walllenghtMin = -walllenght;
                ModifyLengthByViewType(itemConfig.AssemblieViewType, ref walllenghtMin, ref walllenght,
                    wallwidth, additionalLenght);


                // Box X runs along the length, Y along the height and Z along the depth seen by
                // the view.
                bbXyz.Max = new XYZ(walllenght, wallheight, wallthic);
                bbXyz.Min = new XYZ(walllenghtMin, wallheightMin, wallthicMin);
                bbXyz.Transform = bbCsTransform;

                // The update step keeps the spans but anchors the box at its origin instead of
                // centring it. X and Y run from 0 to twice the half extents, and Z runs up to 0
                // from twice the minimum, or from minus the maximum when the minimum is 0. For
                // example, ±1.25 becomes -2.5..0, while 0..1.25 becomes -1.25..0.
                if (updateOperation)
                {
                    if (!wallthicMin.IsDoublesEqual(0))
                    {
                        bbXyz.Max = new XYZ(walllenght * 2, wallheight * 2, 0);
                        bbXyz.Min = new XYZ(0, 0, wallthicMin * 2);
                    }
                    else
                    {
                        bbXyz.Max = new XYZ(walllenght * 2, wallheight * 2, 0);
                        bbXyz.Min = new XYZ(0, 0, -wallthic);
                    }

                    //move section box down
                    bbXyz.Transform.Origin -= fv.BottomToTop * gabarits.Height / 2;
                    // These shifts use the extents after the view-type adjustments, halved again,
                    // not the raw gabarits; only the downward move uses the measured height.
                    bbXyz.Transform.Origin += fv.Normal * wallheight / 2;
                    //move section box to left
                    bbXyz.Transform.Origin += fv.LeftToRight.Negate() * walllenght / 2;
                }

                return bbXyz;
            }
            catch
            {
                // ignored
            }

            // Reached only after an exception was swallowed above, so callers must handle a null
            // box.
            return null;
        }

        /// <summary>
        /// The section box of a smart view of several hosts, as GetViewSectionBox makes one of a host: in the first
        /// host's directions, around the gabarits of them all.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBoxSmartViews(IViewConfig viewConfig, IViewConfigItem itemConfig, List<FramingHost> frameHosts,
            out ElementInDetailViewGabarits gabarits, bool updateOperation = false)
        {
            // Only the first host supplies the directions, the reversal check and the update
            // offsets; the others only widen the gabarits. The list must hold at least one host.
            var frameHost = frameHosts[0];
            var fvTransform = viewConfig.GetReverseFrontBackViews(frameHost) ? frameHost.Fv.ToFlipedFrontViewTransform() : frameHost.Fv.ToTransform();
            if (GLOBAL_STATE.IsFloorRoof())
            {
                // The returned frame is not kept: the call is made because it rewrites the bases
                // of fvTransform into the wall-like position.
                GetFloorRoofVectorsAsWall(fvTransform);
            }

            var transform = GetViewSectionTransform(GetNeededViewDirections(fvTransform, itemConfig), itemConfig.AssemblieViewType);
            // Measured over the edges of every host; the same gabarits also go back to the caller
            // through the out parameter.
            gabarits = GetGabaritsOfElementSmartViews(frameHosts, frameHost.Document, frameHost);
            transform.Origin = gabarits.Origin;

            // Same extents as the single-host overload with margins fixed at 1, except that
            // RealThickness is the top/left width. That value is set by the smart-view gabarits
            // only in floor/roof mode. There is no try/catch here, so exceptions reach the caller.
            double thickness = gabarits.Thickness + 1, thicknessMin = -thickness;
            ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref thicknessMin, ref thickness);
            double height = gabarits.Height / 2 + 1, heightMin = -height;
            ModifyHeightByViewType(itemConfig.AssemblieViewType, ref heightMin, ref height, gabarits.RealThickness, 1);
            double length = gabarits.Length / 2 + 1, lengthMin = -length;
            ModifyLengthByViewType(itemConfig.AssemblieViewType, ref lengthMin, ref length, gabarits.RealThickness, 1);

            var box = new BoundingBoxXYZ { Enabled = true, Transform = transform, Min = new XYZ(lengthMin, heightMin, thicknessMin), Max = new XYZ(length, height, thickness) };
            // Same corner anchoring as the single-host update step, with all three origin shifts
            // applied in one expression.
            if (updateOperation)
            {
                box.Max = new XYZ(length * 2, height * 2, 0);
                box.Min = new XYZ(0, 0, thicknessMin.IsDoublesEqual(0) ? -thickness : thicknessMin * 2);
                box.Transform.Origin += frameHost.Fv.Normal * height / 2 - frameHost.Fv.BottomToTop * gabarits.Height / 2 - frameHost.Fv.LeftToRight * length / 2;
            }

            return box;
        }

        /// <summary>
        /// Variant for an element given with its own frame vectors. It always runs the wall-like
        /// rotation, takes the top/left width from the measured RealThickness and adds no door
        /// margin.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBox(AssemblyViewConfig assemblyConfig,
            AssemblyViewConfigItem itemConfig, Element mainElementOfAssembly, FrameVectorBase fv,
            bool updateOperation = false)
        {
            try
            {
                var fvTransform = fv.ToTransform();
                if (assemblyConfig.GetReverseFrontBackViews(mainElementOfAssembly))
                {
                    fvTransform = fv.ToFlipedFrontViewTransform();
                }

                FrameVectorBase houseFvFloor = null;
                // Runs whatever the global flag says, and its rotation is written into fvTransform
                // before the view directions are applied.
                houseFvFloor = GetFloorRoofVectorsAsWall(fvTransform);

                fvTransform = GetNeededViewDirections(fvTransform, itemConfig);

                var bbCsTransform = GetViewSectionTransform(fvTransform,
                    itemConfig.AssemblieViewType);

                var gabarits =
                    GetGabaritsOfElement(mainElementOfAssembly, fv, houseFvFloor, bbCsTransform);
                bbCsTransform.Origin = gabarits.Origin;

                var bbXyz = new BoundingBoxXYZ();
                bbXyz.Enabled = true;

                double additionalHeight = 1;
                double additionalLenght = 1;
                double additionalThickness = 1;


                var wallthic = gabarits.Thickness + additionalThickness;
                var wallthicMin = -wallthic;
                ModifyThicknessIfByViewType(itemConfig.AssemblieViewType, ref wallthicMin,
                    ref wallthic);
                // The width for top- and left-based extents comes from the element's own measured
                // depth.
                var wallwidth = gabarits.RealThickness;

                if (IsFloorLike(fv.Normal))
                {
                    wallwidth = gabarits.RealThickness;
                    var tmpWallWidth = wallwidth;
                    wallwidth = gabarits.Height;
                    gabarits.Height = tmpWallWidth;
                }

                var wallheight = gabarits.Height / 2 + additionalHeight;
                var wallheightMin = -wallheight;
                ModifyHeightByViewType(itemConfig.AssemblieViewType, ref wallheightMin, ref wallheight,
                    wallwidth, additionalHeight);
                var walllenght = gabarits.Length / 2 + additionalLenght;
                var walllenghtMin = -walllenght;
                ModifyLengthByViewType(itemConfig.AssemblieViewType, ref walllenghtMin, ref walllenght,
                    wallwidth, additionalLenght);


                bbXyz.Max = new XYZ(walllenght, wallheight, wallthic);
                bbXyz.Min = new XYZ(walllenghtMin, wallheightMin, wallthicMin);
                bbXyz.Transform = bbCsTransform;

                // Same anchoring and origin shifts as the update step of the host overload.
                if (updateOperation)
                {
                    if (!wallthicMin.IsDoublesEqual(0))
                    {
                        bbXyz.Max = new XYZ(walllenght * 2, wallheight * 2, 0);
                        bbXyz.Min = new XYZ(0, 0, wallthicMin * 2);
                    }
                    else
                    {
                        bbXyz.Max = new XYZ(walllenght * 2, wallheight * 2, 0);
                        bbXyz.Min = new XYZ(0, 0, -wallthic);
                    }

                    //move section box down
                    bbXyz.Transform.Origin -= fv.BottomToTop * gabarits.Height / 2;
                    bbXyz.Transform.Origin += fv.Normal * wallheight / 2;
                    //move section box to left
                    bbXyz.Transform.Origin += fv.LeftToRight.Negate() * walllenght / 2;
                }

                return bbXyz;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Rotates a floor frame into a wall's position. BasisX and BasisY go through the inverse
        /// of the FloorUtils transform, while BasisZ goes through the transform itself and is
        /// negated. The new bases are written into the given Transform and also returned as a new
        /// frame.
        /// </summary>
        public static FrameVectorBase GetFloorRoofVectorsAsWall(Transform fvTransform)
        {
            var fv = new FrameVectorBase();
            //rotate floor fv to wall position
            var trToRotateWall =
                FloorUtils.GetTransformToWallPossiton(fvTransform.BasisY, fvTransform.BasisX)
                    .Inverse;
            fvTransform.BasisX = trToRotateWall.OfVector(fvTransform.BasisX);
            fvTransform.BasisY = trToRotateWall.OfVector(fvTransform.BasisY);
            fvTransform.BasisZ = trToRotateWall.Inverse.OfVector(fvTransform.BasisZ).Negate();
            return new FrameVectorBase
            {
                LeftToRight = fvTransform.BasisX,
                BottomToTop = fvTransform.BasisY,
                Normal = fvTransform.BasisZ
            };
        }

        /// <summary>
        /// Gives a part its own span on the host's line: the part's extreme points along
        /// lengthVector are projected onto the unbounded host line and joined. If either point is
        /// missing, the whole host line is returned.
        /// </summary>
        private static Curve GetPartLocationLineClippedToPartDimensions(Part part,
            Curve partHostLocLine, XYZ lengthVector)
        {
            XYZ a;
            XYZ b;
            part.GetMostDistantPointsOfElement(lengthVector, out a, out b);
            if (a != null && b != null)
            {
                a = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), a);
                b = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), b);
                return LineUtils.NewLineBound(a, b);
            }

            return partHostLocLine;
        }

        /// <summary>
        /// Measures one framing host. Walls use the location line for length, the Z spread for
        /// height and the wall thickness for depth, while other hosts use extreme points along the
        /// frame vectors. Thickness ends as the half depth seen along t.BasisZ, and RealThickness
        /// is set only in the non-wall branch.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElement(FramingHost framingHost,
            FrameVectorBase fv, FrameVectorBase fvfloor, Transform t)
        {
            var result = new ElementInDetailViewGabarits();
            if (framingHost.ParentHost is Wall)
            {
                //get element height
                XYZ mostLeft, mostRight;
                // Extreme points along world Z; the first of them sets the level of the origin
                // below.
                framingHost.DirectFrameHost.GetMostDistantPointsOfElement(XYZ.BasisZ, out mostLeft , out mostRight);
                var wallLocLine = framingHost.ParentHost.GetLocationCurveCurve();
                // For a part, only the stretch of the wall line that the part covers is measured,
                // so the box fits the part rather than the whole wall.
                if (framingHost.DirectFrameHost is Part)
                {
                    //optimization of part location line only!case where instances count use > 1
                    wallLocLine = GetPartLocationLineClippedToPartDimensions(
                        framingHost.DirectFrameHost as Part, wallLocLine, fv.LeftToRight);
                }

                var elementBoundingBox =
                    BoundingBoxUtils.GetBoundingBox(framingHost.DirectFrameHost, null);
                result.Length = wallLocLine.ApproximateLength;
                result.Height = elementBoundingBox.Max.Z - elementBoundingBox.Min.Z;
                // The bounding-box Z span goes in as the last argument of this distance between
                // the Z-extreme points, and the result replaces it.
                result.Height = PointUtils.GetDistance(mostLeft,
                    mostRight, XYZ.BasisZ, result.Height);
                var curvwMidPoint = wallLocLine.GetMiddlePointOfCurve();
                // The default origin sits half a height above the middle of the line. When the
                // first extreme point exists, the base moves onto a line through its projection on
                // the wall plane, taking that point's level while staying at the middle along the
                // wall.
                result.Origin = curvwMidPoint + fv.BottomToTop * result.Height / 2;
                if (mostLeft != null)
                {
                    var projectionOfLeft =
                        ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(fv.Normal, curvwMidPoint),
                            mostLeft);
                    result.Origin =
                        ProjectionUtils.GetPointProjected(
                            LineUtils.NewLineUnbound(projectionOfLeft,
                                wallLocLine.GetVectorOfCurve()), curvwMidPoint) +
                        fv.BottomToTop * result.Height / 2;
                }

                var revitViewRealDirection = t.BasisZ;
                // Gives half the wall thickness when the view looks along the wall normal, half
                // the length when it looks along the wall, and half the height otherwise. A 0.5
                // wall seen from the front gives 0.25, and floor/roof mode uses half the height in
                // the normal case.
                result.Thickness = GetThicknesOffView(revitViewRealDirection,
                    HostObjectUtilities.GetThickness(framingHost.ParentHost), result.Length,
                    result.Height, fv, GLOBAL_STATE.IsFloorRoof());
            }
            else
            {
                // Height and length are measured along the frame directions after GetXYZWithZ and
                // normalization; depth is measured along world +Z or -Z, whichever side the normal
                // points to.
                XYZ btmPoint, topPoint;
                var fViewBottomtoTop = fv.BottomToTop;
                fViewBottomtoTop = fViewBottomtoTop.GetXYZWithZ().Normalize();
                framingHost.DirectFrameHost.GetMostDistantPointsOfElement(fViewBottomtoTop, out btmPoint, out topPoint);
                result.Height = PointUtils.GetDistance(btmPoint, topPoint, fViewBottomtoTop, result.Height);
                XYZ leftPoint, rightPoint;
                var houseFvLeftToRight = fv.LeftToRight;
                houseFvLeftToRight = houseFvLeftToRight.GetXYZWithZ().Normalize();
                framingHost.DirectFrameHost.GetMostDistantPointsOfElement(houseFvLeftToRight, out leftPoint, out rightPoint);
                result.Length = PointUtils.GetDistance(leftPoint, rightPoint, houseFvLeftToRight, result.Length);
                XYZ rearPoint, frontPoint;
                var houseFvNormal = fv.Normal;
                if (houseFvNormal.IsVectorPointingToSide(XYZ.BasisZ))
                {
                    houseFvNormal = XYZ.BasisZ;
                }
                else
                {
                    houseFvNormal = XYZ.BasisZ.Negate();
                }

                framingHost.DirectFrameHost.GetMostDistantPointsOfElement(houseFvNormal, out rearPoint, out frontPoint);
                result.Thickness = PointUtils.GetDistance(rearPoint, frontPoint, houseFvNormal, result.Thickness);
                // RealThickness keeps the full measured depth before Thickness becomes the half
                // extent seen by the view.
                result.RealThickness = result.Thickness;
                var revitViewRealDirection = t.BasisZ;
                // fvfloor, the wall-like frame, decides which measure the view direction sees.
                result.Thickness = GetThicknesOffView(revitViewRealDirection, result.Thickness, result.Length, result.Height, fvfloor, GLOBAL_STATE.IsFloorRoof());
                result.Origin = framingHost.DirectFrameHost.GetBoundingBoxMidPoint();
            }

            return result;
        }

        /// <summary>
        /// Element overload used by the assembly box: it measures along the frame vectors as given,
        /// without flattening, and puts the origin at the bounding-box middle.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElement(Element mainElement, FrameVectorBase fv, FrameVectorBase fvfloor, Transform t)
        {
            var result = new ElementInDetailViewGabarits();

            XYZ btmPoint, topPoint;
            var fViewBottomtoTop = fv.BottomToTop;
            mainElement.GetMostDistantPointsOfElement(fViewBottomtoTop, out btmPoint, out topPoint);
            result.Height = PointUtils.GetDistance(btmPoint, topPoint, fViewBottomtoTop, result.Height);
            XYZ leftPoint, rightPoint;
            var houseFvLeftToRight = fv.LeftToRight;
            mainElement.GetMostDistantPointsOfElement(houseFvLeftToRight, out leftPoint, out rightPoint);
            result.Length = PointUtils.GetDistance(leftPoint, rightPoint, houseFvLeftToRight, result.Length);
            XYZ rearPoint, frontPoint;
            var houseFvNormal = fv.Normal;
            var isFloorLike = IsFloorLike(houseFvNormal);
            if (isFloorLike)
            {
                if (houseFvNormal.IsVectorPointingToSide(XYZ.BasisZ))
                {
                    houseFvNormal = XYZ.BasisZ;
                }
                else
                {
                    houseFvNormal = XYZ.BasisZ.Negate();
                }
            }

            mainElement.GetMostDistantPointsOfElement(houseFvNormal, out rearPoint,
                out frontPoint);
            result.Thickness = PointUtils.GetDistance(rearPoint, frontPoint, houseFvNormal, result.Thickness);
            result.RealThickness = result.Thickness;
            var revitViewRealDirection = t.BasisZ;
            result.Thickness = GetThicknesOffView(revitViewRealDirection, result.Thickness, result.Length, result.Height, fvfloor, isFloorLike);
            result.Origin = mainElement.GetBoundingBoxMidPoint();

            return result;
        }

        /// <summary>
        /// Measures a group of hosts over the edge curves of all of them. Directions come from
        /// fhFV's frame, or from the hand and facing orientations, with BottomToTop then being hand
        /// × facing. The origin is built from the three centres. fhFV is dereferenced, and
        /// handOrientation is needed whenever facingOrientation is given.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElementSmartViews(
            List<FramingHost> fhMainElements, Document doc,FramingHost fhFV=null,
            XYZ facingOrientation = null,
            XYZ handOrientation = null)
        {
            try
            {
                var result = new ElementInDetailViewGabarits();
                var fv = fhFV.Fv;
                // For roofs the frame is rebuilt from fv.LeftToRight, world Z and their cross
                // product, so measuring no longer uses the roof's own BottomToTop or Normal.
                if (fhFV.DirectFrameHost.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
                {
                    fv = new FrameVectors(FrameVectorBase.Create(fv.LeftToRight.CrossProduct(XYZ.BasisZ), fv.LeftToRight, XYZ.BasisZ));
                }
                XYZ btmPoint= XYZ.Zero, topPoint = XYZ.Zero;
                var fViewBottomtoTop = facingOrientation == null
                    ? fv.BottomToTop
                    : handOrientation.CrossProduct(facingOrientation);
                // In floor/roof mode the two in-plane directions pass through GetXYZWithZ and are
                // normalized; the normal is used as given.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    fViewBottomtoTop = fViewBottomtoTop.GetXYZWithZ().Normalize();
                }


                List<Curve> c = new List<Curve>();
                foreach (var fhMainElement in fhMainElements)
                {
                    List<Curve> cr = new List<Curve>();
                    // Rebar edges are taken with the document's active view passed in; other hosts
                    // are read without a view.
                    if (fhMainElement.DirectFrameHost is Rebar)
                    {
                        cr = fhMainElement.DirectFrameHost.GetEdgesAsCurves(fhMainElement.DirectFrameHost.Document.ActiveView);
                    }
                    else
                    {
                        cr = fhMainElement.DirectFrameHost.GetEdgesAsCurves();
                    }
                    c.AddRange(cr);
                }
                // Every direction is measured over the combined curve list, so the gabarits
                // enclose all hosts together.
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, c, fViewBottomtoTop, ref btmPoint, ref topPoint);

                result.Height = PointUtils.GetDistance(btmPoint, topPoint, fViewBottomtoTop,
                    result.Height);


                XYZ leftPoint = XYZ.Zero, rightPoint = XYZ.Zero;
                var houseFvLeftToRight = handOrientation ?? fv.LeftToRight;
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    houseFvLeftToRight = houseFvLeftToRight.GetXYZWithZ().Normalize();
                }

                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, c, houseFvLeftToRight, ref leftPoint, ref rightPoint);

                result.Length = PointUtils.GetDistance(leftPoint, rightPoint, houseFvLeftToRight,
                    result.Length);

                XYZ rearPoint = XYZ.Zero, frontPoint = XYZ.Zero;
                var houseFvNormal = fv.Normal;

                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, c, houseFvNormal, 
                    ref rearPoint, ref frontPoint);
                result.Thickness = PointUtils.GetDistance(rearPoint, frontPoint, houseFvNormal,
                    result.Thickness);

                // Each centre is the first extreme point moved half the spread along its
                // direction; btmPoint at Z 2 with Height 6 along +Z gives Z 5.
                var origLenPoint = btmPoint + fViewBottomtoTop * (result.Height / 2.0d);
                var origWidthPoint = leftPoint + houseFvLeftToRight * (result.Length / 2.0d);
                var origthicknessPoint = rearPoint + houseFvNormal * (result.Thickness / 2.0d);

                // The width centre is moved along the normal to the depth centre's level, then
                // along BottomToTop to the height centre's level, giving one point centred on all
                // three axes when the directions are perpendicular.
                var totalpoint = MovePointOnVectorToOtherPoint(houseFvNormal, origWidthPoint, origthicknessPoint);
                totalpoint = MovePointOnVectorToOtherPoint(fViewBottomtoTop, totalpoint, origLenPoint);

                result.Origin = totalpoint;
                // For roofs the two measures trade places: the one taken along BottomToTop becomes
                // Thickness, and the one along the normal becomes Height.
                if (fhFV.DirectFrameHost.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
                {
                    var len = result.Height;
                    result.Height = result.Thickness;
                    result.Thickness = len;
                }

                // RealThickness is set only in floor/roof mode; otherwise the new object's value
                // is left as is.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    result.RealThickness = result.Thickness;
                }
                return result;
            }

            catch
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// Moves goodOnA along mainVector until it is level with goodOnB, using the distance taken
        /// along the vector. A probe picks the direction: if goodOnA pushed 100000 along the vector
        /// ends closer than 100000 to goodOnB, it moves forward, otherwise backward. For example,
        /// vector (0,0,1), A (2,3,0) and B (5,5,4) give distance 4, a gap of 99996 and the result
        /// (2,3,4).
        /// </summary>
        private static XYZ MovePointOnVectorToOtherPoint(XYZ mainVector, XYZ goodOnA, XYZ goodOnB)
        {

            double distance = PointUtils.GetDistance(goodOnA, goodOnB, mainVector, 0);

            int multip = 1;
            if (PointUtils.GetDistance(
                goodOnA + mainVector * 100000, goodOnB, mainVector, 0) < 100000)
            {
                multip = -1;
            }
            return goodOnA + multip * -1 * mainVector * distance;
        }

        /// <summary>
        /// Measures one element from its edge curves, with rebar edges taken in the active view.
        /// Footprint roofs and ceilings have their depth axis set to world ±Z. The six extreme
        /// points also feed a world-axis min/max box, and the origin is chosen by category. Returns
        /// null if anything throws.
        /// </summary>
        public static ElementInDetailViewGabarits GetGabaritsOfElementSmartViews(
            Element mainElement, FramingHost fh, XYZ facingOrientation = null,
            XYZ handOrientation = null)
        {
            try
            {
                var result = new ElementInDetailViewGabarits();
                XYZ btmPoint = XYZ.Zero, topPoint = XYZ.Zero;
                // With facingOrientation given, BottomToTop is hand × facing, length uses the hand
                // orientation and depth uses the facing orientation.
                var fViewBottomtoTop = facingOrientation == null ? fh.Fv.BottomToTop : handOrientation.CrossProduct(facingOrientation);
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    fViewBottomtoTop = fViewBottomtoTop.GetXYZWithZ().Normalize();
                }
                   List<Curve> c  = new List<Curve>();
                if (mainElement is Rebar)
                {
                    c = mainElement.GetEdgesAsCurves(mainElement.Document.ActiveView);
                }
                else
                {
                    c = mainElement.GetEdgesAsCurves();
                }
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(mainElement.Document, c, fViewBottomtoTop, ref btmPoint, ref topPoint);

                result.Height = PointUtils.GetDistance(btmPoint, topPoint, fViewBottomtoTop,
                    result.Height);

                // World-axis bounds, seeded from btmPoint and widened by each extreme pair; only
                // the door case uses their middle.
                double minX, minY, minZ, maxX, maxY, maxZ;
                minX = maxX = btmPoint.X;
                minY = maxY = btmPoint.Y;
                minZ = maxZ = btmPoint.Z;
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    topPoint);
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    btmPoint);

                XYZ leftPoint, rightPoint;
                var houseFvLeftToRight = handOrientation ?? fh.Fv.LeftToRight;
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    houseFvLeftToRight = houseFvLeftToRight.GetXYZWithZ().Normalize();
                }

                mainElement.GetMostDistantPointsOfElement(houseFvLeftToRight, out leftPoint,
                    out rightPoint, true, c);

                result.Length = PointUtils.GetDistance(leftPoint, rightPoint, houseFvLeftToRight,
                    result.Length);
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    leftPoint);
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    rightPoint);

                XYZ rearPoint, frontPoint;
                var houseFvNormal = facingOrientation ?? fh.Fv.Normal;

                // Footprint roofs and ceilings measure depth along world +Z or -Z, on the side the
                // normal points to, instead of along the normal itself.
                if (IsFloorLike(houseFvNormal) ||
                    (mainElement is FootPrintRoof) ||
                    (mainElement is Ceiling))
                {
                    if (houseFvNormal.IsVectorPointingToSide(XYZ.BasisZ))
                    {
                        houseFvNormal = XYZ.BasisZ;
                    }
                    else
                    {
                        houseFvNormal = XYZ.BasisZ.Negate();
                    }
                }

                mainElement.GetMostDistantPointsOfElement(houseFvNormal, out rearPoint, out frontPoint,
                    true, c);
                result.Thickness = PointUtils.GetDistance(rearPoint, frontPoint, houseFvNormal,
                    result.Thickness);
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    rearPoint);
                UpdateMinMaxXYZ(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ,
                    frontPoint);
                XYZ min = new XYZ(minX, minY, minZ);
                XYZ max = new XYZ(maxX, maxY, maxZ);

                if (GLOBAL_STATE.IsFloorRoof())
                {
                    result.RealThickness = result.Thickness;
                }

                // Stairs and roofs reuse the centre of a group measurement of fh alone, and doors
                // use the middle of the world-axis bounds. Other instances take their transform
                // origin, except windows, structural columns and the numbered category. Those,
                // like non-instances, use the bounding-box middle.
                switch (mainElement.Category.Id.IntOrLong())
                {
                    case ((long)BuiltInCategory.OST_Stairs):
                        // This centre is measured on fh's frame host edges, not on mainElement's.
                        result.Origin = GetGabaritsOfElementSmartViews(new List<FramingHost>() {fh}, mainElement.Document, fh).Origin;
                        break;

                    case ((long)BuiltInCategory.OST_Roofs):
                        result.Origin = GetGabaritsOfElementSmartViews(new List<FramingHost>() {fh}, mainElement.Document, fh).Origin;
                        break;
                    case ((long)BuiltInCategory.OST_Doors):
                        result.Origin = (min + max) / 2.0d;
                        break;
                    default:
                        {
                            var inst = mainElement as Instance;
                            if (inst != null && (mainElement.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_Windows)
                                    && mainElement.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_StructuralColumns
                                    && (mainElement.Category.Id.IntOrLong()) != -2009030L
                                )
                               result.Origin = inst.GetTransform().Origin;
                            else
                                result.Origin = mainElement.GetBoundingBoxMidPoint();
                            break;
                        }
                }
                return result;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Widens the running bounds to include position on each axis separately; a point already
        /// inside changes nothing.
        /// </summary>
        private static void UpdateMinMaxXYZ(ref double minX, ref double minY, ref double minZ,
            ref double maxX, ref double maxY, ref double maxZ, XYZ position)
        {
            if (position.X > maxX)
            {
                maxX = position.X;
            }

            if (position.X < minX)
            {
                minX = position.X;
            }

            if (position.Y > maxY)
            {
                maxY = position.Y;
            }

            if (position.Y < minY)
            {
                minY = position.Y;
            }

            if (position.Z > maxZ)
            {
                maxZ = position.Z;
            }

            if (position.Z < minZ)
            {
                minZ = position.Z;
            }
        }

        private static bool IsFloorLike(XYZ mainVector)
        {
            return false;
        }

        /// <summary>
        /// Turns the front transform to the configured side. Elevations pair crosswise with views:
        /// BottomElevation goes with TopView, TopElevation with BottomView, LeftElevation with
        /// RightView and RightElevation with LeftView. Both back types turn to the back, and other
        /// types keep the front transform.
        /// </summary>
        public static Transform GetNeededViewDirections(Transform fvTransform,
            IViewConfigItem itemConfig)
        {
            switch (itemConfig.AssemblieViewType)
            {
                case RevitAssemblyViewType.BackElevation:
                case RevitAssemblyViewType.BackView:
                    fvTransform = fvTransform.FromFrontToBackView();
                    break;
                case RevitAssemblyViewType.BottomElevation:
                case RevitAssemblyViewType.TopView:
                    fvTransform = fvTransform.FromFrontToTopView();
                    break;
                case RevitAssemblyViewType.TopElevation:
                case RevitAssemblyViewType.BottomView:
                    fvTransform = fvTransform.FromFrontToBottomView();
                    break;
                case RevitAssemblyViewType.LeftElevation:
                case RevitAssemblyViewType.RightView:
                    fvTransform = fvTransform.FromFrontToLeftView();
                    break;
                case RevitAssemblyViewType.RightElevation:
                case RevitAssemblyViewType.LeftView:
                    fvTransform = fvTransform.FromFrontToRightView();
                    break;
            }

            return fvTransform;
        }


        /// <summary>
        /// BasisZ is the reverse of t.BasisZ, and BasisY is t.BasisY, reversed for top-based views.
        /// BasisX is their cross product, keeping a right-handed set for orthonormal input. For t
        /// identity and not top-based: X (-1,0,0), Y (0,1,0), Z (0,0,-1). The origin stays zero.
        /// </summary>
        public static Transform GetViewSectionTransform(Transform t, RevitAssemblyViewType viewType)
        {
            var bbCsTransform = Transform.Identity;
            var baseBasisZ = t.BasisZ;
            var baseBasisY = t.BasisY;
            if (viewType.IsTopBasedView())
            {
                baseBasisY = baseBasisY.Negate();
            }

            bbCsTransform.BasisX = baseBasisZ.Negate().CrossProduct(baseBasisY).Negate();
            bbCsTransform.BasisY = baseBasisY;
            bbCsTransform.BasisZ = baseBasisZ.Negate();

            return bbCsTransform;
        }

        /// <summary>
        /// Left-based views replace the length extent with ±(thickness / 2 + lengthOffset);
        /// thickness 0.5 and offset 1 give ±1.25. Other views keep the incoming values.
        /// </summary>
        public static void ModifyLengthByViewType(RevitAssemblyViewType viewType,
            ref double lengthMin, ref double lengthMax, double thickness, double lengthOffset)
        {
            if (viewType.IsLeftBasedView())
            {
                lengthMax = thickness / 2 + lengthOffset;
                lengthMin = -lengthMax;
            }
        }

        /// <summary>
        /// Top-based views replace the height extent in the same way with ±(thickness / 2 +
        /// heightOffset).
        /// </summary>
        public static void ModifyHeightByViewType(RevitAssemblyViewType viewType,
            ref double heightMin, ref double heightMax, double thickness, double heightOffset)
        {
            if (viewType.IsTopBasedView())
            {
                heightMax = thickness / 2 + heightOffset;
                heightMin = -heightMax;
            }
        }

        /// <summary>
        /// For LeftView, LeftElevation, BottomElevation, BottomView, FrontElevation and BackView
        /// the minimum becomes 0, so the box reaches only from its origin plane to the positive Z
        /// side. The maximum is never changed.
        /// </summary>
        public static void ModifyThicknessIfByViewType(RevitAssemblyViewType viewType,
            ref double thicknesMin, ref double thicknesMax)
        {
            if (viewType == RevitAssemblyViewType.LeftView)
            {
                thicknesMin = 0;
            }

            if (viewType == RevitAssemblyViewType.LeftElevation)
            {
                thicknesMin = 0;
            }

            if (viewType == RevitAssemblyViewType.BottomElevation)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.BottomView)
            {
                thicknesMin = 0;
            }

            if (viewType == RevitAssemblyViewType.FrontElevation)
            {
                thicknesMin = 0;
            }
            if (viewType == RevitAssemblyViewType.BackView)
            {
                thicknesMin = 0;
            }

        }


        /// <summary>
        /// Chooses the half depth the view sees. A view parallel or antiparallel to the frame
        /// normal sees half the thickness, or half the height for floor-like elements. A view along
        /// LeftToRight sees half the length, and any other direction sees half the height. Looking
        /// along the normal at a 0.5-thick wall gives 0.25.
        /// </summary>
        public static double GetThicknesOffView(XYZ revitViewDirection, double thickness,
            double length, double height, FrameVectorBase fv, bool isFloorLikeElement)
        {
            if (fv.Normal.IsVectorsEqualAnySide(revitViewDirection))
            {
                if (isFloorLikeElement)
                {
                    return height / 2;
                }

                return thickness / 2;
            }

            if (fv.LeftToRight.IsVectorsEqualAnySide(revitViewDirection))
            {
                return length / 2;
            }

            return height / 2;
        }
    }
}
