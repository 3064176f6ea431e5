using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

/// <summary>
/// The shop-drawing configuration window's assembly views tab as its Save stores it (WPF doesn't run under Mono: the
/// rows' smart tags, refreshed as EditTagging does after the smart-tags panel, and the configuration's save and
/// read-back into the configurations box are what the window hands on to).
/// </summary>
public class ShopDrawingConfigurationWindowTests
{
    [Fact]
    public void AViewsSmartTagsChosenAfterTheSmartTagsPanelAreSavedWithItsConfigurationAndListedAgain()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var doc = new Document();
            var studs = Guid.NewGuid().ToString();
            Directory.CreateDirectory(TaggingRepository.GetPath());
            new XElement("TaggingConfiguration", new XElement("Name", "Studs"), new XElement("ID", studs)).Save(Path.Combine(TaggingRepository.GetPath(), "Studs.xml"));
            new DefaultWorkShopmanager
            {
                ConfigurationName = "Floors",
                AssemblyViewsConfig = new AssemblyViewConfig { AssemblyViewConfigItems = new List<AssemblyViewConfigItem> { new(RevitAssemblyViewType.CreatePartList, true, "Parts") { DimensioningTemplate = new DimensioningConfigItem() } } }
            }.Persist();
            // the configurations box, as ConfigManager fills it
            var config = (DefaultWorkShopmanager)Assert.Single(AssemblyViewConfigRepository.GetRepository(doc).GetConfigBaseInfo(doc));

            // EditTagging after the smart-tags panel, then the row's smart tags box and Save
            config.AssemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(doc);
            var row = config.AssemblyViewsConfig.AssemblyViewConfigItems[0];
            row.TaggingTemplate.TaggingGUID.GUID = row.TaggingTemplate.AllTemplates.Single(x => x.Name == "Studs").GUID;
            Assert.True(config.Persist(""));

            var listed = (DefaultWorkShopmanager)Assert.Single(AssemblyViewConfigRepository.GetRepository(doc).GetConfigBaseInfo(doc));
            var tags = listed.AssemblyViewsConfig.AssemblyViewConfigItems.Single(x => x.ViewName == "Parts").TaggingTemplate;
            Assert.Equal(("Floors", studs, "Studs"), (listed.ConfigurationName, tags.TaggingGUID.GUID, tags.TaggingGUID.Name));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
