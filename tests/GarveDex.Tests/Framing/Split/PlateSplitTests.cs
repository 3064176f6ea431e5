using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using Xunit;

namespace GarveDex.Tests.Framing.Split;

public class PlateSplitTests
{
    private static Element Plate(params Parameter[] parameters)
    {
        var plate = new Document().Add(new Element { Category = new Category(BuiltInCategory.OST_StructuralFraming) });
        foreach (var parameter in parameters)
            plate.AddParameter(parameter);
        return plate;
    }

    private static Parameter Length(string name, double value) => new Parameter(new InternalDefinition(name), StorageType.Double, value);

    [Fact]
    public void ARoofPlateReachesPastItsEndByItsLengtheningLessHalfItsFlangeAtAButtConnectionAndTheGap()
    {
        var previous = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;
        try
        {
            var butt = Plate(Length("Lengthen_End", 2), Length("End_Flange", 0.5), Length("End_Gap", 0.1),
                new Parameter(new InternalDefinition("Butt_Connection"), StorageType.Integer, 1));
            var extended = Plate(Length("Lengthen_End", 2), Length("End_Flange", 0.5), Length("End_Gap", 0.1),
                new Parameter(new InternalDefinition("End_Extension"), StorageType.Integer, 1));

            Assert.Equal(1.65, new SplitPlateStartEndLengthener(butt).GetEndLengthen(), 6);
            Assert.Equal(2.15, new SplitPlateStartEndLengthener(extended).GetEndLengthen(), 6);
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = previous;
        }
    }

    [Fact]
    public void AWallPlateReachesPastItsEndsByItsStartAndEndExtensions()
    {
        var previous = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Wall;
        try
        {
            var plate = Plate(new Parameter(BuiltInParameter.START_EXTENSION, StorageType.Double, 0.3),
                new Parameter(BuiltInParameter.END_EXTENSION, StorageType.Double, 0.7), Length("Lengthen_End", 5));

            var lengthener = new SplitPlateStartEndLengthener(plate);

            Assert.Equal(0.3, lengthener.GetStartLengthen(), 6);
            Assert.Equal(0.7, lengthener.GetEndLengthen(), 6);
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = previous;
        }
    }

    private static SegmentSplitInfo SplitAt(double x)
    {
        return new SegmentSplitInfo { SplitPlane = new FrameDatumPlane(null, Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(x, 0, 0))) };
    }

    [Fact]
    public void ASplitNearerThanOneAndAHalfLengtheningsToTheRowBelowIsShortenedInstead()
    {
        var fixer = new NearSplitBetweenRowsFixer(new FrameVectorBase { LeftToRight = XYZ.BasisX });
        var settings = new AutoSplitSettings { SplitLengthening = 1 };
        var near = SplitAt(11.2);
        var far = SplitAt(20);

        fixer.RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(new List<SegmentSplitInfo> { near, far }, new List<SegmentSplitInfo> { SplitAt(10), SplitAt(30) }, settings);

        var data = near.GetSplitLengtheningData();
        Assert.Equal(LengthenEndType.End, data.LengthenEnds);
        Assert.Equal(-1.5, data.LengthenEnd, 6);
        Assert.Null(far.GetSplitLengtheningData());
    }
}
