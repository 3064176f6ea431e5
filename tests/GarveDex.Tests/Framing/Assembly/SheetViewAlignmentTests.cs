/*
 * Tests copying a template viewport's type and rotation onto another viewport. When the template
 * lives in a different document, the type is found by name, because the template's type id means
 * nothing in the project. Within one document the type is taken by id. Each document is changed
 * inside its own ModelChange.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class SheetViewAlignmentTests
{
    [Fact]
    public void ViewportTakesTheTemplateViewportTypeByIdInOneDocumentAndByNameFromAnother()
    {
        var template = new Document();
        using var templateChange = new ModelChange(template);
        var templateType = template.Add(new ElementType { Name = "Title w Line", FamilyName = "Viewport" });
        var templateViewport = Viewport.Create(template, template.Add(new ViewSheet()).Id, template.Add(new ViewSection()).Id, XYZ.Zero);
        templateViewport.ChangeTypeId(templateType.Id);
        // Clockwise rotation is the parameter expected to be carried over.
        templateViewport.Rotation = ViewportRotation.Clockwise;

        var project = new Document();
        using var projectChange = new ModelChange(project);
        // "No Title" is added first as a decoy, so matching by position or by the first type found
        // would pick it.
        project.Add(new ElementType { Name = "No Title", FamilyName = "Viewport" });
        // The project's type with the same name as the template type, so its id differs from the
        // template's.
        var projectType = project.Add(new ElementType { Name = "Title w Line", FamilyName = "Viewport" });
        var view = project.Add(new ViewSection());
        var sheet = project.Add(new ViewSheet());
        var viewport = Viewport.Create(project, sheet.Id, view.Id, XYZ.Zero);
        // A second viewport on the same sheet. It is copied from the viewport updated just before,
        // which covers the same-document case.
        var sameDocumentViewport = Viewport.Create(project, sheet.Id, project.Add(new ViewSection()).Id, XYZ.Zero);

        SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(viewport, templateViewport, view);
        SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(sameDocumentViewport, viewport, view);

        Assert.Equal(projectType.Id, viewport.GetTypeId());
        Assert.Equal(ViewportRotation.Clockwise, viewport.Rotation);
        Assert.Equal(projectType.Id, sameDocumentViewport.GetTypeId());
        Assert.Equal(ViewportRotation.Clockwise, sameDocumentViewport.Rotation);
    }
}
