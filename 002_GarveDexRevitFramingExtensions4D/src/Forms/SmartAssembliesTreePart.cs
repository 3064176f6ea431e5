/*
 * Builds the settings tree for a smart-assemblies configuration window and keeps each tab's
 * preview image in step with the current settings. The window view model subscribes to change
 * notifications on the shared settings object and on several of its nested parts. Most of these
 * notifications run SettingsChangeed, which walks every node's tabs and, through reflection, calls
 * any RefreshTabImages method a tab exposes, passing that same settings object. Each tab provider
 * builds an image file name by appending short suffixes for the options that are switched on, then
 * stores the resulting path in TabOutterImage or TabInnerImage. Node building ends with one
 * refresh, so the images match the starting settings before any change arrives.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public class SmartAssembliesTreeWindowVM : GarveDex.CommonControls.UI.TreeConfiguration.Classes.TreeWindowVM
    {
        /// <summary>
        /// Revit document for the window; set from outside and not read anywhere in this class.
        /// </summary>
        public Document ProjectDocument { get; set; }
         
        /// <summary>
        /// Holds a default instance only until the constructor replaces it with the settings object
        /// passed in.
        /// </summary>
        SmartAssembliesSettingsVM _sas = new SmartAssembliesSettingsVM();
        public SmartAssembliesSettingsVM SAS
        {
            get { return _sas; }
            set { _sas = value; }
        }
         
        /// <summary>
        /// Order matters here: the event aggregator is placed on the settings object and the change
        /// handlers are attached before InitTreeNodes runs its first image refresh. A null
        /// eventAggregator, the default, is stored as it is.
        /// </summary>
        public SmartAssembliesTreeWindowVM(SmartAssembliesSettingsVM sas,IEventAggregator eventAggregator=null)
            : base(sas)
        {
            sas._eventAggregator = eventAggregator;
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            // If MainElementPriorities or its Priorities collection is missing, the exception is
            // swallowed and the remaining subscriptions still run, but item changes in that list
            // will then not refresh the tab images.
            try
            {
                _sas.MainElementPriorities.Priorities.ItemPropertyChanged += SettingsChangeed;
            }
            catch { }
           
            // Visibility changes go to the visibility object's own handler, not to the tree-wide
            // image refresh.
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;

            _sas.MainElementSplitOnEquality.PropertyChanged += SettingsChangeed;


            // Only priority entries present at construction time are subscribed; entries added
            // later do not trigger a refresh.
            _sas.DimesnionPrioritys.Priority.ForEach(x => x.PropertyChanged += SettingsChangeed);
            _sas.DimesnionPrioritys.NotePositioningSettings.PropertyChanged += SettingsChangeed;

             
            InitTreeNodes();
        }

        /// <summary>
        /// Creates four top-level nodes in display order: main element geometry with six tabs,
        /// smart dimensions, dimensioning priority, and note positioning. Each node gets a caption,
        /// its tab collection, a key string and an icon pack URI.
        /// </summary>
        private void InitTreeNodes()
        {
            var cdiv = new CommonDimensioningInViewTabProvider();
            var cdrule = new DimensioningRulesTabProvider();
            var ncuts = new NonStandartCutsTabProvider();
            var scuts = new StandartCutsTabProvider();
            var op = new OpeningsTabProvider();
            var mePoSl = new MeSlitOnEqualityTabProvider();
        
            var SmartDimTab = new SmartDimensioningTabProvider();
            var geomGroupNode = new TreeViewNodeProvider("Main Element Geometry",
                new ObservableCollectionEx<ITreeViewTabProvider>()
            {
                cdiv, cdrule, ncuts, scuts, op, mePoSl
            }, "MainElementGeometry")
            { ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\MainGeometry.png" };

            var smartDimGroupNode = new TreeViewNodeProvider("Smart Dimensions",
                new ObservableCollectionEx<ITreeViewTabProvider>()
                {
                 SmartDimTab
                }, "SmartDimensions")
            { ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\SmartDimensions.png" };


            TreeNodes.Add(geomGroupNode);
            TreeNodes.Add(smartDimGroupNode);


            var dimPriorityTab = new DimensionPriorityTabProvider();
            var dimPriorityNode = new TreeViewNodeProvider("Dimensioning Priority & Notes",
                new ObservableCollectionEx<ITreeViewTabProvider>()
                {
                    dimPriorityTab
                }, "DimPriority")
            { ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\DimensioningPriority.png" };
            TreeNodes.Add(dimPriorityNode);

            var notePositioningTab = new NotePositioningTabProvider();
            var notePositioningNode = new TreeViewNodeProvider("Note Positioning",
               new ObservableCollectionEx<ITreeViewTabProvider>()
               {
                            notePositioningTab
               }, "DimPriority")
            { ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\NotePositioning.png" };
            TreeNodes.Add(notePositioningNode);
            // Both arguments are ignored by the handler, so nulls are fine; this call sets the
            // initial tab images.
            SettingsChangeed(null, null);

        }
        /// <summary>
        /// Looks up RefreshTabImages by name on each tab's runtime type. Any tab with a public
        /// method of that name taking the settings object is refreshed, and a tab without one is
        /// skipped through the null-conditional call. Every per-tab failure is caught, so one
        /// failing tab does not stop the others. This includes an overloaded name, which makes
        /// GetMethod throw.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var node in TreeNodes)
                {
                    foreach (var tab in node.TabsProvider)
                    {
                        try
                        {
                            var imgRefreshMethodForTabType = tab.GetType().GetMethod("RefreshTabImages");
                            imgRefreshMethodForTabType?.Invoke(tab, new object[] { SAS });
                        }
                        catch { }
                    }
                }
            }
            catch { }

        }
    }

    /// <summary>
    /// Tab whose outer side image changes to show the dimension item that is currently selected in
    /// the priority list.
    /// </summary>
    public class DimensionPriorityTabProvider : TreeViewTabProviderBase
    {

        public DimensionPriorityTabProvider() : base()
        {
            TAG = "DimensioningPriority";
            DisplayName = "Dimensioning Priority and Notes";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensionPrioritySide.png";
            TabInnerImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\DimensioningPriority.png";
        }



        /// <summary>
        /// The inner try means a failure while reading the selection still leaves the base name,
        /// and the image path is still assigned. For example, a selected StudCenter entry gives
        /// "DimensionPrioritySideSC.png". If nothing is selected, or the item type is not listed,
        /// the result is "DimensionPrioritySide.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "DimensionPrioritySide";
                try
                {
                    // Takes the first entry flagged IsSelected; any later selected entries are
                    // ignored.
                    var selectedDimPriority = settings.DimesnionPrioritys.Priority.Find(x => x.IsSelected);
                    if (selectedDimPriority != null)
                    {
                        switch (selectedDimPriority.Item)
                        {
                            // Both horizontal element kinds map to the same "HE" image.
                            case DimensionableItemType.HorisontalElement:
                            case DimensionableItemType.SecondaryHorisontalElement:
                                imageName += "HE";
                                break;
                            case DimensionableItemType.OpeningOnHorisontal:
                                imageName += "OO";
                                break;
                            case DimensionableItemType.HeightGrid:
                                imageName += "HH";
                                break;
                            case DimensionableItemType.TopDownPlate:
                                imageName += "TD";
                                break;
                            case DimensionableItemType.StudCenter:
                                imageName += "SC";
                                break;
                            case DimensionableItemType.NailerCenter:
                                imageName += "NC";
                                break;
                            case DimensionableItemType.PlateCenter:
                                imageName += "PC";
                                break;
                            case DimensionableItemType.RowBlocking:
                                imageName += "RB";
                                break;
                            case DimensionableItemType.WallSheathing:
                                imageName += "WS";
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch { }
                // Unlike the other providers' refresh methods, this one replaces the outer side
                // image and leaves the inner image from the constructor untouched.
                TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + imageName + ".png";
            }
            catch { }
        }
    }

    /// <summary>
    /// Tab whose inner image shows which note underline sides and corner joining are enabled.
    /// </summary>
    public class NotePositioningTabProvider : TreeViewTabProviderBase
    {

        public NotePositioningTabProvider() : base()
        {
            TAG = "NotesPositioning";
            DisplayName = "Note Positioning";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NotePositioningSide.png";
        }

        /// <summary>
        /// Suffixes are appended in the fixed order T, B, L, R, then C. The side flags count only
        /// while PutNoteUnderlines is true. For example, underlines on with top and left set and
        /// corners joined gives "NotePositioningTLC.png". With underlines off, only the C flag can
        /// add a suffix.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "NotePositioning";
                if (settings.DimesnionPrioritys.NotePositioningSettings.PutNoteUnderlines)
                {
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineTop)
                        imageName += "T";
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineBottom)
                        imageName += "B";
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineLeft)
                        imageName += "L";
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineRight)
                        imageName += "R";
                }
                if (settings.DimesnionPrioritys.NotePositioningSettings.JoinDimensionCorners)
                    imageName += "C";
                imageName += ".png";

                // Inner images set on refresh use this relative folder path; the constructors use
                // pack URIs.
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class OpeningsSettings
    {
        string CurrentNode = "Main";
        string CurrentTab = "InView";
        public OpeningsSettings()
        {

        }
    }
    /// <summary>
    /// Tab whose inner image shows which main element faces, front, side or back, are dimensioned.
    /// </summary>
    public class CommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {


        public CommonDimensioningInViewTabProvider() : base()
        {
            TAG = "CommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\CommonDimensioningSide.png";

        }

        /// <summary>
        /// Adds F, S and B in that order for each face check that returns true. For example, front
        /// and back give "CommonDimensioningFB.png", and no faces give "CommonDimensioning.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "CommonDimensioning";
                if (settings.MainElementPriorities.Front())
                    imageName += "F";
                if (settings.MainElementPriorities.Side())
                    imageName += "S";
                if (settings.MainElementPriorities.Back())
                    imageName += "B";
                imageName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class DimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public DimensioningRulesTabProvider() : base()
        {
            TAG = "DimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensioningRulesSide.png";
        }
        /// <summary>
        /// The TL or NS suffix is added only for the TopAndLeft or NearAssembly rules; any other
        /// rule gives "DimensioningRules.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "DimensioningRules";
                if (settings.PositioningRule == DimensionPositioningRules.TopAndLeft)
                    imageName += "TL";
                if (settings.PositioningRule == DimensionPositioningRules.NearAssembly)
                    imageName += "NS";
                imageName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class NonStandartCutsTabProvider : TreeViewTabProviderBase
    {

        public NonStandartCutsTabProvider() : base()
        {
            TAG = "NonStandartCuts";
            DisplayName = "NonStandardCuts";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NonStandartCutsSide.png";
        }
        /// <summary>
        /// The positioning suffix comes first and the join flag second. For example, TopAndLeft
        /// with JoinNonStandartCuts gives "NonStandartCutsTLJ.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "NonStandartCuts";
                if (settings.PositioningRule == DimensionPositioningRules.TopAndLeft)
                    imageName += "TL";
                else
                if (settings.PositioningRule == DimensionPositioningRules.NearAssembly)
                    imageName += "NS";
                if (settings.JoinNonStandartCuts)
                    imageName += "J";
                imageName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class StandartCutsTabProvider : TreeViewTabProviderBase
    {

        public StandartCutsTabProvider() : base()
        {
            TAG = "StandartCuts";
            DisplayName = "StandardCuts";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\StandartCutsSide.png";
        }
        /// <summary>
        /// JoinStandartAndNonStandartCuts takes precedence, so JoinStandartCuts is checked only
        /// when it is false. For example, NearAssembly with both flags set gives
        /// "StandartCutsNSJALL.png", not a name containing "J" as well.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "StandartCuts";
                if (settings.PositioningRule == DimensionPositioningRules.TopAndLeft)
                    imageName += "TL";
                else
                if (settings.PositioningRule == DimensionPositioningRules.NearAssembly)
                    imageName += "NS";
                if (settings.JoinStandartAndNonStandartCuts)
                    imageName += "JALL";
                else
                if (settings.JoinStandartCuts)
                    imageName += "J";
                imageName += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class OpeningsTabProvider : TreeViewTabProviderBase
    {
        public OpeningsTabProvider() : base()
        {
            TAG = "Openings";
            DisplayName = "Openings";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\OpeningsSide.png";

        }
        /// <summary>
        /// The name always ends in either DO or DC, chosen by a strict greater-than test. For
        /// example, TopAndLeft, no joining and CutIsOpeningIfBiggerThen equal to 4.0 give
        /// "OpeningsTLDC.png", because 4.0 is not greater than 4.0.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "Openings";
                if (settings.PositioningRule == DimensionPositioningRules.TopAndLeft)
                    imageName += "TL";
                else
                if (settings.PositioningRule == DimensionPositioningRules.NearAssembly)
                    imageName += "NS";
                if (settings.JoinOpeningsInOneLine)
                    imageName += "J";
                if (settings.CutIsOpeningIfBiggerThen > 4.0)
                    imageName += "DO";
                else
                    imageName += "DC";
                imageName += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    public class MeSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public MeSlitOnEqualityTabProvider() : base()
        {
            TAG = "MESlitOnEquality";
            DisplayName = "Split Dimensions on Equality";
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\JointDimensionsSide.png";
        }
        /// <summary>
        /// Produces "JointDimensionsJ.png" when splitting on equality is on, and
        /// "JointDimensions.png" when it is off.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imageName = "JointDimensions";
                if (settings.MainElementSplitOnEquality.SplitDimensionsOnEquality)
                    imageName += "J";

                imageName += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + imageName;
            }
            catch { }
        }
    }

    /// <summary>
    /// Both images are fixed in the constructor, and the caption comes from a localization lookup
    /// by key.
    /// </summary>
    public class SmartDimensioningTabProvider : TreeViewTabProviderBase
    {
        public SmartDimensioningTabProvider() :base()
        {
            TAG = "SmartDimensioningTabTemplate";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionSmartDimensions");
            TabOutterImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\SmartDimensionsSide.png";
            TabInnerImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\SmartDimensionsBottom.png";
        }

        /// <summary>
        /// Empty on purpose so the reflective refresh finds the method and calls it without
        /// changing the fixed images.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
             
        }
    } 
}  
