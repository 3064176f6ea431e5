using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.DTO;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities.CsvRead;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Revit.UnitUtilities;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Configuration for the sheathing nesting model export functionality.
    /// </summary>
    public class SheathingNestingConfig
    {
        /// <summary>
        /// Perform the export of the sheathing nesting model.
        /// </summary>
        public bool Perform { get; set; } = false;

        /// <summary>
        /// True if the interior sheathing is to be flipped in the nesting model.
        /// </summary>
        public bool InteriorSheathingFlipped { get; set; }

        /// <summary>
        /// True if trimming between different types of sheathing (e.g. OSB and gypsum boards) is allowed.
        /// </summary>
        public bool TrimmingBetweenDifferentTypes { get; set; }

        /// <summary>
        /// Path to the sheathing stock file.
        /// </summary>
        public string SheathingStockFilePath { get; set; }

        /// <summary>
        /// The minimum gap used for multiple nesting. Default 100 mm.
        /// </summary>
        public double MultipleNestingMinGap { get; set; } = 100.0.DUT_MILLIMETERS_ToApi();

        /// <summary>
        /// Material id parameter
        /// </summary>
        public EntryGuidAndName MaterialIdParam { get; set; }

        /// <summary>
        /// Creates a new configuration for the sheathing nesting model export functionality with default values
        /// </summary>
        /// <returns>A new configuration for the sheathing nesting model export functionality with default values</returns>
        public static SheathingNestingConfig InitNew()
        {
            return new SheathingNestingConfig();
        }
    }

    /// <summary>
    /// One stock entry in csv config
    /// </summary>
    public class SheathingNestingStockEntry
    {
        /// <summary>
        /// The sequence of the stock as how it should be prioritized. Defined by the user.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// The material type of the panel
        /// </summary>
        public string MaterialType { get; set; }

        /// <summary>
        /// The material ID of the panel assigned to the step in the SolidCam Technology Data.
        /// </summary>
        public string MaterialID { get; set; }

        /// <summary>
        /// The Tool's Annotation in the Tool Data. (SoliCam internal use)
        /// </summary>
        public string Annotation { get; set; }

        /// <summary>
        /// Length (DUT_DECIMAL_FEET)
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// The dimension (thickness) of the panel in the Z axis. (DUT_DECIMAL_FEET)
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// The dimension of the panel in the Y axis. (DUT_DECIMAL_FEET)
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        ///  Trimming index from sheathing blocked area nesting.
        ///  This parameter links the different panel trimming nest elements generated from the sheathing blocked area
        /// nesting module.
        ///  For the second nest file (cutout file) the respective tool data is retrieved from the tool data of the part nesting stock file (tongue & groove)
        /// </summary>
        public int? StockTrimmingIdex { get; set; }

        /// <summary>
        ///  Part trimming index from sheathing blocked area nesting.
        ///  This parameter links the respective sheet trimming nest element with the parts nest element.
        ///     Each member of the parts nest element has the respective member-pair in the panel 
        /// </summary>
        public int? PartTrimmingIndex { get; set; }

        private SheathingNestingStockEntry()
        {
        }

        /// <summary>
        /// Creates a new sheathing trimming stock entry from a line of a CSV file
        /// </summary>
        /// <param name="line">Dictionary with values read from one line of the CSV file</param>
        /// <returns>New sheathing trimming stock entry or null if one of values is missing</returns>
        public static SheathingNestingStockEntry CreateFromLine(Dictionary<string, object> line)
        {
            try
            {
                SheathingNestingStockEntry sheathingNestingStockEntry = new SheathingNestingStockEntry();
                sheathingNestingStockEntry.Sequence = int.Parse(line["SEQUENCE"].ToString());
                sheathingNestingStockEntry.MaterialType = line["MATERIAL TYPE"].ToString();
                sheathingNestingStockEntry.MaterialID = line["MATERIAL ID"].ToString();
                sheathingNestingStockEntry.Annotation = line["ANNOTATION"].ToString();
                sheathingNestingStockEntry.Length = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["LENGTH"].ToString(), CultureInfo.InvariantCulture));
                sheathingNestingStockEntry.Height = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["HEIGHT"].ToString(), CultureInfo.InvariantCulture));
                sheathingNestingStockEntry.Width = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["WIDTH"].ToString(), CultureInfo.InvariantCulture));

                if (line["STOCK TRIMMING INDEX"] != null)
                    sheathingNestingStockEntry.StockTrimmingIdex = int.Parse(line["STOCK TRIMMING INDEX"].ToString());
                else
                    sheathingNestingStockEntry.StockTrimmingIdex = null;

                if (line["PART TRIMMING INDEX"] != null)
                    sheathingNestingStockEntry.PartTrimmingIndex = int.Parse(line["PART TRIMMING INDEX"].ToString());
                else
                    sheathingNestingStockEntry.PartTrimmingIndex = null;
                return sheathingNestingStockEntry;
            }
            catch (Exception)
            {
                //Ignore
            }

            return null;
        }
    }


    /// <summary>
    /// The stock configuration for the sheathing nesting model export functionality. 
    /// Contains the stock entries that define the available panel dimensions and properties for nesting.
    /// </summary>
    public class SheathingNestingStock
    {
        /// <summary>
        /// List of expected column headers in the CSV file for reading the sheathing trimming stock entries.
        /// </summary>
        public static List<string> CsvFileRawPanelColumns = new List<string>()
        {
            "SEQUENCE",
            "MATERIAL TYPE",
            "MATERIAL ID",
            "ANNOTATION",
            "LENGTH",
            "HEIGHT",
            "WIDTH",
            "STOCK TRIMMING INDEX",
            "PART TRIMMING INDEX",
        };


        /// <summary>
        /// List of expected column headers in the CSV file for reading the sheathing trimming stock entries.
        /// </summary>
        public static List<string> TongueGrooveColumns = new List<string>()
        {
            "INDEX",
            "LS DESIGNATION",
            "LS TOOL ID",
            "LS EXTENSION",
            "RS DESIGNATION",
            "RS TOOL ID",
            "RS EXTENSION",
        };
        

        /// <summary>
        /// List of expected column headers in the CSV file. there ae two section in the row 
        /// first line is for the raw panel and second is for the tongue groove
        /// </summary>
        public static List<List<string>> ColumnHeaders => new List<List<string>>()
        {
            CsvFileRawPanelColumns,
            TongueGrooveColumns
        };

        /// <summary>
        /// Perform Nesting
        /// </summary>
        public bool Perform { get; set; }

       

        /// <summary>
        /// List of sheathing stock entries that define the available panel dimensions and properties for nesting.
        /// </summary>
        public List<SheathingNestingStockEntry> StockEntries { get; set; } = new List<SheathingNestingStockEntry>();

        /// <summary>
        /// List of tongue and groove entries that define the available jointing for sheathing panels.
        /// </summary>
        public List<PartTrimmingInfoEntry> TongueGrooveEntries { get; set; } = new List<PartTrimmingInfoEntry>();


        /// <summary>
        /// SheathingMaterial ID parameter
        /// </summary>
        public IParamInfo MaterialIdParam { get; set; }

        private SheathingNestingStock()
        {
        }

        /// <summary>
        /// Creates a new sheathing trimming stock from a CSV file
        /// </summary>
        /// <param name="path">Path to the csv file</param>
        /// <returns>New instance of SheathingStock based on values read from CSV file</returns>
        public static SheathingNestingStock CreateFromFile(string path)
        {
            try
            {
                List<List<Dictionary<string, object>>> result =
                    CsvReader.ReadMultipleFromFile(path, ColumnHeaders, false, ",", true);
                if (result != null && result.Count == 2)
                {
                    SheathingNestingStock stock = new SheathingNestingStock();

                    foreach (Dictionary<string, object> line in result[0])
                    {
                        SheathingNestingStockEntry entry = SheathingNestingStockEntry.CreateFromLine(line);
                        if (entry != null)
                        {
                            stock.StockEntries.Add(entry);
                        }
                    }

                    foreach (Dictionary<string, object> line in result[1])
                    {
                        PartTrimmingInfoEntry entry = PartTrimmingInfoEntry.CreateFromLine(line);
                        if (entry != null)
                        {
                            stock.TongueGrooveEntries.Add(entry);
                        }
                    }

                    return stock.StockEntries.IsNotEmpty() && stock.TongueGrooveEntries.IsNotEmpty() ? stock : null;
                }
            }
            catch (Exception)
            {
                //Ignore
            }

            return null;
        }
    }

    /// <summary>
    /// View model for the sheathing nesting configuration in the CNC ExportConfiguration window.
    /// </summary>
    public class SheathingNestingConfigViewModel : BindableBase
    {
        private string _sheathingStockFilePath;
        private bool _perform;
        private bool _interiorSheathingFlipped;
        private bool _trimmingBetweenDifferentTypes;
        private IParamInfo _selectedParameter;
        private List<IParamInfo> _availableParameters;

        /// <summary>
        /// Path to the sheathing stock file.
        /// </summary>
        public string SheathingStockFilePath
        {
            get => _sheathingStockFilePath;
            set => SetProperty(ref _sheathingStockFilePath, value);
        }

        /// <summary>
        /// Perform Nesting of the sheathing parts.
        /// </summary>
        public bool Perform
        {
            get => _perform;
            set => SetProperty(ref _perform, value);
        }

        /// <summary>
        /// True if the interior sheathing is to be flipped in the nesting model.
        /// </summary>
        public bool InteriorSheathingFlipped
        {
            get => _interiorSheathingFlipped;
            set => SetProperty(ref _interiorSheathingFlipped, value);
        }

        /// <summary>
        /// True if trimming between different types of sheathing (e.g. OSB and gypsum boards) is allowed.
        /// </summary>
        public bool TrimmingBetweenDifferentTypes
        {
            get => _trimmingBetweenDifferentTypes;
            set => SetProperty(ref _trimmingBetweenDifferentTypes, value);
        }

        /// <summary>
        /// Selected material ID parameter from the dropdown.
        /// </summary>
        public IParamInfo SelectedParameter
        {
            get => _selectedParameter;
            set => SetProperty(ref _selectedParameter, value);
        }


        /// <summary>
        /// List of available parameters that can be selected in the dropdown.
        /// </summary>
        public List<IParamInfo> AvailableParameters
        {
            get => _availableParameters;
            set => SetProperty(ref _availableParameters, value);
        }

        /// <summary>
        /// Browse for sheathing stock CSV file command.
        /// </summary>
        private System.Windows.Input.ICommand _browseForSheathingStockCsvCommand { get; set; }

        /// <summary>
        /// Browse for sheathing stock CSV file command.
        /// </summary>
        public System.Windows.Input.ICommand BrowseForSheathingStockCsvCommand
        {
            get
            {
                if (_browseForSheathingStockCsvCommand == null)
                {
                    _browseForSheathingStockCsvCommand = new RelayCommand(ExecuteBrowseForSheathingStockCsvCommand);
                }
                return _browseForSheathingStockCsvCommand;
            }
            set => _browseForSheathingStockCsvCommand = value;
        }

        private SheathingNestingConfigViewModel()
        {
        }

        /// <summary>
        /// Creates a new view model instance from a configuration and list of available parameters.
        /// </summary>
        /// <param name="config">Configuration with the values of the view model.</param>
        /// <param name="availableParameters">List of available parameters that can be selected in the dropdown for the material id parameter.</param>
        /// <returns>New view model instance</returns>
        public static SheathingNestingConfigViewModel Create(SheathingNestingConfig config,
            List<IParamInfo> availableParameters)
        {
            SheathingNestingConfigViewModel viewModel = new SheathingNestingConfigViewModel
            {
                Perform = config?.Perform ?? false,
                InteriorSheathingFlipped = config?.InteriorSheathingFlipped ?? true,
                TrimmingBetweenDifferentTypes = config?.TrimmingBetweenDifferentTypes ?? true,
                SheathingStockFilePath = config?.SheathingStockFilePath ?? string.Empty,
                AvailableParameters = availableParameters
            };

            IParamInfo selectedParamInfo;

            selectedParamInfo = config == null ? null : availableParameters.Find(p => p.Uid == config?.MaterialIdParam?.Guid);

            if (selectedParamInfo == null)
            {
                selectedParamInfo = availableParameters.FirstOrDefault(x => x.Uid == "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500");
            }

            if (selectedParamInfo == null)
            {
                selectedParamInfo = availableParameters.FirstOrDefault(x => x.Uid == "DPART_MATERIAL_ID_PARAM-Instance--1--1001127");
            }

            if (selectedParamInfo == null)
            {
                selectedParamInfo = availableParameters.FirstOrDefault(x => x.Name.ToLower() == "material");
            }

            if (selectedParamInfo == null)
            {
                selectedParamInfo = availableParameters.FirstOrDefault(x => x.Name.ToLower().StartsWith("material"));
            }

            if (selectedParamInfo == null)
            {
                selectedParamInfo = availableParameters.FirstOrDefault(x => x.Name.ToLower().Contains("material"));
            }

            viewModel.SelectedParameter = selectedParamInfo ?? availableParameters.FirstOrDefault();

            return viewModel;
        }

        /// <summary>
        /// Executes when the 'Browse for sheathing stock CSV file' command is executed.
        /// </summary>
        /// <param name="obj">Command parameter</param>
        private void ExecuteBrowseForSheathingStockCsvCommand(object obj)
        {
            global::Microsoft.Win32.OpenFileDialog dialog = new global::Microsoft.Win32.OpenFileDialog
            {
                Filter = "CSV files (*.csv)|*.csv"
            };

            if (dialog.ShowDialog() == true)
            {
                if (SheathingNestingStock.CreateFromFile(dialog.FileName) == null)
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageInvalidCsvFile"),
                        System.Windows.Forms.MessageBoxIcon.Error, true, false);
                    return;
                }

                SheathingStockFilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// Creates a new configuration from the current state of the view model.
        /// </summary>
        /// <returns>New cofigruation with the current values of the view model</returns>
        public SheathingNestingConfig GetNestingConfig()
        {
            SheathingNestingConfig sheathingNestingConfig = new SheathingNestingConfig
            {
                SheathingStockFilePath = SheathingStockFilePath,
                Perform = Perform,
                InteriorSheathingFlipped = InteriorSheathingFlipped,
                TrimmingBetweenDifferentTypes = TrimmingBetweenDifferentTypes,
                MaterialIdParam = new EntryGuidAndName
                {
                    Guid = SelectedParameter?.Uid,
                    Name = SelectedParameter?.NameSource
                }
            };
            return sheathingNestingConfig;
        }
    }
}
