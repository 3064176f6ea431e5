/*
 * Tests that export CNC framing members to Howick machine files and check the lines written. Frame
 * builds a document with project number P-17, a wall 3000 mm long and a member type whose tf is
 * 0.75 mm. Member wraps a new instance of that type into a CNCElement with a sort mark, a line,
 * its length and raw commands given as distance and name pairs. Each test exports into a fresh
 * temporary folder and compares every line of the file with the expected CSV, in millimetres with
 * two decimals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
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
    /// <summary>
    /// Converts millimetres to Revit's internal feet: a foot is 304.8 mm, so 3000 * Mm is about
    /// 9.84.
    /// </summary>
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
        // The member length is taken from the line, so a 3000 mm line is written as a length of
        // 3000.00.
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
        // A new folder under the temp path keeps each run's file apart from the others.
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var filePath = Path.Combine(folder, "frame.csv");

        new HowickExporter(collection, false, false, null, true, new ProfileNameSettings())
            .ExportData(new List<CNCElement> { plate, stud, unmarked }, ref filePath, folder, CncType.Howick);

        // The export appends the type name to the file name and hands the new path back through
        // ref filePath.
        Assert.Equal(Path.Combine(folder, "frame_S89-0.75.csv"), filePath);
        // The member with an empty mark writes no line. The plate, drawn from x 3000 back to 0, is
        // written as LABEL_INV with its commands ordered by distance, LIP_CUT at 20 before DIMPLE
        // at 100, and the "none" command left out.
        Assert.Equal(new[]
        {
            "UNIT,MILLIMETRE",
            "PROFILE,DEFAULT_PROFILE",
            "FRAMESET,W1,P-17",
            "COMPONENT,W1-1,LABEL_INV,1,3000.00,LIP_CUT,20.00,DIMPLE,100.00",
            "COMPONENT,W1-2,LABEL_NRM,1,2400.00,SWAGE,2380.00",
        }, File.ReadAllLines(filePath));
    }

    /// <summary>
    /// Exports only the stud W1-2 into folder and returns the path the exporter hands back; the
    /// folder itself is not created here.
    /// </summary>
    private static string ExportOneStud(string folder)
    {
        var (doc, wall, type) = Frame();
        var config = new CncConfig { CNC_Type = CncType.Howick };
        var collection = new CNCElementCollection(wall, new DocumentContainer(new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) }),
            "W1", config.GetCncCommandInfo);
        var stud = Member(doc, wall, type, "W1-2", XYZ.Zero, new XYZ(0, 0, 2400 * Mm), CNCElementType.Stud, Tuple.Create(2380 * Mm, "SWAGE"));
        var filePath = Path.Combine(folder, "frame.csv");
        new HowickExporter(collection, false, false, null, true, new ProfileNameSettings())
            .ExportData(new List<CNCElement> { stud }, ref filePath, folder, CncType.Howick);
        return filePath;
    }

    [Fact]
    public void OnAMachineWhoseCultureWritesADecimalCommaTheFileKeepsItsDecimalPoints()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var culture = CultureInfo.CurrentCulture;
        // The German culture formats 2400 as 2400,00, which would split a comma-separated field.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string filePath;
        try
        {
            filePath = ExportOneStud(folder);
        }
        finally
        {
            // Restoring the culture in finally keeps it from leaking into other tests even when
            // the export throws.
            CultureInfo.CurrentCulture = culture;
        }

        // The fourth line, after UNIT, PROFILE and FRAMESET, is the stud's COMPONENT line, and it
        // must keep decimal points.
        Assert.Equal("COMPONENT,W1-2,LABEL_NRM,1,2400.00,SWAGE,2380.00", File.ReadAllLines(filePath)[3]);
    }

    [Fact]
    public void AnExportThatCannotWriteItsFileFailsInsteadOfHandingBackThePath()
    {
        // The folder is never created, so writing the file fails, and the failure must surface as
        // an IOException.
        Assert.ThrowsAny<IOException>(() => ExportOneStud(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
    }

    [Fact]
    public void InverseCommandsRunFromTheMemberEndAndTheCustomCommandTakesTheDimples()
    {
        var (doc, wall, type) = Frame();
        var config = new CncConfig { CNC_Type = CncType.Howick, DefaultSeparator = ";" };
        // The custom command RANDOM1 carries the name BOLT.
        config.CncCommands.Add(new CncCommandInfo(CncCommand.RANDOM1, "BOLT", 0, 0, 0));
        var collection = new CNCElementCollection(wall, new DocumentContainer(new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) }),
            "W2", config.GetCncCommandInfo);
        var plate = Member(doc, wall, type, "W2-1", XYZ.Zero, new XYZ(1000 * Mm, 0, 0), CNCElementType.Plate,
            Tuple.Create(100 * Mm, "DIMPLE"), Tuple.Create(1010 * Mm, "BOLT"));
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var filePath = Path.Combine(folder, "frame.csv");

        new HowickExporter(collection, true, true, null, true, new ProfileNameSettings { IsStandardProfile = false, IsCustom = true, CustomProfileName = "C89" })
            .ExportData(new List<CNCElement> { plate }, ref filePath, folder, CncType.Howick);

        // The separator ";" is used on every line, and both commands come out as BOLT, measured
        // from the member's end. The one at 100 on the 1000 long plate lands at 900, and the one
        // at 1010, past the end, lands at 0.00; they are listed 0 first, then 900.
        Assert.Equal(new[]
        {
            "UNIT;MILLIMETRE",
            "PROFILE;C89",
            "FRAMESET;W2;P-17",
            "COMPONENT;W2-1;LABEL_INV;1;1000.00;BOLT;0.00;BOLT;900.00",
        }, File.ReadAllLines(filePath));
    }

    [Fact]
    public void TrussOfTheCa250cIsExportedInVersionTwoWithSectionAndTrussCoordinates()
    {
        var (doc, wall, type) = Frame();
        // h and b, together with the tf from Frame, give the section of 89 by 41 by 0.75 written
        // on each COMPONENT line.
        type.AddParameter(new Parameter(new InternalDefinition("h"), StorageType.Double, 89 * Mm));
        type.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 41 * Mm));
        // The truss runs along Y from y 500 to 4500 mm at x 1000 mm, so it is 4000 mm long.
        var truss = doc.Add(new Truss { Location = new LocationCurve(Line.CreateBound(new XYZ(1000 * Mm, 500 * Mm, 0), new XYZ(1000 * Mm, 4500 * Mm, 0))) });
        var config = new CncConfig { CNC_Type = CncType.Howick_CA250C };
        var collection = new CNCElementCollection(wall, new DocumentContainer(new UIApplication(null) { ActiveUIDocument = new UIDocument(doc) }),
            "T1", config.GetCncCommandInfo);
        var chord = Member(doc, wall, type, "T1-1", new XYZ(1000 * Mm, 500 * Mm, 0), new XYZ(1000 * Mm, 4500 * Mm, 0), CNCElementType.Plate);
        var web = Member(doc, wall, type, "T1-2", new XYZ(1000 * Mm, 1500 * Mm, 0), new XYZ(1000 * Mm, 2500 * Mm, 800 * Mm), CNCElementType.Stud);
        foreach (var member in new[] { chord, web })
        {
            // Each member's lengthened line and instance location are set to its own curve, and
            // the member is registered with the truss: the chord as bottom chord, the other as a
            // web.
            member.LenghtenedLine = (Line)member.CurveOfInstance;
            member.InstanceElement.Location = new LocationCurve(member.LenghtenedLine);
            truss.AddMember(member.InstanceElement.Id, member == chord ? TrussMemberType.BottomChord : TrussMemberType.Web);
        }
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        var filePath = Path.Combine(folder, "truss.csv");

        var exporter = HowickExporterFactory.Create(collection, CncType.Howick_CA250C, truss, false, false, null, true, new ProfileNameSettings());
        exporter.ExportData(new List<CNCElement> { chord, web }, ref filePath, folder, CncType.Howick_CA250C);

        // For the CA250C with a truss, the factory gives HowickExporterV2, which adds the VERSION
        // line.
        Assert.IsType<HowickExporterV2>(exporter);
        // Coordinates are in the truss's frame, along the truss from y 500 and up in z. The chord
        // runs from 0,0 to 4000,0, and the web, from y 1500 to 2500 rising 800, runs from 1000,0
        // to 2000,800. The web's length is the square root of 1000 squared plus 800 squared,
        // 1280.62.
        Assert.Equal(new[]
        {
            "UNIT,MILLIMETRE",
            "VERSION,2.0",
            "PROFILE,",
            "FRAMESET,T1,P-17",
            "COMPONENT,T1-1,LABEL_NRM,1,4000.00,C,89.00,41.00,0.75,none,0.00,0.00,4000.00,0.00",
            "COMPONENT,T1-2,LABEL_NRM,1,1280.62,C,89.00,41.00,0.75,none,1000.00,0.00,2000.00,800.00",
        }, File.ReadAllLines(filePath));
    }
}
