using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// The view template (or, for sheets, schedules and legends, the template element) chosen for
    /// one assembly view. Only ViewTemplateID is written to XML; the element id and the list of
    /// choices are set again from the document after loading.
    /// </summary>
    public class ViewTemplateConfigItem : INotifyPropertyChanged
    {
        private long _viewTemplateID = -1L;

        public ViewTemplateConfigItem()
        {
        }

        /// <summary>
        /// With a document and fillTemplates true the choices are read from it at once.
        /// </summary>
        public ViewTemplateConfigItem(RevitAssemblyViewType viewType, Document doc = null, bool fillTemplates = false)
        {
            if (doc != null && fillTemplates)
            {
                SetAllViewTemplates(doc, AssemblyViewConfig.InitAllViewTemplatesInner(doc), viewType);
            }
        }

        public long ViewTemplateID
        {
            get { return _viewTemplateID; }
            set { _viewTemplateID = value; }
        }

        [XmlIgnore]
        public ElementId ViewTemplateId
        {
            get { return new ElementId(_viewTemplateID); }
            set
            {
                _viewTemplateID = (value ?? ElementId.InvalidElementId).Value;
                OnPropertyChanged(nameof(ViewTemplateId));
            }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> AllViewTemplates { get; set; } = new List<ElementAndIdAndName>();

        [XmlIgnore]
        public Document _doc { get; set; }

        /// <summary>
        /// Keeps of the given list the entries that suit the view type: title sheets for a sheet,
        /// schedules for a schedule, legends for a legend and view templates for every other view,
        /// always with the "no template" entry (an entry without element). A chosen id that is not
        /// among them is reset to none.
        /// </summary>
        public void SetAllViewTemplates(Document doc, List<ElementAndIdAndName> allTemplates, RevitAssemblyViewType viewType)
        {
            _doc = doc;
            AllViewTemplates = (allTemplates ?? new List<ElementAndIdAndName>()).Where(x => x.Elem == null || Suits(x.Elem, viewType)).ToList();
            if (_viewTemplateID != -1L && AllViewTemplates.All(x => x.ElementID == null || x.ElementID.Value != _viewTemplateID))
            {
                ViewTemplateId = ElementId.InvalidElementId;
            }
        }

        private static bool Suits(Element element, RevitAssemblyViewType viewType)
        {
            View view = element as View;
            if (view == null)
            {
                return false;
            }
            if (viewType == RevitAssemblyViewType.SHEET || viewType == RevitAssemblyViewType.Sheet)
            {
                return view is ViewSheet;
            }
            if (AssemblyViewTypeUtiltes.IsSchedule(viewType))
            {
                return view is ViewSchedule;
            }
            if (viewType == RevitAssemblyViewType.LEGGEN || viewType == RevitAssemblyViewType.LegendView)
            {
                return view.ViewType == ViewType.Legend;
            }
            return view.IsTemplate && !(view is ViewSheet) && !(view is ViewSchedule);
        }

        /// <summary>
        /// The chosen template element of the document, or null when none is chosen or it is gone.
        /// </summary>
        public View GetViewTemplate(Document doc, AssemblyInstance assembly = null, IViewConfigItem viewConfigItem = null, View view = null)
        {
            if (doc == null || _viewTemplateID == -1L)
            {
                return null;
            }
            return doc.GetElement(ViewTemplateId) as View;
        }

        /// <summary>
        /// Gives the view the chosen view template; sheets, schedules and legends chosen here are
        /// templates to copy, not view templates, and are left to their creators.
        /// </summary>
        public void ApplyTo(View view)
        {
            View template = GetViewTemplate(view?.Document);
            if (template != null && template.IsTemplate && !(template is ViewSheet))
            {
                view.ViewTemplateId = template.Id;
            }
        }

        /// <summary>
        /// Gives the view the chosen view template when it is among the templates offered.
        /// </summary>
        public void ApplyTo(View view, List<ElementAndIdAndName> allViewTemplates)
        {
            if (allViewTemplates != null && allViewTemplates.Any(x => x.ElementID?.Value == _viewTemplateID))
            {
                ApplyTo(view);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
