/*
 * Finds this software's component in the loaded package, and its installed counterpart, the first
 * time the type is used, then derives a Data folder under the installed program location. Because
 * it reads CurrentPackage, that type's static setup runs first, and any failure there stops this
 * one too. SetBitmapForMainButton gives a drop-down button its default images and can replace the
 * large one with a file named by a component parameter. When asked, it combines the large image
 * with an update image, and a failure in either step leaves whatever image was already set.
 */
using Ac.Products;
using GarveDex.Utilities;
using System;
using System.IO;
using System.Reflection;

namespace GarveDex.Revit.FloorPlus
{
    internal class CurrentComponent
    {
        public static Component Component = null;
        public static InstalledComponent InstalledComponent = null;
        public static string ProgramDataFolder = null;

        /// <summary>
        /// A throw here becomes a TypeInitializationException, and after that every later access to
        /// this type fails the same way.
        /// </summary>
        static CurrentComponent()
        {
            if (CurrentPackage.Package != null)
            {
                Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);

                if (Component == null)
                {
                    throw new Exception("Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.Package.Definition.Id + "')");
                }
            }

            else
            {
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            }

            if (CurrentPackage.InstalledPackage != null)
            {
                InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);

                if (InstalledComponent == null)
                {
                    throw new Exception("Installed Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.InstalledPackage.Id + "')");
                }
            }

            else
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }


            // For example, a ProgramLocation of C:\Prog gives C:\Prog\Data.
            ProgramDataFolder = Path.Combine(InstalledComponent.ProgramLocation, "Data");
        }

        internal static void SetBitmapForMainButton(GarveDex.Revit.MenuBuilder.DropDownButton mainButton, bool update)
        {
            // The defaults are set first so the button keeps them if the file lookup below fails
            // or finds nothing.
            mainButton.LargeImage = GarveDex.Revit.FloorPlus.Properties.Resources.wall__32x32;
            mainButton.SmallImage = GarveDex.Revit.FloorPlus.Properties.Resources.FloorPlus16;
            try
            {
                var executingLoc = Assembly.GetExecutingAssembly().Location;
                var dir = Path.GetDirectoryName(executingLoc);
                // The file name is resolved against the folder of the executing assembly, not
                // against ProgramDataFolder.
                var imageFileName = Component.Parameters.GetValue("ImageFileName");
                if (imageFileName != null)
                {
                    var imageFile = Path.Combine(dir, imageFileName);
                    if (File.Exists(imageFile))
                    {
                        var bi = new System.Drawing.Bitmap(imageFile);
                        mainButton.LargeImage = bi;
                    }
                }
            }
            catch
            {
                // just do nothing
            }

            try
            {
                // This works on whichever large image is current, either the default or the one
                // loaded from the file.
                if (update)
                {
                    var image = mainButton.LargeImage;
                    // The image is passed by reference so the helper can replace it, and the
                    // result is then copied into a new Bitmap.
                    ImageUtils.AddUpdateImage(ref image, GarveDex.Revit.FloorPlus.Properties.Resources.RecommendedUpdate32);
                    mainButton.LargeImage = new System.Drawing.Bitmap(image);
                }
            }
            catch
            {
                // just do nothing
            }
        }
    }
}
