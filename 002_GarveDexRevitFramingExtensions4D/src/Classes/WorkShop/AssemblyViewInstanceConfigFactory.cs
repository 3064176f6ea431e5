/*
 * Builds assembly view configs either from a given workshop manager or from an assembly instance;
 * for the latter it looks up the manager by the configuration name stored on the assembly and
 * binds the result to that assembly.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;

    public class AssemblyViewInstanceConfigFactory
    {		
		public AssemblyViewInstanceConfigFactory()
        {

        }
		public AssemblyViewInstanceConfig Create(DefaultWorkShopmanager workshopConf, List<MeasureConfiguration> allSaDimensioningConfigs)
        {
            // The config keeps only the list GetDistinctDimensionConfigs returns from
            // allSaDimensioningConfigs, not the full list passed in.
            List<MeasureConfiguration> defaultDimensionsConfig = workshopConf.AssemblyViewsConfig.GetDistinctDimensionConfigs(allSaDimensioningConfigs);
			return new AssemblyViewInstanceConfig(workshopConf, defaultDimensionsConfig);
		}
		public AssemblyViewInstanceConfig CreateInstanceConfiguration(Autodesk.Revit.DB.AssemblyInstance assembly)
		{
			AssemblyInfo assemblyInfo = AssemblyInfo.Get(assembly);
			DefaultWorkShopmanager defaultWorkShopmanager = FramingExtensions4D.Classes.WorkShop.Managers.WorkShopmanagerBase.Get(assemblyInfo.ConfigurationName);
			// An unknown configuration name gives a null manager, and the method then returns
			// null, so callers must check the result.
			AssemblyViewInstanceConfig instanceConfig = defaultWorkShopmanager != null ? Create(defaultWorkShopmanager, SmartAssembliesCache.GetAllDimensioningConfigsFullV2()) : null;
			if (instanceConfig != null)
			{
				instanceConfig.Element = assembly;
				instanceConfig.IsInstanceConfiguration = true;
			}
			return instanceConfig;
		}
	}
