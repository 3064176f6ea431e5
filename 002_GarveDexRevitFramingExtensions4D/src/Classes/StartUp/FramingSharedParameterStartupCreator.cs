/*
 * Binds shared parameters from category-named files to a document as instance parameters. Each
 * OST_*.txt file below the directory, subfolders included, is opened as the application's shared
 * parameter file. Its base name is parsed as a built-in category, and each definition not yet
 * bound is bound to that one category. The previous shared parameter filename is restored in the
 * finally block, even when a step throws. Changing the bindings changes the document, so the call
 * needs an open transaction.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// Shared parameters that a company library brings: each file named after a category (OST_StructuralFraming.txt)
    /// is a shared parameter file whose parameters the document binds to the elements of that category.
    /// </summary>
    public static class FramingSharedParameterStartupCreator
    {
        public static void CreateSharedParametersFromOstFiles(Document doc, string directory)
        {
            // A missing directory returns at once, binding nothing and leaving the shared
            // parameter filename untouched.
            if (!Directory.Exists(directory))
            {
                return;
            }
            var application = doc.Application;
            // The setting is application-wide and is switched for every file, so the current one
            // is kept for restoring.
            var oldFilename = application.SharedParametersFilename;
            try
            {
                foreach (var file in Directory.GetFiles(directory, "OST_*.txt", SearchOption.AllDirectories))
                {
                    // Example: OST_StructuralFraming.txt gives OST_StructuralFraming, which parses
                    // as that category. A name that does not parse, or a category the document
                    // lacks, gives null, and the file is skipped.
                    var category = Enum.TryParse(Path.GetFileNameWithoutExtension(file), out BuiltInCategory bic) ? Category.GetCategory(doc, bic) : null;
                    application.SharedParametersFilename = file;
                    var definitionFile = category == null ? null : application.OpenSharedParameterFile();
                    if (definitionFile == null)
                    {
                        continue;
                    }
                    var categories = new CategorySet();
                    categories.Insert(category);
                    foreach (DefinitionGroup group in definitionFile.Groups)
                    {
                        foreach (Definition definition in group.Definitions)
                        {
                            // A definition that is already bound, for example on a second run,
                            // keeps its existing binding.
                            if (!doc.ParameterBindings.Contains(definition))
                            {
                                doc.ParameterBindings.Insert(definition, application.Create.NewInstanceBinding(categories));
                            }
                        }
                    }
                }
            }
            finally
            {
                application.SharedParametersFilename = oldFilename;
            }
        }
    }
}
