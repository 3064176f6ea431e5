using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// Copies the tool's standards, the structural framing types, from the template project that
    /// <see cref="ConfigureRevitTemplateFilesConfig"/> names into a document.
    /// </summary>
    public static class ProjectStandardsTransfer
    {
        /// <summary>
        /// The template's framing types copied into the document, their families with them; a type whose name the
        /// document already holds stays as it is (<see cref="CopyElementsBetweenProjectOptions.DoNotOverwriteExisting"/>).
        /// Cancelled where no template file is set or it can't be opened.
        /// </summary>
        public static Result Transfer(UIApplication uiApp)
        {
            var path = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
            var template = path == null ? null : uiApp.Application.OpenDocumentFile(path);
            if (template == null)
                return Result.Cancelled;

            var doc = uiApp.ActiveUIDocument.Document;
            var existing = new HashSet<string>(FramingTypes(doc).Select(x => x.Name));
            var toCopy = FramingTypes(template).Where(x => !existing.Contains(x.Name)).Select(x => x.Id).ToList();
            if (toCopy.Count > 0)
                ElementTransformUtils.CopyElements(template, toCopy, doc, Transform.Identity, new CopyPasteOptions());
            return Result.Succeeded;
        }

        private static IEnumerable<Element> FramingTypes(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralFraming).ToElements();
    }
}
