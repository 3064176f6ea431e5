using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public partial class SerializedType
    {
        /// <summary>
        /// Finds the stored type in the document (by its unique id, else, with searchByName, by family and type name)
        /// and takes its current unique id and names; with clearIfMissing a type the document doesn't hold loses its id.
        /// </summary>
        public void UpdateTypeInfo(Document doc, bool searchByName, bool clearIfMissing)
        {
            var symbol = string.IsNullOrEmpty(TypeUID) ? null : doc.GetElement(TypeUID) as FamilySymbol;
            if (symbol == null && searchByName)
                symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(x => x.Name == TypeName && x.FamilyName == TypeFamilyName);

            if (symbol == null)
            {
                if (clearIfMissing)
                    TypeUID = null;
                return;
            }

            TypeUID = symbol.UniqueId;
            TypeName = symbol.Name;
            TypeFamilyName = symbol.FamilyName;
        }
    }
}
