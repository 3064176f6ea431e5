/*
 * Checks that CustomLoadFamilyDefaultPath.SetAsFirst replaces the Revit library path entry named
 * by the component display name stored in ConfigAppDomain, and leaves the other entries alone.
 */
using System.Collections.Generic;
using Application = Autodesk.Revit.ApplicationServices.Application;
using GarveDex.CommonControls.LoadFamilies;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class LibraryPathTests
{
    [Fact]
    public void ToolFolderReplacesItsOwnEntryAndKeepsTheOthers()
    {
        const string key = "PelreLiaRevitBidExtentionsH40.ComponentDisplayName";
        // The previous value is restored in finally, so other tests see the same component name.
        string component = ConfigAppDomain.GetValue(key, "");
        ConfigAppDomain.SetValue(key, "FloorPlus");
        var app = new Application();
        app.SetLibraryPaths(new Dictionary<string, string> { ["Imperial Library"] = @"C:\Imperial", ["FloorPlus"] = @"C:\Old" });
        try
        {
            new CustomLoadFamilyDefaultPath(app).SetAsFirst(@"D:\Families");
        }
        finally
        {
            ConfigAppDomain.SetValue(key, component);
        }

        var paths = app.GetLibraryPaths();
        // The count stays at two, so the entry is replaced and not added.
        Assert.Equal(2, paths.Count);
        Assert.Equal(@"D:\Families", paths["FloorPlus"]);
        Assert.Equal(@"C:\Imperial", paths["Imperial Library"]);
    }
}
