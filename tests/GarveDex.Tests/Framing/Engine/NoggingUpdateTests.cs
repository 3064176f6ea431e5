/*
 * Checks that updating horizontal noggings drops, from the rows the predicate selects, each
 * nogging that now lies inside an opening or its offset, and deletes its beam element. Noggings
 * elsewhere and rows not selected are left alone. The opening boxes come from FrameBoxes, read off
 * the updater's frame manager, and the update runs inside a ModelChange.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Bounding;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class NoggingUpdateTests
{
    [Fact]
    public void NoggingsOfAnUpdatedRowThatNowLieInAnOpeningOrItsOffsetsLoseTheirBeamsTheOthersStay()
    {
        var doc = new Document();
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        // The door spans x 4 to 6 and z 0 to 3, so a nogging at z 2 between those x values lies
        // inside it.
        var door = doc.Add(new FamilyInstance { UniqueId = "door", Location = new LocationCurve(Line.CreateBound(new XYZ(4, 0, 0), new XYZ(6, 0, 3))) });
        // Makes a nogging at z 2 from x0 to x1: a beam element with that UID, plus a profile curve
        // on the same line that holds that beam.
        HorizontalFrameSegment Nogging(string uid, double x0, double x1)
        {
            var beam = doc.Add(new FamilyInstance { UniqueId = uid, Location = new LocationCurve(Line.CreateBound(new XYZ(x0, 0, 2), new XYZ(x1, 0, 2))) });
            var curve = new ProfileCurve(Line.CreateBound(new XYZ(x0, 0, 2), new XYZ(x1, 0, 2)));
            curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
            return new HorizontalFrameSegment { UID = uid, ProfileCurve = curve };
        }
        // Seen from the wall's exterior (+Y) its right is -X: the door's right offset reaches from x 4 to 3.5.
        var updated = new NoggingsManager { Noggings = [Nogging("inDoor", 4.5, 5.5), Nogging("inRightOffset", 3.6, 3.8), Nogging("beside", 8, 10)] };
        // A row with a nogging in the door, which the predicate leaves out of the update.
        var skipped = new NoggingsManager { Noggings = [Nogging("skipped", 4.5, 5.5)] };
        var frame = new TotalFrame
        {
            FrameOpenings = [new FrameOpening { OpeningInfo = new FrameOpeningInfo { OpeningUID = door.UniqueId, OffsetInfo = new OpeningOffsets { RightOffset = 0.5 } } }],
            NoggingManagers = new NoggingManagers { Managers = [updated, skipped] }
        };
        var updater = new FramingUpdater(new FramingHost(wall), frame);

        bool hasCopiedBox;
        // The last argument picks the rows to update; only updated passes it.
        using (new ModelChange(doc))
            new UpdateNoggingsProcessManager(updater).UpdateHorizontalNoggings(FrameBoxes.GetRealOpeningBoxes(updater._frameManager),
                FrameBoxes.GetOpeningBoxesRealHeight(updater._frameManager, out hasCopiedBox), new List<OrientedBoundingBoxFromElements>(), nm => nm == updated);

        // Both noggings inside the door or its offset leave the row and their beams leave the
        // document. skipped keeps its nogging.
        Assert.False(hasCopiedBox);
        Assert.Equal("beside", Assert.Single(updated.Noggings).UID);
        Assert.Null(doc.GetElement("inDoor"));
        Assert.Null(doc.GetElement("inRightOffset"));
        Assert.NotNull(doc.GetElement("beside"));
        Assert.Single(skipped.Noggings);
    }
}
