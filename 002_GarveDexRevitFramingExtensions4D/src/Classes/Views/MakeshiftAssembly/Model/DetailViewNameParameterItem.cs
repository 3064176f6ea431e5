using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    /// <summary>
    /// One part of a detail view's name: the value the parameter names, between its prefix and suffix.
    /// </summary>
    public class DetailViewNameParameterItem : BindableBase
    {
        private string _prefix = "";
        private string _suffix = "";

        public DetailViewNameParameterItem()
        {
        }

        public DetailViewNameParameterItem(DetailViewNameParameterItemType parameter)
        {
            Parameter = parameter;
        }

        public DetailViewNameParameterItemType Parameter { get; set; }

        public string Prefix
        {
            get => _prefix;
            set => SetProperty(ref _prefix, value);
        }

        public string Suffix
        {
            get => _suffix;
            set => SetProperty(ref _suffix, value);
        }
    }
}
