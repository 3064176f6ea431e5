/*
 * Holds a versioned list of sheathing trimming settings and picks the one that applies to a given
 * layer. InitNew starts with one default item, and AddMissing fills gaps in each item.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
	#region USING DIRECTIVES

	using ElementUtils;
	using System.Collections.Generic;
	using System.Linq;
	#endregion

	public class SheathingTrimmingConfiguration
	{
		public static int CurrentVersion = 1;

		private int _version = CurrentVersion;
		public int Version
		{
			get => _version;
			set => _version = value;
		}

		private List<SheetingTrimmingConfig> _configItems = new List<SheetingTrimmingConfig>();

		public List<SheetingTrimmingConfig> ConfigItems
		{
			get => _configItems;
			set => _configItems = value;
		}

		public static SheathingTrimmingConfiguration InitNew()
		{
			return new SheathingTrimmingConfiguration()
			{ ConfigItems = new List<SheetingTrimmingConfig>()
				{ SheetingTrimmingConfig.InitNew() }};
		}

		public SheetingTrimmingConfig GetConfigurationByLayerIndex(LayerType layerType, int layerIndex)
		{
			// Find returns the first item with any layer entry valid for this type and index, so
			// list order decides when several items match.
			var configurationForLayerIndex = _configItems.Find(
				configItem => configItem.ValidForLayers.ConfigItems.Any(
					layerUtilization => layerUtilization.IsValidForLayer(layerType, layerIndex)));
			// With no match, callers get SheetingTrimmingConfig.Empty instead of null.
			return configurationForLayerIndex ?? SheetingTrimmingConfig.Empty;
		}

		public void AddMissing()
		{
			try {
				foreach (var configItem in ConfigItems)
				{
					configItem.AddMissing();
				}
			}
			catch
			{
				// Any exception, including a null ConfigItems list, discards every item and resets
				// the list to one default.
				ConfigItems = new List<SheetingTrimmingConfig>() {SheetingTrimmingConfig.InitNew() };
			}
		}
	}
}
