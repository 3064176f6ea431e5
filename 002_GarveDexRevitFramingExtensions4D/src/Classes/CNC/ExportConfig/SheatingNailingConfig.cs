/*
 * Holds the sheathing nailing settings that are edited in the UI and saved as XML. These are an
 * ordered list of items keyed by offset type, each with values for up to three sheathing layers,
 * plus layout, rounding and parts-filter settings. InitNew builds the default list. AddMissing
 * upgrades a loaded list: it drops the retired spacing item, inserts absent items next to their
 * neighbours, splits the generic side-edge offsets into directional pairs and switches some items
 * to DoubleOrString storage. At export, GetAsCncNailingConfig passes the list on, and
 * GetLayerValue and GetNailersFilterForLayer read one value or nailer filter per layer.
 */
using Ac.Mui;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Filtering.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.Converters;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
/// <summary>
/// Derives from UiGroupCaption, whose OnPropertyChanged is called by the layout, rounding and
/// filter view model setters so bound controls refresh.
/// </summary>
public class SheatingNailingConfig : UiGroupCaption
{
	/// <summary>
	/// Order matters here: AddMissing places items relative to one another, and
	/// GetAsCncNailingConfig keeps this order in the exported configuration.
	/// </summary>
	public List<SheatingNailingConfigItem> ConfigItems { get; set; } = new List<SheatingNailingConfigItem>();
	public NailingLinesSource Source { get; set; }
	/// <summary>
	/// New configurations default to complete sheathing nailing.
	/// </summary>
	public SheatNailingType SheatNailing { get; set; } = SheatNailingType.Complete;
	private SheatNailingLayoutType _sheatNailsLayout;
	private RoundingType _nailsSpacingRoundingType;
	private bool _drawNailingLines;
	/// <summary>
	/// Backing field for PartsFilteringVM; nothing in this class creates it, so it has to be
	/// assigned before the filter command runs.
	/// </summary>
	private FilteringBy3ViewModel<Element, Parameter, object> _partsFilteringVm;

	public SheatNailingLayoutType SheatNailsLayout
	{
		get => _sheatNailsLayout;
		set
		{
			_sheatNailsLayout = value;
			OnPropertyChanged(nameof(SheatNailsLayout));
		}
	}

	public RoundingType NailsSpacingRoundingType
	{
		get => _nailsSpacingRoundingType;
		set
		{
			_nailsSpacingRoundingType = value;
			OnPropertyChanged(nameof(NailsSpacingRoundingType));
		}
	}

	public bool DrawNailingLines
	{
		get => _drawNailingLines;
		set => _drawNailingLines = value;
	}

	/// <summary>
	/// Not written to XML, so after loading it holds the EmptyFilter from its initializer until
	/// something assigns it.
	/// </summary>
	[XmlIgnore]
	public IFilter<Element> NailingPartsFiltering { get; set; } = new EmptyFilter<Element>();

	private ICommand _showPartsFilteringCommand { get; set; }

	[XmlIgnore]
	public ICommand ShowPartsFilteringCommand
	{
		// Created on first read and cached, so every binding gets the same command instance unless
		// the setter replaces it.
		get { return _showPartsFilteringCommand ?? (_showPartsFilteringCommand = new RelayCommandWithRS(ExecuteShowPartsFilteringCommand)); }
		set { _showPartsFilteringCommand = value; }
	}

	//FIlters as UI container
	[XmlIgnore]
	public FilteringBy3ViewModel<Element, Parameter, object> PartsFilteringVM
	{
		get => _partsFilteringVm;
		set
		{
			_partsFilteringVm = value;
			OnPropertyChanged(nameof(PartsFilteringVM));
		}
	}

	/// <summary>
	/// Actual filters - from persistance, used for export.
	/// </summary>
	public FilteringRules PartsFilterRules { get; set; } = new FilteringRules();

