namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
	#region USING DIRECTIVES

	using System;
	using System.Windows;
	using System.Windows.Input;
	using System.Xml.Serialization;
	using Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
	using Revit.FramingExtensions4D.Forms.Converters;
	using Revit.FramingExtensions4D.Forms.SmartDetails.View;
	using CommonControls.Filtering.Implementations.Persistance;
	using GarveDex.Common.Filtering.Model;
	using Autodesk.Revit.DB;

	#endregion

	/// <summary>
	/// Class that represents a Nailing Configuration Item.
	/// </summary>
	public class SheatingNailingConfigItem : Wpf.Extensions.Base.BindableBase
	{
		#region PRIVATE FIELDS

		private CncNailingConfigItem _nailingConfig;

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>
		/// Gets or sets the nailing configuration item.
		/// </summary>
		/// <value>The nailing configuration item.</value>
		public CncNailingConfigItem NailingConfig
		{
			get { return _nailingConfig; }
			set { _nailingConfig = value; }
		}

		/// <summary>
		/// Gets or sets the type of the storage.
		/// </summary>
		/// <value>The type of the storage.</value>
		[XmlIgnore]
		public StorageEnum StorageType
		{
			get { return NailingConfig.StorageType; }
			set { NailingConfig.StorageType = value; }
		}

		/// <summary>
		/// Gets or sets the type of the nailing offset.
		/// </summary>
		/// <value>The type of the nailing offset.</value>
		[XmlIgnore]
		public NailingLineOffsetType NailingOffsetType
		{
			get { return NailingConfig.NailingOffsetType; }
			set { NailingConfig.NailingOffsetType = value; }
		}

		/// <summary>
		/// Gets or sets the first layer offset distance.
		/// </summary>
		/// <value>The first layer.</value>
		[XmlIgnore]
		public double FirstLayer
		{
			get { return NailingConfig.FirstLayer; }
			set { NailingConfig.FirstLayer = value; }
		}

		/// <summary>
		/// Gets or sets the second layer offset distance.
		/// </summary>
		/// <value>The second layer.</value>
		[XmlIgnore]
		public double SecondLayer
		{
			get { return NailingConfig.SecondLayer; }
			set { NailingConfig.SecondLayer = value; }
		}

		/// <summary>
		/// Gets or sets the third layer offset distance.
		/// </summary>
		/// <value>The third layer.</value>
		[XmlIgnore]
		public double ThirdLayer
		{
			get { return NailingConfig.ThirdLayer; }
			set { NailingConfig.ThirdLayer = value; }
		}

		/// <summary>
		/// Gets or sets the first layer nailers filter rules.
		/// </summary>
		/// <value>The first layer nailers filter rules.</value>
		[XmlIgnore]
		public FilteringRules FirstLayerNailersFilterRules
		{
			get { return NailingConfig.FirstLayerNailersFilterRules; }
			set { NailingConfig.FirstLayerNailersFilterRules = value; }
		}

		/// <summary>
		/// Gets or sets the second layer nailers filter rules.
		/// </summary>
		/// <value>The second layer nailers filter rules.</value>
		[XmlIgnore]
		public FilteringRules SecondLayerNailersFilterRules
		{
			get { return NailingConfig.SecondLayerNailersFilterRules; }
			set { NailingConfig.SecondLayerNailersFilterRules = value; }
		}

		/// <summary>
		/// Gets or sets the third layer nailers filter rules.
		/// </summary>
		/// <value>The third layer nailers filter rules.</value>
		[XmlIgnore]
		public FilteringRules ThirdLayerNailersFilterRules
		{
			get { return NailingConfig.ThirdLayerNailersFilterRules; }
			set { NailingConfig.ThirdLayerNailersFilterRules = value; }
		}
		#endregion

		#region GENERAL PROPERTIES

		/// <summary>
		/// Gets or sets a value indicating whether visible.
		/// </summary>
		/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
		[XmlIgnore]
		public bool ConfigItemVisible { get; set; } = true;

		/// <summary>
		/// Gets the nailing offset type caption.
		/// </summary>
		/// <value>The nailing offset type caption.</value>
		[XmlIgnore]
		public string NailingOffsetTypeCaption
		{
			get { return NailingLineOffsetTypeUtils.GetCaption(NailingOffsetType); }
		}

		/// <summary>
		/// Gets the nailing offset type position.
		/// </summary>
		/// <value>The nailing offset type position.</value>
		[XmlIgnore]
		public string NailingOffsetTypePosition
		{
			get { return NailingLineOffsetTypeUtils.GetPosition(NailingOffsetType); }
		}

		/// <summary>
		/// Gets or sets the first layer double OR string.
		/// </summary>
		/// <value>The first layer double OR string.</value>
		[XmlIgnore]
		public object FirstLayerDoubleOrString
		{
			get
			{
				if (NailingConfig.FirstLayerLayout == NailingLinePosition.None)
					return NailingConfig.FirstLayer;
				return NailingConfig.FirstLayerLayout;
			}
			set
			{
				double doubleValue;

				if (double.TryParse(value.ToString(), out doubleValue))
				{
					NailingConfig.FirstLayerLayout = NailingLinePosition.None;
					NailingConfig.FirstLayer = doubleValue;
				}
				else
					NailingConfig.FirstLayerLayout = (NailingLinePosition)value;
			}
		}

		/// <summary>
		/// Gets or sets the second layer double OR string.
		/// </summary>
		/// <value>The second layer double OR string.</value>
		[XmlIgnore]
		public object SecondLayerDoubleOrString
		{
			get
			{
				if (NailingConfig.SecondLayerLayout == NailingLinePosition.None)
					return NailingConfig.SecondLayer;
				return NailingConfig.SecondLayerLayout;
			}
			set
			{
				double doubleValue;

				if (double.TryParse(value.ToString(), out doubleValue))
				{
					NailingConfig.SecondLayerLayout = NailingLinePosition.None;
					NailingConfig.SecondLayer = doubleValue;
				}
				else
					NailingConfig.SecondLayerLayout = (NailingLinePosition)value;
			}
		}

		/// <summary>
		/// Gets or sets the third layer double OR string.
		/// </summary>
		/// <value>The third layer double OR string.</value>
		[XmlIgnore]
		public object ThirdLayerDoubleOrString
		{
			get
			{
				if (NailingConfig.ThirdLayerLayout == NailingLinePosition.None)
					return NailingConfig.ThirdLayer;
				return NailingConfig.ThirdLayerLayout;
			}
			set
			{
				double doubleValue;

				if (double.TryParse(value.ToString(), out doubleValue))
				{
					NailingConfig.ThirdLayerLayout = NailingLinePosition.None;
					NailingConfig.ThirdLayer = doubleValue;
				}
				else
					NailingConfig.ThirdLayerLayout = (NailingLinePosition)value;
			}
		}

		#endregion

		#region FILTERING

		private ICommand _showFirstLayerNailersFilteringCommand { get; set; }

		/// <summary>
		/// Gets the show first layer nailers filtering command.
		/// </summary>
		/// <value>The show first layer nailers filtering command.</value>
		[XmlIgnore]
		public ICommand ShowFirstLayerNailersFilteringCommand
		{
			get
			{
				if (_showFirstLayerNailersFilteringCommand == null)
					_showFirstLayerNailersFilteringCommand = new Wpf.Extensions.Base.RelayCommand(ExecuteShowFirstLayerNailersFilteringCommand);
				return _showFirstLayerNailersFilteringCommand;
			}
			set { _showFirstLayerNailersFilteringCommand = value; }
		}

		private ICommand _showSecondLayerNailersFilteringCommand { get; set; }

		/// <summary>
		/// Gets the show second layer nailers filtering command.
		/// </summary>
		/// <value>The show second layer nailers filtering command.</value>
		[XmlIgnore]
		public ICommand ShowSecondLayerNailersFilteringCommand
		{
			get
			{
				if (_showSecondLayerNailersFilteringCommand == null)
					_showSecondLayerNailersFilteringCommand = new Wpf.Extensions.Base.RelayCommand(ExecuteShowSecondLayerNailersFilteringCommand);
				return _showSecondLayerNailersFilteringCommand;
			}
			set { _showSecondLayerNailersFilteringCommand = value; }
		}

		private ICommand _showThirdLayerNailersFilteringCommand { get; set; }

		/// <summary>
		/// Gets the show third layer nailers filtering command.
		/// </summary>
		/// <value>The show third layer nailers filtering command.</value>
		[XmlIgnore]
		public ICommand ShowThirdLayerNailersFilteringCommand
		{
			get
			{
				if (_showThirdLayerNailersFilteringCommand == null)
					_showThirdLayerNailersFilteringCommand = new Wpf.Extensions.Base.RelayCommand(ExecuteShowThirdLayerNailersFilteringCommand);
				return _showThirdLayerNailersFilteringCommand;
			}
			set { _showThirdLayerNailersFilteringCommand = value; }
		}

		private FilteringBy3ViewModel<Element, Parameter, object> _nailersFilteringVm;

		/// <summary>
		/// Gets or sets the nailers filtering vm.
		/// </summary>
		/// <value>The nailers filtering vm.</value>
		[XmlIgnore]
		public FilteringBy3ViewModel<Element, Parameter, object> NailersFilteringVM
		{
			get
			{
				if (_nailersFilteringVm == null)
					_nailersFilteringVm = new FilteringBy3ViewModel<Element, Parameter, object>();
				return _nailersFilteringVm;
			}
			set { SetProperty(ref _nailersFilteringVm, value); }
		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="SheatingNailingConfigItem"/> class.
		/// </summary>
		public SheatingNailingConfigItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SheatingNailingConfigItem"/> class.
		/// </summary>
		/// <param name="nailingOffsetType">Type of the nailing offset.</param>
		/// <param name="firstLayer">The first layer.</param>
		/// <param name="secondLayer">The second layer.</param>
		/// <param name="thirdLayer">The third layer.</param>
		/// <param name="storageType">Type of the storage.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public SheatingNailingConfigItem(NailingLineOffsetType nailingOffsetType,
			double firstLayer,
			double secondLayer,
			double thirdLayer,
			StorageEnum storageType = StorageEnum.Double,
			bool visible = true)
		{
			NailingConfig = new CncNailingConfigItem(nailingOffsetType, firstLayer, secondLayer, thirdLayer, storageType);
			ConfigItemVisible = visible;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SheatingNailingConfigItem" /> class.
		/// </summary>
		/// <param name="nailingOffsetType">Type of the nailing offset.</param>
		/// <param name="firstLayer">The first layer.</param>
		/// <param name="secondLayer">The second layer.</param>
		/// <param name="thirdLayer">The third layer.</param>
		public SheatingNailingConfigItem(NailingLineOffsetType nailingOffsetType,
			FilteringRules firstLayer,
			FilteringRules secondLayer,
			FilteringRules thirdLayer)
		{
			NailingConfig = new CncNailingConfigItem(nailingOffsetType, firstLayer, secondLayer, thirdLayer);
		}

		/// <summary>
		/// Creates the default device config item.
		/// </summary>
		/// <returns><see cref="SheatingNailingConfigItem"/></returns>
		public static SheatingNailingConfigItem CreateDefaultNailingDeviceConfigItem()
		{
			return new SheatingNailingConfigItem(NailingLineOffsetType.NailingDeviceIndex, 20, 20, 20, StorageEnum.Integer);
		}

		/// <summary>
		/// Creates the default nail to studs config item.
		/// </summary>
		/// <returns><see cref="SheatingNailingConfigItem"/></returns>
		public static SheatingNailingConfigItem CreateDefaultNailToStudsConfigItem()
		{
			return new SheatingNailingConfigItem(NailingLineOffsetType.NailToStuds, 1, 1, 1, StorageEnum.Boolean);
		}

		/// <summary>
		/// Creates the default top header nailed with studs config item.
		/// </summary>
		/// <returns><see cref="SheatingNailingConfigItem"/></returns>
		public static SheatingNailingConfigItem CreateDefaultTopHeaderNailedWithStudsConfigItem()
		{
			return new SheatingNailingConfigItem(NailingLineOffsetType.TopHeaderNailedWithStuds, 0, 0, 0, StorageEnum.Boolean);
		}

		/// <summary>
		/// Creates the default rotated top plate nailed with studs config item.
		/// </summary>
		/// <returns><see cref="SheatingNailingConfigItem"/></returns>
		public static SheatingNailingConfigItem CreateDefaultRotatedTopPlateNailedWithStudsConfigItem()
		{
			return new SheatingNailingConfigItem(NailingLineOffsetType.RotatedTopPlateNailedWithStuds, 0, 0, 0,
				StorageEnum.Boolean);
		}

		/// <summary>
		/// Creates the default side offset.
		/// </summary>
		/// <param name="nailingOffsetType">Type of the nailing offset.</param>
		/// <param name="storageType">Type of the storage.</param>
		/// <returns>SheatingNailingConfigItem.</returns>
		public static SheatingNailingConfigItem CreateDefaultSideOffsetConfigItem(NailingLineOffsetType nailingOffsetType,
			StorageEnum storageType)
		{
			const double firstLayer = 0.0590551181;
			const double secondLayer = 0.0721784777;
			const double thirdLayer = 0.0853018373;

			return new SheatingNailingConfigItem(nailingOffsetType, firstLayer, secondLayer, thirdLayer, storageType);
		}

		/// <summary>
		/// Creates the default nailers filtering config item.
		/// </summary>
		/// <returns>SheatingNailingConfigItem.</returns>
		public static SheatingNailingConfigItem CreateDefaultNailersFilteringConfigItem()
		{
			return new SheatingNailingConfigItem(NailingLineOffsetType.NailersFilteringRules, new FilteringRules(),
				new FilteringRules(), new FilteringRules());
		}

		#endregion

		#region EVENTS

		/// <summary>
		/// Executes the show first layer nailers filtering command.
		/// </summary>
		/// <param name="layerName">.</param>
		private void ExecuteShowFirstLayerNailersFilteringCommand(object layerName)
		{
			FirstLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName, FirstLayerNailersFilterRules);
		}

		/// <summary>
		/// Executes the show second layer nailers filtering command.
		/// </summary>
		/// <param name="layerName">.</param>
		private void ExecuteShowSecondLayerNailersFilteringCommand(object layerName)
		{
			SecondLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName, SecondLayerNailersFilterRules);
		}

		/// <summary>
		/// Executes the show third layer nailers filtering command.
		/// </summary>
		/// <param name="layerName">.</param>
		private void ExecuteShowThirdLayerNailersFilteringCommand(object layerName)
		{
			ThirdLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName, ThirdLayerNailersFilterRules);
		}

		/// <summary>
		/// Executes the show filtering command.
		/// </summary>
		/// <param name="layerName">Name of the layer.</param>
		/// <param name="rules">.</param>
		/// <returns>FilteringRules.</returns>
		private FilteringRules ExecuteShowFilteringCommand(string layerName, FilteringRules rules)
		{
			try
			{
				var window = new ThreeFilterWindow();
				PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(NailersFilteringVM, rules);
				window.DataContext = NailersFilteringVM;
				window.Title = layerName + " - " + Ac.Mui.Localization.GetString("labelNailersFilter");
				var dialogResult = window.ShowDialog();
				if (dialogResult != null && (bool)dialogResult)
					rules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(NailersFilteringVM);
			}
			catch
			{
				// ignored
			}
			return rules;
		}

		#endregion
	}
}
