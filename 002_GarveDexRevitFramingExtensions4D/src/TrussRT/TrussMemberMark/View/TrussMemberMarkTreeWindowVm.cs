/*
 * Builds the tree window view model for one truss member mark configuration: a single tree node
 * whose data is the configuration view model, with two child tabs bound to the roof and floor mark
 * lists.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View.ViewModel;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View {
    public class TrussMemberMarkTreeWindowVm : TreeWindowVM {
        public TrussMemberMarkConfigurationVm SAS { get; set; }

        public TrussMemberMarkTreeWindowVm(TrussMemberMarkConfiguration sas) : base(sas) {
            SAS = new TrussMemberMarkConfigurationVm(sas);

            InitTabs();
        }

        /// <summary>
        /// The tabs hold the model's own lists, not copies, so edits made through either tab change
        /// the configuration object directly. RoofMemberMarks and FloorMemberMarks must be non-null
        /// here, or this throws.
        /// </summary>
        void InitTabs() {
            var tabRoofs = new TrussMemberMarkConfigurationTab(Ac.Mui.Localization.GetString("globalCaptionRoofTrusses")) {
                Data = SAS.Model.RoofMemberMarks.MemberMarkParameters
            };
            var tabFloors = new TrussMemberMarkConfigurationTab(Ac.Mui.Localization.GetString("globalCaptionFloorTrusses")) {
                Data = SAS.Model.FloorMemberMarks.MemberMarkParameters
            };

            // The node caption is fixed text, unlike the localized tab captions.
            string nodeCaption = "Truss Member Mark";
            var childTabs = new ObservableCollectionEx<ITreeViewTabProvider>() { tabRoofs, tabFloors };

            var node = new TreeViewNodeProvider(nodeCaption, childTabs, "TrussMemberMark") { Data = this.SAS };
            this.TreeNodes.Add(node);
        }
    }
}
