using System.Collections.Generic;
using System.IO;

namespace Ac.Products
{
    /// <summary>
    /// A package as it is installed: where its programs are.
    /// </summary>
    public class InstalledPackageBase
    {
        public string Id { get; set; }
        public string ProgramLocation { get; set; }
        public InstalledComponents InstalledComponents { get; } = new InstalledComponents();
    }

    public class InstalledComponent
    {
        public string Id { get; set; }
        public string ProgramLocation { get; set; }
        public string LibraryLocation { get; set; }
    }

    public class InstalledComponents : List<InstalledComponent>
    {
        public InstalledComponent GetInstalledComponent(string id)
        {
            return Find(x => x.Id == id);
        }
    }

    public static class InstalledPackageAnalizer
    {
        /// <summary>
        /// The package as installed in the folder of <paramref name="assemblyLocation"/>: each of its
        /// components has its programs there.
        /// </summary>
        public static InstalledPackageBase GetInstalledPackage(Package package, string assemblyLocation)
        {
            var folder = Path.GetDirectoryName(assemblyLocation);
            var installed = new InstalledPackageBase { Id = package.Definition.Id, ProgramLocation = folder };
            foreach (var component in package.Components)
            {
                installed.InstalledComponents.Add(new InstalledComponent { Id = component.Definition.Id, ProgramLocation = folder });
            }
            return installed;
        }
    }
}
