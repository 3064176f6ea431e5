using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// The framing types (family symbols) that a frame is made of, found once per frame. Where the document lacks a
    /// configured type the user is told once a frame (ErrorMessageShownDisabledTypeCreation) and chooses whether framing
    /// goes on without it (ErrorMessageShownDisabledTypeCreationAndContinue).
    /// </summary>
    public static class FramingSymbolUtils
    {
        private static readonly Dictionary<string, FamilySymbol> Cache = new Dictionary<string, FamilySymbol>();

        public static bool ErrorMessageShownDisabledTypeCreation { get; set; }

        public static bool ErrorMessageShownDisabledTypeCreationAndContinue { get; set; }

        public static void ClearCache()
        {
            Cache.Clear();
        }

        /// <summary>The configured type in the document; null where it lacks it (the user is told).</summary>
        public static FamilySymbol GetSymbol(Document doc, CommonTypeInfoBase typeInfo, double layerWidth)
        {
            var key = typeInfo.TypeUID + "|" + typeInfo.TypeFamilyName + "|" + typeInfo.TypeName;
            if (!Cache.TryGetValue(key, out var symbol))
            {
                symbol = typeInfo.GetDefaultSymbol(doc, layerWidth);
                if (symbol != null && !symbol.IsActive)
                {
                    symbol.Activate();
                }
                Cache[key] = symbol;
            }

            if (symbol == null && !ErrorMessageShownDisabledTypeCreation)
            {
                ErrorMessageShownDisabledTypeCreation = true;
                ErrorMessageShownDisabledTypeCreationAndContinue = MessageBoxUtilities.ShowMessageYesNo(string.Format(
                    FramingLocalizationUtils.GetString("messageTypeNotFoundInProject", "{0}: {1}"), typeInfo.TypeFamilyName, typeInfo.TypeName)) == DialogResult.Yes;
            }

            return symbol;
        }
    }
}
