using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.DetailsOnPlateVM;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// The tabs of one kind of details (details or holes on plates) in the details configuration dialog: the first tab
    /// and the tabs added after it, made, named and written back together.
    /// </summary>
    public class DetailsOnPlateVmManager
    {
        protected Document _doc;
        protected string _lengthFormat;
        protected BeamTypesCahce _detailTypes;
        protected ConfigurationType _ct;

        public List<VerticalHolesElementVM> ViewModels { get; } = new List<VerticalHolesElementVM>();

        public DetailsOnPlateVmManager(Document doc, string lengthFormat, BeamTypesCahce detailTypes, ConfigurationType ct)
        {
            _doc = doc;
            _lengthFormat = lengthFormat;
            _detailTypes = detailTypes;
            _ct = ct;
        }

        /// <summary>The caption of the tabs when none is given.</summary>
        protected virtual string CaptionKey => "globalCaptionDetails";

        public void Add(VerticalHolesElementVM vm) => ViewModels.Add(vm);

        public void CreateRuleParameters()
        {
            foreach (var vm in ViewModels)
                vm.CreateRuleParameters(_doc, _lengthFormat, _detailTypes, _ct);
        }

        /// <summary>The first tab is named by the caption, the tabs after it by the caption and their roman number.</summary>
        public void UpdateNames(string caption = null)
        {
            caption = caption ?? FramingLocalizationUtils.GetString(CaptionKey);
            for (var i = 0; i < ViewModels.Count; i++)
                ViewModels[i].DisplayName = caption + NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(i + 1);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var vm in ViewModels)
                vm.UpdateFromRuleParameters(doc);
        }
    }
}
