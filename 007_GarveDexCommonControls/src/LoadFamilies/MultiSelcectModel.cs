namespace GarveDex.CommonControls.LoadFamilies
{
    using Wpf.Extensions.Base;

    /// <summary>
    /// MultiSelcectModel
    /// </summary>
    public class MultiSelcectModel<T> : MultiSelectModelBase<T>
    {
        /// <summary>
        /// Gets or sets the load components command.
        /// </summary>
        /// <value>
        /// The load components command.
        /// </value>
        public RelayCommand LoadAdditionalTypesCommand { get; set; }

        public RelayCommand NewFamiliesHelpCommand { get; set; }

        /// <summary>
        /// Company folders and the Overwrite parameters choice; both are persisted after OK.
        /// </summary>
        public CustomItems CustomItems { get; set; } = new CustomItems();

        public bool OverwriteParameters { get; set; }
    }
}
