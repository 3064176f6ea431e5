/*
 * Forces the static setup of the package and component holders by reading their identifiers, so
 * that any failure there turns into a message, an exception dialog and a false result.
 */
using GarveDex.LoggingUtility.ExceptionHandlingForms;
using System;
using System.Windows.Forms;

namespace GarveDex.Revit.FloorPlus
{
    internal class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            try
            {
                // Reading these fields runs the CurrentPackage and CurrentComponent static
                // constructors; an exception thrown there reaches the catch below wrapped in a
                // TypeInitializationException.
                string csid1 = CurrentPackage.Package.Definition.Id;
                string csiid1 = CurrentPackage.InstalledPackage.Id;

                string csid = CurrentComponent.Component.Definition.Id;
                string csiid = CurrentComponent.InstalledComponent.Id;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
                ExceptionHandler.Show(ex);
                return false;
            }
        }
    }
}
