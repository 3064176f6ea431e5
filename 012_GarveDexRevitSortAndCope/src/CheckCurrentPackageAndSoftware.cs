/*
 * Checks that the package and component information can be loaded before the add-in uses it. On
 * any failure it shows a reinstall message and the exception details, then returns false.
 */
using Ac.Products;
using System;
using System.Windows.Forms;

namespace GarveDex.Revit.SortAndCope
{
    class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            try
            {
                // Reading each Id forces the static constructors of CurrentPackage and
                // CurrentComponent to run, so whatever they throw is caught below.
                string id = CurrentPackage.Package.Definition.Id;
                id = CurrentPackage.InstalledPackage.Id;
                id = CurrentComponent.Component.Definition.Id;
                id = CurrentComponent.InstalledComponent.Id;
                return true;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
                GarveDex.LoggingUtility.ExceptionHandlingForms.ExceptionHandler.Show(ex);
                return false;
            }
        }
    }
}
