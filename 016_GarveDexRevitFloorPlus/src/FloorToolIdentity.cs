/*
 * Sets up and tears down the shared global state for the floor tool. SetStaticFields marks the
 * frame host as a floor, turns off the wall-draw-direction rotation and hands the component's
 * FramingType to the common framing setup. For a concrete framing type it also switches the tool
 * type to Concrete. UnSetStaticFields reverses the common setup and restores the rotation setting.
 */
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FloorPlus
{
    /// <summary>
    /// Class FloorToolIdentity.
    /// </summary>
    internal class FloorToolIdentity
    {
        /// <summary>
        /// Sets the static fields.
        /// </summary>
        /// <param name="doc">The document.</param>
        public static void SetStaticFields(Document doc)
        {
            // These two assignments come before the try block, so they hold even if reading
            // FramingType or the common setup throws.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION = false;
            // The empty catch swallows any failure here, and VersionMinor below is still assigned.
            try
            {
                var framingType = CurrentComponent.Component.Parameters.GetValue("FramingType");
                FramingToolIdentity.SetStaticFields(doc, framingType);
                // Comparing the lowercased value lets "Concrete" or "CONCRETE" also select the
                // concrete type. A null FramingType would throw at this point and end up in the
                // catch.
                if (framingType.ToLower() == "concrete")
                {
                    GLOBAL_STATE.WPT = WallPlusType.Concrete;
                }
            }
            catch
            {
            }

            GLOBAL_STATE.VersionMinor = CurrentPackage.Package.VersionMinor;
        }

        /// <summary>
        /// Unsets the static fields.
        /// </summary>
        public static void UnSetStaticFields()
        {
            FramingToolIdentity.UnSetStaticFields();
            // Restores the true value that SetStaticFields set to false.
            GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION = true;
        }
    }
}
