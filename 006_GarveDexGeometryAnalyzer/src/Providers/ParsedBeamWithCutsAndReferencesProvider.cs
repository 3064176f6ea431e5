/*
 * Pairs a parsed beam with cuts with a deferred sequence of point-and-reference records. Each edge
 * of every parsed face adds two records, one for each end point, marked as lying on the cut plane.
 * If the beam's family instance has a Front reference, two in-solid records follow at the start
 * point computed from the solids. They share that point and reference but differ in direction: one
 * uses the top side normal and the other the opposite fence side normal.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementExtentions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Utilities;
using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.ReferencePlanesUtilities;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers;

namespace GarveDex.GeometryAnalyzer.Providers;

public class ParsedBeamWithCutsAndReferencesProvider : IValueProvider<IParsedBeamWithCuts, ParsedBeamWithCutsAndReferences>
{
    private DocumentContainer _docH;

    public ParsedBeamWithCutsAndReferencesProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public ParsedBeamWithCutsAndReferences Provide(IParsedBeamWithCuts parsedBeam)
    {
        // A beam without parsed faces gives null rather than a result with an empty reference
        // list.
        if (CollectionUtils.IsNullOrEmptyIList(parsedBeam.ParsedBeam.Faces) is false)
        {
            return new ParsedBeamWithCutsAndReferences()
            {
                ParsedBeam = parsedBeam,
                AllReferences = this.GetReferences(parsedBeam.ParsedBeam)
            };
        }

        return null;
    }

    /// <summary>
    /// As an iterator, this body runs only when AllReferences is enumerated, and again on each
    /// enumeration, so edge curves and end references are rebuilt every time.
    /// </summary>
    private IEnumerable<PointAndReferenceEdgeFaceInfo> GetReferences(IParsedBeam parsedBeam)
    {
        foreach(var fi in parsedBeam.Faces)
        {
            foreach(var e in fi.EdgesAll)
            {
                // Parameters 0 and 1 pick the start and end of the edge curve, each paired with
                // the matching end point reference, so every edge gives exactly two records.
                yield return new PointAndReferenceEdgeFaceInfo()
                {
                    ReferenceType = ReferenceLocation.OnCutPlane,
                    FI = fi,
                    E = e,
                    PointReference = new PointAndReference(CurveUtils.GetEndPoint(e.AsCurve(), 0), e.GetEndPointReference(0))
                };

                yield return new PointAndReferenceEdgeFaceInfo()
                {
                    ReferenceType = ReferenceLocation.OnCutPlane,
                    FI = fi,
                    E = e,
                    PointReference = new PointAndReference(CurveUtils.GetEndPoint(e.AsCurve(), 1), e.GetEndPointReference(1))
                };
            }
        }

        // The instance's Front reference anchors the beam start; without it the sequence ends
        // after the cut-plane records.
        var start = (parsedBeam.E as FamilyInstance).GetReferenceFromInstanceByType(FamilyInstanceReferenceType.Front);
        if(start is not null)
        {
            yield return new PointAndReferenceEdgeFaceInfo()
            {
                ReferenceType = ReferenceLocation.InSolid,
                R = start,
                PointReference = new PointAndReference(parsedBeam.Start_P_by_Solids(), start),
                Dir = parsedBeam.BP.TopSide.Normal
            };

            // Same point and reference as the record before, with only Dir changed, so each start
            // direction gets its own record.
            yield return new PointAndReferenceEdgeFaceInfo()
            {
                ReferenceType = ReferenceLocation.InSolid,
                R = start,
                PointReference = new PointAndReference(parsedBeam.Start_P_by_Solids(), start),
                Dir = parsedBeam.BP.FenceSideOp.Normal
            };
        }
    }
}