	/// <summary>
	/// Not persisted, so after loading it has no value until the caller assigns it;
	/// GetNailersFilterForLayer needs it populated to build anything but an EmptyFilter.
	/// </summary>
	[XmlIgnore]
	public List<IFilterBy<Element, Parameter, object>> AvailableNailersFilters { get; set; }

	public static SheatingNailingConfig InitNew()
	{
		// Each constant converts millimetres to feet, Revit's internal length unit, by dividing by
		// 304.8 mm per foot; for example mm18 = 18 / 304.8 ≈ 0.0591.
		double mm1 = 1 / 304.8 * 10;
		double mm14 = 1 / 304.8 * 14;
		double mm15 = 1 / 304.8 * 15;
		double mm16 = 1 / 304.8 * 16;
		double mm18 = 1 / 304.8 * 18;
		double mm20 = 1 / 304.8 * 20;
		double mm22 = 1 / 304.8 * 22;
		double mm26 = 1 / 304.8 * 26;
		// The nested initializer adds to the list already created by the ConfigItems property
		// initializer rather than replacing it. Each item takes its offset type, three per-layer
		// values (18, 22 and 26 mm for the side edges), a storage type and a visibility flag.
		return new SheatingNailingConfig
		{
			ConfigItems =
			{
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Top      ,mm18,mm22,mm26,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Bottom   ,mm18,mm22,mm26,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Left     ,mm18,mm22,mm26,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Right    ,mm18,mm22,mm26,StorageEnum.Double,true),

				CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningTopEdge  ),
				CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningBottomEdge  ),
				CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningLeftEdge  ),
				CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningRightEdge  ),

				new SheatingNailingConfigItem(NailingLineOffsetType.FromParallelSplitEdge_Nr2 ,mm1,mm1,mm1,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSelf_Nr3              ,0  ,0  ,0  ,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4           ,mm20,mm20,mm20,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdge_Nr5      ,mm15,mm15,mm15,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5      ,mm15,mm15,mm15,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.MinimalFromSideEdge_Nr6   ,mm1,mm14,mm16,StorageEnum.Double,true),
				CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.VerticalCenterNailingbyWidth),
				CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.HorizontalCenterNailingbyLength),
				new SheatingNailingConfigItem(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9 ,0  ,0  ,0  ,StorageEnum.Double,true),
				new SheatingNailingConfigItem(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10 ,0  ,0  ,0  ,StorageEnum.Double,true),
				CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType.StaggerOffsetAtSplit, true),
				CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingInterior),
				CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingExterior),
				
				SheatingNailingConfigItem.CreateDefaultNailingDeviceConfigItem(),
				SheatingNailingConfigItem.CreateDefaultNailersFilteringConfigItem()
			}
		};
	}

	public CncNailingConfiguration GetAsCncNailingConfig()
	{
		// Projects each item to its NailingConfig in list order.
		return new CncNailingConfiguration
		{
			ConfigItems = ConfigItems.Select(x => x.NailingConfig).ToList()
		};
	}

	#region Private methods=>Commands
	/// <summary>
	/// Loads the saved PartsFilterRules into PartsFilteringVM so the dialog shows them, then shows
	/// the window modally. Only a true dialog result converts the edited view model back into a new
	/// PartsFilterRules object; cancel or close leaves the rules as they were.
	/// </summary>
	private void ExecuteShowPartsFilteringCommand(object param)
	{
		// Any exception while loading, showing or converting is swallowed, and PartsFilterRules
		// keeps its old value unless the conversion finished.
		try
		{
			var partsFilteringWindow = new Forms.SmartDetails.View.ThreeFilterWindow();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(PartsFilteringVM, PartsFilterRules);
            partsFilteringWindow.DataContext = PartsFilteringVM;
			partsFilteringWindow.Title = Localization.GetString("labelPartsFilter");
			bool? res = partsFilteringWindow.ShowDialog();
			if (res is true)
			{
				PartsFilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(PartsFilteringVM);
			}
		}
		catch { }
	}
	#endregion

	/// <summary>
	/// In case some were deleted. It means its old version and need to be updated. Shouldnt be needed anymore, was helpful in devel.
	/// </summary>
	internal void AddMissing()
	{

		// Removes every item of the retired NailingSpacing type; interior and exterior spacing
		// items are ensured further down.
		if (ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NailingSpacing))
		{
			ConfigItems.RemoveAll(x => x.NailingOffsetType is NailingLineOffsetType.NailingSpacing);
		}

		int idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.FromSideEdge_Nr1);

		// Anchor for the vertical centre item; if MinimalFromSideEdge_Nr6 is absent, idx is -1 and
		// the new item is inserted at index 0.
		idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.MinimalFromSideEdge_Nr6);

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.VerticalCenterNailingbyWidth))
		{
			ConfigItems.Insert(idx + 1, CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.VerticalCenterNailingbyWidth));
		}

		idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.VerticalCenterNailingbyWidth);

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.HorizontalCenterNailingbyLength))
		{
			ConfigItems.Insert(idx + 1, CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.HorizontalCenterNailingbyLength));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NailingSpacingInterior))
		{
			// Count() - 1 inserts before the current last item, e.g. with 20 items at index 19;
			// the list cannot be empty here because the centre items above are guaranteed to
			// exist.
			ConfigItems.Insert(ConfigItems.Count() - 1, CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingInterior));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NailingSpacingExterior))
		{
			ConfigItems.Insert(ConfigItems.Count() - 1, CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingExterior));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NailToStuds))
		{
			// Appended at the end, so later steps that anchor on NailToStuds always find it.
			ConfigItems.Add(SheatingNailingConfigItem.CreateDefaultNailToStudsConfigItem());
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.FromSelfEnd_Nr4Studs))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.FromSelfEnd_Nr4);
			ConfigItems.Insert(idx + 1, CreateDefaultFromSelfEndStudsConfigItem());
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.FromSplitingEdgeVertical_Nr5))
		{
			var val = 1 / 304.8 * 20;
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.FromSplitingEdge_Nr5);
			ConfigItems.Insert(idx + 1, new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5, val, val, val, StorageEnum.Double, true));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.TopHeaderNailedWithStuds))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.NailToStuds);
			ConfigItems.Insert(idx + 1, SheatingNailingConfigItem.CreateDefaultTopHeaderNailedWithStudsConfigItem());
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.RotatedTopPlateNailedWithStuds))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.NailToStuds);
			// Inserted directly after NailToStuds, so when both are new the rotated top plate ends
			// up ahead of the top header item.
			ConfigItems.Insert(idx + 1, SheatingNailingConfigItem.CreateDefaultRotatedTopPlateNailedWithStudsConfigItem());
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NailersFilteringRules))
		{
			ConfigItems.Add(SheatingNailingConfigItem.CreateDefaultNailersFilteringConfigItem());
		}

		// NailingSpacingInterior is guaranteed by the step above, so idx is never -1 here.
		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.StaggerOffsetAtSplit))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.NailingSpacingInterior); //need to be before spacing interior cause of nailing creation
			ConfigItems.Insert(idx, CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType.StaggerOffsetAtSplit, true));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.HorizontalCenterNailingbyLength);
			ConfigItems.Insert(idx + 1, new SheatingNailingConfigItem(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9, 0, 0, 0, StorageEnum.Double, true));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.NLEndVerticalAtSplit_Nr10))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9);
			ConfigItems.Insert(idx + 1, new SheatingNailingConfigItem(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10, 0, 0, 0, StorageEnum.Double, true));
		}

		// The four opening edges are chained after FromSideEdge_Nr1_Right, each anchoring on the
		// one just ensured. Nr1_Right may not exist yet because the side-edge split runs
		// afterwards; in that case the chain starts at index 0.
		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.OpeningTopEdge))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.FromSideEdge_Nr1_Right);
			ConfigItems.Insert(idx + 1, CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningTopEdge));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.OpeningBottomEdge))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.OpeningTopEdge);
			ConfigItems.Insert(idx + 1, CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningBottomEdge));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.OpeningLeftEdge))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.OpeningBottomEdge);
			ConfigItems.Insert(idx + 1, CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningLeftEdge));
		}

		if (!ConfigItems.Any(x => x.NailingOffsetType is NailingLineOffsetType.OpeningRightEdge))
		{
			idx = ConfigItems.FindIndex(x => x.NailingOffsetType is NailingLineOffsetType.OpeningLeftEdge);
			ConfigItems.Insert(idx + 1, CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType.OpeningRightEdge));
		}

		// Replaces the generic vertical side-edge item with Left and Right items, then the generic
		// one with Top and Bottom; each call acts only if its first split type is absent.
		ResolveSplitNailingOffsets(NailingLineOffsetType.FromSideEdge_Nr1_Vertical,
			NailingLineOffsetType.FromSideEdge_Nr1_Left,
			NailingLineOffsetType.FromSideEdge_Nr1_Right);

		ResolveSplitNailingOffsets(NailingLineOffsetType.FromSideEdge_Nr1,
			NailingLineOffsetType.FromSideEdge_Nr1_Top,
			NailingLineOffsetType.FromSideEdge_Nr1_Bottom);

		// Runs last over the final list, so every listed type present ends with DoubleOrString
		// storage whatever was loaded.
		ChangeStorageTypeToNew();
	}

	/// <summary>
	/// Creates two(only two!!) new types of nailing offset based on original one. Used for new separate vertical and horizontal nailing(original vs split onto two).
	/// This serves for backwards compatibility. The original one is removed from list. Also copy of selected nailing layer is created to new ones.
	/// </summary>
	/// <param name="origType">Generic nailing offset type. This is removed. </param>
	/// <param name="splitType1">First new offset type with copy of nailing offset inside.</param>
	/// <param name="splitType2">Second new offset type with copy of nailing offset inside.</param>
	private void ResolveSplitNailingOffsets(NailingLineOffsetType origType, NailingLineOffsetType splitType1, NailingLineOffsetType splitType2)
	{
		// The presence of splitType1 alone marks the split as done; splitType2 is not checked.
		if (!ConfigItems.Any(x => x.NailingOffsetType == splitType1))
		{
			SheatingNailingConfigItem item1 = ConfigItems.FirstOrDefault(x => x.NailingOffsetType == origType)?.Copy();
			// item2 is made from item1 before either type is reassigned, so both carry the
			// original's layer values.
			SheatingNailingConfigItem item2 = item1?.Copy();

			if (item1 == null)  //it means in the config dont have one of these once at all, then just add two new with default values. If was not null, its old version, then copy it and add into new ones
			{
				item1 = SheatingNailingConfigItem.CreateDefaultSideOffsetConfigItem(splitType1, StorageEnum.DoubleOrString);
				item2 = SheatingNailingConfigItem.CreateDefaultSideOffsetConfigItem(splitType2, StorageEnum.DoubleOrString);
			}
			else //need to set types
			{
				item1.NailingOffsetType = splitType1;
				item2.NailingOffsetType = splitType2;
			}

			// Inserting item2 and then item1 at the same index leaves item1 first. With the
			// original at 3, both go to 4 and item2 is pushed to 5; removing index 3 then leaves
			// item1 at 3 and item2 at 4. With no original, idx is -1, both go to the front and
			// nothing is removed.
			int idx = ConfigItems.FindIndex(x => x.NailingOffsetType == origType);
			ConfigItems.Insert(idx + 1, item2);
			ConfigItems.Insert(idx + 1, item1);
			if (idx >= 0)
			{
				ConfigItems.RemoveAt(idx);
			}
		}
	}

	/// <summary>
	/// Makes some offset types as type of DoubleOrString. 
	/// </summary>
	private void ChangeStorageTypeToNew()
	{
		foreach (SheatingNailingConfigItem configItem in ConfigItems)
		{
			// Types not listed in the switch keep their current storage type.
			switch (configItem.NailingOffsetType)
			{
				case NailingLineOffsetType.FromSideEdge_Nr1:
				case NailingLineOffsetType.FromSideEdge_Nr1_Vertical:
				case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
				case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
					configItem.StorageType = StorageEnum.DoubleOrString;
					break;
				case NailingLineOffsetType.VerticalCenterNailingbyWidth:
				case NailingLineOffsetType.HorizontalCenterNailingbyLength:
					configItem.StorageType = StorageEnum.DoubleOrString;
					break;
			}
		}
	}

	private static SheatingNailingConfigItem CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType nailingOffsetType)
	{
		// 100 mm in feet, about 0.328, used for all three layer values.
		var val = 1 / 304.8 * 100;
		return new SheatingNailingConfigItem(nailingOffsetType, val, val, val, StorageEnum.Double, true);
	}

	private static SheatingNailingConfigItem CreateDefaultOpeningNailingSpacingConfigItem(NailingLineOffsetType nailingOffsetType)
	{
		double mm18 = 1 / 304.8 * 18;
		double mm22 = 1 / 304.8 * 22;
		double mm26 = 1 / 304.8 * 26;

		return new SheatingNailingConfigItem(nailingOffsetType, mm18, mm22, mm26, StorageEnum.Double, true);
	}

	/// <summary>
	/// The same zero value for all layers; only the offset type and visibility vary between
	/// callers.
	/// </summary>
	private static SheatingNailingConfigItem CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType nailingOffsetType, bool visible)
	{
		return new SheatingNailingConfigItem(nailingOffsetType, 0, 0, 0, StorageEnum.Double, visible);
	}
	private static SheatingNailingConfigItem CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType nailingOffsetType)
	{
		return new SheatingNailingConfigItem(nailingOffsetType, 0, 0, 0, StorageEnum.DoubleOrString, true);
	}

	/// <summary>
	/// Public so callers outside the class can build the same 20 mm (≈0.0656 ft) default that
	/// AddMissing inserts after FromSelfEnd_Nr4.
	/// </summary>
	public static SheatingNailingConfigItem CreateDefaultFromSelfEndStudsConfigItem()
	{
		double val = 1 / 304.8 * 20;
		return new SheatingNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4Studs, val, val, val, StorageEnum.Double, true);
	}

	/// <summary>
	/// Returns the first item of the given type's value for layer 1, 2 or 3. Any other layer
	/// number, a missing item or an exception gives 0, which callers cannot tell apart from a
	/// stored zero.
	/// </summary>
	public double GetLayerValue(NailingLineOffsetType offsetType, int sheathingLayerNumber)
	{
		try
		{
			SheatingNailingConfigItem configItem = ConfigItems.Find(x => x.NailingOffsetType == offsetType);
			if (configItem != null)
			{
				if (sheathingLayerNumber == 1)
					return configItem.FirstLayer;
				if (sheathingLayerNumber == 2)
					return configItem.SecondLayer;
				if (sheathingLayerNumber == 3)
					return configItem.ThirdLayer;
			}
		}
		catch { }
		return 0;

	}
	/// <summary>
	/// Builds a filter from the layer's rules stored in the NailersFilteringRules item, resolved
	/// against AvailableNailersFilters. With no available filters, no such item or NailingConfig,
	/// or any exception, it returns an EmptyFilter.
	/// </summary>
	public IFilter<Element> GetNailersFilterForLayer(int sheathingLayerNumber)
	{
		try
		{
			if (!CollectionUtils.IsNullOrEmptyIList(AvailableNailersFilters))
			{
                                SheatingNailingConfigItem configItem = ConfigItems.Find(x => x.NailingOffsetType == NailingLineOffsetType.NailersFilteringRules);
                                if (configItem?.NailingConfig != null)
				{
                                        return FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(configItem.NailingConfig.GetFilteringRulesForLayer(sheathingLayerNumber), AvailableNailersFilters.ToList());
				}
			}
		}
		catch { }
		return new EmptyFilter<Element>();
	}
}
