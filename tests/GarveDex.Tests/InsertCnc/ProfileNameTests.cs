/*
 * Tests how ProfileNameSettings names the profile for a machine and a member type: a fixed
 * standard name per machine, the type's size or its name plus a suffix, or a custom name.
 */
using Autodesk.Revit.DB;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using Xunit;

namespace GarveDex.Tests.InsertCnc;

public class ProfileNameTests
{
    [Fact]
    public void ProfileIsNamedByTheMachineTheSizeOfTheTypeOrTheCustomName()
    {
        var doc = new Document();
        var type = doc.Add(new FamilySymbol { Name = "350S162-43" });
        // FM bf and FM d are stored in feet, as 41.3 mm and 89 mm.
        type.AddParameter(new Parameter(new InternalDefinition("FM bf"), StorageType.Double, 41.3 / 304.8));
        type.AddParameter(new Parameter(new InternalDefinition("FM d"), StorageType.Double, 89 / 304.8));

        var standard = new ProfileNameSettings();
        Assert.Equal("DEFAULT_PROFILE", standard.GetProfileName(CncType.Howick, type, true));
        Assert.Equal("STANDARD PROFILE", standard.GetProfileName(CncType.HowickV2, type, true));
        Assert.Equal("", standard.GetProfileName(CncType.Pinnacle, type, true));

        var bySize = new ProfileNameSettings { IsStandardProfile = false, IsProfileSize = true, ProfileSizeSuffix = "-C" };
        // By size, the dimensions are written in mm with two decimals, bf then d, joined by X and
        // followed by the suffix; with the flag false, the type name takes their place; with no
        // type, the name is empty.
        Assert.Equal("41.30X89.00-C", bySize.GetProfileName(CncType.Howick, type, true));
        Assert.Equal("350S162-43-C", bySize.GetProfileName(CncType.Howick, type, false));
        Assert.Equal("", bySize.GetProfileName(CncType.Howick, null, true));

        var custom = new ProfileNameSettings { IsStandardProfile = false, IsCustom = true, CustomProfileName = "P1" };
        Assert.Equal("P1", custom.GetProfileName(CncType.Howick, type, true));
    }
}
