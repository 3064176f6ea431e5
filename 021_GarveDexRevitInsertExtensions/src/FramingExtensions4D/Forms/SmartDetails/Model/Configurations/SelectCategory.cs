/*
 * Lists the category choices for a detail and maps each one to Revit built-in categories.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The category of the details a rule places.
    /// </summary>
    public enum SelectCategory
    {
        Default,
        StructuralFraming,
        MechanicalEquipment,
        FabricationPart,
        allcategories,
        structuralconnections
    }

    public static class SelectCategoryExtensions
    {
        /// <summary>
        /// Returns a new list on each call; Default, allcategories and structuralconnections fall
        /// to the default case and give an empty list.
        /// </summary>
        public static List<BuiltInCategory> ToBuiltinCategories(SelectCategory selectCategory)
        {
            switch (selectCategory)
            {
                case SelectCategory.StructuralFraming:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming };
                case SelectCategory.MechanicalEquipment:
                    return new List<BuiltInCategory> { BuiltInCategory.OST_MechanicalEquipment };
                case SelectCategory.FabricationPart:
                    // FabricationPart is matched by the fabrication hangers category alone, not by
                    // fabrication parts in general.
                    return new List<BuiltInCategory> { BuiltInCategory.OST_FabricationHangers };
                default:
                    return new List<BuiltInCategory>();
            }
        }
    }
}
