using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Wpf.Extensions.Base;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The choice of a configuration in a configuration tree window.
    /// </summary>
    public partial class TreeConfigurationSelectionViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private IRepository<MeasureConfiguration> _repository;
        private MeasureConfigurationWrapper _selectedMeasureConfiguration;

        public TreeConfigurationSelectionViewModel(IRepository<MeasureConfiguration> repository, IEventAggregator eventAggregator)
        {
            _repository = repository;
            _eventAggregator = eventAggregator;
            SaveConfigCommand = new RelayCommand(_ => _repository.Save(SelectedMeasureConfiguration.Model));
        }

        public List<MeasureConfigurationWrapper> Configurations { get; private set; } = new List<MeasureConfigurationWrapper>();

        /// <summary>
        /// The configuration the tree shows; choosing another tells the tree (MeasureConfigurationChangeEvent).
        /// </summary>
        public MeasureConfigurationWrapper SelectedMeasureConfiguration
        {
            get => _selectedMeasureConfiguration;
            set
            {
                if (SetProperty(ref _selectedMeasureConfiguration, value) && value != null)
                    _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(value);
            }
        }

        /// <summary>Saves the chosen configuration to the repository.</summary>
        public RelayCommand SaveConfigCommand { get; }

        /// <summary>
        /// Reads the configurations and chooses the one of the name given, else the first.
        /// </summary>
        public void Load(string configurationName = null)
        {
            Configurations = _repository.Get().Select(c => new MeasureConfigurationWrapper(c)).ToList();
            OnPropertyChanged(nameof(Configurations));
            SelectedMeasureConfiguration = Configurations.FirstOrDefault(c => c.Name == configurationName) ?? Configurations.FirstOrDefault();
        }

        /// <summary>
        /// Reads and saves the configurations through another repository from now on (one configuration only, when
        /// dimensions of it are modified), and chooses its first.
        /// </summary>
        public void ChangeRepository(IRepository<MeasureConfiguration> repository)
        {
            _repository = repository;
            Load();
        }

        /// <summary>
        /// The name where no configuration has it yet; else the name numbered with the first number that makes it
        /// new ("Name 1", "Name 2", ...).
        /// </summary>
        public static string GetNonExestingName(string name, IEnumerable<string> existingNames)
        {
            var names = new HashSet<string>(existingNames);
            if (!names.Contains(name))
                return name;

            int number = 1;
            while (names.Contains(name + " " + number))
                number++;
            return name + " " + number;
        }
    }
}
