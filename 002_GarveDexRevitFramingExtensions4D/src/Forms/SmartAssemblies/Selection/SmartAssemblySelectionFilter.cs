/*
 * Decides which Revit elements a user may pick when selecting smart assemblies. An assembly
 * element passes only if it carries this add-in's extended data. When the constructor flag allows
 * it, a member element also passes if its owning AssemblyInstance carries that data. Revit calls
 * AllowElement for each candidate, and AllowReference accepts every reference, so all filtering
 * happens at element level.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection
{
    public class SmartAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _allowAssemblyNestedElements;

        /** A filter to prevent selection of elements that 
         * neither are an assembly itself
         * nor a member of an assembly
         */
        public SmartAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (elem != null && elem.Category != null)
                {
                    // An element in the assemblies category never reaches the member check, so an
                    // assembly without extended data is rejected even when nested elements are
                    // allowed.
                    if (CategoryUtils.IsElementOfCategory(elem, BuiltInCategory.OST_Assemblies))
                    {
                        if (AssemblyInfo.HasExtendedData(elem))
                        {
                            return true;
                        }
                    }
                    else if (_allowAssemblyNestedElements && elem.AssemblyInstanceId != ElementId.InvalidElementId)
                    {
                        if (CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) is AssemblyInstance ai && AssemblyInfo.HasExtendedData(ai))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
