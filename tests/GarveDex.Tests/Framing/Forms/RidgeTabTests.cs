/*
 * Checks that a beam type name written into the ridge tab's ruleBeamType row reaches
 * RidgeSettings.TypeName after Update, and that the ridge manager offers a single tab.
 */
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class RidgeTabTests
{
    [Fact]
    public void ATypeCopiedIntoTheRidgeTabGoesBackIntoTheRidgeSettings()
    {
        var settings = new RidgeSettings { TypeName = "2x4" };
        var manager = new RidgeVmsManager(null, settings, null, null);
        manager.Create(null, ConfigurationType.Wood, StructuralMaterialType.Wood, null);

        // ExecuteOnRuleParameters hands the tab's rows to the delegate; Update then copies "2x6"
        // over the initial "2x4".
        manager.ExecuteOnRuleParameters(rows => rows.SetValueStringForParameter("ruleBeamType", "2x6"));
        manager.Update();

        Assert.Equal("2x6", settings.TypeName);
        Assert.Single(manager.GetTabs());
    }
}
