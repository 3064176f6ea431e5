using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class ParameterCopier
    {
        /// <summary>
        /// Gives the inserted element the values of the connected element's parameters of the group (those of its
        /// type too, where asked): each that the inserted element has under the same name, of the same storage and
        /// not read-only.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(Element connectsTo, Element inserted, ForgeTypeId group,
            bool includeTypeParameters, bool regenerate)
        {
            if (connectsTo == null || inserted == null)
                return;

            var sources = connectsTo.GetOrderedParameters().ToList();
            if (includeTypeParameters && connectsTo.Document?.GetElement(connectsTo.GetTypeId()) is Element type)
                sources.AddRange(type.GetOrderedParameters().Where(p => sources.All(s => s.Definition?.Name != p.Definition?.Name)));

            foreach (var source in sources.Where(p => p.HasValue && p.Definition?.GetGroupTypeId() == group))
            {
                var target = inserted.LookupParameter(source.Definition.Name);
                if (target == null || target.IsReadOnly || target.StorageType != source.StorageType)
                    continue;
                switch (source.StorageType)
                {
                    case StorageType.Double: target.Set(source.AsDouble()); break;
                    case StorageType.Integer: target.Set(source.AsInteger()); break;
                    case StorageType.String: target.Set(source.AsString()); break;
                    case StorageType.ElementId: target.Set(source.AsElementId()); break;
                }
            }

            if (regenerate)
                inserted.Document?.Regenerate();
        }
    }
}
