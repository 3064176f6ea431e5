/*
 * Carries one assembly view setup: the workshop manager configuration, its measure (dimensioning)
 * configurations, a list of settings view models, and optionally the Revit assembly instance it is
 * bound to, which the two-argument constructor leaves null.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

    public class AssemblyViewInstanceConfig
    {
		/// <summary>
		/// A public parameterless constructor lets XmlSerializer create the object; all properties
		/// then stay at their defaults until set.
		/// </summary>
		public AssemblyViewInstanceConfig () { }

		public AssemblyViewInstanceConfig(DefaultWorkShopmanager configuration, List<MeasureConfiguration> smartDimensionsConfigurations)
			: this(configuration, null, smartDimensionsConfigurations)
		{
		}

		public AssemblyViewInstanceConfig(DefaultWorkShopmanager configuration, Autodesk.Revit.DB.AssemblyInstance element, List<MeasureConfiguration> smartDimensionsConfigurations)
		{
			Configuration = configuration;
			Element = element;
			SmartDimensionsConfigurations = smartDimensionsConfigurations;
		}
        public DefaultWorkShopmanager Configuration { get; set; }
        public List<SmartAssembliesSettingsVM> DimensionConfigurations { get; set; }
        public List<MeasureConfiguration> SmartDimensionsConfigurations { get; set; } // Smart Assemlby Dimensioning config
		public bool IsInstanceConfiguration { get; set; } = false;
		/// <summary>
		/// Excluded from XML, so a deserialized config has no Element until one is assigned again.
		/// </summary>
		[XmlIgnore]
		public Autodesk.Revit.DB.AssemblyInstance Element { get; set; }
	}
