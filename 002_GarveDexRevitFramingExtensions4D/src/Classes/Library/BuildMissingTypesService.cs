using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// Builds the types of the missing-types report that the project lacks while it holds their family: each as a copy
    /// of a type of that family under the missing name, with the configured section (b the width, h the depth).
    /// </summary>
    public class BuildMissingTypesService
    {
        private readonly Document _doc;

        public BuildMissingTypesService(Document doc)
        {
            _doc = doc;
        }

        public void Build(List<AssemblyErrorLogItemFraming> logItems)
        {
            // in the transaction of the work that runs it where one is open (the framing windows' executor), else in its own
            using (var transaction = _doc.IsModifiable ? null : new Transaction(_doc, "Build missing types"))
            {
                transaction?.Start();
                foreach (var missing in logItems.Select(GetMissingType).Where(x => x != null))
                {
                    var familyTypes = new FilteredElementCollector(_doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                        .Where(x => x.FamilyName == missing.TypeFamilyName).ToList();
                    if (familyTypes.Count == 0 || string.IsNullOrWhiteSpace(missing.TypeName) || familyTypes.Any(x => x.Name == missing.TypeName))
                        continue;

                    var built = familyTypes[0].Duplicate(missing.TypeName);
                    SetSize(built, "b", missing.Width);
                    SetSize(built, "h", missing.Depth);
                }
                transaction?.Commit();
            }
        }

        /// <summary>The type as the configuration first named it (before the user picked another), else as it names it.</summary>
        private static OriginalTypeInfoNotFoundInCurrentProject GetMissingType(AssemblyErrorLogItemFraming item)
        {
            var typeInfo = item.TypeInfo ?? item.TypeInfo2 ?? item.TypeInfo3;
            return typeInfo == null ? null : typeInfo.OriginallyNotFoundInProject ?? new OriginalTypeInfoNotFoundInCurrentProject(typeInfo);
        }

        private static void SetSize(ElementType type, string parameterName, double value)
        {
            var parameter = type.LookupParameter(parameterName);
            if (value > 0 && parameter != null && !parameter.IsReadOnly)
                parameter.Set(value);
        }
    }
}
