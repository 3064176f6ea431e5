/*
 * Describes one configurable view of an assembly. It holds the templates used for dimensioning,
 * tagging, the view and the view type, plus the assembly view type, view number, name and framing
 * layer. It also records whether the view is created as an assembly view or a free view.
 * Validation runs through IDataErrorInfo, and the document the item works against is held through
 * SetDoc or the _doc property.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    public interface IViewConfigItem : IDataErrorInfo
    {
        DimensioningConfigItem DimensioningTemplate
        {
            get; set;
        }

        /// <summary>
        /// Unit-dependent variant of the dimensioning template; unlike the unit-dependent tagging
        /// template further down, this one is settable.
        /// </summary>
        DimensioningConfigItem
        DimensioningTemplateUnitDependent
        {
            get; set;
        }

        RevitAssemblyViewType AssemblieViewType
        {
            get; set;
        }

        bool CreateFreeView
        {
            get; set;
        }

        AssemblyViewViewNumberId ViewNumber
        {
            get; set;
        }

        string ViewName
        {
            get; set;
        }

        ViewTemplateConfigItem ViewTemplate
        {
            get; set;
        }

        bool TagOtherCategories
        {
            get;
        }

        FrameLayerType LayerType
        {
            get; set;
        }

        /// <summary>
        /// Overload with no view type, next to one that checks a given WorkshopViewType.
        /// </summary>
        bool IsCreateViewOrCreateFreeView();

        bool IsCreateViewOrCreateFreeView(WorkshopViewType workshopViewType);

        /// <summary>
        /// The optional defaults are no name prefix, no retry with another name on failure, and
        /// failures written to the log. The call returns a bool the caller can check.
        /// </summary>
        bool SetViewName(View view , string name , string viewNamePrefix = "" ,
           bool tryToSetOtherNameIfFailedToSetPassedOne = false , bool addErrorsToLog = true);

        bool IsViewDimensionable();

        bool IsSelected
        {
            get; set;
        }

        Document _doc
        {
            get; set;
        }

        ViewTypeConfigItem ViewTypeTemplate
        {
            get; set;
        }

        void SetDoc(Document doc);

        /// <summary>
        /// Declared directly, because IDataErrorInfo does not carry PropertyChanged and the
        /// interface does not extend INotifyPropertyChanged.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TaggingConfigItem TaggingTemplate
        {
            get; set;
        }

        /// <summary>
        /// Read-only, unlike TaggingTemplate above.
        /// </summary>
        GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TaggingConfigItem TaggingTemplateUnitDependent
        {
            get;
        }
    }
}
