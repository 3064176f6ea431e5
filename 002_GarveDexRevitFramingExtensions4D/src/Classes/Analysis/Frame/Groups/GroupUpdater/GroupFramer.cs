using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.ProgressBar;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
    /// <summary>
    /// Frames a host that may stand in a model group: the frame's elements are made outside the group (the
    /// group's other copies get it by copying the frame between groups), so the user confirms framing such a host
    /// first. Shows the message in the progress window while the host is framed.
    /// </summary>
    public class GroupFramer
    {
        private readonly WallFramingManager _wallFramingManager;
        private readonly string _message;

        public GroupFramer(WallFramingManager wallFramingManager, string message)
        {
            _wallFramingManager = wallFramingManager;
            _message = message;
        }

        /// <summary>True where the host is not to be framed: it stands in a group and the user declined, or the user cancelled.</summary>
        public bool BeforeFrame()
        {
            Progress.SetStatus(_message);
            var groupId = _wallFramingManager.FrameHost.DirectFrameHost.GroupId;
            if (groupId != null && groupId != ElementId.InvalidElementId &&
                MessageBoxUtilities.ShowMessageYesNo(FramingLocalizationUtils.GetString("messageFrameHostInGroup")) != DialogResult.Yes)
            {
                return true;
            }

            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        public void AfterFrame()
        {
            Progress.SetStatus(string.Empty);
        }
    }
}
