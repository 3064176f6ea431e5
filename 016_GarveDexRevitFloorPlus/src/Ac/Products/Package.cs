using System;
using System.IO;

namespace Ac.Products
{
    /// <summary>
    /// A product package: its definition, its components and their parameters, as the product data file
    /// (Products.ini, installed next to the program) describes them.
    /// </summary>
    public class Package
    {
        /// <summary>
        /// AppDomain data key of the product data file's path; where it is not set, Products.ini next to
        /// this assembly is read.
        /// </summary>
        public const string DataFileKey = "Ac.Products.DataFile";

        public PackageDefinition Definition { get; } = new PackageDefinition();
        public string DisplayName { get; set; }
        public int VersionMinor { get; set; }
        public int VersionBuild { get; set; }
        public string DisplayVersion => Definition.VersionMajor + "." + VersionMinor + "." + VersionBuild;
        public Parameters Parameters { get; } = new Parameters();
        public Components Components { get; } = new Components();

        public static string DataFilePath =>
            AppDomain.CurrentDomain.GetData(DataFileKey) as string
            ?? Path.Combine(Path.GetDirectoryName(typeof(Package).Assembly.Location), "Products.ini");

        /// <summary>
        /// Reads the product data file; null where there is none.
        /// </summary>
        public static Package Load()
        {
            var path = DataFilePath;
            return File.Exists(path) ? ProductDataFile.Read(File.ReadAllLines(path)) : null;
        }
    }

    public class PackageDefinition
    {
        public string Id { get; set; }
        public int VersionMajor { get; set; }
        public string Solution { get; set; }
    }
}
