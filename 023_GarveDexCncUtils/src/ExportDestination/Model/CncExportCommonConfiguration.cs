/*
 * Holds export options shared by CNC destinations: label and command inversion flags chosen by
 * host category, Pinnacle label distance and origin settings, and three visibility values bound to
 * UI panels. The visibility values are not serialized. The constructor works them out from the
 * default CNC configuration, read through a lazily created repository. The dialog's F12 handler
 * calls the toggle method to show or hide the advanced block.
 */
using GarveDex.Wpf.Extensions.Base;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using System.Windows;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.Database;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using System.Xml.Serialization;
using System;
using GarveDex.ElementUtils;
using Autodesk.Revit.DB;

namespace GarveDex.CncUtils.ExportDestination.Model
{
    /// <summary>
    /// Dodatkowa i opcjonalna konfiguracja w trybie zaawansowanym
    /// </summary>
    public class CncExportCommonConfiguration : BindableBase
    {
        /// <summary>
        /// Created on first use in thread-safe mode. Each visibility calculation and each toggle
        /// asks it for the default config again.
        /// </summary>
        private Lazy<CncConfigRepositoryDummy> _cncConfigRepo = new Lazy<CncConfigRepositoryDummy>(() => new CncConfigRepositoryDummy(""), true);
        /// <summary>
        /// Null means not yet set. The getter then copies IsInverseLabels and keeps that value. For
        /// example, with IsInverseLabels true and nothing set, the first read stores and returns
        /// true; setting IsInverseLabels to false afterwards leaves this value true.
        /// </summary>
        private bool? _isInverseLabelsFloor;
        /// <summary>
        /// Same lazy fallback to IsInverseLabels as the floor flag, kept separately for roofs.
        /// </summary>
        private bool? _isInverseLabelsRoof;
        private Visibility _additionalSettingsControlVisibility;
        private Visibility _pinnacleSettingsVisibility;
        private Visibility _settingsControlVisibility;
       
        public CncExportCommonConfiguration()
        {
            // Starts collapsed, so advanced settings appear only after a toggle.
            AdditionalSettingsControlVisibility = Visibility.Collapsed;
            // Both values depend on the default CNC config present when the object is constructed,
            // including during deserialization.
            PinnacleSettingsVisibility = GetPinnacleSettingsVisibility();
            SettingsControlVisibility = GetSettingsControlVisibility();
        }
        /// <summary>
        /// IsInverseLabelsFloor i IsInverseLabelsRoof istnieją tylko po to zeby wymusic właściwy Dependant nigdzie poza tym nie używać!
        /// </summary>
        public bool IsInverseLabelsFloor
        {
            get
            {
                if (!_isInverseLabelsFloor.HasValue)
                {
                    _isInverseLabelsFloor = IsInverseLabels;
                }

                return _isInverseLabelsFloor.Value;
            }
            set
            {
                _isInverseLabelsFloor = value;
            }
        }

        public bool IsInverseLabelsRoof
        {
            get
            {
                if (!_isInverseLabelsRoof.HasValue)
                {
                    _isInverseLabelsRoof = IsInverseLabels;
                }

                return _isInverseLabelsRoof.Value;
            }
            set
            {
                _isInverseLabelsRoof = value;
            }
        }

        public bool IsInverseLabels { get; set; }

        public bool IsInverseCommands { get; set; }
        public bool IsInverseCommandsFloor { get; set; }
        public bool IsInverseCommandsRoof { get; set; }

        /// <summary>
        /// Not written to XML, so it returns to false whenever the configuration is deserialized.
        /// </summary>
        [XmlIgnore]
        public bool AllowMiddleToMiddleInversion { get; set; }

        public bool AnalyzeCutsInConnections { get; set; }

        /// <summary>
        /// This initial value stays when the stored XML has no element for the property.
        /// </summary>
        public double PinacleLabelDistance { get; set; } = 0.3280839d;

