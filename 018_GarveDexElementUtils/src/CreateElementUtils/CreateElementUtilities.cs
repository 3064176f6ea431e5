using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.CreateElementUtils
{
    public static class CreateElementUtilities
    {
        /// <summary>
        /// Activates the family type so that instances of it can be placed.
        /// </summary>
        public static void ActivateSymbolIfNeeded(this FamilySymbol symbol)
        {
            if (symbol != null && !symbol.IsActive)
            {
                symbol.Activate();
            }
        }
    }
}
