/*
 * Resolves, once per process, the component for CurrentComponentId.Id and its installed
 * counterpart from the data loaded by CurrentPackage. It also picks the large image for the main
 * drop-down button. Any first use of the static fields or of SetBitmapForMainButton runs the
 * static constructor, which in turn needs CurrentPackage to have loaded.
 */
using Ac.Products;

namespace GarveDex.Revit.SortAndCope
{
    class CurrentComponent
    {
        public static Component Component;
        public static InstalledComponent InstalledComponent;

        /// <summary>
        /// Throws when the package, the component, the installed package or the installed component
        /// is missing. Because this is a static constructor, the failure makes every later use of
        /// the class throw a TypeInitializationException.
        /// </summary>
        static CurrentComponent()
        {
            if (CurrentPackage.Package == null)
                throw new System.Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);
            if (Component == null)
                throw new System.Exception("Software '" + CurrentComponentId.Id + "' not found in product '"
                    + CurrentPackage.Package.Definition.Id + "')");

            if (CurrentPackage.InstalledPackage == null)
                throw new System.Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);
            if (InstalledComponent == null)
                throw new System.Exception("Installed Software '" + CurrentComponentId.Id + "' not found in product '"
                    + CurrentPackage.InstalledPackage.Id + "')");
        }

        internal static void SetBitmapForMainButton(MenuBuilder.DropDownButton mainButton, bool update)
        {
            // The built-in resource is assigned first, so the button keeps an image if the custom
            // lookup below finds nothing or throws.
            mainButton.LargeImage = Properties.Resources.SC;

            try
            {
                string executablePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The optional ImageFileName parameter is resolved against the folder of the
                // executing assembly. A missing parameter, a missing file or any exception leaves
                // the default image in place.
                string bitmapFileName = Component.Parameters.GetValue("ImageFileName");
                if (bitmapFileName != null)
                {
                    string bitmapFilePath = System.IO.Path.Combine(executablePath, bitmapFileName);
                    if (System.IO.File.Exists(bitmapFilePath))
                    {
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapFilePath);
                        mainButton.LargeImage = bitmap;
                    }
                }
            }
            catch
            {
                
            }

            if (update)
            {
                try
                {
                    System.Drawing.Image newImage = mainButton.LargeImage;
                    // When update is set, the RecommendedUpdate32 badge is drawn onto whichever
                    // image is current, custom or default. The result is then copied into a new
                    // Bitmap.
                    GarveDex.Utilities.ImageUtils.AddUpdateImage(ref newImage, Properties.Resources.RecommendedUpdate32);
                    mainButton.LargeImage = new System.Drawing.Bitmap(newImage);
                    update = true;
                }
                catch
                {

                }
            }
        }
    }
}
