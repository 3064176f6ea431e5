/*
 * Inserts details on a vertical MEP host, orienting each one by the direction toward its connected
 * element. If any insertion lacks a validator or that direction, the whole batch goes to a plain
 * DetailInserter with the rule set. Otherwise each insertion's face normal is derived from its
 * vector and used to find its position. Positions are grouped by normal, placed one by one with
 * _familySymbol and passed through AfterInsertDetails.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.InsertExtensions.Model.Interfaces;
using System.Collections.Generic;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class VerticalMepInserter : DetailInserter
{
    private readonly SDRule _sdRule;

    public VerticalMepInserter(ElementHost elementHost, IDetailsLayouter detailLayouter, SDRule rule) : base(elementHost,
        detailLayouter)
    {
        _sdRule = rule;
    }

    public override IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions,
        Location searchingDirection)
    {
        // The check is all-or-nothing: one insertion without a connected-element vector sends
        // every insertion down the fallback path.
        if (detailInsertions.Any(x => x.PlaceOnHostSideValidator == null ||
                                      x.PlaceOnHostSideValidator.GetVectorToConnectedElement() == null))
        {
            // A fresh base inserter on the same host and layouter is used; SetRule supplies the
            // rule that its constructor does not take.
            var detailInserter = new DetailInserter(_elementHost, _layouter);
            detailInserter.SetRule(_sdRule);
            foreach (var point in detailInserter.InsertDetail(detailInsertions, searchingDirection))
            {
                yield return point;
            }
        }
        else
        {
            // Keys use _pointEqualityComparer rather than default XYZ equality, so grouping
            // follows that comparer's idea of equal vectors.
            var hostGroups = new Dictionary<XYZ, HostInsertInfo>(_pointEqualityComparer);
            var placedDetails = new List<PointDetailInsertion>();
            foreach (var detailInsertion in detailInsertions)
            {
                // The Any check above guarantees a non-null validator and vector here.
                var vector = detailInsertion.PlaceOnHostSideValidator!.GetVectorToConnectedElement();
                // The face normal needed for this vector, with the vertical MEP hand, becomes both
                // the search direction and the group key.
                var refDirection =
                    new FamilyPlacementDatumModelInstance(_familySymbol).GetNeededFaceNormal(vector,
                        FamilyPlacementDatumModel.GetVerticalMepHand());

                // A null position skips grouping, so that insertion is never placed.
                var insertInfo = FindInsertPosition(detailInsertion, refDirection, topByProject: false);
                if (insertInfo != null)
                {
                    if (!hostGroups.ContainsKey(refDirection))
                    {
                        hostGroups.Add(refDirection,
                            new HostInsertInfo(_elementHostBase, _rule, refDirection));
                    }

                    hostGroups[refDirection].InsertInfos.Add(insertInfo);
                }
            }

            foreach (var hostInsertInfo in hostGroups.Values)
            {
                foreach (var insertInfo in hostInsertInfo.InsertInfos)
                {
                    // Failed placements return null and are left out of the results.
                    var insertedDetail = InsertPointDetail(insertInfo, _familySymbol);
                    if (insertedDetail != null)
                    {
                        placedDetails.Add(insertedDetail);
                    }
                }
            }

            foreach (var point in AfterInsertDetails(placedDetails))
            {
                yield return point;
            }
        }
    }
}
