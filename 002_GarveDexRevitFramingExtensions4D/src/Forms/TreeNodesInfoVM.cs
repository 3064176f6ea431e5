/*
 * Describes how the framing-settings tree should look for one framing configuration. Each node is
 * a TreeNodeInfoVM that carries a caption, a pack URI icon, a preview-image key and a visibility
 * flag. Static factories build the variants per host and configuration, several of them by editing
 * another factory's result (log, then siding, then vertical siding or batten), and the host-type
 * constructor pulls floor or roof nodes in through SetTo. The finished description is pushed onto
 * the real tab objects by matching their TAG strings, while SetTabNames and GetPreviewImage derive
 * captions and preview keys from Ct, Ft and stud types.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// описывает структуру дерева
    /// </summary>
    public class TreeNodesInfoVM
    {
        /// <summary>
        /// тип хоста
        /// </summary>
        public FrameHostType Ft
        {
            // Starts as FloorFrame through the field initializer. The host-type constructor and
            // SetTo overwrite it, and GetPreviewImage reads it to decide whether wood trees get
            // the Floor prefix.
            get { return _ft; }

            set { _ft = value; }
        }

        /// <summary>
        /// Backing field for Ct. The parameterless constructor never assigns it, so until a factory
        /// or SetTo does, it holds the enum member whose value is zero.
        /// </summary>
        ConfigurationType ct;

        /// <summary>
        /// The ct
        /// </summary>
        public ConfigurationType Ct
        {
            get
            {
                // GetPreviewImage and SetTabNames both read this to choose prefixes and stud-type
                // captions, so it must be set before either of them is called.
                return ct;
            }

            set
            {
                ct = value;
            }
        }

        /// <summary>
        /// Общие настройки
        /// </summary>
        public TreeNodeInfoVM CommonSettings
        {
            // Each node setter replaces the whole node object rather than editing it.
            // SetTo(TreeNodesInfoVM) relies on this, which is how two trees can end up sharing the
            // same node instances.
            get { return _commonSettings; }

            set { _commonSettings = value; }
        }

        /// <summary>
        /// The wall framing
        /// </summary>
        public TreeNodeInfoVM WallFraming
        {
            get { return _wallFraming; }

            set { _wallFraming = value; }
        }

        /// <summary>
        /// Окно 
        /// </summary>
        public TreeNodeInfoVM WindowFraming
        {
            get { return _windowFraming; }

            set { _windowFraming = value; }
        }

        /// <summary>
        /// Дверь
        /// </summary>
        public TreeNodeInfoVM DoorFraming
        {
            get { return _doorFraming; }

            set { _doorFraming = value; }
        }

        /// <summary>
        /// Проем
        /// </summary>
        public TreeNodeInfoVM OpeningFraming
        {
            get { return _openingFraming; }

            set { _openingFraming = value; }
        }

        /// <summary>
        /// L-соединение
        /// </summary>
        public TreeNodeInfoVM LConnection
        {
            get { return _lConnection; }

            set { _lConnection = value; }
        }

        /// <summary>
        /// T-соединение
        /// </summary>
        public TreeNodeInfoVM TConnection
        {
            get { return _tConnection; }

            set { _tConnection = value; }
        }

        /// <summary>
        /// F-соединение
        /// </summary>
        public TreeNodeInfoVM FConnection
        {
            get { return _fConnection; }

            set { _fConnection = value; }
        }

        /// <summary>
        /// V-соединение
        /// </summary>
        public TreeNodeInfoVM VConnection
        {
            get { return _vConnection; }

            set { _vConnection = value; }
        }

        /// <summary>
        /// Гребень
        /// </summary>
        public TreeNodeInfoVM Ridge
        {
            get { return _ridge; }

            set { _ridge = value; }
        }

        /// <summary>
        /// Бабка горизонтальная
        /// </summary>
        public TreeNodeInfoVM Nogging
        {
            // SetTo(collection) applies this node to tabs tagged Nogging and also to tabs tagged
            // Bridging, so one node supplies both captions and icons.
            get { return _nogging; }

            set { _nogging = value; }
        }

        /// <summary>
        /// Непрерывная <see cref="Nogging"/>
        /// </summary>
        public TreeNodeInfoVM Nogging2
        {
            // Applied to tabs tagged Nogging2 and also to tabs tagged Bridging2 when tree data is
            // pushed onto the tabs.
            get { return _nogging2; }

            set { _nogging2 = value; }
        }

        /// <summary>
        /// Бабки с вертикальной ориентацией
        /// </summary>
        public TreeNodeInfoVM VerticalNogging
        {
            get { return _verticalNogging; }

            set { _verticalNogging = value; }
        }

        /// <summary>
        /// Вырезанные проемы
        /// </summary>
        public TreeNodeInfoVM CutOpenings
        {
            // GetLogInfo and GetNailerInfo hide this node. GetSidingInfo's shared tail makes it
            // visible again, so siding, vertical-siding and batten trees show it.
            get { return _cutOpenings; }

            set { _cutOpenings = value; }
        }

        /// <summary>
        /// Доп. горизонтальные элементы
        /// </summary>
        public TreeNodeInfoVM HorAdditionalElements
        {
            get { return _horAdditionalElements; }

            set { _horAdditionalElements = value; }
        }

        public TreeNodeInfoVM VertHolesElements
        {
            // SetTo(collection) looks this node up under the tab tag VerHoleElements, not under
            // this property's name.
            get { return _vertHolesElements; }

            set { _vertHolesElements = value; }
        }

        public TreeNodeInfoVM DetailsOnStud
        {
            get { return _detailsOnStud; }

            set { _detailsOnStud = value; }
        }

        public TreeNodeInfoVM DetailsOnHorElements
        {
            get { return _detailsOnHorElements; }

            set { _detailsOnHorElements = value; }
        }

        /// <summary>
        /// Доп. вертикальные элементы
        /// </summary>
        public TreeNodeInfoVM VerAdditionalElements
        {
            get { return _verAdditionalElements; }

            set { _verAdditionalElements = value; }
        }

        /// <summary>
        /// Раскосы
        /// </summary>
        public TreeNodeInfoVM Brace
        {
            get { return _brace; }

            set { _brace = value; }
        }

        #region Fields

        /// <summary>
        /// тип хоста
        /// </summary>
        FrameHostType _ft = FrameHostType.FloorFrame;

        /// <summary>
        /// Общие настройки
        /// </summary>
        TreeNodeInfoVM _commonSettings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "CommonSettings","WallFrame");

        /// <summary>
        /// The literal caption here never survives construction. The parameterless constructor,
        /// which every constructor path runs, replaces DisplayName with a caption based on the
        /// host.
        /// </summary>
        TreeNodeInfoVM _wallFraming = new TreeNodeInfoVM("Wall Framing", "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "WallFraming", "OpeningFrame");

        /// <summary>
        /// Окно
        /// </summary>
        TreeNodeInfoVM _windowFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionWindowFraming", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Window_Framing.png", "WindowFraming", "OpeningFrame");

        /// <summary>
        /// Дверь
        /// </summary>
        TreeNodeInfoVM _doorFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionDoorFraming", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Door_Framing.png", "DoorFraming", "DoorFraming");

        /// <summary>
        /// Проем
        /// </summary>
        TreeNodeInfoVM _openingFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Opening_Framing.png", "OpeningFraming", "OpeningFrame");

        /// <summary>
        /// L-соединение
        /// </summary>
        TreeNodeInfoVM _lConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionLConnection", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\L_Connections.png", "LConnection", "OpeningFrame");

        TreeNodeInfoVM _tConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionTConnection", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\T_Connections.png", "TConnection", "OpeningFrame");

        TreeNodeInfoVM _fConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Free_End_Connection.png", "FConnection", "OpeningFrame");

        TreeNodeInfoVM _vConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\V_Connections.png", "VConnection", "OpeningFrame");

        TreeNodeInfoVM _ridge = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionRidgeStud", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Ridge.png", "Ridge", "OpeningFrame");

        TreeNodeInfoVM _nogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging1", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png", "Nogging","Nogging");

        /// <summary>
        /// Shares its icon file with the horizontal nogging node. The steel branch and the non-wall
        /// branch of the host-type constructor later replace both icons together.
        /// </summary>
        TreeNodeInfoVM _nogging2 = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging2", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png", "Nogging","Bridging");

        TreeNodeInfoVM _verticalNogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\SecondaryNoging.png", "Nogging","SecondaryNoggingNotAlternating");

        TreeNodeInfoVM _cutOpenings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabHorizontalServiceHoles", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\CutOpenings.png", "Nogging", "HorizontalServiceHoles");

        TreeNodeInfoVM _horAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddHor.png", "Nogging","AddHorElement");

        TreeNodeInfoVM _vertHolesElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabVerticalServiceHoles", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png", "Nogging","AddVerHoles");

        /// <summary>
        /// The stud-details node reuses the vertical-holes icon and the same last constructor
        /// argument as the horizontal-details node below it.
        /// </summary>
        TreeNodeInfoVM _detailsOnStud = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnStud", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png", "Nogging", "AddDetailsonHorizontal");

        TreeNodeInfoVM _detailsOnHorElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnHorizontal", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\DetailsOnHorizontal.png", "Nogging","AddDetailsonHorizontal");

        TreeNodeInfoVM _verAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddVer.png", "Nogging","AddVerElement");

        TreeNodeInfoVM _brace = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionBracing", ""), "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bracing.png", "Brace","Bracing");

        #endregion Fields

        /// <summary>
        /// Runs after all field initializers, so these assignments override the captions passed to
        /// the node constructors above. The host-type constructor and every factory pass through
        /// here, which makes the wall-framing caption depend on GLOBAL_STATE at the moment of
        /// construction.
        /// </summary>
        public TreeNodesInfoVM()
        {
            // The caption is the host name from GLOBAL_STATE, then a space, then the localized
            // word for framing. Roof hosts replace it entirely just below.
            _wallFraming.DisplayName = GLOBAL_STATE.GetFrameHostString() + " " + FramingLocalizationUtils.GetString("globalCaptionFraming", "");
            // This check reads GLOBAL_STATE, not the ft that may later be passed to the other
            // constructor. A tree built for a roof while the global state is not a roof keeps the
            // host-name caption.
            if (GLOBAL_STATE.IsRoof())
            {
                _wallFraming.DisplayName = FramingLocalizationUtils.GetString("globalCaptionStudTopBottomPlateTreeNodeTextRoof", "");
            }
            // These connection captions are read again here. For FConnection the key is
            // globalCaptionFConnection, and it replaces the free-end caption key used in the field
            // initializer.
            LConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionLConnection", "");
            TConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection", "");
            VConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "");
            FConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFConnection", "");
        }

        /// <summary>
        /// Дерево для типа хоста и материала
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <param name="mt">The mt<see cref="StructuralMaterialType"/></param>
        public TreeNodesInfoVM(FrameHostType ft, StructuralMaterialType mt = StructuralMaterialType.Wood) : this()
        {
            // Ft is assigned first, but for any non-wall host the SetTo below copies the helper
            // tree's Ft over it. A host other than WallFrame or RoofFrame therefore ends up as
            // FloorFrame.
            Ft = ft;
            if (ft != FrameHostType.WallFrame)
            {
                if (ft == FrameHostType.RoofFrame)
                {
                    // GetRoofInfo builds a separate tree through the parameterless constructor, so
                    // this call does not recurse. SetTo then copies that tree's node references
                    // into this instance, replacing the nodes made by this object's own
                    // initializers, and sets Ct to Wood.
                    GetRoofInfo().SetTo(this);
                }
                else
                {
                    GetFloorInfo().SetTo(this);
                }
            }
            // For steel, both horizontal nogging nodes switch to the bridging icon and the
            // Bridging preview key. Because this runs after SetTo, it edits the node objects taken
            // from the floor or roof helper tree.
            if (mt == StructuralMaterialType.Steel)
            {
                _nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging.TAG = "Nogging";
                _nogging.PreviewResourceImage = "Bridging";
                _nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging2.TAG = "Nogging";
                _nogging2.PreviewResourceImage = "Bridging";
            }
            // Non-wall hosts then overwrite the icon just chosen, using the enum name as the
            // folder. For example, ft = RoofFrame gives Tree\RoofFrame\Noging.png and
            // Tree\RoofFrame\ContinuousNoging.png. For steel floors and roofs, only the TAG and
            // preview key from the steel branch remain.
            if (ft != FrameHostType.WallFrame)
            {
                string hostName = ft.ToString();
                _nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + hostName + "\\Noging.png";
                _nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + hostName + "\\ContinuousNoging.png";
            }
        }

        /// <summary>
        /// The get floor info
        /// </summary>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetFloorInfo()
        {
            // Built through the parameterless constructor, not the host-type one, so there is no
            // recursion when that constructor calls back into this factory. The tree is marked as
            // a wood floor, and every node gets its icon and caption adjusted below.
            TreeNodesInfoVM TreeInfo = new TreeNodesInfoVM();
            TreeInfo.Ft = FrameHostType.FloorFrame;
            TreeInfo.Ct = ConfigurationType.Wood;

            // All twenty node icons are repointed to the FloorFrame folder. VerticalNogging reuses
            // the continuous-nogging image, and DetailsOnStud reuses the details-on-horizontal
            // image.
            TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Common_Settings.png";
            TreeInfo.WallFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Wall_Framing.png";
            TreeInfo.WindowFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Window_Framing.png";
            TreeInfo.DoorFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Door_Framing.png";
            TreeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Opening_Framing.png";
            TreeInfo.LConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\L_Connections.png";
            TreeInfo.TConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\T_Connections.png";
            TreeInfo.FConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Free_End_Connection.png";
            TreeInfo.VConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\V_Connections.png";
            TreeInfo.Ridge.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Ridge.png";
            TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Noging.png";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            TreeInfo.Brace.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Bracing.png";

            TreeInfo.HorAdditionalElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddHor.png";
            TreeInfo.VerAdditionalElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddVer.png";
            TreeInfo.CutOpenings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\CutOpenings.png";
            TreeInfo.DetailsOnHorElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            TreeInfo.DetailsOnStud.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            TreeInfo.VertHolesElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\VerticalHoles.png";

            // CommonSettings gets a complete preview key here because it is not in the prefixing
            // block below; the nodes in that block get their keys built by prefixing.
            TreeInfo.CommonSettings.PreviewResourceImage = "FloorWallFrame";
            TreeInfo.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            TreeInfo.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            TreeInfo.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            TreeInfo.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            TreeInfo.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");
            // Floor layout: window and ridge nodes are shown, while door and L, T and V connection
            // nodes are hidden. Nodes not listed keep whatever IsVisible value they already had.
            TreeInfo.WindowFraming.IsVisible = true;
            TreeInfo.DoorFraming.IsVisible = false;
            TreeInfo.Ridge.IsVisible = true;
            TreeInfo.LConnection.IsVisible = false;
            TreeInfo.TConnection.IsVisible = false;
            TreeInfo.VConnection.IsVisible = false;
            TreeInfo.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor","");

            // Prefixes each listed node's current preview key with Floor, so a key of OpeningFrame
            // becomes FloorOpeningFrame. The prefix is applied to the key as it stands at this
            // point, so any later change to these keys must supply the full prefixed name.
            string type = "Floor";
            TreeInfo.WallFraming.PreviewResourceImage = type + TreeInfo.WallFraming.PreviewResourceImage;
            TreeInfo.WindowFraming.PreviewResourceImage = type + TreeInfo.WindowFraming.PreviewResourceImage;
            TreeInfo.DoorFraming.PreviewResourceImage = type + TreeInfo.DoorFraming.PreviewResourceImage;
            TreeInfo.OpeningFraming.PreviewResourceImage = type + TreeInfo.OpeningFraming.PreviewResourceImage;
            TreeInfo.LConnection.PreviewResourceImage = type + TreeInfo.LConnection.PreviewResourceImage;
            TreeInfo.TConnection.PreviewResourceImage = type + TreeInfo.TConnection.PreviewResourceImage;
            TreeInfo.FConnection.PreviewResourceImage = type + TreeInfo.FConnection.PreviewResourceImage;
            TreeInfo.VConnection.PreviewResourceImage = type + TreeInfo.VConnection.PreviewResourceImage;
            TreeInfo.Ridge.PreviewResourceImage = type + TreeInfo.Ridge.PreviewResourceImage;
            TreeInfo.Nogging.PreviewResourceImage = type + TreeInfo.Nogging.PreviewResourceImage;
            TreeInfo.Nogging2.PreviewResourceImage = type + TreeInfo.Nogging2.PreviewResourceImage;
            TreeInfo.VerticalNogging.PreviewResourceImage = type + TreeInfo.VerticalNogging.PreviewResourceImage;
            TreeInfo.Brace.PreviewResourceImage = TreeInfo.Brace.PreviewResourceImage;
            return TreeInfo;
        }

        /// <summary>
        /// The get roof info
        /// </summary>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetRoofInfo()
        {
            // Mirrors GetFloorInfo with the RoofFrame icon folder, a RoofWallFrame common-settings
            // preview and a Roof prefix on preview keys. The captions still come from the
            // floor-specific localization keys, and Ct is Wood.
            TreeNodesInfoVM TreeInfo = new TreeNodesInfoVM();
            TreeInfo.Ft = FrameHostType.RoofFrame;
            TreeInfo.Ct = ConfigurationType.Wood;

            TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Common_Settings.png";
            TreeInfo.WallFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Wall_Framing.png";
            TreeInfo.WindowFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Window_Framing.png";
            TreeInfo.DoorFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Door_Framing.png";
            TreeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Opening_Framing.png";
            TreeInfo.LConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\L_Connections.png";
            TreeInfo.TConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\T_Connections.png";
            TreeInfo.FConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Free_End_Connection.png";
            TreeInfo.VConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\V_Connections.png";
            TreeInfo.Ridge.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Ridge.png";
            TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Noging.png";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\ContinuousNoging.png";
            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\ContinuousNoging.png";
            TreeInfo.Brace.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Bracing.png";

            TreeInfo.HorAdditionalElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\AddHor.png";
            TreeInfo.VerAdditionalElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\AddVer.png";
            TreeInfo.CutOpenings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\CutOpenings.png";
            TreeInfo.DetailsOnHorElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\DetailsOnHorizontal.png";
            TreeInfo.DetailsOnStud.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\DetailsOnHorizontal.png";
            TreeInfo.VertHolesElements.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\VerticalHoles.png";

            TreeInfo.CommonSettings.PreviewResourceImage = "RoofWallFrame";
            TreeInfo.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            TreeInfo.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            TreeInfo.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            TreeInfo.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            TreeInfo.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");
            TreeInfo.WindowFraming.IsVisible = true;
            TreeInfo.DoorFraming.IsVisible = false;
            TreeInfo.Ridge.IsVisible = true;
            TreeInfo.LConnection.IsVisible = false;
            TreeInfo.TConnection.IsVisible = false;
            TreeInfo.VConnection.IsVisible = false;
            TreeInfo.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

            // Same prefixing as the floor tree, so a key of OpeningFrame becomes RoofOpeningFrame.
            // GetPreviewImage, by contrast, computes the Floor prefix for every non-wall wood
            // tree, roofs included.
            string type = "Roof";
            TreeInfo.WallFraming.PreviewResourceImage = type + TreeInfo.WallFraming.PreviewResourceImage;
            TreeInfo.WindowFraming.PreviewResourceImage = type + TreeInfo.WindowFraming.PreviewResourceImage;
            TreeInfo.DoorFraming.PreviewResourceImage = type + TreeInfo.DoorFraming.PreviewResourceImage;
            TreeInfo.OpeningFraming.PreviewResourceImage = type + TreeInfo.OpeningFraming.PreviewResourceImage;
            TreeInfo.LConnection.PreviewResourceImage = type + TreeInfo.LConnection.PreviewResourceImage;
            TreeInfo.TConnection.PreviewResourceImage = type + TreeInfo.TConnection.PreviewResourceImage;
            TreeInfo.FConnection.PreviewResourceImage = type + TreeInfo.FConnection.PreviewResourceImage;
            TreeInfo.VConnection.PreviewResourceImage = type + TreeInfo.VConnection.PreviewResourceImage;
            TreeInfo.Ridge.PreviewResourceImage = type + TreeInfo.Ridge.PreviewResourceImage;
            TreeInfo.Nogging.PreviewResourceImage = type + TreeInfo.Nogging.PreviewResourceImage;
            TreeInfo.Nogging2.PreviewResourceImage = type + TreeInfo.Nogging2.PreviewResourceImage;
            TreeInfo.VerticalNogging.PreviewResourceImage = type + TreeInfo.VerticalNogging.PreviewResourceImage;
            TreeInfo.Brace.PreviewResourceImage = TreeInfo.Brace.PreviewResourceImage;
            return TreeInfo;
        }

        /// <summary>
        /// The get log info
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetLogInfo(FrameHostType ft)
        {
            // Starts from a wall-frame tree made by the host-type constructor with its default
            // wood material, so neither the floor/roof copy nor the steel icons apply. This tree
            // is the base that GetSidingInfo builds on, and through it the vertical-siding and
            // batten factories.
            TreeNodesInfoVM TreeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame);
            TreeInfo.Ct = ConfigurationType.WoodLog;
            TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Common_Settings.png";
            TreeInfo.CommonSettings.PreviewResourceImage = "LogWallFrame";

            TreeInfo.WallFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Wall_Framing.png";

            TreeInfo.WindowFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Window_Framing.png";
            TreeInfo.WindowFraming.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.DoorFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Door_Framing.png";
            TreeInfo.DoorFraming.PreviewResourceImage = "LogOpeningFrame";

            TreeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Opening_Framing.png";
            TreeInfo.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.LConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\L_Connections.png";
            TreeInfo.TConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\T_Connections.png";
            TreeInfo.FConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Free_End_Connection.png";
            TreeInfo.VConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\V_Connections.png";
            TreeInfo.Ridge.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Ridge.png";
            // The preview key and icon of each nogging node are set here. Nogging2's icon is
            // overwritten again at the end of the method with the generic Tree\Noging.png.
            TreeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";

            TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            TreeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            TreeInfo.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";
            // A fixed English caption rather than a localization key. GetSidingInfo replaces it
            // for every tree built on top of this one.
            TreeInfo.Nogging.DisplayName = "Wood Log";

            TreeInfo.Brace.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Bracing.png";
            // Log layout: all four connection nodes and both additional-element nodes are shown.
            // Brace, ridge, cut openings, details on stud, vertical holes and details on
            // horizontal elements are hidden.
            TreeInfo.Brace.IsVisible = false;
            TreeInfo.Ridge.IsVisible = false;
            TreeInfo.LConnection.IsVisible = true;
            TreeInfo.TConnection.IsVisible = true;
            TreeInfo.VConnection.IsVisible = true;
            TreeInfo.FConnection.IsVisible = true;
            TreeInfo.CutOpenings.IsVisible = false;
            TreeInfo.HorAdditionalElements.IsVisible = true;
            TreeInfo.DetailsOnStud.IsVisible = false;
            TreeInfo.VerAdditionalElements.IsVisible = true;
            TreeInfo.VertHolesElements.IsVisible = false;
            TreeInfo.DetailsOnHorElements.IsVisible = false;
            // Replaces the LogOpeningFrame key given to the door node earlier, so log doors
            // preview the cut bottom-plate image.
            TreeInfo.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
            TreeInfo.LConnection.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.TConnection.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.FConnection.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.VConnection.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";

            return TreeInfo;
        }

        /// <summary>
        /// The get nailer info
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <param name="cf">The cf<see cref="ConfigurationType"/></param>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetNailerInfo(FrameHostType ft, ConfigurationType cf)
        {
            // Like the log factory, this starts from a wall-frame tree, but Ct comes from the
            // caller and the icons come from the Nail folder. Preview keys other than
            // CommonSettings keep the values they were given in the field initializers.
            TreeNodesInfoVM TreeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame);
            TreeInfo.Ct = cf;
            TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Common_Settings.png";
            TreeInfo.CommonSettings.PreviewResourceImage = "NailerWallFrame";
            TreeInfo.WallFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Wall_Framing.png";
            TreeInfo.WindowFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Window_Framing.png";
            TreeInfo.DoorFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Door_Framing.png";
            TreeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Opening_Framing.png";
            TreeInfo.LConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\L_Connections.png";
            TreeInfo.TConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\T_Connections.png";
            TreeInfo.FConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Free_End_Connection.png";
            TreeInfo.VConnection.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\V_Connections.png";
            TreeInfo.Ridge.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Ridge.png";
            TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\SecondaryNoging.png";
            TreeInfo.Brace.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Bracing.png";

            TreeInfo.Brace.IsVisible = false;
            // Horizontal nogging is hidden only when the concrete tool is active and OPEN_ALL_TREE
            // is off. The continuous nogging node stays visible in either case.
            TreeInfo.Nogging.IsVisible = IsHorizontalNoggingVisible(TreeInfo.Ct);
            TreeInfo.Nogging2.IsVisible = true;
            TreeInfo.TConnection.IsVisible = false;
            TreeInfo.DetailsOnStud.IsVisible = false;
            TreeInfo.CutOpenings.IsVisible = false;
            TreeInfo.HorAdditionalElements.IsVisible = true;
            TreeInfo.VerAdditionalElements.IsVisible = true;
            TreeInfo.VertHolesElements.IsVisible = false;
            TreeInfo.DetailsOnHorElements.IsVisible = false;
            // The T-connection node ends up visible because this assignment follows the earlier
            // one that hid it.
            TreeInfo.TConnection.IsVisible = true;
            return TreeInfo;
        }

        /// <summary>
        /// The get vertical siding info
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType ft)
        {
            // Takes the full siding tree for the host, including its floor/roof branch, then marks
            // it as VerticalSiding and overrides preview keys and some icons. These overrides
            // apply to every host, so on floors and roofs they replace several flooring images
            // chosen by GetSidingInfo.
            TreeNodesInfoVM TreeInfo = GetSidingInfo(ft);
            TreeInfo.Ct = ConfigurationType.VerticalSiding;
            TreeInfo.CommonSettings.PreviewResourceImage = "VerticalSidingWallFrame";
            TreeInfo.OpeningFraming.PreviewResourceImage = "VerticalSidingOpeningFrame";
            TreeInfo.FConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            TreeInfo.LConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";

            TreeInfo.TConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            // Door preview uses the cut bottom-plate key with the VerticalSiding prefix written
            // out. This matches the prefix GetPreviewImage computes for this Ct.
            TreeInfo.DoorFraming.PreviewResourceImage = "VerticalSidingWallFraming_Bottom_Plate_Cut";
            TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
            TreeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";
            TreeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";

            // Only the later of these two icon assignments takes effect. VerticalNogging ends on
            // VerticalSiding\VerticalNoging.png, the same file CommonSettings then uses.
            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";

            TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";
            TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

            return TreeInfo;
        }

        /// <summary>
        /// The get siding info
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetSidingInfo(FrameHostType ft)
        {
            // Builds on the log tree, so anything not changed here keeps the log icons, preview
            // keys and visibility. Ct becomes Siding, which GetPreviewImage still maps to the Log
            // prefix.
            TreeNodesInfoVM TreeInfo = GetLogInfo(ft);
            TreeInfo.Ct = ConfigurationType.Siding;
            TreeInfo.CommonSettings.PreviewResourceImage = "SidingWallFrame";
            // This caption is replaced again in the non-wall branch below and by GetBattenInfo, so
            // it survives only in wall siding and vertical-siding trees.
            TreeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("enumFrameLayerTypeSiding", "Flooring");
            TreeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalSiding", "");
            // Any non-wall host uses the Floor folders unless it is RoofFrame. For ft = RoofFrame
            // the icons resolve under Tree\Roof_Flooring\, for example
            // Roof_Flooring\Common_Settings.png.
            if (ft != FrameHostType.WallFrame)
            {
                string type = "Floor";

                if (ft == FrameHostType.RoofFrame)
                {
                    type = "Roof";
                }
                TreeInfo.CommonSettings.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Common_Settings.png";
                TreeInfo.CommonSettings.PreviewResourceImage = "FlooringWallFrame";
                TreeInfo.WallFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Wall_Framing.png";
                TreeInfo.WindowFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Window_Framing.png";
                TreeInfo.WindowFraming.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.DoorFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Door_Framing.png";
                TreeInfo.DoorFraming.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.OpeningFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Opening_Framing.png";
                TreeInfo.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.LConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\L_Connections.png";
                TreeInfo.TConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\T_Connections.png";
                TreeInfo.FConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Free_End_Connection.png";
                TreeInfo.VConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\V_Connections.png";
                TreeInfo.Ridge.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Ridge.png";
                TreeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";
                // Both horizontal flooring nodes reuse the common-settings image from the same
                // _Flooring folder.
                TreeInfo.Nogging.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Common_Settings.png";
                TreeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.Nogging2.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Common_Settings.png";
                TreeInfo.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";

                TreeInfo.VerticalNogging.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\FLFlooring.png";

                TreeInfo.Nogging2.DisplayName = "Flooring";
                TreeInfo.Brace.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Flooring\\Bracing.png";
                TreeInfo.CommonSettings.PreviewResourceImage = "FlooringWallFrame";
                // Flooring layout: frame, window, free-end connection and both nogging variants
                // are shown, while doors and L, T and V connections are hidden. Horizontal nogging
                // and ridge follow the concrete-tool test.
                TreeInfo.WallFraming.IsVisible = true;
                TreeInfo.WindowFraming.IsVisible = true;
                TreeInfo.DoorFraming.IsVisible = false;
                TreeInfo.LConnection.IsVisible = false;
                TreeInfo.FConnection.IsVisible = true;
                TreeInfo.Ridge.IsVisible = IsRidgeVisible(TreeInfo.Ct);
                TreeInfo.VConnection.IsVisible = false;
                TreeInfo.TConnection.IsVisible = false;
                TreeInfo.Nogging2.IsVisible = true;
                // Brace is hidden here, but the shared block after the branches sets it again from
                // IsBraceVisible. That later value is the one the tree keeps.
                TreeInfo.Brace.IsVisible = false;
                TreeInfo.VerticalNogging.IsVisible = true;
                TreeInfo.Nogging.IsVisible = IsHorizontalNoggingVisible(TreeInfo.Ct);
                TreeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring", "");
                TreeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring", "");
                // The additional-element and cut-opening icons come from the plain {type}Frame
                // folders, for example FloorFrame\AddVer.png, not from the _Flooring folders.
                TreeInfo.VerAdditionalElements.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}Frame\\AddVer.png";

                TreeInfo.HorAdditionalElements.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}Frame\\AddHor.png";

                TreeInfo.CutOpenings.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}Frame\\CutOpenings.png";
            }
            else
            {
                // Wall siding keeps the log tree's icons for most nodes but swaps the vertical and
                // continuous nogging images. VerticalNogging's icon is assigned twice and ends as
                // VerticalSiding\VerticalNoging.png.
                TreeInfo.VerticalNogging.PreviewResourceImage = "VerticalSidingOpeningFrame";

                TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";
                TreeInfo.Nogging2.PreviewResourceImage = "NoggingNotAlternating";
                TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

                // Door and connection previews get log keys, and the L, T and free-end connections
                // are shown. V keeps the visible state inherited from the log tree.
                TreeInfo.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
                TreeInfo.LConnection.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.TConnection.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.FConnection.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.VConnection.PreviewResourceImage = "LogOpeningFrame";
                TreeInfo.LConnection.IsVisible = true;
                TreeInfo.FConnection.IsVisible = true;
                TreeInfo.Ridge.IsVisible = IsRidgeVisible(TreeInfo.Ct);
                TreeInfo.TConnection.IsVisible = true;
            }

            // Shared tail for every host. Because it runs after both branches, its values override
            // any branch setting for these nodes; in particular, Ridge and Brace both end as
            // IsConcreteVisible(), whatever the branch assigned.
            TreeInfo.CutOpenings.IsVisible = true;
            TreeInfo.Ridge.IsVisible = IsRidgeVisible(TreeInfo.Ct);
            TreeInfo.HorAdditionalElements.IsVisible = true;
            TreeInfo.VerAdditionalElements.IsVisible = true;
            TreeInfo.Brace.IsVisible = IsBraceVisible(TreeInfo.Ct);
            TreeInfo.DetailsOnStud.IsVisible = false;
            TreeInfo.VertHolesElements.IsVisible = false;
            TreeInfo.DetailsOnHorElements.IsVisible = false;

            return TreeInfo;
        }

        /// <summary>
        /// The is ridge visible
        /// </summary>
        /// <param name="ct">The ct<see cref="ConfigurationType"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool IsRidgeVisible(ConfigurationType ct)
        {
            // Delegates to IsConcreteVisible, so the answer depends only on global state and is
            // the same for every ct.
            return IsConcreteVisible();
        }

        /// <summary>
        /// The is brace visible
        /// </summary>
        /// <param name="ct">The ct<see cref="ConfigurationType"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool IsBraceVisible(ConfigurationType ct)
        {
            // Uses the same global concrete-tool test as the ridge check.
            return IsConcreteVisible();
        }

        /// <summary>
        /// The is horizontal nogging visible
        /// </summary>
        /// <param name="ct">The ct<see cref="ConfigurationType"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool IsHorizontalNoggingVisible(ConfigurationType ct)
        {
            // Uses the same global concrete-tool test as the ridge check, applied to the
            // horizontal nogging node by the nailer and flooring trees.
            return IsConcreteVisible();
        }

        /// <summary>
        /// The is concrete visible
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsConcreteVisible()
        {
            // True unless the concrete tool is active, and OPEN_ALL_TREE forces true even then.
            // The only combination that returns false is concrete tool on with OPEN_ALL_TREE off.
            return !GLOBAL_STATE.IsConcreteTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// The get batten info
        /// </summary>
        /// <param name="ft">The ft<see cref="FrameHostType"/></param>
        /// <returns>The <see cref="TreeNodesInfoVM"/></returns>
        public static TreeNodesInfoVM GetBattenInfo(FrameHostType ft)
        {
            // Starts from the siding tree for the same host, so its flooring or wall-siding branch
            // has already run. Ct becomes Batting, which GetPreviewImage maps to the Batten
            // prefix, and every opening, nogging and connection preview is first set to
            // BattenOpeningFrame.
            TreeNodesInfoVM TreeInfo = GetSidingInfo(ft);
            TreeInfo.Ct = ConfigurationType.Batting;
            TreeInfo.CommonSettings.PreviewResourceImage = "SidingWallFrame";
            // This caption is replaced again in both host branches below: Batten for floors and
            // roofs, and a localized horizontal-nailer caption for walls.
            TreeInfo.Nogging.DisplayName = "Flooring";
            TreeInfo.WindowFraming.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.DoorFraming.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.OpeningFraming.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.Nogging.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.Nogging2.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.VerticalNogging.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.LConnection.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.TConnection.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.FConnection.PreviewResourceImage = "BattenOpeningFrame";
            TreeInfo.VConnection.PreviewResourceImage = "BattenOpeningFrame";
            if (ft != FrameHostType.WallFrame)
            {
                // For ft = FloorFrame the icons resolve under Tree\Floor_Batten\, except
                // VerticalNogging, which uses Tree\FloorFrame\ContinuousNoging.png. Any non-wall
                // host other than RoofFrame is treated as Floor.
                string type = "Floor";

                if (ft == FrameHostType.RoofFrame)
                {
                    type = "Roof";
                }
                TreeInfo.CommonSettings.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Common_Settings.png";
                TreeInfo.WallFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Wall_Framing.png";
                TreeInfo.WindowFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Window_Framing.png";
                TreeInfo.DoorFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Door_Framing.png";
                TreeInfo.OpeningFraming.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Opening_Framing.png";
                TreeInfo.LConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\L_Connections.png";
                TreeInfo.TConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\T_Connections.png";
                TreeInfo.FConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Free_End_Connection.png";
                TreeInfo.VConnection.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\V_Connections.png";
                TreeInfo.Ridge.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Ridge.png";
                TreeInfo.Nogging.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Noging.png";
                TreeInfo.Nogging2.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Noging.png";
                TreeInfo.VerticalNogging.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}Frame\\ContinuousNoging.png";
                TreeInfo.Brace.ResourceImage = $"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\{type}_Batten\\Bracing.png";

                TreeInfo.CommonSettings.PreviewResourceImage = "BattenWallFrame";

                TreeInfo.Nogging.DisplayName = "Batten";

                // L, T and free-end previews are switched to BattenFreeEnd, replacing
                // BattenOpeningFrame from above. The V connection keeps BattenOpeningFrame.
                TreeInfo.LConnection.PreviewResourceImage = "BattenFreeEnd";
                TreeInfo.TConnection.PreviewResourceImage = "BattenFreeEnd";
                TreeInfo.FConnection.PreviewResourceImage = "BattenFreeEnd";
                TreeInfo.WallFraming.IsVisible = true;
                TreeInfo.LConnection.IsVisible = false ;
                TreeInfo.FConnection.IsVisible = true;
                TreeInfo.Ridge.IsVisible = IsRidgeVisible(TreeInfo.Ct);
                TreeInfo.TConnection.IsVisible = false;
                // Nogging2 is hidden for batten floors and roofs, although the siding branch had
                // shown it.
                TreeInfo.Nogging2.IsVisible = false;
                TreeInfo.VerticalNogging.IsVisible = true;
            }
            else
            {
                // Wall battens are presented as horizontal nailers. Nogging's icon is assigned
                // twice and ends as HorizontalNailer\Noging.png, which CommonSettings then shares.
                TreeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";
                TreeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer", "");
                TreeInfo.Nogging2.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer2", "");
                TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                TreeInfo.Nogging.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png";
                TreeInfo.CommonSettings.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png";
                TreeInfo.Nogging2.ResourceImage = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                TreeInfo.CommonSettings.PreviewResourceImage = "HorizontalNailerWallFrame";
                TreeInfo.LConnection.IsVisible = true;
                TreeInfo.FConnection.IsVisible = true;
                TreeInfo.Ridge.IsVisible = IsRidgeVisible(TreeInfo.Ct);
            }

            // Runs for every host and replaces both the siding caption and the flooring caption of
            // the vertical node with the generic vertical-nogging caption.
            TreeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", "");

            return TreeInfo;
        }

        #region Work

        /// <summary>
        /// The set to
        /// </summary>
        /// <param name="TreeInfo">The TreeInfo<see cref="TreeNodesInfoVM"/></param>
        public void SetTo(TreeNodesInfoVM TreeInfo)
        {
            // Copies references, not node contents. After the call both trees hold the same
            // TreeNodeInfoVM objects, so editing a node through either tree changes it for both. A
            // null target is ignored.
            if (TreeInfo != null)
            {
                TreeInfo.Ct = this.Ct;
                TreeInfo.Ft = this.Ft;
                TreeInfo.CommonSettings = this.CommonSettings;
                TreeInfo.WallFraming = this.WallFraming;
                TreeInfo.WindowFraming = this.WindowFraming;
                TreeInfo.DoorFraming = this.DoorFraming;
                TreeInfo.OpeningFraming = this.OpeningFraming;
                TreeInfo.LConnection = this.LConnection;
                TreeInfo.TConnection = this.TConnection;
                TreeInfo.FConnection = this.FConnection;
                TreeInfo.VConnection = this.VConnection;
                TreeInfo.Ridge = this.Ridge;
                TreeInfo.Nogging = this.Nogging;
                TreeInfo.Nogging2 = this.Nogging2;
                TreeInfo.VerticalNogging = this.VerticalNogging;
                TreeInfo.Brace = this.Brace;
                TreeInfo.CutOpenings = this.CutOpenings;
                TreeInfo.HorAdditionalElements = this.HorAdditionalElements;
                TreeInfo.VerAdditionalElements = this.VerAdditionalElements;
                TreeInfo.VertHolesElements = this.VertHolesElements;
                TreeInfo.DetailsOnHorElements = this.DetailsOnHorElements;
                TreeInfo.DetailsOnStud = this.DetailsOnStud;
            }
        }

        /// <summary>
        /// The set to
        /// </summary>
        /// <param name="TreeTabs">The TreeTabs<see cref="ObservableCollectionEx{NameIRuleParameterProviderExtended}"/></param>
        internal void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs)
        {
            // Each tab tag is looked up in its own try, so a failure for one tag does not stop the
            // others. A null collection makes every FirstOrDefault throw; each throw is swallowed,
            // and the tabs are left untouched.
            try
            {
                try
                {
                    // FirstOrDefault updates only the first tab with a given TAG, so later tabs
                    // with the same tag keep their old values. A missing tag yields null, which
                    // the private overload ignores.
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CommonSettings"), CommonSettings);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WallFraming"), WallFraming);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WindowFraming"), WindowFraming);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DoorFraming"), DoorFraming);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "OpeningFraming"), OpeningFraming);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "LConnection"), LConnection);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "TConnection"), TConnection);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "FConnection"), FConnection);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VConnection"), VConnection);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Ridge"), Ridge);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging"), Nogging);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging2"), Nogging2);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerticalNogging"), VerticalNogging);
                }
                catch { }
                try
                {
                    // Tabs tagged Bridging and Bridging2 reuse the Nogging and Nogging2 nodes, so
                    // they get the same caption and icon as their nogging counterparts.
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging"), Nogging);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging2"), Nogging2);
                }
                catch { }

                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CutOpenings"), CutOpenings);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Brace"), Brace);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "HorAdditionalElements"), HorAdditionalElements);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerAdditionalElements"), VerAdditionalElements);
                }
                catch { }
                try
                {
                    // The tab tag here is VerHoleElements, which differs from the property name
                    // VertHolesElements. SetTabNames skips tabs with this same tag.
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerHoleElements"), VertHolesElements);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnHorElements"), DetailsOnHorElements);
                }
                catch { }
                try
                {
                    SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnStud"), DetailsOnStud);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// The set to
        /// </summary>
        /// <param name="realNode">The realNode<see cref="NameIRuleParameterProviderExtended"/></param>
        /// <param name="nodeInfo">The nodeInfo<see cref="TreeNodeInfoVM"/></param>
        private void SetTo(NameIRuleParameterProviderExtended realNode, TreeNodeInfoVM nodeInfo)
        {
            // Copies the caption and icon onto the tab. Visibility is copied only while
            // OPEN_ALL_TREE is off, so with it on each tab keeps the visibility it already had. A
            // null tab is skipped, and a null node throws on the first read, which is swallowed
            // before any tab field changes.
            try
            {
                if (realNode != null)
                {
                    realNode.Name = nodeInfo.DisplayName;
                    realNode.ImageResourceName = nodeInfo.ResourceImage;
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
                    {
                        realNode.IsVisible = nodeInfo.IsVisible;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The get preview image
        /// </summary>
        /// <param name="tag">The tag<see cref="string"/></param>
        /// <param name="studType">The studType<see cref="StudType"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string GetPreviewImage(string tag, StudType studType)
        {
            // Builds a preview key from a configuration prefix plus a name chosen by tab tag and
            // stud type. Example: Ct = Wood, Ft = RoofFrame, tag WindowFraming and KingStud gives
            // FloorWindowFraming_King_Studs; with Ft = WallFrame the same call gives
            // WindowFraming_King_Studs.
            string type = "";
            switch (Ct)
            {
                // Siding shares the Log prefix with WoodLog. Configurations not listed here get no
                // prefix.
                case ConfigurationType.WoodLog:
                case ConfigurationType.Siding:
                    type = "Log";
                    break;

                case ConfigurationType.VerticalSiding:
                    type = "VerticalSiding";
                    break;

                case ConfigurationType.Batting:
                    type = "Batten";
                    break;

                case ConfigurationType.Wood:

                    // Every non-wall wood host, roofs included, gets the Floor prefix. Wood walls
                    // stay unprefixed.
                    if (Ft != FrameHostType.WallFrame)
                    {
                        type = "Floor";
                    }
                    break;

                default:
                    break;
            }

            try
            {
                switch (tag)
                {
                    // Opening and window tabs share the window image names. Stud types with no
                    // case here fall back to the window node's stored preview key, even for the
                    // opening tab.
                    case "OpeningFraming":

                    case "WindowFraming":

                        switch (studType)
                        {
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return type + "WindowFraming_Header";

                            case StudType.KingStud:
                                return type + "WindowFraming_King_Studs";

                            case StudType.SillStud:
                                return type + "WindowFraming_Sill";

                            case StudType.TrimmerStud:
                                return type + "WindowFraming_Trimmer_Studs";

                            case StudType.TopTrimmerStud:
                                return type + "WindowFraming_Top_Trimmer_Studs";

                            case StudType.BottomCripleStud:
                                return type + "WindowFraming_Bottom_Cripple_Studs";

                            case StudType.TopCrippleStud:
                                return type + "WindowFraming_Top_Cripple_Studs";

                            case StudType.BottomTrimmerStud:
                                return type + "WindowFraming_Bottom_Trimmer_Studs";
                        }

                        return WindowFraming.PreviewResourceImage;

                    case "DoorFraming":

                        switch (studType)
                        {
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return type + "DoorFraming_Header";

                            case StudType.KingStud:
                                return type + "DoorFraming_King_Studs";

                            case StudType.SillStud:
                                // Door sills reuse the window sill image name; in a batten tree,
                                // for example, this gives BattenWindowFraming_Sill.
                                return type + "WindowFraming_Sill";

                            case StudType.TrimmerStud:
                                return type + "DoorFraming_Trimmer_Studs";

                            case StudType.TopTrimmerStud:
                                return type + "DoorFraming_Top_Trimmer_Studs";

                            // Bottom cripple and bottom trimmer studs have no door image, so they
                            // drop to the door node's stored preview key.
                            case StudType.BottomCripleStud:
                            case StudType.BottomTrimmerStud:
                                break;

                            case StudType.TopCrippleStud:
                                return type + "DoorFraming_Top_Cripple_Studs";
                        }

                        return DoorFraming.PreviewResourceImage;

                    // Any other tag, including null, lands here and is resolved by stud type. Stud
                    // types not listed give the prefix plus OpeningFrame.
                    default:
                        switch (studType)
                        {
                            case StudType.TopStud:
                                return type + "WallFraming_Top_Plate";

                            case StudType.BottomStud:

                                // The bottom-plate variant is chosen by the tag itself, and the
                                // Not_Cut tag must include its double underscore exactly. Example:
                                // Ct = Batting with tag Bottom_Plate_Cut gives
                                // BattenWallFraming_Bottom_Plate_Cut.
                                switch (tag)
                                {
                                    case "Bottom_Plate_Cut":
                                        return type + "WallFraming_Bottom_Plate_Cut";

                                    case "Bottom_Plate__Not_Cut":
                                        return type + "WallFraming_Bottom_Plate__Not_Cut";

                                    default:
                                        return type + "WallFraming_Bottom_Plate";
                                }

                            case StudType.NoggingStud:
                                // Nogging studs use the tag as the image name, so tag Nogging in a
                                // log tree gives LogNogging.
                                return type + tag;

                            case StudType.VerticalStud:
                                return type + "WallFraming_Vertical_Stud";

                            default:
                                return type + "OpeningFrame";
                        }
                }
            }
            catch { }
            // Reached only when the switch throws, since every path through the switch otherwise
            // returns.
            return OpeningFraming.PreviewResourceImage;
        }

        /// <summary>
        /// The set tab names
        /// </summary>
        /// <param name="treeTabs">The treeTabs<see cref="ObservableCollectionEx{NameIRuleParameterProviderExtended}"/></param>
        /// <param name="mt">The mt<see cref="StructuralMaterialType"/></param>
        public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs, StructuralMaterialType mt)
        {
            // Renames every rule-parameter provider inside the tabs using stud-type captions from
            // GetTabName, adding an index suffix for nogging providers. Tabs with one of the five
            // listed TAGs, and tabs without providers, are left alone.
            try
            {
                if (treeTabs != null)
                    foreach (var item in treeTabs)
                    {
                        try
                        {
                            // Each tab is handled in its own try, so an exception stops only the
                            // remaining providers of that one tab.
                            if (item?.RuleParamProvider != null && item.TAG != "DetailsOnHorElements" && item.TAG != "VerHoleElements" && item.TAG != "DetailsOnStud" && item.TAG != "AdditionalDetails" && item.TAG != "HorAdditionalElements")
                            {
                                foreach (var provider in item.RuleParamProvider)
                                {
                                    // CustomDisplayName providers keep their name entirely. The
                                    // three custom tags checked next skip direct renaming but can
                                    // still have their nested providers renamed below.
                                    if (provider.TAG == "CustomDisplayName")
                                        continue;
                                    if (provider.TAG != "CustomHeaderSill" && provider.TAG != "JoinedOpeningBottomTrimmer" && provider.TAG != "JoinedTrimmerCustomType")
                                    {
                                        // The provider's GroupName is passed as the fallback
                                        // caption, which is used when no stud-type name is found.
                                        var defaultTag = GetTabName(Ct, provider.TAG, provider.GroupName, provider.StudsType, mt);
                                        if (provider is NoggingInfoVM noggingInfoVM)
                                        {
                                            // Nogging providers get the base caption plus a suffix
                                            // computed from their Index, so several noggings of
                                            // one stud type stay distinguishable. Blocks use their
                                            // own index string instead.
                                            provider.DisplayName = defaultTag + NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(noggingInfoVM.Index);
                                        }
                                        else if (provider is NoggingBlockVm noggingBlockVm)
                                        {
                                            provider.DisplayName = defaultTag + noggingBlockVm.GetIndexString();
                                        }
                                        else
                                        {
                                            provider.DisplayName = defaultTag;
                                        }
                                    }
                                    // This sits outside the tag check above, so it runs for every
                                    // provider except CustomDisplayName ones. It walks rule
                                    // parameters whose value is a collection of nested providers.
                                    if (provider is DoubleTabOpeningRuleParameterProviderBase doubleTabOpeningRuleParameterProviderBase)
                                    {
                                        try
                                        {
                                            foreach (var provider2 in doubleTabOpeningRuleParameterProviderBase.RuleParameters)
                                            {
                                                if (provider2.ValueObject is ObservableCollectionEx<IRuleParameterExtendedProvider> ContentProviders)
                                                    foreach (var contentprovider in ContentProviders)
                                                    {
                                                        // Nested providers skip only null entries and the
                                                        // CustomHeaderSill and CustomDisplayName tags.
                                                        // JoinedOpeningBottomTrimmer and
                                                        // JoinedTrimmerCustomType providers are therefore
                                                        // renamed at this level.
                                                        if (contentprovider == null) continue;
                                                        if (contentprovider.TAG == "CustomHeaderSill" || contentprovider.TAG == "CustomDisplayName")
                                                            continue;
                                                        var defaultTagContentRule = GetTabName(Ct, contentprovider.TAG, contentprovider.GroupName, contentprovider.StudsType, mt);
                                                        if (contentprovider is NoggingInfoVM noggingContentProvider)
                                                        {
                                                            contentprovider.DisplayName = defaultTagContentRule + NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(noggingContentProvider.Index);
                                                            continue;
                                                        }
                                                        else if (contentprovider is NoggingBlockVm noggingBlockContentProvider)
                                                        {
                                                            contentprovider.DisplayName = defaultTagContentRule + noggingBlockContentProvider.GetIndexString();
                                                            continue;
                                                        }
                                                        contentprovider.DisplayName = defaultTagContentRule;
                                                    }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The get tab name
        /// </summary>
        /// <param name="ct">The ct<see cref="ConfigurationType"/></param>
        /// <param name="tabTag">The tabTag<see cref="string"/></param>
        /// <param name="defaultValue">The defaultValue<see cref="string"/></param>
        /// <param name="st">The st<see cref="StudType"/></param>
        /// <param name="mt">The mt<see cref="StructuralMaterialType"/></param>
        /// <returns>The <see cref="string"/></returns>
        private string GetTabName(ConfigurationType ct, string tabTag, string defaultValue, StudType st, StructuralMaterialType mt)
        {
            try
            {
                // Asks StudTypeUtilities for a name only when the stud type is valid. A blank
                // result, an INVALID stud type or any exception all return defaultValue, which
                // callers supply as the provider's GroupName.
                if (st != GarveDex.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID)
                {
                    var studTypeName = StudTypeUtilities.GetEnumName(st, ct, mt, tabTag);
                    if (!string.IsNullOrWhiteSpace(studTypeName))
                        return studTypeName;
                }
            }
            catch
            {
            }
            return defaultValue;
        }

        #endregion Work
    }
}