        public bool PinnacleRecalculateOrigin { get; set; }

        [XmlIgnore]
        public Visibility AdditionalSettingsControlVisibility
        {
            get => _additionalSettingsControlVisibility;
            set => SetProperty(ref _additionalSettingsControlVisibility, value);
        }

        [XmlIgnore]
        public Visibility PinnacleSettingsVisibility
        {
            get => _pinnacleSettingsVisibility;
            set => SetProperty(ref _pinnacleSettingsVisibility, value);
        }

        [XmlIgnore]
        public Visibility SettingsControlVisibility
        {
            get => _settingsControlVisibility;
            set => SetProperty(ref _settingsControlVisibility, value);
        }

        /// <summary>
        /// Hide/Show AdditionalSettings.
        /// </summary>
        public void ToggleAdditionalSettingsControlVisibility()
        {
            var cncConfig = _cncConfigRepo.Value.GetDefaultConfig()?.Item;

            // Only Howick or Pinnacle types can toggle. With no default config, or with any other
            // type, the visibility is left as it is. Hidden and Collapsed both switch to Visible,
            // and Visible switches to Collapsed.
            if (cncConfig != null && (cncConfig.CNC_Type.IsHowick() || cncConfig.CNC_Type.IsPinnacle()))
            {
                if (AdditionalSettingsControlVisibility == Visibility.Collapsed || AdditionalSettingsControlVisibility == Visibility.Hidden)
                {
                    AdditionalSettingsControlVisibility = Visibility.Visible;
                }
                else
                {
                    AdditionalSettingsControlVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Roofs are checked first. Floors and ceilings share the floor flag, and any other element
        /// uses the general flag; for example, a ceiling returns IsInverseCommandsFloor.
        /// </summary>
        public bool IsInverseCommandsForHost(Element element)
        {
            if (element.IsElementOfCategory(BuiltInCategory.OST_Roofs))
            {
                return IsInverseCommandsRoof;
            }
            else if (element.IsElementOfCategory(BuiltInCategory.OST_Floors, BuiltInCategory.OST_Ceilings))
            {
                return IsInverseCommandsFloor;
            }

            return IsInverseCommands;
        }

        /// <summary>
        /// Same category order as IsInverseCommandsForHost. Here the roof and floor getters may
        /// fall back to IsInverseLabels when they have not been set.
        /// </summary>
        public bool IsInverseLabelsForHost(Element element)
        {
            if (element.IsElementOfCategory(BuiltInCategory.OST_Roofs))
            {
                return IsInverseLabelsRoof;
            }
            else if (element.IsElementOfCategory(BuiltInCategory.OST_Floors, BuiltInCategory.OST_Ceilings))
            {
                return IsInverseLabelsFloor;
            }

            return IsInverseLabels;
        }

        /// <summary>
        /// Visible only when a default config exists and its type is Pinnacle; otherwise Collapsed.
        /// </summary>
        private Visibility GetPinnacleSettingsVisibility()
        {
            var cncConfig = _cncConfigRepo.Value.GetDefaultConfig()?.Item;

            if (cncConfig != null)
            {
                if (cncConfig.CNC_Type.IsPinnacle())
                {
                    return Visibility.Visible;
                }
              
            }

            return Visibility.Collapsed;
        }

        private Visibility GetSettingsControlVisibility()
        {
            var cncConfig = _cncConfigRepo.Value.GetDefaultConfig()?.Item;

            // Stays Visible when there is no default config or for any type not listed below. Only
            // the five listed types collapse the panel.
            Visibility result = Visibility.Visible;

            if (cncConfig != null)
            {
                switch (cncConfig.CNC_Type)
                {
                    case CncType.DstvRecord_0:
                    case CncType.Tbk:
                    case CncType.Cnctext:
                    case CncType.Trim:
                    case CncType.Sdstv:
                        result = Visibility.Collapsed;
                        break;
                }
            }

            return result;
        }
    }
}
