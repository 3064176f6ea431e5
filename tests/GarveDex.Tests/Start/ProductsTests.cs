using System;
using System.IO;
using Ac.Products;
using Xunit;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class ProductsTests
{
    static Package LoadFrom(string path)
    {
        AppDomain.CurrentDomain.SetData(Package.DataFileKey, path);
        try
        {
            return Package.Load();
        }
        finally
        {
            AppDomain.CurrentDomain.SetData(Package.DataFileKey, null);
        }
    }

    [Fact]
    public void ShippedProductDataHoldsBothAddInsAndTheirParameters()
    {
        var package = Package.Load();

        Assert.Equal("GarveDex", package.Parameters.GetValue("RibbonTabName"));
        Assert.Equal("Wood", package.Components.GetComponent("2297E6A7-F169-4F68-BCE2-FDA4CC33B25D").Parameters.GetValue("FramingType"));
        Assert.Equal("SortAndCope", package.Components.GetComponent("CG").DisplayName);
        Assert.Null(package.Components.GetComponent("CG").Parameters.GetValue("FramingType"));
        Assert.Null(package.Components.GetComponent("unknown"));
    }

    [Fact]
    public void PackageSectionFillsTheDefinitionAndOtherKeysBecomeParameters()
    {
        var file = Path.GetTempFileName();
        File.WriteAllLines(file, new[]
        {
            "; comment = not a parameter", "[Package]", "Id = P", "VersionMajor = 2", "VersionMinor = 3", "VersionBuild = 4", "Logo = a.png",
            "[Component C1]", "DisplayName = One", "Key = x = y"
        });

        var package = LoadFrom(file);

        Assert.Equal("P", package.Definition.Id);
        Assert.Equal("2.3.4", package.DisplayVersion);
        Assert.Equal(new[] { "Logo" }, package.Parameters.ConvertAll(p => p.Key));
        Assert.Equal("x = y", package.Components.GetComponent("C1").Parameters.GetValue("Key"));
        var installed = InstalledPackageAnalizer.GetInstalledPackage(package, Path.Combine(Path.GetTempPath(), "GarveDex.dll"));
        Assert.Equal(Path.GetDirectoryName(Path.Combine(Path.GetTempPath(), "x")), installed.InstalledComponents.GetInstalledComponent("C1").ProgramLocation);
        Assert.Null(installed.InstalledComponents.GetInstalledComponent("C2"));
    }

    [Fact]
    public void NoProductDataFileGivesNoPackage()
    {
        Assert.Null(LoadFrom(Path.Combine(Path.GetTempPath(), "no-such-products.ini")));
    }
}
