/*
 * Provides the shared picture handling for the configuration tabs. A subclass sets BaseImagePath
 * and BaseImageName, then calls SetDefaultImages, which writes the 2D picture into TabInnerImage
 * and the 3D picture into TabOutterImage. GetBaseImagePath rewrites the folder part on every call
 * according to GLOBAL_STATE. MouseEnterCommand swaps in the variants named by the hovered
 * UiGroupCaption, and MouseLeaveCommand restores the defaults.
 */
using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using System.Windows.Input;
using FrameHostEnum = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FrameHostType;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderWithAddRemove
    {
        /// <summary>
        /// Folder URI with a trailing separator. It is swapped for a floor or steel folder only
        /// where it contains the default prefix that GetBaseImagePath replaces; otherwise it is
        /// used unchanged.
        /// </summary>
        public string BaseImagePath = "";
        public string BaseImageName = "";

        public int SelectedTypeTabIndex { get; set; }

        private ICommand _mouseEnterCommand;
        private ICommand _mouseLeaveCommand;

        /// <summary>
        /// The tab subclasses use this constructor, so they carry null add and remove actions.
        /// </summary>
        public MouseMoveChangeImageTabBase() : base(null, null)
        {
        }

        public MouseMoveChangeImageTabBase(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction) : base(addTabAction, removeTabAction)
        {
        }

        /// <summary>
        /// Resets both pictures to their names without a variant. Subclasses call it at the end of
        /// their constructors, because the base constructor runs before BaseImagePath and
        /// BaseImageName are set.
        /// </summary>
        public void SetDefaultImages()
        {
            SetSecondaryImage("");
            SetPrimaryImage("");
        }

        /// <summary>
        /// With BaseImageName "CNC_Nailing_Tab1" and parameter "X", the file becomes
        /// CNC_Nailing_Tab1_3D_X.png. A null, empty or whitespace parameter gives
        /// CNC_Nailing_Tab1_3D.png.
        /// </summary>
        private void SetSecondaryImage(string parameter)
        {
            TabOutterImage = !string.IsNullOrWhiteSpace(parameter) 
                ? $"{GetBaseImagePath()}{BaseImageName}_3D_{parameter}.png" 
                : $"{GetBaseImagePath()}{BaseImageName}_3D.png";
        }

        /// <summary>
        /// Reads GLOBAL_STATE on each call, so pictures follow the host type and tool at the moment
        /// they are set. Take a folder ending in Resources\Images\Tabs\CNC\ on a host other than
        /// Wall, without the steel tool: Replace turns it into Resources\ImagesFloorWood\Tabs\CNC\.
        /// </summary>
        private string GetBaseImagePath()
        {
            var defaultPath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images";

            // Paths under NonSheathingParts use their own default prefix and substitute folders;
            // the host and tool checks are the same in both branches.
            if (BaseImagePath.Contains("NonSheathingParts"))
            {
                defaultPath =
                    "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images";

                // Any host other than Wall takes the floor folders: metal for the steel tool, wood
                // otherwise.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostEnum.Wall)
                {
                    return GLOBAL_STATE.IsSteelTool() 
                        ? BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorMetal")
                        : BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorWood");
                }

                if (GLOBAL_STATE.IsSteelTool())
                {
                    return BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesM");
                }
            }

            else
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostEnum.Wall)
                {
                    return GLOBAL_STATE.IsSteelTool() 
                        ? BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorMetal")
                        : BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorWood");
                }

                if (GLOBAL_STATE.IsSteelTool())
                {
                    return BaseImagePath.Replace(defaultPath, @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesM");
                }
            }

            // Reached for a Wall host without the steel tool, so the folder stays as the subclass
            // set it.
            return BaseImagePath;
        }

        /// <summary>
        /// Same naming rule as SetSecondaryImage, with _2D in place of _3D, written into
        /// TabInnerImage.
        /// </summary>
        private void SetPrimaryImage(string parameter)
        {
            TabInnerImage = !string.IsNullOrWhiteSpace(parameter) 
                ? $"{GetBaseImagePath()}{BaseImageName}_2D_{parameter}.png" 
                : $"{GetBaseImagePath()}{BaseImageName}_2D.png";
        }

        /// <summary>
        /// Kept out of XML serialization. The command is created on first read, and a value given
        /// to the setter replaces it.
        /// </summary>
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get
            {
                if (_mouseEnterCommand == null)
                {
                    _mouseEnterCommand = new RelayCommandWithRS(param => MouseEnter(param));
                }

                return _mouseEnterCommand;
            }
            set { _mouseEnterCommand = value; }
        }

        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (_mouseLeaveCommand == null)
                {
                    _mouseLeaveCommand = new RelayCommandWithRS(param => MouseLeave(param));
                }

                return _mouseLeaveCommand;
            }
            set { _mouseLeaveCommand = value; }
        }

        /// <summary>
        /// Expects a UiGroupCaption as the command parameter. Anything else, including null, leaves
        /// the pictures unchanged.
        /// </summary>
        void MouseEnter(object param)
        {
            // Any exception thrown while building the paths is swallowed, so a failed hover keeps
            // the pictures already set.
            try
            {
                if (param == null) return;
                var group = param as UiGroupCaption;
                if (group == null) return;

                // DisplayImage picks the 2D variant and DisplayImageSecondary the 3D one, each on
                // its own; a blank value restores that picture's default.
                if (!string.IsNullOrWhiteSpace(group.DisplayImage))
                {
                    SetPrimaryImage(group.DisplayImage);
                }
                else
                {
                    SetPrimaryImage("");
                }

                if (!string.IsNullOrWhiteSpace(group.DisplayImageSecondary))
                {
                    SetSecondaryImage(group.DisplayImageSecondary);
                }
                else
                {
                    SetSecondaryImage("");
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Ignores its parameter and always returns to the default pictures, undoing any hover
        /// variant.
        /// </summary>
        void MouseLeave(object param)
        {
            SetDefaultImages();
        }
    }
}
