/*
 * Settings window for dynamic smart-assembly updates. The settings object is fetched once when the
 * window is created and becomes the DataContext, so bound controls edit it directly. Only the OK
 * button calls Persist, so closing the window any other way never reaches Persist. The constructor
 * also fills four disclaimer paragraphs from localized text with bold inserts.
 */
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Wpf.Preload;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for SmartAssembliesSettings.xaml
    /// </summary>
    public partial class SmartAssembliesSettings : Window
    {
        private readonly AssembliesDynamicUpateSettings _settings = AssembliesDynamicUpateSettings.Get();

        public SmartAssembliesSettings()
        {
            Preloader.Load();
            InitializeComponent();
            LoadDisclaimerParagraphs();
            DataContext = _settings;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            _settings.Persist();
            Close();
        }
        private void LoadDisclaimerParagraphs()
        {

            // Each localized label is a format string. The inserted localized term is wrapped in
            // <b> tags, and GetInlinesList turns the marked text into inlines that are appended to
            // the named paragraph.
            string disclaimerwithbold = string.Format(Localization.GetString("labelDynamicUpdateParagraph1"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>");
            dynamicUpdateParagraph1.Inlines.AddRange(LocalizationUtils.GetInlinesList(disclaimerwithbold));

            disclaimerwithbold = string.Format(Localization.GetString("labelDynamicUpdateParagraph3"),
                "<b>" + Localization.GetString("labelSmartAssemblies") + "</b>");
            dynamicUpdateParagraph3.Inlines.AddRange(LocalizationUtils.GetInlinesList(disclaimerwithbold));

            disclaimerwithbold = string.Format(Localization.GetString("labelDynamicUpdateParagraph4"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>");
            dynamicUpdateParagraph4.Inlines.AddRange(LocalizationUtils.GetInlinesList(disclaimerwithbold));

            // Paragraph 5 gets two inserts, so its localized text may use {0} and {1}. The other
            // labels get one insert, and a placeholder above {0} in them would make string.Format
            // throw.
            disclaimerwithbold = string.Format(Localization.GetString("labelDynamicUpdateParagraph5"),
                "<b>" + Localization.GetString("discalmerDynamicSmartAssembliesUpdate") + "</b>",
                 "<b>" + Localization.GetString("labelSmartAssemblies") + "</b>");
            dynamicUpdateParagraph5.Inlines.AddRange(LocalizationUtils.GetInlinesList(disclaimerwithbold));

        }
    }
}
