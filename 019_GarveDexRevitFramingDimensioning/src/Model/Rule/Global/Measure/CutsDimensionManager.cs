/*
 * Builds Revit dimensions, and a matching Measurement for each, for the cuts, holes and openings
 * of a framing element in a section view, measured either across its width or along its height. A
 * public Create method first fills a shared working list with each cut's faces that face the
 * search direction. It then narrows the list to one item type, splits it into CutSorter groups and
 * drains each group side by side, and sometimes depth by depth, so a cut lands on one dimension
 * line only. NewDimensionInOneLine turns each line's faces into a reference array, treating
 * slat-wise cuts either as separate dimensions or as references merged into the line. Order
 * matters: PickTopOrBottom sets the shared perpendicular direction that the Measurement and
 * slat-wise helpers read right after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.CollectionExtensions;
using GarveDex.Utilities;
using GarveDex.Utilities.EnumUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using static GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.GLOBAL_DIMENSION_SETTINGS;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    /// <summary>
    /// Keeps the working cut list and the height/width flag as instance state between calls; each
    /// Create method adds to the list, filters it and removes every cut it turns into a line.
    /// </summary>
    public class CutsDimensionManager : DimensionManagerBase
    {
        /// <summary>
        /// Settings that decide which cut kinds get horizontal or vertical dimensions, whether
        /// dimensions are joined into one line, and which positioning rule applies.
        /// </summary>
        private GlobalGeometryRule _config= null;
        private CopiedGeometryHelper _h = null;
        /// <summary>
        /// Fallback point handed out by GetPointWhenUnknown; it is static, so assigning it changes
        /// the fallback for every instance.
        /// </summary>
        public static XYZ UnknownPoint=XYZ.Zero;
        /// <summary>
        /// Picks a point for a measurement entry: the stored point if there is one, else the face
        /// evaluated at UV (0,0), else UnknownPoint. A null argument or a null face falls through
        /// to UnknownPoint without throwing.
        /// </summary>
        public static XYZ GetPointWhenUnknown(FaceAndReference f)
        {
            if (f?.Point != null) return f.Point;
            XYZ p = f?.Face?.Evaluate(new UV());
            if (p != null) return p;
            return UnknownPoint;
        }
        /// <summary>
        /// ec supplies the ten cut lists the Create methods read, and mainElementLeftRight is
        /// passed unchanged to face sorting and to every slat-wise width helper.
        /// </summary>
        public CutsDimensionManager(CopiedGeometryHelper h, View v, ElementCuts ec, List<FaceAndReference> mainElementLeftRight, GlobalGeometryRule config): base(v)
        {
            _h =h ;
            _config = config;
            EC = ec;
            _mainElementLeftRight = mainElementLeftRight;
        }
        /// <summary>
        /// Asks the geometry helper to refresh, discarding any exception; it runs before references
        /// are collected and again after each dimension is placed.
        /// </summary>
        public void Refresh()
        {
            try
            {
                _h.Refresh();
            }
            catch { }
        }
        public static bool CreateDebugDimensionsOldWay = false;
        /// <summary>
        /// As initialised this admits every cut, so the check in AddReferences skips nothing unless
        /// the predicate is replaced.
        /// </summary>
        Predicate<Cut> VisibilityFilterAllow = new Predicate<Cut>(c => true);
        /// <summary>
        /// Appends one CutInfoDimensionInfo per cut to the working list; it never clears the list,
        /// so repeated calls accumulate entries.
        /// </summary>
        public void AddReferences(List<Cut> cuts, XYZ searchDirection, Element mainElement)
        {
            try
            {
                foreach (Cut c in cuts)
                {
                    // Each cut has its own try block, so a cut whose face lookup throws is left
                    // out and the remaining cuts are still added.
                    try
                    {
                    if (VisibilityFilterAllow(c) == false) continue;
                     // Keeps only the planar faces among the cut's faces that match
                     // searchDirection, using the transform of the cut's first face.
                     var fc = FacesUtilities.FindPlannarFacesByDirection(mainElement.Document, c.FacesInCut, searchDirection, c.FacesInCut[0].T);
                    _cutsForDiemsnion.Add(new CutInfoDimensionInfo(c.Info, fc, c));
                    }
                    catch { }
                }
            }
            catch { }
        }
        Dictionary<TypeOfCut, Dictionary<PositionType, List<OpeningHoleAndFaces>>> _moveDimensionToTopBottom = new Dictionary<TypeOfCut, Dictionary<PositionType, List<OpeningHoleAndFaces>>>();
        /// <summary>
        /// Element faces forwarded to FaceSortComaparer and to the slat-wise width helpers as the
        /// reference set for the main element.
        /// </summary>
        List<FaceAndReference> _mainElementLeftRight = new List<FaceAndReference>();
        /// <summary>
        /// Working list shared by all grouping methods: AddReferences fills it, the group loops
        /// reassign it to one CutSorter group at a time, and GetBySame* and NewDimensionInOneLine
        /// remove each cut they use.
        /// </summary>
        List<CutInfoDimensionInfo> _cutsForDiemsnion = new List<CutInfoDimensionInfo>();
        /// <summary>
        /// Width entry point: collects references from all ten cut lists, then either follows the
        /// separate standard/non-standard path or the joined path chosen by
        /// JoinStandardAndNonStandardCuts.
        /// </summary>
        public List<Measurement> CreateWidth2(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine,DimensionableItemType itemType)
        {
            // NewDimensionInOneLine reads this flag to decide whether slat-wise openings on both
            // top and bottom are skipped.
            isDimensioningHeight = false;
            Refresh();
            AddReferences(EC.CutsTop, searchDirection, mainElement);
            AddReferences(EC.CutsBottom, searchDirection, mainElement);
            AddReferences(EC.CutsLeft, searchDirection, mainElement);
            AddReferences(EC.CutsRight, searchDirection, mainElement);
            AddReferences(EC.CutsFrontOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsBackOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsLeftOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsRightOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsTopOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsBottomOpenings, searchDirection, mainElement);

            // When standard and non-standard cuts are not joined, each item type is filtered and
            // dimensioned by its own rules.
            if (_config.Global.JoinStandardAndNonStandardCuts == false)
            {
                return StandartAndNonStandartSeparatly(mainElement,searchDirection, topLine, bottomLine,itemType);
            }
            // Joined mode for standard openings: the partial cuts are removed here and are left
            // for the CutHole call.
            if (itemType == DimensionableItemType.CutOpeningByDepth)
            {
                // Clearing the list when horizontal dimensions are off makes Dimension return an
                // empty list rather than null.
                if (_config.StandardCuts.CreateHorizontalDimensions == false) _cutsForDiemsnion.Clear();
                try
                {
                    _cutsForDiemsnion.RemoveAll(x => x.Cut.GetDimensioningType() == DimensioningType.PartialCut);
                }
                catch { }
                DimensioningType dimType = DimensioningType.StandartCutOrJoinedCuts;
                return Dimension(mainElement, searchDirection, topLine, bottomLine, dimType);
            }
            else if (itemType == DimensionableItemType.CutHole)
            {
                if (_config.NonStandardCuts.CreateHorizontalDimensions == false) _cutsForDiemsnion.Clear();
                try
                {

                    // The complement of the RemoveAll above: in joined mode a CutHole call keeps
                    // only the partial cuts.
                    _cutsForDiemsnion = _cutsForDiemsnion.FindAll(x => x.Cut.GetDimensioningType() == DimensioningType.PartialCut);
                }
                catch { }
                DimensioningType dimType = DimensioningType.PartialCut;
                return Dimension(mainElement, searchDirection, topLine, bottomLine, dimType);
            }
            // Any other item type in joined mode produces null, not an empty list.
            return null;
        }
        /// <summary>
        /// Sorts the working list into CutSorter groups with the width priority, then for each
        /// group takes cuts side by side in priority order; dimType is passed in but not read here.
        /// </summary>
        List<Measurement> Dimension(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine, DimensioningType dimType)
        {
            List<Measurement> measurements = new List<Measurement>();
            CutSorter g = new CutSorter(_cutsForDiemsnion);
            foreach (var c in g.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(false)))
            {
                
                // Each group temporarily replaces the working list, so the side lookups below see
                // only that group's cuts.
                _cutsForDiemsnion = c;
                // GetBySameByPosition removes the cuts it returns, so a cut matching several sides
                // goes to the first side in this priority order.
                foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, false))
                {
                    List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameByPosition(s);
                    try
                    {
                        // A failing line is discarded inside this try, and the remaining sides and
                        // groups are still dimensioned.
                        measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s));
                    }
                    catch { }
                }
            }
            return measurements;
        }

        /// <summary>
        /// Width path when standard and non-standard cuts stay apart; one call handles one item
        /// type: holes, standard openings or non-standard openings.
        /// </summary>
        List<Measurement> StandartAndNonStandartSeparatly(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine, DimensionableItemType itemType)
        {
            List<Measurement> measurements = new List<Measurement>();
            if (itemType == DimensionableItemType.CutHole)
            {
                if (_config.NonStandardCuts.CreateHorizontalDimensions == false) _cutsForDiemsnion.Clear();
                // Only cuts whose sub-type equals Hole take part; every other entry in the working
                // list is ignored by this call.
                CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x => x.CI.SubTypeOfCut == TypeOfCut.Hole));

                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(false)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, false))
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameByPosition(s);
                        // With joining off each hole gets its own dimension; cutsInOneLine[0] is
                        // the only list, because GetBySameByPosition returns at most one.
                        if (_config.NonStandardCuts.JoinDimensions == false)
                        {
                            if (cutsInOneLine != null && cutsInOneLine.Count > 0)
                            {
                                foreach (CutInfoDimensionInfo x in cutsInOneLine[0])
                                {

                                    try
                                    {
                                        // Wrapping the single cut in a one-item line lets
                                        // NewDimensionInOneLine build a separate dimension for it.
                                        if (x != null)


                                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, new List<List<CutInfoDimensionInfo>>() { new List<CutInfoDimensionInfo>() { x } }, mainElement, s));

                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s));
                        }
                    }
                }
            }
            else if (itemType == DimensionableItemType.CutOpeningByDepth)
            {
                if (_config.StandardCuts.CreateHorizontalDimensions == false) _cutsForDiemsnion.Clear();
                // Standard openings only: non-slat-wise StandartCut entries whose sub-type is
                // Opening.
                CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x => x.Cut.IsSlatWise == false && 
                                                                            x.Cut is StandartCut &&
                                                                            x.CI.SubTypeOfCut == TypeOfCut.Opening));
                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(false)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, false))
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
                        // With joining off, standard openings on a side get one line per depth
                        // band; with joining on, every opening on that side shares one line.
                        if (_config.StandardCuts.JoinDimensions == false)
                        {
                            cutsInOneLine = GetBySameDepth(s);                            

                        }
                        else
                        {
                            cutsInOneLine = GetBySameByPosition(s);
                        }
                        {
                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s));

                        }

                    }
                }
            }
            else if(itemType== DimensionableItemType.CutOpeningNonStandart)
            {
                if (_config.NonStandardCuts.CreateHorizontalDimensions == false) _cutsForDiemsnion.Clear();
                // Non-standard openings are the Opening sub-type entries that are not StandartCut,
                // whether slat-wise or not.
                CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x =>  
                                                                            (x.Cut is StandartCut == false) && 
                                                                            x.CI.SubTypeOfCut == TypeOfCut.Opening));
                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(false)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, false))
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameByPosition(s);
                        try
                        {
                            // Same choice as for holes: separate dimensions per cut unless
                            // NonStandardCuts.JoinDimensions is set.
                            if (_config.NonStandardCuts.JoinDimensions == false)
                            {
                                if (cutsInOneLine != null && cutsInOneLine.Count > 0)
                                {
                                    foreach (CutInfoDimensionInfo x in cutsInOneLine[0])
                                    {

                                        try{if (x != null)
                                                measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, new List<List<CutInfoDimensionInfo>>() { new List<CutInfoDimensionInfo>() { x } }, mainElement, s));

                                        }
                                        catch { }
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s));
                                }
                                catch { }
                            }
                        }
                        catch { }

                    }
                }

            }
            return measurements;
        }
        /// <summary>
        /// Height counterpart of CreateWidth2; it sets the height flag, refreshes and gathers
        /// references the same way, but reads the vertical-dimension switches.
        /// </summary>
        public List<Measurement> CreateHeightNoRule(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine,DimensionableItemType itemType)
        {
            var measurements = new List<Measurement>();
            isDimensioningHeight = true;
            Refresh();
            AddReferences(EC.CutsTop, searchDirection, mainElement);
            AddReferences(EC.CutsBottom, searchDirection, mainElement);
            AddReferences(EC.CutsLeft, searchDirection, mainElement);
            AddReferences(EC.CutsRight, searchDirection, mainElement);

            AddReferences(EC.CutsFrontOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsBackOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsLeftOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsRightOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsTopOpenings, searchDirection, mainElement);
            AddReferences(EC.CutsBottomOpenings, searchDirection, mainElement);



            // Separate mode returns the list built by the height variant; the else-if branches
            // below apply only in joined mode.
            if (_config.Global.JoinStandardAndNonStandardCuts == false)
            {
                measurements.AddRange( StandartAndNonStandartSeparatlyHeightNoRule(mainElement, searchDirection,  topLine,  bottomLine, itemType));
            }
            else if (itemType == DimensionableItemType.CutOpeningByDepth)
            {
                // Joined standard openings: partial cuts are dropped, and in CutHole mode below
                // they are the only ones kept.
                if (_config.StandardCuts.CreateVerticalDimensions == false) _cutsForDiemsnion.Clear();
                try
                {
                   
                    _cutsForDiemsnion.RemoveAll(x => x.Cut.GetDimensioningType() == DimensioningType.PartialCut);
                }
                catch { }

                measurements.AddRange(DimensionHeight(mainElement, searchDirection, topLine, bottomLine));

            }
            else if (itemType == DimensionableItemType.CutHole)
            {
                // Disabling vertical dimensions empties the list, so DimensionHeight yields no
                // measurements.
                if (_config.NonStandardCuts.CreateVerticalDimensions == false) _cutsForDiemsnion.Clear();
                try
                {
                    try
                    {

                        _cutsForDiemsnion = _cutsForDiemsnion.FindAll(x => x.Cut.GetDimensioningType() == DimensioningType.PartialCut);
                    }
                    catch { }
                }
                catch { }
                measurements.AddRange(DimensionHeight(mainElement, searchDirection, topLine, bottomLine));
            }
            return measurements;
        }
        /// <summary>
        /// Height version of Dimension: group and side order follow IsLeftRightMode, and
        /// NonStandardCuts.JoinDimensions decides between one dimension per cut and one per side
        /// for every cut in the list.
        /// </summary>
        List<Measurement> DimensionHeight(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine)
        {
            List<Measurement> measurements = new List<Measurement>();
            isDimensioningHeight = true;
            CutSorter g = new CutSorter(_cutsForDiemsnion);
            // Under TopLeftRule the grouping and side order use the left/right variant of the
            // priority lists.
            foreach (var c in g.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(IsLeftRightMode())))
            {
                _cutsForDiemsnion = c;
                foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, IsLeftRightMode()))
                {
                    try
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = null;
                        if (_config.NonStandardCuts.JoinDimensions == false)
                        {
                            cutsInOneLine = GetBySameByPosition(s);

                            try
                            {
                                // An empty side makes cutsInOneLine[0] throw; the try around it
                                // catches this and moves on to the next side.
                                foreach (CutInfoDimensionInfo x in cutsInOneLine[0])
                                {

                                    try
                                    {
                                        if (x != null)
                                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, new List<List<CutInfoDimensionInfo>>() { new List<CutInfoDimensionInfo>() { x } }, mainElement, s,true));

                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            cutsInOneLine = GetBySameByPosition(s);
                            try
                            {
                                measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s, true));
                            }
                            catch { }
                        }

                    }
                    catch { }
                }
            }
            return measurements;
        }

        /// <summary>
        /// True only for TopLeftRule; every other rule uses the default priority order in
        /// DimensionHeight.
        /// </summary>
        bool IsLeftRightMode()
        {
            return _config.Global.PositioningRule == Model.Enumerations.DimensionPositioningRules.TopLeftRule;
        }

        /// <summary>
        /// Height path when standard and non-standard cuts stay apart, mirroring the width version
        /// but with the height priority lists and isMeasuringHeight set on every line.
        /// </summary>
        List<Measurement> StandartAndNonStandartSeparatlyHeightNoRule(Element mainElement, XYZ searchDirection, Line topLine, Line bottomLine, DimensionableItemType itemType)
        {
            List<Measurement> measurements = new List<Measurement>();


            if (itemType == DimensionableItemType.CutHole)
            {
                if (_config.NonStandardCuts.CreateVerticalDimensions == false) _cutsForDiemsnion.Clear();
                CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x => x.CI.SubTypeOfCut == TypeOfCut.Hole));

                // The true argument selects the height ordering of groups, and
                // ToSidesPriority(false, true) orders the sides for height.
                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(true)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false,true))
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameByPosition(s);
                        if (_config.NonStandardCuts.JoinDimensions == false)
                        {
                            if (cutsInOneLine != null && cutsInOneLine.Count > 0)
                            {
                                foreach (CutInfoDimensionInfo x in cutsInOneLine[0])
                                {

                                    try
                                    {
                                        if (x != null)
                                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, new List<List<CutInfoDimensionInfo>>() { new List<CutInfoDimensionInfo>() { x } }, mainElement, s, true));

                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s, true));
                        }
                    }
                }

            }
            else if (itemType == DimensionableItemType.CutOpeningByDepth)
            {
                if (_config.StandardCuts.CreateVerticalDimensions == false) _cutsForDiemsnion.Clear();
                    CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x => x.Cut.IsSlatWise == false &&
                                                                        x.Cut is StandartCut &&
                                                                        x.CI.SubTypeOfCut == TypeOfCut.Opening));
                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(true)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false,true))
                    {

                        // Standard openings are always split by depth here, whatever
                        // StandardCuts.JoinDimensions says, unlike the width path.
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameDepth(s);

                        measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s, true));
                    }
                }

            }
            else if (itemType == DimensionableItemType.CutOpeningNonStandart)
            {
                if (_config.NonStandardCuts.CreateVerticalDimensions == false) _cutsForDiemsnion.Clear();
                    CutSorter h = new CutSorter(_cutsForDiemsnion.FindAll(x =>
                                                                                (x.Cut is StandartCut == false) &&
                                                                                x.CI.SubTypeOfCut == TypeOfCut.Opening));
                foreach (var c in h.Group(GlobalGeometryMeasureUtils.ToCutSortPriority(true)))
                {
                    _cutsForDiemsnion = c;
                    foreach (PositionType s in GlobalGeometryMeasureUtils.ToSidesPriority(false, true))
                    {
                        List<List<CutInfoDimensionInfo>> cutsInOneLine = GetBySameByPosition(s);
                        try
                        {
                            if (_config.NonStandardCuts.JoinDimensions == false)
                            {
                                // No Count check here: an empty side throws on [0] and is absorbed
                                // by the surrounding try.
                                foreach (CutInfoDimensionInfo x in cutsInOneLine[0])
                                {

                                    try
                                    {
                                        if (x != null)
                                            measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, new List<List<CutInfoDimensionInfo>>() { new List<CutInfoDimensionInfo>() { x } }, mainElement, s, true));

                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                try
                                {
                                    measurements.AddRange(NewDimensionInOneLine(searchDirection, topLine, bottomLine, cutsInOneLine, mainElement, s, true));
                                }
                                catch { }
                            }
                        }
                        catch { }
                    }
                }
            }
            return measurements;
        }

        /// <summary>
        /// Turns each inner list into one dimension line plus Measurement records. Non-slat-wise
        /// faces are collected directly; slat-wise cuts either get their own slat-wise dimension or
        /// are merged into the line, and every result is tagged with its side.
        /// </summary>
        List<Measurement> NewDimensionInOneLine(XYZ searchDirection, Line topLine, Line bottomLine, List<List<CutInfoDimensionInfo>> cutsInOneLine, Element mainElement, PositionType positionRepresentingAll,  bool isMeasuringHeight =false)
        {
            List<Measurement> measurements = new List<Measurement>();
            // Each inner list is one prospective dimension line; results from all lines are
            // appended to the same list.
            cutsInOneLine.ForEach(myList =>
            {
                var ptm = new List<Measurement>();
                ReferenceArray ra = new ReferenceArray();

                List<FaceAndReference> fc = new List<FaceAndReference>();
                List<FaceAndReference> fcSlatwise = new List<FaceAndReference>();
                List<Tuple<bool, List<Face>>> grouped = new List<Tuple<bool, List<Face>>>();
                List<CutInfoDimensionInfo> nonStandardCutsByPoint = new List<CutInfoDimensionInfo>();
                foreach (CutInfoDimensionInfo part in myList)
                {
                    // Faces of non-slat-wise cuts go straight into the reference list of the line.
                    if (part.Cut.IsSlatWise == false)
                    {
                        fc.AddRange(part.Faces);
                    }
                    else
                    {
                       // Behind CUT_CHANGES_02_26, a slat-wise opening whose alternative position
                       // has forward or back plus both top and bottom is skipped while
                       // dimensioning height; it is still removed from the working list.
                       if(GLOBAL_DIMENSION_SETTINGS.CUT_CHANGES_02_26 && part.CI.SubTypeOfCut.Has(TypeOfCut.Opening)
                            && (part.CI.OpeningAlternativePosition.Has(PositionType.FORWARD_OUTSIDE)
                            || part.CI.OpeningAlternativePosition.Has(PositionType.BACK_OUTSIDE))
                            && (part.CI.OpeningAlternativePosition.Has(PositionType.TOP_OUTSIDE)
                            && part.CI.OpeningAlternativePosition.Has(PositionType.BOTTOM_OUTSIDE)
                            && isDimensioningHeight)) continue;

                        // With joining off, each slat-wise cut is dimensioned on its own right
                        // away, on the line chosen from the first cut of the list.
                        if (_config.NonStandardCuts.JoinDimensions == false)
                        {
                            List<FaceAndReference> fc1 = new List<FaceAndReference>();
                            fc1.AddRange(part.Cut.FacesInCut);

                            if (fc1.Count > 0)
                            {
                                // PickTopOrBottom also sets perpendicularDirToDimension, which the
                                // slat-wise helpers read just below, so it must run first.
                                PositionType pTopOrBottom0 = PickTopOrBottom(positionRepresentingAll, c: myList.FirstOrDefault(), isMeasuringHeight);

                                Line baseLine = PickTopOrBottomLine(topLine, bottomLine, pTopOrBottom0);

                                Dimension d = null;
                                // OnlyTotalNonStandardCut sends all faces of the cut as one total
                                // group instead of per-face references.
                                if (_config.OnlyTotalNonStandardCut == true)
                                {
                                    List<Tuple<bool, List<Face>>> gr = new List<Tuple<bool, List<Face>>>();
                                    gr.Add(new Tuple<bool, List<Face>>(true, fc1.Select(x => x.Face).ToList()));
                                    Measurement mRaTotal;
                                    d = GlobalGeometryMeasureUtils.SlantwiseWidthTotal((View as ViewSection), myList.First().Cut.FacesInCut[0].T, mainElement, baseLine, gr, searchDirection, perpendicularDirToDimension, _mainElementLeftRight, out mRaTotal);
                                    if (mRaTotal != null) ptm.Add(mRaTotal);
                                }
                                else
                                {
                                    Measurement mRa;
                                    d = GlobalGeometryMeasureUtils.SlantwiseWidth((View as ViewSection), myList.First().Cut.FacesInCut[0].T, mainElement, baseLine, fc1.Select(x => x.Face).ToList(), searchDirection, perpendicularDirToDimension, _mainElementLeftRight, out mRa);
                                    if (mRa != null) ptm.Add(mRa);
                                }
                                this.Refresh();
                            }
                        }
                        else
                        {
                            // With joining on, slat-wise faces are only collected here; the cut is
                            // also recorded so its transform and position can be used when the
                            // line is built.
                            if (_config.OnlyTotalNonStandardCut == true)
                                grouped.Add(new Tuple<bool, List<Face>>(_config.OnlyTotalNonStandardCut, part.Cut.FacesInCut.Select(x => x.Face).ToList()));
                            else
                                fcSlatwise.AddRange(part.Cut.FacesInCut);
                            nonStandardCutsByPoint.Add(part);
                        }
                    }
                    // Removing the cut from the working list keeps later side or depth lookups
                    // from taking it again.
                    _cutsForDiemsnion.Remove(part);
                }



                // True when the line has any non-slat-wise cut, even one with no faces; lines made
                // only of slat-wise cuts go to the else branch.
                if (fc.Count > 0 || (fc.Count == 0 && myList.Count > 0 &&
                    myList.Any(x => x.Cut.IsSlatWise == false)))
                {
                    List<FaceAndReference> fcSlatwise0 = new List<FaceAndReference>();
                    // When joined, the slat-wise helpers return their references through
                    // fcSlatwise0, which are merged with the other faces of the line.
                    if (_config.NonStandardCuts.JoinDimensions == true)
                    {
                        PositionType p2 = PickTopOrBottom(positionRepresentingAll, c: nonStandardCutsByPoint.FirstOrDefault(), isMeasuringHeight);
                        Line bl1 = PickTopOrBottomLine(topLine, bottomLine, p2);
                        if (grouped.Count > 0)
                        {
                            // grouped and nonStandardCutsByPoint are always filled together, so
                            // First() here has at least one entry.
                            GlobalGeometryMeasureUtils.SlantwiseWidthRATotal(out fcSlatwise0, View as ViewSection, nonStandardCutsByPoint.First().Cut.FacesInCut[0].T, mainElement, bl1, grouped, searchDirection, perpendicularDirToDimension, _mainElementLeftRight);
                        }
                        else if (fcSlatwise.Count > 0)
                        {
                            GlobalGeometryMeasureUtils.SlantwiseWidthRA(out fcSlatwise0, View as ViewSection, nonStandardCutsByPoint.First().Cut.FacesInCut[0].T, mainElement, bl1, fcSlatwise.Select(x => x.Face).ToList(), searchDirection, perpendicularDirToDimension, _mainElementLeftRight);
                        }
                    }
                        // A null or empty result from the slat-wise helpers adds nothing to the
                        // line.
                        if(CollectionUtils.IsNullOrEmptyIList(fcSlatwise0)==false)
                    fc.AddRange(fcSlatwise0);

                    //Get reference to dimension for all allLines and inject them into ReferenceArray
                    FaceSortComaparer s = new FaceSortComaparer(fc);
                    // Sorts the collected faces along searchDirection so the references are
                    // appended in order.
                    List<FaceAndReference> list = s.Sort(Doc, searchDirection, _mainElementLeftRight);
                    // Must precede the Measurement constructor, which reads the
                    // perpendicularDirToDimension this call sets.
                    PositionType pTopOrBottom = PickTopOrBottom(positionRepresentingAll, c: myList.FirstOrDefault(), isMeasuringHeight);
                    Measurement mm = new Measurement(searchDirection, this.perpendicularDirToDimension);
                    // Each sorted face adds its reference to the dimension array and a
                    // point/reference pair to the measurement, with GetPointWhenUnknown supplying
                    // a point when the face has none.
                    list.ForEach(x => { ra.Append(x.Reference); mm.Add(GetPointWhenUnknown(x), x.Reference); } );
                    Line lBottom = PickTopOrBottomLine(topLine, bottomLine, pTopOrBottom);

                    // With EXCLUDE_DIMESIONS_EQUAL_TO_GABARIT on, a line of exactly two references
                    // is dropped: no dimension is created and no measurement is recorded.
                    if (GLOBAL_DIMENSION_SETTINGS.EXCLUDE_DIMESIONS_EQUAL_TO_GABARIT == false || ra.Size != 2)
                    {
                       var dim=  CreateDimension(lBottom, ra);
                       Refresh();
                       ptm.Add(mm);
                    }
                }
                else if (fcSlatwise.Count > 0 || grouped.Count > 0)
                {
                    // Lines made only of slat-wise cuts get one slat-wise dimension on the side
                    // picked from the first recorded cut.
                    PositionType p2 = PickTopOrBottom(positionRepresentingAll, c: nonStandardCutsByPoint.FirstOrDefault(), isMeasuringHeight);
                    Line bl1 = PickTopOrBottomLine(topLine, bottomLine, p2);

                    Dimension d = null;
                    // grouped is filled only when OnlyTotalNonStandardCut is true and fcSlatwise
                    // only when it is false, so each branch reads the list that matches.
                    if (_config.OnlyTotalNonStandardCut == false)
                    {
                        Measurement mRa;
                        d = GlobalGeometryMeasureUtils.SlantwiseWidth((View as ViewSection), nonStandardCutsByPoint.First().Cut.FacesInCut[0].T, mainElement, bl1, fcSlatwise.Select(x => x.Face).ToList(), searchDirection, perpendicularDirToDimension, _mainElementLeftRight, out mRa);
                        if (mRa != null) ptm.Add(mRa);
                    }
                    else
                    {
                        Measurement mRaTotal;
                        d = GlobalGeometryMeasureUtils.SlantwiseWidthTotal((View as ViewSection), nonStandardCutsByPoint.First().Cut.FacesInCut[0].T, mainElement, bl1, grouped, searchDirection, perpendicularDirToDimension, _mainElementLeftRight, out mRaTotal);
                        if (mRaTotal != null) ptm.Add(mRaTotal);
                    }
                    this.Refresh();
                }

                // By default every measurement of the line is tagged with the side the caller
                // asked for.
                PositionType pos = positionRepresentingAll;
                // For heights under NoRule the side is derived from the line's cuts instead:
                // LEFT_OUTSIDE when the width logic would place them at the bottom, otherwise
                // RIGHT_OUTSIDE.
                if (isMeasuringHeight && _config.Global.PositioningRule == Model.Enumerations.DimensionPositioningRules.NoRule)
                {
                    pos = HorizontalDimensionLogic.GetVerticalDimensionPositionWhenTopLeftBottomRight(myList);
                }

                ptm.ForEachExt(x => x.SimplifiedDimensionPositionOnSide = pos);

                measurements.AddRange(ptm);

            });
            return measurements;
        }

        /// <summary>
        /// Groups the standard cuts whose Position has every flag of ps into depth bands, removing
        /// them from the working list; bands come back ordered by ascending depth, one line per
        /// band.
        /// </summary>
        private List<List<CutInfoDimensionInfo>> GetBySameDepth(PositionType ps)
        {

            List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
            try
            {
                var allStandardCuts = _cutsForDiemsnion.FindAll(x => x.Cut is StandartCut);
                Dictionary<double, List<CutInfoDimensionInfo>> bySameDepth = new Dictionary<double, List<CutInfoDimensionInfo>>();
                // allStandardCuts is a FindAll copy, so removing from the working list inside this
                // loop does not disturb the enumeration.
                foreach (CutInfoDimensionInfo c in allStandardCuts)
                {
                    if (c.CI.Position.HasFlag(ps))
                    {
                        _cutsForDiemsnion.Remove(c);
                        StandartCut st = c.Cut as StandartCut;
                        // A cut joins the first existing key within DEPTH_DELTA of its depth. With
                        // a delta of 0.5 and depths 10, 10.4 and 10.8 in that order, 10 opens a
                        // band, 10.4 joins it, and 10.8 opens its own band.
                        double d = bySameDepth.Keys.FirstOrDefault(x => x - GLOBAL_DIMENSION_SETTINGS.DEPTH_DELTA <= st.Depth && st.Depth <= x + GLOBAL_DIMENSION_SETTINGS.DEPTH_DELTA);
                        // If no key is in range, FirstOrDefault gives 0.0, so this check succeeds
                        // only when a band keyed exactly 0 exists; otherwise a new band is opened.
                        if (bySameDepth.ContainsKey(d))
                            bySameDepth[d].Add(c);
                        else
                        {
                            d = st.Depth;
                            bySameDepth.Add(d, new List<CutInfoDimensionInfo>() { c });
                        }
                    }
                }

                foreach (var kv in bySameDepth.OrderBy(x => x.Key))
                {
                    cutsInOneLine.Add(kv.Value);
                }
            }
            catch { }
            return cutsInOneLine;
        }

        /// <summary>
        /// Takes every cut in the working list that belongs to side ps, removes them, and returns
        /// them as a single line, or as an empty outer list if none match.
        /// </summary>
        private List<List<CutInfoDimensionInfo>> GetBySameByPosition(PositionType ps)
        {
            Func<PositionType, PositionType, bool> checker;
            List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
            try
            {
                List<CutInfoDimensionInfo> allCutsAtAGivenSide = new List<CutInfoDimensionInfo>();
                checker = (cutPosition, neededPosition) => neededPosition.HasCommonFlags(cutPosition);
                // Only under NoRule can a cut be placed by its alternative opening position
                // instead of its regular Position.
                if (_config.Global.PositioningRule == Model.Enumerations.DimensionPositioningRules.NoRule)
                {
                    foreach (CutInfoDimensionInfo c in _cutsForDiemsnion)
                    {
                        bool ignoreDefData = false;
                        // An Opening sub-type whose cut is not IsOpening is placed by
                        // OpeningAlternativePosition, unless that position has both forward and
                        // back, in which case its regular Position is used.
                        if (c.Cut.IsOpening == false && c.CI.SubTypeOfCut == TypeOfCut.Opening)
                        {
                            ignoreDefData = true;
                            if (c.CI.OpeningAlternativePosition.Has(PositionType.FORWARD_OUTSIDE)
                            && c.CI.OpeningAlternativePosition.Has(PositionType.BACK_OUTSIDE))
                            {
                                ignoreDefData = false;
                            }
                        }

                        if (ignoreDefData)
                        {
                            if (c.CI.OpeningAlternativePosition.Has(ps))
                            {
                                allCutsAtAGivenSide.Add(c);
                            }
                        }
                        else
                        {
                            if (checker(c.CI.Position, ps))
                            {
                                allCutsAtAGivenSide.Add(c);
                            }
                        }
                    }
                }
                else
                {
                    // Under any other rule, only the regular Position is tested, through
                    // HasCommonFlags.
                    allCutsAtAGivenSide = _cutsForDiemsnion.FindAll(x => checker(x.CI.Position, ps));
                }
                if (allCutsAtAGivenSide.Count > 0)
                {

                    cutsInOneLine.Add(new List<CutInfoDimensionInfo>());
                    foreach (CutInfoDimensionInfo c in allCutsAtAGivenSide)
                    {
                        cutsInOneLine[0].Add(c);
                        // allCutsAtAGivenSide is a separate list, so removing from the working
                        // list while looping over it is allowed.
                        _cutsForDiemsnion.Remove(c);
                    }
                }
            }
            catch
            { }
            return cutsInOneLine;
        }

        /// <summary>
        /// Moves the cuts whose Position passes HasMoreThanOne(ps) out of input[0] and returns them
        /// as one line; input is changed in place.
        /// </summary>
        private List<List<CutInfoDimensionInfo>> GetBySameByDoublePosition(PositionType ps, ref List<List<CutInfoDimensionInfo>> input)
        {
            List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
            try
            {
                List<CutInfoDimensionInfo> allCutsAtAGivenSide = input[0].FindAll(x => x.CI.Position.HasMoreThanOne(ps));

                foreach (CutInfoDimensionInfo c in allCutsAtAGivenSide)
                {

                    input[0].Remove(c);
                }
                return new List<List<CutInfoDimensionInfo>>() { allCutsAtAGivenSide };

            }
            catch { }
            return cutsInOneLine;
        }

        /// <summary>
        /// Places each slat-wise cut on side ps in a line of its own, removing it from the working
        /// list.
        /// </summary>
        private List<List<CutInfoDimensionInfo>> GetSlatwise(PositionType ps)
        {
            List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
            try
            {
                var allSlatWiseCuts = _cutsForDiemsnion.FindAll(x => x.Cut.IsSlatWise == true);
                Dictionary<double, List<CutInfoDimensionInfo>> bySameDepth = new Dictionary<double, List<CutInfoDimensionInfo>>();
                // The key grows by one for every matching cut, starting at -999, so each key is
                // unique and the order of the lines follows the order of the list.
                double c_r = -1000;
                foreach (CutInfoDimensionInfo c in allSlatWiseCuts)
                {
                    if (c.CI.Position.HasFlag(ps))
                    {
                        _cutsForDiemsnion.Remove(c);
                        c_r++;
                        if (bySameDepth.ContainsKey(c_r))
                            bySameDepth[c_r].Add(c);
                        else
                            bySameDepth.Add(c_r, new List<CutInfoDimensionInfo>() { c });
                    }
                }

                foreach (var kv in bySameDepth.OrderBy(x => x.Key))
                {
                    cutsInOneLine.Add(kv.Value);
                }
            }
            catch { }
            return cutsInOneLine;
        }

        /// <summary>
        /// Returns one line holding every cut whose Position passes HasMoreThanOne(ps); unlike the
        /// other lookups, it leaves the working list unchanged.
        /// </summary>
        private List<List<CutInfoDimensionInfo>> GetDoublePositionCuts(PositionType ps)
        {
            List<List<CutInfoDimensionInfo>> cutsInOneLine = new List<List<CutInfoDimensionInfo>>();
            try
            {
                var allDoublePositionCuts = _cutsForDiemsnion.FindAll(x => x.CI.Position.HasMoreThanOne(ps));

                cutsInOneLine.Add(allDoublePositionCuts);
            }
            catch { }
            return cutsInOneLine;
        }

        /// <summary>
        /// Width variant driven by a CutInfo; any exception, including a null ci, yields
        /// TOP_OUTSIDE.
        /// </summary>
        private PositionType PickTopOrBottom(CutInfo ci, CutInfoDimensionInfo c)
        {
            PositionType position = PositionType.TOP_OUTSIDE;
            try
            {
                position = PickTopOrBottom(ci.Position, c, false);
            }
            catch
            { }
            return position;
        }
        /// <summary>
        /// Sets perpendicularDirToDimension as a side effect, then asks
        /// TopOrBottomLeftOrRightConfig which side the line goes on. Later checks overwrite earlier
        /// ones: for TOP plus LEFT the direction ends as View.RightDirection, and a forward or back
        /// flag on the cut wins over all of them.
        /// </summary>
        private PositionType PickTopOrBottom(PositionType position, CutInfoDimensionInfo c, bool isMeasuringHeight)
        {
            PositionType positionTopOrBottom = PositionType.TOP_OUTSIDE;
            try
            {
                perpendicularDirToDimension = View.UpDirection;
                if (position.Has(PositionType.TOP_OUTSIDE))
                {
                    perpendicularDirToDimension = View.UpDirection;
                }
                if (position.Has(PositionType.BOTTOM_OUTSIDE))
                {
                    perpendicularDirToDimension = View.UpDirection.Negate();
                }

                if (position.Has(PositionType.LEFT_OUTSIDE))
                {
                    perpendicularDirToDimension = View.RightDirection;
                }
                if (position.Has(PositionType.RIGHT_OUTSIDE))
                {
                    perpendicularDirToDimension = View.RightDirection.Negate();
                }
                // A null c skips the forward/back override and keeps the direction taken from
                // position.
                if (c != null)
                {
                    try
                    {

                        if (c.CI.Position.Has(PositionType.FORWARD_OUTSIDE))
                        {
                            perpendicularDirToDimension = View.ViewDirection;
                        }
                        if (c.CI.Position.Has(PositionType.BACK_OUTSIDE))
                        {
                            perpendicularDirToDimension = View.ViewDirection.Negate();
                        }


                    }
                    catch { }
                }
                // Heights use a config built with RIGHT_OUTSIDE and false, widths one built with
                // TOP_OUTSIDE and true; if anything throws, the result is TOP_OUTSIDE.
                if (isMeasuringHeight)
                {
                    TopOrBottomLeftOrRightConfig top = new TopOrBottomLeftOrRightConfig(PositionType.RIGHT_OUTSIDE, false);
                    return top.PickTopOrBottomLeftOrRight(position);
                }
                else
                {
                    TopOrBottomLeftOrRightConfig top = new TopOrBottomLeftOrRightConfig(PositionType.TOP_OUTSIDE, true);
                    return top.PickTopOrBottomLeftOrRight(position);
                }
            }
            catch
            { }
            return positionTopOrBottom;
        }

        /// <summary>
        /// Returns LEFT_OUTSIDE if reading ci.Position or picking the side throws.
        /// </summary>
        private PositionType PickLeftOrRight(CutInfo ci)
        {
            PositionType position = PositionType.LEFT_OUTSIDE;
            try
            {
                position = PickLeftOrRight(ci.Position);
            }
            catch
            {

            }
            return position;
        }
        /// <summary>
        /// Uses the height config to choose a side, without changing perpendicularDirToDimension;
        /// it falls back to TOP_OUTSIDE on error.
        /// </summary>
        private PositionType PickLeftOrRight(PositionType position)
        {
            PositionType positionTopOrBottom = PositionType.TOP_OUTSIDE;
            try
            {
                TopOrBottomLeftOrRightConfig top = new TopOrBottomLeftOrRightConfig(PositionType.RIGHT_OUTSIDE, false);
                return top.PickTopOrBottomLeftOrRight(position);
            }
            catch
            {

            }
            return positionTopOrBottom;
        }

        /// <summary>
        /// Derives where a vertical dimension goes from where the width priority rules would place
        /// the same cuts.
        /// </summary>
        public class HorizontalDimensionLogic
        {
            /// <summary>
            /// Maps a bottom placement of the width dimension to LEFT_OUTSIDE and any other
            /// placement to RIGHT_OUTSIDE.
            /// </summary>
            public static PositionType GetVerticalDimensionPositionWhenTopLeftBottomRight(List<CutInfoDimensionInfo> cuts)
            {
                if (GetHorizontalDimensionPositionFromVerticalPerspective(cuts) == PositionType.BOTTOM_OUTSIDE)
                {
                    return PositionType.LEFT_OUTSIDE;
                }
                return PositionType.RIGHT_OUTSIDE;
            }

            /// <summary>
            /// Walks the width priority in order; the first entry that admits some cut and includes
            /// BOTTOM or LEFT gives BOTTOM_OUTSIDE. An entry that admits cuts without either flag
            /// does not stop the search, and if none matches, or on error, TOP_OUTSIDE is returned.
            /// </summary>
            private static PositionType GetHorizontalDimensionPositionFromVerticalPerspective(List<CutInfoDimensionInfo> cuts)
            {
                try
                {
                    foreach (var sortedPriority in GlobalGeometryMeasureUtils.ToCutSortPriority(false))
                    {
                        if (cuts.Any(c => sortedPriority.Item.Allow(c.CI.Position)))
                        {
                            if (sortedPriority.Item.IncludePositions.Has(PositionType.BOTTOM_OUTSIDE))
                            {
                                return PositionType.BOTTOM_OUTSIDE;
                            }
                            if (sortedPriority.Item.IncludePositions.Has(PositionType.LEFT_OUTSIDE))
                            {
                                return PositionType.BOTTOM_OUTSIDE;
                            }
                        }
                    }

                }
                catch
                { }
                return PositionType.TOP_OUTSIDE;
            }


            /// <summary>
            /// Single-cut form of the same search, with the same BOTTOM_OUTSIDE/TOP_OUTSIDE
            /// outcomes.
            /// </summary>
            public static PositionType GetHorizontalDimensionPositionFromVerticalPerspective(CutInfoDimensionInfo cut)
            {
                try
                {
                    foreach (var sortedPriority in GlobalGeometryMeasureUtils.ToCutSortPriority(false))
                    {
                        if (sortedPriority.Item.Allow(cut.CI.Position))
                        {
                            if (sortedPriority.Item.IncludePositions.Has(PositionType.BOTTOM_OUTSIDE))
                            {
                                return PositionType.BOTTOM_OUTSIDE;
                            }
                            if (sortedPriority.Item.IncludePositions.Has(PositionType.LEFT_OUTSIDE))
                            {
                                return PositionType.BOTTOM_OUTSIDE;
                            }
                        }
                    }

                }
                catch
                { }
                return PositionType.TOP_OUTSIDE;
            }
        }
    }
}
