/*
 * Checks three pieces behind assembly views. The makeshift identity is stored on an element and
 * replaced by a later persist. A view type choice falls back to the first project type when its
 * configured id is missing, and it is applied to a view. Schedule and sheet choices leave
 * templates out and begin with a none entry.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class AssemblyViewTemplateTests
{
    [Fact]
    public void MakeshiftIdentityIsKeptOnTheElementAndReplacedOnTheNextPersist()
    {
        var doc = new Document();
        var wall = doc.Add(new Wall());

        // A wall that has never been persisted on gives null.
        Assert.Null(MakeshiftAssemblyIdentity.GetPersisted(wall));
        using (new ModelChange(wall.Document))
        {
            new MakeshiftAssemblyIdentity("first").PersistOn(wall);
            // The second PersistOn in the same change replaces the first, so only "second" is read
            // back.
            new MakeshiftAssemblyIdentity("second").PersistOn(wall);
        }

        Assert.Equal("second", MakeshiftAssemblyIdentity.GetPersisted(wall).Uid);
        Assert.Null(MakeshiftAssemblyIdentity.GetPersisted(doc.Add(new Wall())));
    }

    [Fact]
    public void ViewTypeFallsBackToTheFirstProjectTypeAndIsGivenToTheView()
    {
        var doc = new Document();
        using var change = new ModelChange(doc);
        var section = doc.Add(new ViewFamilyType { Name = "Section" });
        var detail = doc.Add(new ViewFamilyType { Name = "Detail" });
        var view = doc.Add(new ViewSection());
        view.SetTypeId(section.Id);

        // The types come back ordered by name, Detail before Section, though they were added the
        // other way round.
        var all = ViewTypeConfigItem.GetAllTemplatesInProject(doc, false);
        var missing = new ViewTypeConfigItem(new ElementId(999));
        // Id 999 matches no type, so SetTemplates falls back to the first one, Detail.
        missing.SetTemplates(all, doc);
        var chosen = new ViewTypeConfigItem(section.Id);
        chosen.SetTemplates(all, doc);
        // ApplyTo puts the chosen Detail type on the view, replacing Section.
        missing.ApplyTo(view);

        Assert.Equal(new[] { "Detail", "Section" }, all.Select(x => x.Name));
        Assert.Equal(detail.Id, missing.RevitElementId);
        Assert.Equal(section.Id, chosen.RevitElementId);
        Assert.Equal(detail.Id, view.GetTypeId());
    }

    [Fact]
    public void ScheduleAndSheetChoicesLeaveTemplatesOutAndStartWithNone()
    {
        var doc = new Document();
        doc.Add(new ViewSchedule { Name = "Parts" });
        doc.Add(new ViewSchedule { Name = "Schedule template", IsTemplate = true });
        doc.Add(new ViewSheet { Name = "Panels", SheetNumber = "B2" });
        doc.Add(new ViewSheet { Name = "Walls", SheetNumber = "A1" });

        // The first entry carries InvalidElementId as the none choice, and the schedule marked as
        // a template is left out.
        var schedules = ScheduleTemplateConfigItem.GetAllTemplatesInProject(doc, true);
        var sheets = SheetTemplateConfigItem.GetConfig(doc).AllTemplates;

        Assert.Equal(new[] { ElementId.InvalidElementId }, schedules.Take(1).Select(x => x.ElementID));
        Assert.Equal(new[] { "Parts" }, schedules.Skip(1).Select(x => x.Name));
        // Sheets follow the none entry ordered by number, A1 before B2, though they were added the
        // other way round.
        Assert.Equal(new[] { "A1", "B2" }, sheets.Skip(1).Select(x => x.Number));
    }
}
