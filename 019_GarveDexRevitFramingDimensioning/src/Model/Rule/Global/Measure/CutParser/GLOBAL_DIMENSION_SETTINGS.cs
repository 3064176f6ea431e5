/*
 * Holds process-wide switches for dimensioning as public static fields that any caller can read or
 * overwrite, so a value set in one place affects every later reader. SetCurrentConfigurationT4R
 * derives the T4R flags and CheckParameters from a configuration name. The category helpers turn
 * the single ValidCategoriesForAssembly list into either Category objects for a document or a set
 * of raw category ids. UseFrontViewFliping decides from an element's category whether front-view
 * flipping applies.
 */
#region Namespaces

using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using GarveDex.Utilities.Extensions;

#endregion // Namespaces

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser
{
    public static class GLOBAL_DIMENSION_SETTINGS
    {
        public static bool TRY_TO_FIX_TEXNOTE_WIDTH_2015BUG = false;
        //Shape dimension in one line?
        public static bool SHAPE_DIMENSIONS_IN_ONE_LINE = true;

        /// <summary>
        /// Property over the public field _currentConfigIsT4R, so writing either one changes what
        /// the other reports.
        /// </summary>
        public static bool CurrentConfigIsT4R
        {
            get
            {
                return _currentConfigIsT4R;
            }
            set
            {
                _currentConfigIsT4R = value;
            }
        }
        public static bool _currentConfigIsT4R = false;
        public static bool CurrentConfigIsT4R_Solid = false;

        public static bool CheckParameters = true;
        public static double DEPTH_DELTA = 0.0032808399;
        /// <summary>
        /// Returns true for structural columns, structural framing, structural connections,
        /// casework, generic models and columns. Structural foundations count only when the element
        /// is a FamilyInstance. Category ids are compared as longs through IntOrLong. Any
        /// exception, such as a null element or a null Category, is swallowed and yields false.
        /// </summary>
        public static bool UseFrontViewFliping(Element mainElement)
        {
            try
            {
                if (
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralColumns ||
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming ||
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructConnections ||
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Casework ||
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel ||
                    mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Columns ||
                    (mainElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFoundation
                     && mainElement is FamilyInstance)
                )
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Each prefix is matched with its trailing space and is case-sensitive. "t4rs " does not
        /// begin with "t4r ", so solid names need the override at the end to set
        /// CurrentConfigIsT4R. For example, "t4rs x1" gives Solid true and CheckParameters false,
        /// and then T4R true. "t4r abc" gives T4R true, Solid false and CheckParameters true. A
        /// null name throws on the first StartsWith; the exception is swallowed and all flags stay
        /// unchanged.
        /// </summary>
        public static void SetCurrentConfigurationT4R(string configurationName)
        {
            try
            {
                CurrentConfigIsT4R = configurationName.StartsWith("t4r ");
                CurrentConfigIsT4R_Solid = configurationName.StartsWith("t4rs ");
                CheckParameters = !configurationName.StartsWith("t4rs x") && !configurationName.StartsWith("t4r x");
                if (CurrentConfigIsT4R_Solid)
                    CurrentConfigIsT4R = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shared source for GetValidCategoriesForAssembly and GetAllowedCategoryHashSet, so
        /// changing an entry changes both results; as a public mutable list it can also be changed
        /// at run time.
        /// </summary>
        public static List<BuiltInCategory> ValidCategoriesForAssembly = new List<BuiltInCategory>()
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,

            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_StructuralFoundation,
            BuiltInCategory.OST_StructConnections,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_Columns,

            BuiltInCategory.OST_Parts,
            BuiltInCategory.OST_Rebar,
            BuiltInCategory.OST_CurtainWallPanels,

            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_Casework,
            BuiltInCategory.OST_MechanicalEquipment,
        };

        /// <summary>
        /// Takes the list from GetValidCategoriesForAssembly and appends the document's Assemblies
        /// category when the document returns one. A failure in that lookup is swallowed, and the
        /// list is returned without it.
        /// </summary>
        public static List<Category> GetCategoriesForSharedParameters(Document doc)
        {
            List<Category> validCategories = GetValidCategoriesForAssembly(doc);
            try
            {
                Category assembliesCategory = doc.Settings.Categories[BuiltInCategory.OST_Assemblies];
                if (assembliesCategory != null)
                    validCategories.Add(assembliesCategory);
            }
            catch
            {
            }
            return validCategories;
        }
        /// <summary>
        /// Looks up each listed built-in category in the document's settings and keeps the ones
        /// found, in list order. Unlike GetAllowedCategoryHashSet, it ignores AllowGenericModel.
        /// Null lookups are skipped, and an exception stops the loop but still returns what was
        /// gathered so far.
        /// </summary>
        public static List<Category> GetValidCategoriesForAssembly(Document doc)
        {
            List<Category> validCategories = new List<Category>();
            try
            {
                foreach (BuiltInCategory category in ValidCategoriesForAssembly)
                {
                    if (category == BuiltInCategory.OST_GenericModel)
                    {
                        Category genericModel = doc.Settings.Categories[category];
                        if (genericModel != null)
                            validCategories.Add(genericModel);
                    }
                    else
                    {
                        Category genericModel = doc.Settings.Categories[category];
                        if (genericModel != null)
                            validCategories.Add(genericModel);
                    }
                }
            }
            catch
            {
            }
            return validCategories;
        }
        public static bool AllowGenericModel = true;
        /// <summary>
        /// Builds the id set from ValidCategoriesForAssembly without a document. GenericModel is
        /// left out when AllowGenericModel is false, and every other listed category is included.
        /// </summary>
        public static HashSet<long> GetAllowedCategoryHashSet()
        {
            HashSet<long> valid = new HashSet<long>();
            foreach (BuiltInCategory builtCategory in ValidCategoriesForAssembly)
            {
                if ((long)builtCategory == (long)BuiltInCategory.OST_GenericModel)
                {
                    if (AllowGenericModel)
                    {
                        valid.Add((long)builtCategory);
                    }
                }
                else
                {
                    valid.Add((long)builtCategory);
                }
            }
            return valid;
        }
        public static bool CUT_CHANGES_02_26 = true;

        public static bool INCLUDE_ONLY_PLANARFACES_IN_CUTS = false;

        public static bool EXCLUDE_DIMESIONS_EQUAL_TO_GABARIT = true;

        public static bool JOIN_FRONT_BACK_METAL_DETAILS = true;

        public static bool USE_VIEW_GEOMETRY_ONLY_FOR_SECTION_VIEWS = true;

        public static bool REBARS_ENABLE_STIRRUPS = true;

        public static bool USE_SINGLE_SOLID_WITH_MAX_VOLUME = true;

        public static bool STANDART_CUT_AND_FROM_TWO_FACES = true;

        public static bool CLOSE_ASSEMBLY_VIEWS = true;

        public static bool EL_FRONT_CUTS_DIMENSIONS = true;
        public static bool EL_FRONT_CASTIN_DIMENSIONS = true;
        public static bool EL_TOP_CUTS_DIMENSIONS = true;
        public static bool EL_TOP_CASTIN_DIMENSIONS = true;
        public static bool EL_B_CUTS_DIMENSIONS = true;
        public static bool EL_B_CASTIN_DIMENSIONS = true;
    }
}
