using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Wpf.Extensions.Model;
using Ac.Revit.Framing4D.UI.ViewModels;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM
{
    /// <summary>
    /// One configuration of a join and the host types it is chosen for, as the user ticks them among the project's types.
    /// </summary>
    public class ConnectionConfigAndSelectedHostObjectTypeVm : SimpleModelWrapper<ConnectionConfigAndSelectedWallTypes>
    {
        public ConnectionConfigAndSelectedHostObjectTypeVm(ConnectionConfigAndSelectedWallTypes model,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator) : base(model)
        {
            SelectedTypes = new SelectedWallTypesVm(model.SelectedTypes, availableItemsRepository, eventAggregator);
        }

        public SelectedWallTypesVm SelectedTypes { get; set; }
    }
}
