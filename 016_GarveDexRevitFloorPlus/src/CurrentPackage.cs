/*
 * Loads the package description the first time the type is used, then resolves the installed view
 * of it from the executing assembly's location. A null result at either step throws, so callers
 * see a TypeInitializationException rather than null fields. CurrentComponent reads both fields
 * during its own setup.
 */
using Ac.Products;
using System;
using System.Reflection;

namespace GarveDex.Revit.FloorPlus
{
    internal class CurrentPackage
    {
        public static Package Package;                      // all components of the package
        public static InstalledPackageBase InstalledPackage;    // installed components view of the package

        static CurrentPackage()
        {
            Package = Package.Load();

            if (Package == null)
            {
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            }

            // The installed package is matched by the file location of the executing assembly, so
            // the result depends on where this assembly was loaded from.
            InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }
        }
    }
}
