/*
 * Loads the product package in a static constructor, once per process. It then finds the installed
 * package matching the executing assembly's location. A null from either step throws, so the type
 * fails to initialize, and CurrentComponent and the check method report that failure.
 */
using System;
using System.Windows.Forms;
using Ac.Products;
using GarveDex.ElementUtils;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.SortAndCope
{
    class CurrentPackage
    {
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;

        static CurrentPackage()
        {
            Package = Package.Load();
            if(Package == null)
                throw new System.Exception("Failed to load product information for software '" + CurrentComponentId.Id +"')");
            // The installed package is matched using the location of this add-in's assembly, not
            // the host process.
            InstalledPackage = Ac.Products.InstalledPackageAnalizer.GetInstalledPackage(Package, System.Reflection.Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null)
                throw new System.Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
        }
    }
}
