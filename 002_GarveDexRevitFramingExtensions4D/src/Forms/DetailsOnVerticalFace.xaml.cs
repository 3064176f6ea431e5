using System.Windows;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Chooses the detail type, the stud and plate side and the origin point, then picks the frame elements that get
    /// the detail (through the external event).
    /// </summary>
    public partial class DetailsOnVerticalFace : Window
    {
        private ExternalEvent _exEvent;

        public UIDocument uiDoc { get; }

        public DetailOnVerticalConfig C { get; } = new DetailOnVerticalConfig();

        public DetailsOnVerticalFace(UIDocument uiDoc)
        {
            InitializeComponent();
            this.uiDoc = uiDoc;
            new DetailOnVerticalConfigVm(C).Init(uiDoc, new TypesFilter());
            parameters.ItemsSource = new[] { C.RP, C.RpStudSide, C.RpPlateSide, C.RpOriginPoint };
            insert.Content = Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFace");
        }

        public void SetEventParams(ExternalEvent exEvent)
        {
            _exEvent = exEvent;
        }

        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            _exEvent.Raise();
        }
    }
}
