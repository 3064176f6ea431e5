/*
 * Dialog that reports, from a StartDimensioningVM, for how many selected elements assemblies can
 * be created and how many have an empty mark parameter, with the counts in bold. When the parent
 * window's edges are known, it is centered over that window. The button sets DialogResult to true,
 * so ShowDialog returns true only through that button.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Wpf.Preload;
using GarveDex.Wpf.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public partial class StartCreateWindow : Window
    {
        private StartDimensioningVM _vm;
        public StartCreateWindow(StartDimensioningVM vm)
        {
            Preloader.Load();
            InitializeComponent();
            _vm = vm;
            Loaded += OnLoaded;
            // Both texts are built in the constructor, so the view model and its SelectedInfo must
            // already be filled when the window is created.
            assembliesCanBeCreatedChangeStyle();
            markParameterEmptyForChangeStyle();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            // All four parent edges are nullable, and if any one is missing the window is not
            // centered.
            if (_vm.ParentWindowRight != null && _vm.ParentWindowLeft != null && _vm.ParentWindowBottom != null && _vm.ParentWindowTop != null)
            {
                this.CenterWindow(_vm.ParentWindowRight.Value, _vm.ParentWindowLeft.Value, _vm.ParentWindowBottom.Value, _vm.ParentWindowTop.Value);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        private void assembliesCanBeCreatedChangeStyle()
        {
            var strings = string.Format(Localization.GetString("labelAssembliesCanBeCreatedFor"),
                $"<b>{_vm.SelectedInfo.ValidCount}</b>", _vm.SelectedInfo.PluralElementValidCount);
            // Splitting on the tags yields alternating plain and bold pieces, as long as the tags
            // pair up without nesting. For example, "for <b>5</b> beams" gives "for ", "5" and "
            // beams", which are added as plain, bold and plain. A text that starts with <b> yields
            // an empty first piece, which keeps the alternation in step.
            var strs = strings.Split(new[] { "<b>", "</b>" }, StringSplitOptions.None);
            var isBoldElement_ = false;
            foreach (var str in strs)
            {
                if (isBoldElement_)
                {
                    assembliesCanBeCreated.Inlines.Add(new Bold(new Run(str)));
                }
                else
                {
                    assembliesCanBeCreated.Inlines.Add(new Run(str));
                }
                isBoldElement_ = !isBoldElement_;
            }
        }
        private void markParameterEmptyForChangeStyle()
        {
            var strings = string.Format(Localization.GetString("labelMarkParameterEmptyFor"),
                $"<b>{_vm.SelectedInfo.EmptyMarkCount}</b>", _vm.SelectedInfo.PluralElementEmptyMarkCount);
            var strs = strings.Split(new[] { "<b>", "</b>" }, StringSplitOptions.None);
            var isBoldElement_ = false;
            foreach (var str in strs)
            {
                if (isBoldElement_)
                {
                    markParameterText.Inlines.Add(new Bold(new Run(str)));
                }
                else
                {
                    markParameterText.Inlines.Add(new Run(str));
                }
                isBoldElement_ = !isBoldElement_;
            }
        }
    }
}
