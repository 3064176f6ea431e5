/*
 * Keeps an ordered list of From/To ranges, each pointing at an opening or opening-join
 * configuration, and exposes WPF commands that add, delete and edit those ranges. The commands do
 * not edit the collection in place. AddNewItem, RemoveItem and Refresh copy the items into a list,
 * adjust it, and assign a fresh collection to Ranges. The Ranges setter then moves the item-change
 * handler to the new collection and raises PropertyChanged. A change of an item's To re-runs the
 * contiguity pass in ProcessOffsetsToFromRanges, so each range starts where the previous one ends.
 * ConfData, OpeningType and the join type must be set before the commands run, because new
 * FrameConfigurationData objects are built from them.
 */
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Ac;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingDimensioning;
using GarveDex.Utilities;
using GarveDex.Wpf.Controls;
using HelixToolkit.Core;
using Windows = System.Windows;
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using ConfigurationType = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;
using OpeningOpeningJoinType = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType;
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Range list for one configuration set; Ranges is the only public member not marked XmlIgnore,
    /// so it is the data XmlSerializer reads and writes, while the ignored members carry runtime
    /// context.
    /// </summary>
    public class ConfigurationRanges : INotifyPropertyChanged
    {
        #region Члены

        /// <summary>
        /// Source of the configuration GUID and name. EditConfigurations, AddNewItem and the
        /// IsLinkWithConfiguration handler read it without a null check. In the two commands a null
        /// value ends in the swallowed exception, so nothing happens; in the handler the exception
        /// is not caught.
        /// </summary>
        [XmlIgnore]
        public FrameConfigurationData ConfData = null;
        /// <summary>
        /// Read only by the IsLinkWithConfiguration handler; the commands take their bearing type
        /// from the command parameter instead.
        /// </summary>
        [XmlIgnore]
        public BearingType BearingType = BearingType.NonBearing;
        /// <summary>
        /// Handed to OpeningConfigurationApplyManager when the edit window is shown; this class
        /// passes it through without invoking it.
        /// </summary>
        [XmlIgnore]
        public WeakAction<ConfigurationType> RefreshhOpeningRangeConfigurations = null;
        /// <summary>
        /// Passed to FrameConfigurationMissingTypesValidator together with the edit window.
        /// </summary>
        [XmlIgnore]
        public WeakAction CloseParentFormAction = null;
        /// <summary>
        /// Filters which dimensioning configurations AddNewItem offers, and is copied into every
        /// FrameConfigurationData built here.
        /// </summary>
        [XmlIgnore]
        public WallOpeningType OpeningType;
        /// <summary>
        /// Invalid marks a plain opening. Any other value switches editing and template lookup to
        /// the opening-to-opening join path and, in the LT version, disables New and Delete.
        /// </summary>
        private GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType _openingToOpeningJoinType = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid;
        /// <summary>
        /// Overwritten by EditConfigurations from parameter 5, and reused by AddNewItem when it
        /// rebuilds ConfData.
        /// </summary>
        [XmlIgnore]
        public ConfigurationType CT;

        /// <summary>
        /// Backing fields for the lazily created commands; assigning the public command properties
        /// replaces them.
        /// </summary>
        [XmlIgnore]
        private ICommand _editConfiguration = null;
        [XmlIgnore]
        private ICommand _delete = null;
        [XmlIgnore]
        private ICommand _new = null;
        /// <summary>
        /// Starts non-null so the default constructor can attach the item handler at once.
        /// </summary>
        private ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> _ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
        /// <summary>
        /// Handler currently attached to _ranges, kept so the Ranges setter can detach it from the
        /// old collection before attaching to a new one.
        /// </summary>
        private PropertyChangedEventHandler _rangesItemChangedHandler = null;

        /// <summary>
        /// Created on first read; the command parameter is forwarded unchanged as the object[] that
        /// EditConfigurations expects.
        /// </summary>
        [XmlIgnore]
        public ICommand EditConfiguration
        {
            get
            {
                if (_editConfiguration == null)
                {
                    _editConfiguration = new RelayCommandWithRS((param) =>
                    {
                        EditConfigurations(param);
                    });
                }
                return _editConfiguration;
            }
            set
            {
                _editConfiguration = value;
            }
        }

        /// <summary>
        /// Enabled only while at least one range is selected, and not when the LT version is
        /// editing a join configuration.
        /// </summary>
        [XmlIgnore]
        public ICommand Delete
        {
            get
            {
                if (_delete == null)
                {
                    _delete = new RelayCommandWithRS(
                     (param) =>
                     {
                         RemoveItem();
                     },
                      (param) =>
                       {
                           return IsAnySelected(null) && !IsLightVersionAndOpeningJoin(null);
                       }
                     );
                }
                return _delete;
            }
            set
            {
                _delete = value;
            }
        }

        /// <summary>
        /// Carries the same LT/join restriction as Delete, but needs no selection.
        /// </summary>
        [XmlIgnore]
        public ICommand New
        {
            get
            {
                if (_new == null)
                {
                    _new = new RelayCommandWithRS((param) =>
                    {
                        AddNewItem(param);
                    }
                    , (
                     (param) =>
                     {
                         return !IsLightVersionAndOpeningJoin(null);
                     }
                     ));
                }
                return _new;
            }
            set
            {
                _new = value;
            }
        }

        /// <summary>
        /// Returns false, rather than throwing, if enumerating Ranges fails; the parameter is
        /// unused.
        /// </summary>
        public bool IsAnySelected(object command)
        {
            try
            {
                if (Ranges.Any(x => x.IsSelected))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// True only when a join type is set and GLOBAL_STATE reports the LT version; the parameter
        /// is unused.
        /// </summary>
        public bool IsLightVersionAndOpeningJoin(object param)
        {
            return OpeningToOpeningJoinType != OpeningOpeningJoinType.Invalid && GLOBAL_STATE.IsLTVersion();
        }

        /// <summary>
        /// Runs only when there is more than one range; the copy loses its selected items and is
        /// re-joined. Example: for [0,2],[2,4],[4,6] with the middle selected, [0,2],[4,6] remains.
        /// The pass pulls the last start back to 2, giving [0,2],[2,6]. If every range is selected,
        /// Ranges becomes empty.
        /// </summary>
        public void RemoveItem()
        {
            try
            {
                if (Ranges != null && Ranges.Count > 1)
                {
                    // Working copy; assigning a new collection through the setter rebinds the item
                    // handler and notifies bindings once.
                    List<CobnfigurationFromToItem> interferencesTmp = Ranges.ToList();
                    interferencesTmp.RemoveAll(x => x.IsSelected);
                    if (interferencesTmp.Count > 0)
                    {
                        ProcessOffsetsCollection(ref interferencesTmp);
                    }

                    Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(interferencesTmp);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Plain accessor that raises no PropertyChanged, so bindings are not told when it changes.
        /// </summary>
        [XmlIgnore]
        public OpeningOpeningJoinType OpeningToOpeningJoinType
        {
            get
            {
                return _openingToOpeningJoinType;


            }
            set
            {
                _openingToOpeningJoinType = value;

            }
        }

        /// <summary>
        /// Expects an object[]: 0 the Revit Document, 1 a StructuralMaterialType, 2 and 3 the title
        /// parts, 4 the bearing type name, 5 the configuration type name, 6 the configuration name,
        /// and optionally 7 a FrameConfigurationInfo preload. A missing index or bad cast throws,
        /// and the catch shows nothing.
        /// </summary>
        public void EditConfigurations(object parameters)
        {
            try
            {
                object[] objAssigment = parameters as object[];

                Autodesk.Revit.DB.Document curDocument = objAssigment[0] as Autodesk.Revit.DB.Document;
                StructuralMaterialType material = (StructuralMaterialType)objAssigment[1];
                string openingNameTmp = "";
                // Name of the configuration linked to the selected range, found by GUID in its
                // AllTemplates; it stays empty when nothing is selected or no template matches.
                try
                {
                    CobnfigurationFromToItem cobnfigurationFromToItemTmp = Ranges.FirstOrDefault(x => x.IsSelected);
                    if (cobnfigurationFromToItemTmp != null)
                    {
                        openingNameTmp = cobnfigurationFromToItemTmp.AllTemplates.ToList().Find(x => x.GUID == cobnfigurationFromToItemTmp.ConfigurationGUID.GUID).Name;
                    }

                }
                catch
                {
                }
                MainWindow mainWindow = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Opening);
                // The helper style applies only to wall, roof and floor frames, when
                // GLOBAL_STATE.WPT is 0 and the help window supports the framing tool.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                {
                    if (GLOBAL_STATE.WPT == 0 && GarveDex.HelpWindow.ToolTipModlessWindow.HelpWindowBase.IsFramingToolSupported())
                    {
                        mainWindow.Style = mainWindow.FindResource("MainWindowHelperStyle") as Windows.Style;
                    }
                }
                new FrameConfigurationMissingTypesValidator(mainWindow, curDocument, CloseParentFormAction);
                // Enum.Parse throws on an unknown bearing name, which ends the whole method; the
                // configuration type below instead falls back to Wood.
                BearingType bearingTypeTmp = (BearingType)Enum.Parse(typeof(BearingType), objAssigment[4].ToString());
                ConfigurationType configurationTypeTmp = ConfigurationType.Wood;
                try
                {
                    configurationTypeTmp = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), objAssigment[5].ToString());
                }
                catch
                {
                }
                CT = configurationTypeTmp;
                string openingNameTmpNew = objAssigment[6].ToString();
                FrameConfigurationInfo frameConfigInfoPreload = null;
                if (objAssigment.Length > 7)
                {
                    frameConfigInfoPreload = objAssigment[7] as FrameConfigurationInfo;
                }

                // Keeps the existing GUID but takes the name from parameter 6; reading
                // ConfData.ConfigurationGUID throws if ConfData is still null.
                ConfData = new FrameConfigurationData(ConfData.ConfigurationGUID, openingNameTmpNew, CT, bearingTypeTmp, OpeningType, OpeningToOpeningJoinType);

                Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig allInfoTmp = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.FrameHostTypesMegaConfig.GetAllLinkInfo(curDocument);
                // Plain openings use Init with the preload. Joins use InitWindowWindowJoin with a
                // binding helper fed from the preload's DefaultWallFrame filter and formula
                // setting, each of which may be null.
                if (OpeningToOpeningJoinType == OpeningOpeningJoinType.Invalid)
                {
                    mainWindow.Init(ConfData, frameConfigInfoPreload, curDocument, GLOBAL_SETTINGS.GlobalBeamsCache, openingNameTmp, material, allInfoTmp);
                }
                else
                {
                    mainWindow.InitWindowWindowJoin(ConfData, curDocument, GLOBAL_SETTINGS.GlobalBeamsCache, openingNameTmp, material,
                        new BindOpeningConfigToViewHellper(mainWindow, frameConfigInfoPreload?.DefaultWallFrame?.Filter, frameConfigInfoPreload?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements),
                        allInfoTmp);
                }
                // Title is parameter 2, a period and a space, then parameter 3; a null part only
                // leaves its side empty.
                string st = (objAssigment[2] as string) + ". " + objAssigment[3]?.ToString();
                mainWindow.SetTitle(st, null, null, null);
                mainWindow.Width = 810;
                mainWindow.Height = 750;
                mainWindow.HideTreeView();
                mainWindow.SetSaveAndCloseNoOk();
                mainWindow.HideMaterialClass();
                mainWindow.labelConfiguration1.Content = Ac.Mui.Localization.GetString("globalCaptionConfigurationName");
                GarveDex.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mainWindow, "OpeningWindowSettings.xml", true, true);
                // The apply manager receives the refresh callback and configuration type and shows
                // the window; a failure in any earlier step is swallowed, so no window appears.
                new OpeningConfigurationApplyManager(mainWindow, new UIApplication(curDocument?.Application), ApplyConfigurationManager.StaticInstance, OpeningType, OpeningToOpeningJoinType, RefreshhOpeningRangeConfigurations, CT).Show();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects an object[] with the Revit Document at 0 and a bearing type name at 1. The new
        /// range starts at the last range's To, or at 0 on an empty list, and spans
        /// GLOBAL_SETTINGS.NewRangeStep. With a last To of 4 and a step of 2, it is [4,6].
        /// </summary>
        public void AddNewItem(object parameters)
        {
            try
            {
                object[] objAssigment = parameters as object[];

                Autodesk.Revit.DB.Document curDocument = objAssigment[0] as Autodesk.Revit.DB.Document;
                BearingType bearingType = (BearingType)Enum.Parse(typeof(BearingType), objAssigment[1].ToString());

                if (curDocument != null)
                {
                    _ = curDocument.DisplayUnitSystem;
                }
                if (Ranges == null)
                {
                    Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
                }

                List<CobnfigurationFromToItem> collection = Ranges.ToList<CobnfigurationFromToItem>();
                CobnfigurationFromToItem newItem = new CobnfigurationFromToItem();

                if (collection.Count == 0)
                {
                    newItem.From = 0.0;
                }
                else
                {
                    newItem.From = collection.Last<CobnfigurationFromToItem>().To;
                }
                newItem.To = newItem.From + GLOBAL_SETTINGS.NewRangeStep;
                // Templates are shared from the first range when it has them, so the configuration
                // lookup below runs only for the first range or when the first has none.
                if (collection.Count > 0 && collection[0].AllTemplates != null)
                {
                    newItem.SetAllTemplates(collection[0].AllTemplates);
                }
                if (newItem.AllTemplates == null)
                {
                    List<GuidAndName> validConfigs = new List<GuidAndName>();
                    // Rebuilt with the bearing type from the parameter and the current CT, keeping
                    // the GUID and name.
                    ConfData = new FrameConfigurationData(ConfData.ConfigurationGUID, ConfData.ConfigurationName, CT, bearingType, OpeningType, OpeningToOpeningJoinType);
                    // Plain openings list wood dimensioning configurations filtered by
                    // OpeningType; joins list every wood join configuration.
                    if (OpeningToOpeningJoinType == OpeningOpeningJoinType.Invalid)
                    {
                        CobnfigurationFromToItem.GetAllDimensioningConfigsFull(ConfData, StructuralMaterialType.Wood, new BeamTypesCahce(), null, false).Where<FrameInfoOpeningConfig>(x => x.OpeningType == OpeningType)
                            .ToList().ForEach(
                            x =>
                            {
                                validConfigs.Add(new GuidAndName(x.GUID, x.ConfigurationName));
                            });
                    }
                    else
                    {
                        var validConfigsLocal = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(ConfData, StructuralMaterialType.Wood, new BeamTypesCahce(), false);
                        validConfigs = validConfigsLocal.Select(x => new GuidAndName(x.GUID, x.ConfigurationName)).ToList();
                    }
                    // The None entry is added before sorting, so it lands in name order among the
                    // others.
                    validConfigs.Add(CobnfigurationFromToItem.GetNoneConfig());
                    validConfigs = validConfigs.OrderBy(x => x.Name).ToList();
                    newItem.SetAllTemplates(validConfigs);
                }
                collection.Add(newItem);
                // The collection is replaced rather than appended to, so the setter rebinds the
                // handler and raises PropertyChanged.
                Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(collection);
            }
            catch (Exception)
            {
            }
        }
        #endregion Члены
        #region Конструкторы

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurationRanges()
        {
            // Attaches the item handler to the initial collection. With weak events, the detach
            // lambda reads the _ranges field when it runs, so it targets whichever collection is
            // current then.
            try
            {
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    _rangesItemChangedHandler = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                        this.Ranges_ItemPropertyChanged, h => _ranges.ItemPropertyChanged -= h);
                    _ranges.ItemPropertyChanged += _rangesItemChangedHandler;
                }
                else
                {
                    _rangesItemChangedHandler = Ranges_ItemPropertyChanged;
                    _ranges.ItemPropertyChanged += _rangesItemChangedHandler;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Seeds a single range from 0 to 2 when the list is empty. Unlike the default constructor,
        /// it attaches no item handler, so item edits do not trigger Refresh until Ranges is
        /// assigned. The flag is unused.
        /// </summary>
        public ConfigurationRanges(bool x)
        {
            try
            {
                if (Ranges.Count == 0)
                {
                    Ranges.Add(new CobnfigurationFromToItem(0, 2));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Открытые свойства

        /// <summary>
        /// The getter creates an empty collection when the field is null, but does not attach the
        /// handler to it.
        /// </summary>
        public GarveDex.Wpf.Extensions.ObservableCollections.ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> Ranges
        {
            get
            {
                if (_ranges == null)
                {
                    _ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(); ;

                }
                return _ranges;
            }
            set
            {
                // Detaches from the old collection before replacing it, so item edits on a
                // discarded collection no longer reach this object.
                if (_ranges != null && _rangesItemChangedHandler != null)
                {
                    _ranges.ItemPropertyChanged -= _rangesItemChangedHandler;
                }
                _ranges = null;
                _ranges = value;
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    _rangesItemChangedHandler = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                   this.Ranges_ItemPropertyChanged, h => _ranges.ItemPropertyChanged -= h);
                    _ranges.ItemPropertyChanged += _rangesItemChangedHandler;
                }
                else
                {
                    _rangesItemChangedHandler = Ranges_ItemPropertyChanged;
                    _ranges.ItemPropertyChanged += _rangesItemChangedHandler;
                }
                OnPropertyChanged("Ranges");
            }
        }

        /// <summary>
        /// A To change re-runs the contiguity pass. An IsLinkWithConfiguration change is forwarded
        /// to CommonLinkWithConfigurationForOpening, with a FrameConfigurationData built from
        /// ConfData and this object's bearing, opening and join types. Other property names are
        /// ignored.
        /// </summary>
        private void Ranges_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName) && e.PropertyName == "To")
            {

                // Refresh assigns a new collection holding the same item objects, so the handler
                // moves to it and later edits of this item still arrive.
                Refresh();
            }
            if (e != null && !string.IsNullOrWhiteSpace(e.PropertyName) && e.PropertyName == "IsLinkWithConfiguration")
            {

                if (sender is CobnfigurationFromToItem itemTmp)
                {

                    GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration.CommonLinkWithConfigurationForOpening commonConfig = new GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration.CommonLinkWithConfigurationForOpening(new FrameConfigurationData(ConfData.ConfigurationGUID, ConfData.ConfigurationName, ConfData.CT, BearingType, OpeningType, OpeningToOpeningJoinType));
                    commonConfig.LinkWithConfigurationChanged(itemTmp.IsLinkWithConfiguration, itemTmp);
                }
            }
        }

        /// <summary>
        /// Creates an empty collection if Ranges is null; otherwise re-joins the ranges and
        /// replaces the collection only when there is at least one.
        /// </summary>
        public void Refresh()
        {
            if (Ranges == null)
            {
                Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
            }
            List<CobnfigurationFromToItem> interferencesTmp = Ranges.ToList();
            if (interferencesTmp.Count > 0)
            {
                ProcessOffsetsCollection(ref interferencesTmp);
                Ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>(interferencesTmp);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// A single range needs no adjustment. Otherwise the pass starts at the second range, with
        /// the first range's To as the required start; the first range itself is never changed.
        /// </summary>
        private void ProcessOffsetsCollection(ref List<CobnfigurationFromToItem> interferencesTmp)
        {
            if (interferencesTmp.Count > 1)
            {
                ProcessOffsetsToFromRanges(ref interferencesTmp, interferencesTmp[0].To, 1);
            }
        }

        /// <summary>
        /// Recursive pass that moves nextFrom to each kept range's To. A range starting after
        /// nextFrom is pulled back to it. A range ending at or before nextFrom is removed, with
        /// index and nextFrom unchanged. A range straddling nextFrom is cut to start there and
        /// revisited. Example: [0,2],[3,5],[4,6] becomes [0,2],[2,5],[5,6], and in [0,4],[1,3] the
        /// second range is dropped. Comparisons use IsDoublesEqual.
        /// </summary>
        private void ProcessOffsetsToFromRanges(ref List<CobnfigurationFromToItem> interferencesTmp, double nextFrom, int index)
        {
            int interferencesCount = interferencesTmp.Count;
            int lastIndex = interferencesCount - 1;
            if (!interferencesTmp[index].From.IsDoublesEqual(nextFrom))
            {
                // When the pulled-back range is the last one, index stays put, so the next call
                // revisits it through the equal branch.
                if (interferencesTmp[index].From > nextFrom)
                {
                    interferencesTmp[index].From = nextFrom;
                    if (lastIndex > index)
                    {
                        nextFrom = interferencesTmp[index].To;
                        index++;
                    }
                }
                else if (interferencesTmp[index].To < nextFrom || interferencesTmp[index].To.IsDoublesEqual(nextFrom))
                {
                    interferencesTmp.RemoveAt(index);
                }
                else if (interferencesTmp[index].From < nextFrom && interferencesTmp[index].To > nextFrom)
                {
                    interferencesTmp[index].From = nextFrom;
                }
                else
                {
                    index++;
                }
            }
            else
            {
                if (interferencesTmp[index].From.IsDoublesEqual(nextFrom))
                {
                    if (interferencesTmp[index].To < nextFrom || interferencesTmp[index].To.IsDoublesEqual(nextFrom))
                    {
                        interferencesTmp.RemoveAt(index);
                    }
                    else
                    {
                        nextFrom = interferencesTmp[index].To;
                        index++;
                    }
                }
                else
                {
                    nextFrom = interferencesTmp[index].To;
                    index++;
                }
            }

            // Stops once index runs past the end of the possibly shortened list.
            if (index < interferencesTmp.Count)
            {
                ProcessOffsetsToFromRanges(ref interferencesTmp, nextFrom, index);
            }
        }
        /// <summary>
        /// Follows GLOBAL_SETTINGS.EnableLinkToConfiguration on every read; the setter discards
        /// assigned values.
        /// </summary>
        [XmlIgnore]

        public Visibility IsLinkWithConfigurationVisibility
        {
            get
            {
                if (GLOBAL_SETTINGS.EnableLinkToConfiguration)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            set
            {

            }
        }
        #endregion Открытые свойства
    }
}
