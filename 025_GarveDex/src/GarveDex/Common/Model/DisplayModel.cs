using Ac.Mui;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Common.Model
{
    /// <summary>
    /// An item of a list shown to the user, kept in configurations: its id, its caption, and whether it is chosen.
    /// </summary>
    public class DisplayModel : BindableBase
    {
        private bool _isSelected;

        private string _id;

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// The "none" item that lists offer first; its id is "-1".
        /// </summary>
        public static DisplayModel GetNone() => new DisplayModel("-1", Localization.GetString("cNone"));

        public override string ToString() => Name;
    }

    /// <summary>
    /// A list item standing for a Value of type T.
    /// </summary>
    public class DisplayModel<T> : DisplayModel
    {
        public DisplayModel(string id, string name, T value) : base(id, name)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
