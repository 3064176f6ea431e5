/*
 * Finds out which kind of frame member the selected element is and selects the matching node in
 * the framing dialog's tree of tabs. ActivateFramingElementTab looks up the element's segment in
 * the frame by its unique id, which yields a stud type. GetNodeTag turns that type into a node
 * tag, and the node with that tag becomes the list box's selection.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Opens the framing dialog on the node that configures the kind of frame element the user picked (a join,
    /// noggings, braces, an opening's framing, else the frame's).
    /// </summary>
    public class ActivateSelectedFramingElementTabService
    {
        private readonly MainWindow _window;
        private readonly TotalFrame _frame;
        private readonly Element _selectedElement;

        public ActivateSelectedFramingElementTabService(MainWindow window, TotalFrame frame, Element selectedElement)
        {
            _window = window;
            _frame = frame;
            _selectedElement = selectedElement;
        }

        public void ActivateFramingElementTab()
        {
            // When nothing is selected, or the window has no tree of tabs, the dialog stays on the
            // node it already shows.
            if (_selectedElement == null || _window.WPF?.TreeTabs == null)
                return;
            _frame.FindAnySegmentByBeamUid(_selectedElement.UniqueId, out var studType);
            var node = _window.WPF.TreeTabs.FirstOrDefault(x => x.TAG == GetNodeTag(studType));
            // When no node carries the tag, the selection stays as it was.
            if (node != null)
                _window.listBox.SelectedItem = node;
        }

        /// <summary>
        /// Several stud types share a node: both vertical nogging kinds go to VerticalNogging,
        /// every opening member goes to OpeningFraming, and any type not listed falls back to
        /// WallFraming.
        /// </summary>
        private static string GetNodeTag(StudType studType)
        {
            switch (studType)
            {
                case StudType.WallEndLEnd: return "LConnection";
                case StudType.WallEndFEnd: return "FConnection";
                case StudType.TJoinStud: return "TConnection";
                case StudType.VJoinStud: return "VConnection";
                case StudType.NoggingStud: return "Nogging";
                case StudType.VerticalNoggingStud:
                case StudType.VerticalFreeNoggingStud: return "VerticalNogging";
                case StudType.BracingStud: return "Brace";
                case StudType.KingStud:
                case StudType.TrimmerStud:
                case StudType.TopTrimmerStud:
                case StudType.BottomTrimmerStud:
                case StudType.HeaderStud:
                case StudType.TopSupportHeaderStud:
                case StudType.SillStud:
                case StudType.TopCrippleStud:
                case StudType.BottomCripleStud: return "OpeningFraming";
                default: return "WallFraming";
            }
        }
    }
}
