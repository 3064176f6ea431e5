using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using System.Linq;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// Switches of the framing engine that hold for the whole session, and the document it works on.
    /// </summary>
    public static class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The document that the running command works on.
        /// </summary>
        public static Document DocumentStatic { get; set; }

        /// <summary>
        /// The framing types of the document that the running command frames with.
        /// </summary>
        public static BeamTypesCahce GlobalBeamsCache { get; set; }

        /// <summary>
        /// The detail types of the document that the running command places.
        /// </summary>
        public static BeamTypesCahce GlobalDetailsStatic { get; set; }

        /// <summary>
        /// The settings trees open all their nodes, also those that the running tool does not use.
        /// </summary>
        public static bool OPEN_ALL_TREE = false;

        /// <summary>
        /// Changes update only the frames they touch instead of framing the whole host anew.
        /// </summary>
        public static bool UseShortUpdateWerePossible = true;

        public static bool USE_WEAK_EVENTS = true;

        public static bool TEMPORARY_FIND_TYPES_BY_ID = false;

        /// <summary>
        /// Walls turn their frame by their draw direction; floors (FloorToolIdentity) set it off and
        /// the configuration offers the 180 degree turn instead.
        /// </summary>
        public static bool ROTATE180_BY_WALL_DRAW_DIRECTION = true;

        public static bool ROTATE180_READONLY_WOOD = false;

        public static bool IsRotate180Visible()
        {
            return !ROTATE180_BY_WALL_DRAW_DIRECTION;
        }

        public static bool IsSmartAssemblies { get; set; }

        public static bool IsSmartAssembliesTool { get; set; }

        public static bool EnableMainAssemblyAndCopiesMode { get; set; }

        public static bool SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE { get; set; }

        public static bool ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED = true;

        public static bool USE_SHEET_NUMBER_POSTFIX = false;

        public static bool UseFramingDimensioningSystem = true;

        public static bool CREATE_SAME_ASSEMBLIES = false;

        public static bool CALCULATE_ASSEMBLY_MASS = true;

        /// <summary>
        /// Name of the assembly parameter that holds the name of the configuration it was made with.
        /// </summary>
        public static string SDC = "SDC";

        /// <summary>
        /// Length of a range that the configuration ranges add after their last one.
        /// </summary>
        public static double NewRangeStep = 2.0;

        public static bool EnableLinkToConfiguration = true;

        public static bool LOCK_MATERIAL = false;

        public static bool DEPTH_OF_BEAM_IS_ALWAYS_READONLY = false;

        /// <summary>
        /// The configuration window filters the offered types by the types filter.
        /// </summary>
        public static bool ActivateTypesFilter { get; set; }

        /// <summary>
        /// The layer types that the running tool does not frame: the Ralvolix tool has no sheathing.
        /// </summary>
        public static List<FrameLayerType> GetDisabledLayerTypes()
        {
            var disabled = new List<FrameLayerType>();
            if (GLOBAL_STATE.IsRalvolixTool)
                disabled.Add(FrameLayerType.Sheeting);
            return disabled;
        }

        /// <summary>
        /// The proficiency level the user chose in the smart dimensions configuration window.
        /// </summary>
        public static GarveDex.CommonControls.UI.UserProficiencyLevel UserProficiencySmartDimensions { get; set; }

        /// <summary>
        /// The document that the running command works on holds a framing (beam) type.
        /// </summary>
        public static bool IsAnyBeamPresent()
        {
            return DocumentStatic != null && new FilteredElementCollector(DocumentStatic)
                .OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsElementType().Any();
        }

        /// <summary>
        /// As <see cref="IsAnyBeamPresentIfNoPromptToLoad"/>; the details' types (made where none are given) become the
        /// tool's details (<see cref="GlobalDetailsStatic"/>).
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(Document doc, ref BeamTypesCahce globalDetails)
        {
            globalDetails ??= DefaultSettingsUtilities.InitMaterialClassTypes(doc);
            GlobalDetailsStatic = globalDetails;
            return IsAnyBeamPresentIfNoPromptToLoad(doc);
        }

        /// <summary>
        /// The document holds a framing (beam) type; where it holds none the user is told to load the framing
        /// families (cLoadFamiliesAndSchedules) first.
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoad(Document doc)
        {
            DocumentStatic = doc;
            if (IsAnyBeamPresent())
            {
                return true;
            }

            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageNoFramingTypesLoadFamilies"), System.Windows.Forms.MessageBoxIcon.Warning);
            return false;
        }
    }
}
