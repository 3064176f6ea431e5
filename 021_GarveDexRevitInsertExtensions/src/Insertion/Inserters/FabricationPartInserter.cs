/*
 * Places fabrication hangers on a fabrication part instead of family instances. InsertDetail wraps
 * each requested insertion in an InsertInfo at its layout location, resolves the rule's
 * FabricationPartType and calls InsertPointDetail for each one. InsertPointDetail picks a hanger
 * button whose types include that part type, preferring one on the host part's service. It then
 * creates the hanger at a distance along the host's length curve. Successful placements pass
 * through AfterInsertDetails. Because InsertDetail is an iterator, no hanger is created until its
 * result is enumerated.
 */
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Insertion.Fabrication;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using FabricationPart = Autodesk.Revit.DB.FabricationPart;
using Line = Autodesk.Revit.DB.Line;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class FabricationPartInserter : DetailInserter
{
    private int counter = -1;
    private readonly SDRule _rule;

    public FabricationPartInserter(ElementHost elementHost,
        IDetailsLayouter detailLayouter, SDRule rule) : base(elementHost, detailLayouter)
    {
        _rule = rule;
    }

    public override IEnumerable<PointDetailInsertion> InsertDetail(
        IEnumerable<PointDetailInsertion> detailInsertions,
        Location searchingDirection)
    {
        var points = new List<PointDetailInsertion>();

        // The reference direction stays null because hangers are positioned by distance along the
        // part, not by orientation.
        var refDirection = (XYZ)null;

        var hostInsertInfo = new HostInsertInfo(_elementHostBase, _rule, refDirection);

        foreach (var detailInsertion in detailInsertions)
        {
            var insertion =
                new InsertInfo(detailInsertion, null, detailInsertion.LayoutLocation, null);
            hostInsertInfo.InsertInfos.Add(insertion);
        }

        // The as-cast gives null when the rule's FamilySymbolId names an element that is not a
        // FabricationPartType.
        var famType = _doc.GetElement(_rule.DetailSettings.FamilySymbolId) as FabricationPartType;

        foreach (var insertInfo in hostInsertInfo.InsertInfos)
        {
            // Failed placements return null and are dropped, so the output can be shorter than the
            // input.
            var insertedPoint = InsertPointDetail(insertInfo, famType);
            if (insertedPoint != null)
            {
                points.Add(insertedPoint);
            }
        }

        foreach (var point in AfterInsertDetails(points))
        {
            yield return point;
        }
    }

    protected PointDetailInsertion InsertPointDetail(InsertInfo insertInfo,
        FabricationPartType familySymbol)
    {
        PointDetailInsertion pdi = null;
        try
        {
            // This is a virtual lookup; system subclasses override it so each location resolves to
            // the host the system returns for it.
            var elementHost = GetElementHost(insertInfo.InsertLocation);
            FabricationPart hanger = null;

            // Placement is skipped when the insertion forbids stacking and a point-based detail
            // already exists at this location. In that case hanger stays null and the method
            // returns null.
            if (!insertInfo.Insertion.DoNotPlaceDetailInPointIfAnotherDetailExists ||
                !CheckIfModelAlreadyHasPointBasedDetailsInPoint(insertInfo.InsertLocation, _doc))
            {
                var tube = elementHost.Element.Instance as FabricationPart;
                var buttons =
                    TestFabrication.GetHangerButtons(_doc).Where(
                        bt => bt.ContainsFabricationPartType(familySymbol)).ToList();
                var button =
                    TestFabrication.GetHangerButtons(_doc).FirstOrDefault(
                        bt => bt.ContainsFabricationPartType(familySymbol));

                // Among the matching buttons, one whose ServiceId equals the host part's service
                // wins. Otherwise the first match from any service is kept.
                if (buttons.Count(h => h.ServiceId == tube.ServiceId) > 0)
                {
                    button = buttons.Where(h => h.ServiceId == tube.ServiceId).FirstOrDefault();
                }

                // No button carries the requested part type, so nothing is placed.
                if (button == null) return null;

                // The hanger is positioned from the connector nearest the curve's start point, the
                // same end that PointToDistance measures from.
                var connectorClosest = TestFabrication.GetConnectorClosestToPoint(
                    tube?.ConnectorManager, elementHost.LengthCurve.GetEndPoint(0));
                var dis = PointToDistance(insertInfo.InsertLocation, elementHost);
                hanger = FabricationPart.CreateHanger(_doc, button, tube.Id, connectorClosest, dis, true);
                counter++;
            }

            if (hanger != null)
            {
                // If recording the hanger on the copied insertion throws, the hanger is deleted so
                // the document keeps no untracked element.
                pdi = insertInfo.Insertion.GetCopy() as PointDetailInsertion;
                try
                {
                    pdi.SetInsertedDetail(hanger, elementHost, _rule, insertInfo.InsertLocation, insertInfo.InsertFace?.Face,
                        insertInfo.FaceSearchingLine, null, insertInfo.LocationDeterminedFromSearchDirection, null);
                }
                catch
                {
                    pdi = null;
                    _doc.Delete(hanger.Id);
                }
            }
        }
        catch
        {
            // ignored
        }

        // pdi is null on every failure path, including when the outer catch swallows an exception.
        return pdi;
    }

    /// <summary>
    /// Projects the point onto the host curve and measures back to end point 0. For example, a
    /// point 2 ft off a 10 ft line beside its 4 ft mark gives 4.
    /// </summary>
    private double PointToDistance(XYZ point, ElementHost host)
    {
        return host.LengthCurve.GetPointProjected(point).DistanceTo(host.LengthCurve.GetEndPoint(0));
    }
}
