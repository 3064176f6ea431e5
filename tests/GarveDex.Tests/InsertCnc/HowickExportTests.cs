using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.CncUtils.HowickV2;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using Xunit;

namespace GarveDex.Tests.InsertCnc;

public class HowickExportTests
{
    private const double Mm = 1 / 304.8;

    private static (Document doc, Wall wall, FamilySymbol type) Frame()
    {
        var doc = new Document();
        doc.ProjectInformation.Number = "P-17";
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(3000 * Mm, 0, 0))) });
        var type = doc.Add(new FamilySymbol { Name = "S89-0.75" });
        type.AddParameter(new Parameter(new InternalDefinition("tf"), StorageType.Double, 0.75 * Mm));
        return (doc, wall, type);
    }

    private static CNCElement Member(Document doc, Wall wall, FamilySymbol type, string mark, XYZ start, XYZ end, CNCElementType kind,
        params Tuple<double, string>[] commands)
    {
        var instance = doc.Add(new FamilyInstance());
        instance.SetTypeId(type.Id);
        var line = Line.CreateBound(start, end);
        return new CNCElement(wall, instance, kind, line, null, CncCommand.NONE, "", null)
        {
            FM_SortMark = mark,
            memberLenght = line.Length,
            RawCommandsAndDistances = new List<Tuple<double, string>>(commands)
        };
    }

    [Fact]
    public void ExportWritesOneFileOfTheFrameWithItsMembersInMillimetres()
    {
        var (doc, wall, type) = Frame();
        var config = new CncConfig { CNC_Type = CncType.Howick };
        var collection = new CNCElementCollection(wall, new DocumentContainer(new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) }),
            "W1", config.GetCncCommandInfo);
        var plate = Member(doc, wall, type, "W1-1", new XYZ(3000 * Mm, 0, 0), XYZ.Zero, CNCElementType.Plate,
            Tuple.Create(100 * Mm, "DIMPLE"), Tuple.Create(20 * Mm, "LIP_CUT"), Tuple.Create(50 * Mm, "none"));
        var stud = Member(doc, wall, type, "W1-2", XYZ.Zero, new XYZ(0, 0, 2400 * Mm), CNCElementType.Stud, Tuple.Create(2380 * Mm, "SWAGE"));
        var unmarked = Member(doc, wall, type, "", XYZ.Zero, new XYZ(0, 0, 2400 * Mm), CNCElementType.Stud);
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var filePath = Path.Combine(folder, "frame.csv");

        new HowickExporter(collection, false, false, null, true, new ProfileNameSettings())
            .ExportData(new List<CNCElement> { plate, stud, unmarked }, ref filePath, folder, CncType.Howick);

        Assert.Equal(Path.Combine(folder, "frame_S89-0.75.csv"), filePath);
        Assert.Equal(new[]
        {
            "UNIT,MILLIMETRE",
            "PROFILE,DEFAULT_PROFILE",
            "FRAMESET,W1,P-17",
            "COMPONENT,W1-1,LABEL_INV,1,3000.00,LIP_CUT,20.00,DIMPLE,100.00",
            "COMPONENT,W1-2,LABEL_NRM,1,2400.00,SWAGE,2380.00",
        }, File.ReadAllLines(filePath));
    }

    [Fact]
    public void InverseCommandsRunFromTheMemberEndAndTheCustomCommandTakesTheDimples()
    {
        var (doc, wall, type) = Frame();
        var config = new CncConfig { CNC_Type = CncType.Howick, DefaultSeparator = ";" };
        config.CncCommands.Add(new CncCommandInfo(CncCommand.RANDOM1, "BOLT", 0, 0, 0));
        var collection = new CNCElementCollection(wall, new DocumentContainer(new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) }),
            "W2", config.GetCncCommandInfo);
        var plate = Member(doc, wall, type, "W2-1", XYZ.Zero, new XYZ(1000 * Mm, 0, 0), CNCElementType.Plate,
            Tuple.Create(100 * Mm, "DIMPLE"), Tuple.Create(1010 * Mm, "BOLT"));
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var filePath = Path.Combine(folder, "frame.csv");

        new HowickExporter(collection, true, true, null, true, new ProfileNameSettings { IsStandardProfile = false, IsCustom = true, CustomProfileName = "C89" })
            .ExportData(new List<CNCElement> { plate }, ref filePath, folder, CncType.Howick);

        Assert.Equal(new[]
        {
            "UNIT;MILLIMETRE",
            "PROFILE;C89",
            "FRAMESET;W2;P-17",
            "COMPONENT;W2-1;LABEL_INV;1;1000.00;BOLT;0.00;BOLT;900.00",
        }, File.ReadAllLines(filePath));
    }
}
