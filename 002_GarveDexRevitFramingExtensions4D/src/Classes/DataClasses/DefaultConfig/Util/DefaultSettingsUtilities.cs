using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// Helpers of the framing configurations' defaults.
    /// </summary>
    public static class DefaultSettingsUtilities
    {
        /// <summary>
        /// The framing types of the document that the configurations choose from: the framing members' types, or the
        /// details' types. The cache starts with no types filter seen.
        /// </summary>
        public static BeamTypesCahce InitMaterialClassTypes(Document doc, bool beams = false) => new BeamTypesCahce();

        /// <summary>
        /// Adds the document's framing types (face-based ones, the others, or both) that are not excluded to the rule's
        /// combo box, grouped by family.
        /// </summary>
        public static void FillBeamTypesWithFamilySymbols(Document doc, TypesFilter typesFilter, BeamTypesCahce cache,
            StructuralMaterialType materialType, RuleParameterExtended rp, List<string> excluded, ConfigurationType configurationType,
            bool addNone, bool faceBased, bool notFaceBased)
        {
            rp.ComboBoxRevitVMDataContext ??= new ComboBoxRevitVM();
            foreach (var symbol in FramingSymbols(doc, excluded, faceBased, notFaceBased))
                rp.ComboBoxRevitVMDataContext.Items.Add(new ComboBoxRevitItem { Name = symbol.Name, Group = symbol.FamilyName, TypeUID = symbol.UniqueId });
        }

        /// <summary>
        /// Adds the same framing types to the rule's choices (the unique id as key), and an empty choice with addNone.
        /// </summary>
        public static void FillBeamTypes(Document doc, TypesFilter typesFilter, BeamTypesCahce cache,
            StructuralMaterialType materialType, RuleParameterExtended rp, List<string> excluded, ConfigurationType configurationType,
            bool addNone, bool faceBased, bool notFaceBased)
        {
            if (addNone)
                rp.AddKeyValue(string.Empty, string.Empty);
            foreach (var symbol in FramingSymbols(doc, excluded, faceBased, notFaceBased))
                rp.AddKeyValue(symbol.UniqueId, symbol.FamilyName + ": " + symbol.Name);
        }

        private static IEnumerable<FamilySymbol> FramingSymbols(Document doc, List<string> excluded, bool faceBased, bool notFaceBased) =>
            new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralFraming)
                .Cast<FamilySymbol>()
                .Where(x => !excluded.Contains(x.UniqueId))
                .Where(x => x.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face ? faceBased : notFaceBased);
    }
}
