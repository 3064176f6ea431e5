/*
 * Writes an INI-style product data file to a temporary path and points Package.DataFileKey in the
 * application domain at it. It then checks what Package.Load and
 * InstalledPackageAnalizer.GetInstalledPackage read from that file. The finally block clears the
 * domain data and deletes the file, so other tests in the Start collection see no package left
 * over.
 */
using System;
using System.IO;
using Ac.Products;
using Xunit;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class ProductsTests
{
    [Fact]
    public void DataFileGivesThePackageItsComponentsAndTheirParameters()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        File.WriteAllLines(path, new[]
        {
            "; comment = not a value", "[Package]", "Id = P", "VersionMajor = 2", "VersionMinor = 3", "VersionBuild = 4", "RibbonTabName = Tab",
            "[Component C1]", "DisplayName = First", "FramingType = Steel", "", "[Component C2]", "DisplayName = Second"
        });
        try
        {
            AppDomain.CurrentDomain.SetData(Package.DataFileKey, path);
            var package = Package.Load();
            // The version parts 2, 3 and 4 join to "2.3.4". The semicolon line is a comment, so
            // "comment" is no parameter.
            Assert.Equal(("P", "2.3.4", "Tab", null), (package.Definition.Id, package.DisplayVersion, package.Parameters.GetValue("RibbonTabName"), package.Parameters.GetValue("comment")));
            Assert.Equal(("First", "Steel"), (package.Components.GetComponent("C1").DisplayName, package.Components.GetComponent("C1").Parameters.GetValue("FramingType")));
            Assert.Null(package.Components.GetComponent("C2").Parameters.GetValue("FramingType"));
            Assert.Null(package.Components.GetComponent("C3"));

            var installed = InstalledPackageAnalizer.GetInstalledPackage(package, Path.Combine("/opt", "addins", "GarveDex.dll"));
            // The installed component's program location is the folder of the assembly path passed
            // in.
            Assert.Equal(Path.Combine("/opt", "addins"), installed.InstalledComponents.GetInstalledComponent("C2").ProgramLocation);
            Assert.Null(installed.InstalledComponents.GetInstalledComponent("C3"));

            // Pointing the key at a file that does not exist makes Load return null.
            AppDomain.CurrentDomain.SetData(Package.DataFileKey, path + ".missing");
            Assert.Null(Package.Load());
        }
        finally
        {
            AppDomain.CurrentDomain.SetData(Package.DataFileKey, null);
            File.Delete(path);
        }
    }
}
