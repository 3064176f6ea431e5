using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Geometry;
using GarveDex.LoggingUtility;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using Autodesk.Revit.DB.Structure;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// TRUSS PARTS
    /// </summary>
    public class TrussUtils
    {
        /// <summary>
        /// 2023-12-18
        /// CurveElement subcomponents of truss
        /// Tested
        /// </summary>
        public static void GetAllTrussMembers(Truss superComponent, ref List<Element> subComponents)
        {
            subComponents = new List<Element>();
            try
            {
                if (superComponent != null)
                {
                    foreach (var id in superComponent.Members)
                    {
                        Element memberElem = CollectorUtils.GetElement(superComponent.Document, id);

                        if (memberElem != null)
                        {
                            FamilyInstance memberFmInstance = memberElem as FamilyInstance;

                            List<Element> memberSubComponentsFmInstances = SubComponentsUtils.GetSubComponents(memberFmInstance);

                            if (memberFmInstance != null && memberSubComponentsFmInstances != null && memberSubComponentsFmInstances.Count > 0)
                            {
                                // Get all lowest-level subcomponents without including null element
                                SubComponentsUtils.GetAllLowestLevelSubcomonents(memberFmInstance, ref subComponents);
                            }
                            else if (!subComponents.Any(x => x.Id == memberElem.Id))
                            {
                                // Add if it doesn't have subcomponents
                                subComponents.Add(memberElem);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static List<FamilyInstance> GetAllNonEmptyTrussMembers(Truss truss)
        {
            List<FamilyInstance> allMembers = new List<FamilyInstance>();
            List<FamilyInstance> nonZeroVolumeAllMembers = new List<FamilyInstance>();
            List<FamilyInstance> nonZeroVolumeChords = new List<FamilyInstance>();
            List<long> nonZeroVolumeChordsIds = new List<long>();
            List<FamilyInstance> nonZeroVolumeWebs = new List<FamilyInstance>();
            GetTrussMembers(truss, ref allMembers, ref nonZeroVolumeAllMembers, ref nonZeroVolumeChords, ref nonZeroVolumeChordsIds, ref nonZeroVolumeWebs);
            return nonZeroVolumeAllMembers;
        }

        /// <summary>
        /// 2023-12-18
        /// Collect all non empty/zero volume metal truss members
        /// </summary>
        /// <param name="truss"></param>
        public static void GetTrussMembers(Truss truss, ref List<FamilyInstance> allMembers,
            ref List<FamilyInstance> nonZeroVolumeAllMembers, ref List<FamilyInstance> nonZeroVolumeChords, ref List<long> nonZeroVolumeChordsIds, ref List<FamilyInstance> nonZeroVolumeWebs)
        {
            allMembers = new List<FamilyInstance>();
            nonZeroVolumeAllMembers = new List<FamilyInstance>();
            nonZeroVolumeChords = new List<FamilyInstance>();
            nonZeroVolumeChordsIds = new List<long>();
            nonZeroVolumeWebs = new List<FamilyInstance>();

            foreach (var id in truss.Members)
            {
                FamilyInstance memberFmInstance = CollectorUtils.GetElement(truss.Document, id) as FamilyInstance;

                if (memberFmInstance != null && memberFmInstance.isBeam())
                {
                    allMembers.Add(memberFmInstance);
                    if (!DoubleUtilities.IsDoublesEqual(0.0, memberFmInstance.GetElementVolume()))
                    {
                        nonZeroVolumeAllMembers.Add(memberFmInstance);

                        if (memberFmInstance.StructuralUsage == StructuralInstanceUsage.TrussChord)
                        {
                            nonZeroVolumeChords.Add(memberFmInstance);
                            nonZeroVolumeChordsIds.Add(memberFmInstance.Id.IntOrLong());
                        }
                        else if (memberFmInstance.StructuralUsage == StructuralInstanceUsage.TrussWeb)
                        {
                            nonZeroVolumeWebs.Add(memberFmInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 2023-12-18
        /// Extract hubs by checking points that are on 2 or more truss members
        /// Tested
        /// </summary>
        public static List<ZaltezaHub> CollectAllTrussJunctions(List<FamilyInstance> members,
            ref List<FamilyInstanceCurve> memebersLocationCurves, Plane trussLocationLinePlane)
        {
            List<ZaltezaHub> allHubs = new List<ZaltezaHub>();
            try
            {
                memebersLocationCurves = TrussUtils.ExtractLocationCurvesForTrussMembers(members, trussLocationLinePlane);

                if (memebersLocationCurves != null && memebersLocationCurves.Count > 0)
                {
                    // It can be multi points (3/4) in case where curves to be deliyed, i.e. not on same Z
                    List<XYZ> chordCentrePoints = CurveArrayUtils.GetAllPoints(
                        memebersLocationCurves.Where(c => c.CurveOfInstance != null)
                        .Select(c => c.CurveOfInstance).ToList());

                    if (chordCentrePoints != null && chordCentrePoints.Count > 0)
                    {
                        List<XYZ> junctions = chordCentrePoints.GetDistinctPoints();
                        if (junctions != null && junctions.Count > 0)
                        {
                            foreach (XYZ junction in junctions)
                            {
                                try
                                {
                                    ZaltezaHub hub = new ZaltezaHub();
                                    hub.Point = junction;
                                    hub.ElementsInHub.AddRange(memebersLocationCurves
                                        .Where(x => x.CurveOfInstance.IsOnCurveByDistance(junction))
                                        .Select(x => x.InstanceElement).ToList());
                                    allHubs.Add(hub);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return allHubs;
        }

        /// <summary>
        /// 2023-12-18
        /// Tested
        /// </summary>
        /// <param name="members"></param>
        public static List<FamilyInstanceCurve> ExtractLocationCurvesForTrussMembers(List<FamilyInstance> members, Plane trussLocationLinePlane)
        {
            List<FamilyInstanceCurve> membersLocationCurves = new List<FamilyInstanceCurve>();
            try
            {
                foreach (FamilyInstance fmInstance in members)
                {
                    try
                    {
                        if (fmInstance != null)
                        {
                            Curve memberLocationCurve = fmInstance.GetLocationCurveCurve();
                            if (memberLocationCurve != null)
                            {
                                membersLocationCurves.Add(new FamilyInstanceCurve(fmInstance, memberLocationCurve, trussLocationLinePlane));
                            }
                        }
                    }
                    catch
                    {
                        // skip a member whose curve cannot be read due to bad model conditions
                    }
                }
            }
            catch
            {
                // some crashes due to bad model conditions
            }
            return membersLocationCurves;
        }

        /// <summary>
        /// 2023-12-18
        /// Tested
        /// </summary>
        /// <param name="document"></param>
        /// <param name="trussType"></param>
        /// <param name="trussSkechPlane"></param>
        /// <param name="trussCurve"></param>
        /// <returns></returns>
        public static Truss NewTruss(Document document, TrussType trussType, SketchPlane trussSkechPlane, Curve trussCurve)
        {
            return NewTruss(document, trussType.Id, trussSkechPlane.Id, trussCurve);
        }

        public static Truss NewTruss(Document document, ElementId trussTypeId, ElementId trussSkechPlaneId, Curve trussCurve)
        {
            return Truss.Create(document, trussTypeId, trussSkechPlaneId, trussCurve);
        }

        /// <summary>
        /// 2023-12-18
        /// All fmIntances that are face-based hosted with specified host and for min product 2017. 
        /// Tested
        /// </summary>
        /// <param name="document"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetFaceBasedHostedElements(Document document, Element element, List<ElementId> toExclude)
        {
            List<FamilyInstance> hostedElements = null;
            try
            {
                Outline o = element.get_BoundingBox(null).GetOutline();
                if (o != null)
                {
                    try
                    {
                        ElementStructuralTypeFilter structWallFilter = new ElementStructuralTypeFilter(StructuralType.NonStructural);
                        BoundingBoxIntersectsFilter boundingFilter = new BoundingBoxIntersectsFilter(o, DoubleUtilities.MillimetersToFeet(10 + 0.0));

                        FilteredElementCollector fmInstanceCollector = new FilteredElementCollector(document).WhereElementIsNotElementType();

                        if (toExclude != null && toExclude.Count > 0)
                            fmInstanceCollector.Excluding(toExclude);

                        LogicalAndFilter filter = new LogicalAndFilter(boundingFilter, structWallFilter);
                        List<Element> allElements = fmInstanceCollector.WherePasses(filter).ToList();

                        if (allElements != null && allElements.Count > 0)
                        {
                            List<FamilyInstance> hosted = allElements.ConvertToList().Where(h => h.Host != null && h.HostFace != null).ToList();

                            if (hosted != null && hosted.Count() > 0)
                            {
                                hostedElements = hosted.ToList();
                            }
                            else
                            {
                                hostedElements = null;
                            }
                        }
                    }
                    catch
                    {
                        hostedElements = null;
                    }
                }
            }
            catch
            {
                hostedElements = null;
            }
            return hostedElements;
        }

        /// <summary>
        /// 2023-12-18
        /// Tested
        /// </summary>
        /// <param name="trussed"></param>
        /// <returns></returns>
        public static bool AnyTrussIsMetal(List<Truss> trussed)
        {
            try
            {
                return trussed.Any(x => IsMetalTrussByMetalTrussParam(x.TrussType));
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 2023-12-18;
        /// !!!If no "Metal Truss" paramter is presen it will return False!!!
        /// Tested
        /// </summary>
        /// <param name="trussType"></param>
        /// <returns></returns>
        public static bool IsMetalTrussByMetalTrussParam(TrussType trussType)
        {
            bool isMetalTruss = false;
            // Check for metal truss param only
            try
            {
                isMetalTruss = trussType.GetParameterValueAsBooleanNotNullable("Metal Truss");
            }
            catch
            {
            }
            return isMetalTruss;
        }

        /// <summary>
        /// 2023-12-18: 
        /// 2024-07-10; Tested FULLY
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="chord"></param>
        /// <returns></returns>
        public static bool IsTopChord(Truss truss, FamilyInstance chord)
        {
            try
            {
                if (truss.GetTrussMemberInfo(chord.Id).memberTypeKey == TrussMemberType.TopChord)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// 2023-12-18: 
        /// 2024-07-10; Tested FULLY
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="chord"></param>
        public static bool IsBottomChord(Truss truss, FamilyInstance chord)
        {
            try
            {
                if (truss.GetTrussMemberInfo(chord.Id).memberTypeKey == TrussMemberType.BottomChord)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// 2023-12-19
        /// Uses Face Offset*2, or the beam B dimension when there is no face offset
        /// Tested
        /// </summary>
        /// <param name="trussChordOrWeb"></param>
        /// <returns></returns>
        public static double GetFlangeValue(Element trussChordOrWeb)
        {
            double flange = 0;
            try
            {
                double faceOffset = trussChordOrWeb.GetParameterValueInstaceOrTypeDoubleNotNulable("Face Offset");
                if (!DoubleUtilities.IsDoublesEqual(faceOffset, 0))
                {
                    flange = (faceOffset * 2);
                }
                else
                {
                    flange = trussChordOrWeb.GetBeamB();
                }
            }
            catch
            {
            }

            return flange;
        }

        public static bool IsSameTrussMemberType(Truss truss, FamilyInstance chord1, FamilyInstance chord2)
        {
            try
            {
                TrussMemberInfo chordxInfo = truss.GetTrussMemberInfo(chord1.Id);
                TrussMemberInfo chordyInfo = truss.GetTrussMemberInfo(chord2.Id);

                if (chordxInfo.memberTypeKey == chordyInfo.memberTypeKey)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Get the member type (TopChord, BottomChord, etc.) for a truss element
        /// </summary>
        /// <param name="truss">The truss that owns the element</param>
        /// <param name="trussElement">The element to get the member type for</param>
        /// <returns>The TrussMemberType enum value, or TrussMemberType.Web if unable to determine</returns>
        /// <since>2026-01-30</since>
        public static TrussMemberType GetTrussMemberType(Truss truss, FamilyInstance trussElement)
        {
            try
            {
                if (truss != null && trussElement != null)
                {
                    TrussMemberInfo memberInfo = truss.GetTrussMemberInfo(trussElement.Id);
                    if (memberInfo != null)
                    {
                        return memberInfo.memberTypeKey;
                    }
                }
            }
            catch
            {
                // If unable to get member info, fall back to Web
            }

            return TrussMemberType.Web;
        }

        /// <summary>
        /// Retrieves a list of elements corresponding to the selected wood truss. If no truss is selected or pre-selected, allows
        /// the user to select a truss that is not metal. Excludes metal trusses from the result.
        /// </summary>
        /// <remarks>If a truss is pre-selected, it is returned if it is not metal. If multiple trusses
        /// are selected, the method excludes metal trusses from the result. If no truss is pre-selected, prompts the
        /// user to select a truss in the Revit model. This method is typically used in addins that automate truss-related
        /// workflows for wood trusses.</remarks>
        /// <param name="uiDoc">The UIDocument representing the active Revit model from which the truss selection is made.</param>
        /// <returns>A list of Element objects representing the selected wood truss. The list may be empty if no suitable truss is
        /// selected.</returns>
        public static List<Element> GetOrPromptToSelectWoodTruss(UIDocument uiDoc)
        {
            List<Element> trussedToBeUsed = SelectionUtils.GetElementsFromSelection(uiDoc,
                 new List<long>() { -2009600L }, null);

            if (!trussedToBeUsed.IsNullOrEmptyIList())
            {
                trussedToBeUsed.RemoveAll(x => IsMetalTrussByMetalTrussParam((x as Truss).TrussType));
            }

            if (trussedToBeUsed.Count == 0)
            {
                ISelectionFilter trussFilter = new WoodTrussSelectionFilter();
                Element trussSelected = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, trussFilter, Localization.GetString("messagePleaseSelectTruss"));

                if (trussSelected != null)
                {
                    trussedToBeUsed.Add(trussSelected);
                }
            }

            return trussedToBeUsed;
        }

        /// <summary>
        /// Determines the plane defined by a truss's location line.
        /// </summary>
        /// <remarks>This method assumes that the truss's location line lies along a single plane. If the
        /// location line is vertical, the plane's normal will be horizontal, and vice versa. The method is useful for
        /// geometric processing or analysis tasks involving trusses and their spatial orientation.</remarks>
        /// <param name="truss">The truss from which to extract the location line plane. Must not be null.</param>
        /// <returns>A Plane object representing the plane of the truss's location line, with normal and origin derived from the
        /// line's direction and start point.</returns>
        public static Plane GetTrussLocationLinePlane(Truss truss)
        {
            Line trussLocationLine = truss.GetLocationCurveLine();

            return PlaneUtils.NewPlane(VectorUtils.GetPerpendicularVectorToCurveUp(trussLocationLine), trussLocationLine.GetEndPoint(0));
        }
    }
}
