using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.Revit.Extentions.Common.Controls;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace GarveDex.Tests.SortAndCope;

/// <summary>
/// A stand-in document of beams, columns and trusses for the coping commands, the run's selection, the
/// answers it gives to their dialogs, and the messages it was shown.
/// </summary>
sealed class CopingModel
{
    public readonly Document Document;
    public readonly UIApplication UiApp;

    public CopingModel(DisplayUnit units = DisplayUnit.METRIC)
        : this(new UIDocument(new Document { DisplayUnitSystem = units, Application = new RevitApplication() })) { }

    /// <summary>A model file of the host example (host/models), opened as the host opens it.</summary>
    public CopingModel(string modelFile) : this(GarveDex.Host.Program.Open(Path.Combine("models", modelFile), new RevitApplication())) { }

    CopingModel(UIDocument uiDocument)
    {
        Document = uiDocument.Document;
        UiApp = new UIApplication(Document.Application) { ActiveUIDocument = uiDocument };
    }

    /// <summary>
    /// A structural member from start to end with a b x h section (its type's parameters and its own box
    /// solid), its coping distance and extensions.
    /// </summary>
    public FamilyInstance Member(XYZ start, XYZ end, StructuralType type = StructuralType.Beam, double b = 0.5, double h = 1.0,
        BuiltInCategory category = BuiltInCategory.OST_StructuralFraming, StructuralInstanceUsage usage = StructuralInstanceUsage.Undefined)
    {
        var section = Document.Add(new FamilySymbol { Category = Category.GetCategory(Document, category) });
        section.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, b));
        section.AddParameter(new Parameter(new InternalDefinition("h"), StorageType.Double, h));

        var line = Line.CreateBound(start, end);
        var member = new FamilyInstance
        {
            Category = Category.GetCategory(Document, category), Location = new LocationCurve(line), StructuralType = type, StructuralUsage = usage
        };
        member.SetTypeId(section.Id);
        member.AddParameter(new Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE, StorageType.Double, 0.0));
        member.AddParameter(new Parameter(new InternalDefinition("Start Extension", BuiltInParameter.START_EXTENSION), StorageType.Double, 0.0));
        member.AddParameter(new Parameter(new InternalDefinition("End Extension", BuiltInParameter.END_EXTENSION), StorageType.Double, 0.0));

        if (b > 0 && h > 0)
            AddSection(member, b, h);
        return Document.Add(member);
    }

    /// <summary>Gives the member along its location line the solid of a b wide (level) and h high section.</summary>
    public static void AddSection(FamilyInstance member, double b, double h)
    {
        var line = (Line)((LocationCurve)member.Location).Curve;
        var across = line.Direction.CrossProduct(XYZ.BasisZ).IsZeroLength() ? XYZ.BasisX : line.Direction.CrossProduct(XYZ.BasisZ).Normalize();
        var up = across.CrossProduct(line.Direction);
        var corners = new[] { -1, 1 }.SelectMany(i => new[] { i, -i }.Select(j => line.GetEndPoint(0) + across * (i * b / 2) + up * (j * h / 2))).ToList();
        var profile = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
        member.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new[] { profile }, line.Direction, line.Length));
    }

    public FamilyInstance Beam(double x0, double y0, double x1, double y1, double b = 0.5) =>
        Member(new XYZ(x0, y0, 10), new XYZ(x1, y1, 10), b: b);

    /// <summary>
    /// A vertical column as Revit places one: a location point, standing from its base level (at 0) and offset (4)
    /// to its top level (at 8) and offset (2), so from 4 to 10.
    /// </summary>
    public FamilyInstance Column(double x, double y)
    {
        var column = Member(new XYZ(x, y, 4), new XYZ(x, y, 10), StructuralType.Column, category: BuiltInCategory.OST_StructuralColumns);
        column.Location = new LocationPoint(new XYZ(x, y, 0));
        column.LevelId = Document.Add(new Level { Elevation = 0 }).Id;
        column.AddParameter(new Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, StorageType.Double, 4.0));
        column.AddParameter(new Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, StorageType.ElementId, Document.Add(new Level { Elevation = 8 }).Id));
        column.AddParameter(new Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, StorageType.Double, 2.0));
        return column;
    }

    public Truss Truss(params FamilyInstance[] members)
    {
        var truss = Document.Add(new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0))) });
        foreach (var member in members)
            truss.AddMember(member.Id, member.StructuralUsage == StructuralInstanceUsage.TrussChord ? TrussMemberType.TopChord : TrussMemberType.Web);
        return truss;
    }

    public void Select(params Element[] elements) =>
        UiApp.ActiveUIDocument.Selection.SetElementIds(elements.Select(e => e.Id).ToList());

    public static ElementId[] Copings(FamilyInstance instance) => instance.GetCopingIds().OrderBy(id => id.Value).ToArray();

    public static ElementId[] Ids(params Element[] elements) => elements.Select(e => e.Id).ToArray();

    public static double Parameter(Element element, BuiltInParameter parameter) => element.get_Parameter(parameter).AsDouble();

    /// <summary>
    /// Answers the next dialog shown while the result is held: sets its inputs (by name) and presses OK,
    /// or Cancel.
    /// </summary>
    public static IDisposable Answer(bool ok, params (string Name, string Value)[] inputs) => Answer(form => form is ParametersForm, form =>
    {
        foreach (var (name, value) in inputs)
        {
            var input = form.Controls.Find(name, true).Single();
            if (input is CheckBox box)
                box.Checked = bool.Parse(value);
            else
                input.Text = value;
        }
        ((Button)(ok ? form.AcceptButton : form.CancelButton)).PerformClick();
    });

    /// <summary>
    /// Answers the next dialog shown that which picks, while the result is held.
    /// </summary>
    public static IDisposable Answer(Func<Form, bool> which, Action<Form> answer)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 20 };
        timer.Tick += (sender, e) =>
        {
            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && which(f));
            if (form == null)
                return;
            timer.Stop();
            answer(form);
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// What the action wrote to the console (the stand-in's task dialogs), with its result.
    /// </summary>
    public static (T Result, string Shown) Shown<T>(Func<T> action)
    {
        var console = Console.Out;
        var shown = new StringWriter();
        Console.SetOut(shown);
        try
        {
            return (action(), shown.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    public static string Text(string key) =>
        Ac.Mui.Localization.GetString(typeof(GarveDex.Revit.SortAndCope.Core.Core).Assembly, key, null, null, false, false);
}
