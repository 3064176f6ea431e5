using System;
using System.IO;
using System.Linq;
using Forms = System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class StartTests
{
    static UIControlledApplication NewApplication() => new UIControlledApplication(new ControlledApplication(), new AddInId(Guid.NewGuid()));

    static void AssertJoinedToCommands(RibbonItem item)
    {
        var buttons = item is PulldownButton pulldown ? pulldown.GetItems().ToList() : new[] { (PushButton)item }.ToList();
        foreach (var button in buttons)
            Assert.True(typeof(IExternalCommand).IsAssignableFrom(typeof(GarveDex.Revit.FloorPlus.Core).Assembly.GetType(button.ClassName)), button.ClassName);
    }

    [Fact]
    public void FloorPlusStartBuildsItsPanelOnThePackageTab()
    {
        var application = NewApplication();
        Assert.Equal(Result.Succeeded, new GarveDex.Revit.FloorPlus.Applications.StartUp().OnStartup(application));

        var panel = Assert.Single(application.GetRibbonPanels("GarveDex"));
        Assert.Equal("FloorPlus", panel.Name);
        Assert.Equal(new[] { "FrameWallEnds", "cShowAdditionalElementsFloatingMenuRibbon", "cModifyFrame", "cEditElements", "cUpdateFrame", "cDeleteFrame", "cModify",
            "cShowSelectElementsFloatingMenu", "SplitParts", "NumberElements", "CreateAssembly", "cWallLink", "cConfigs", "cSettings" }, panel.GetItems().Select(i => i.Name));
        foreach (var item in panel.GetItems())
            AssertJoinedToCommands(item);
        Assert.Equal(Result.Succeeded, new GarveDex.Revit.FloorPlus.Applications.StartUp().OnShutdown(application));
    }

    [Fact]
    public void WithoutProductDataTheStartFailsAndBuildsNoRibbon()
    {
        var domain = AppDomain.CreateDomain("NoProductData", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData(Ac.Products.Package.DataFileKey, Path.Combine(Path.GetTempPath(), "no-such-products.ini"));
            domain.DoCallBack(StartWithoutProductData);
            Assert.Equal("Failed, 0 tabs", domain.GetData("outcome"));
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    static void StartWithoutProductData()
    {
        var application = NewApplication();
        var closer = new Forms.Timer { Interval = 200 };
        closer.Tick += (s, e) => Forms.Application.OpenForms.Cast<Forms.Form>().ToList().ForEach(f => f.Close());
        closer.Start();
        var result = new GarveDex.Revit.FloorPlus.Applications.StartUp().OnStartup(application);
        closer.Stop();
        AppDomain.CurrentDomain.SetData("outcome", result + ", " + application.GetRibbonTabs().Count + " tabs");
    }

    [Fact]
    public void FloorPlusCommandEndsInTheLicenceRefusal()
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            var message = "";
            var result = new GarveDex.Revit.FloorPlus.Commands.cFrameWallEnds().Execute(new ExternalCommandData(new UIApplication(new Autodesk.Revit.ApplicationServices.Application())), ref message, new ElementSet());
            Assert.Equal(Result.Failed, result);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("$messageLicenceRefused", output.ToString());
    }
}
