/*
 * Declares an empty internal class with no members or behavior.
 */
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    internal class TagSymbolsByCategory
    {
    }
}
