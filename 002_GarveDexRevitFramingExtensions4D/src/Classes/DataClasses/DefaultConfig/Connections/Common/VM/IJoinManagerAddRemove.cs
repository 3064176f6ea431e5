namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM
{
    /// <summary>
    /// A join tab whose configurations by host type the user adds (a copy of the selected tab's) and removes.
    /// </summary>
    public interface IJoinManagerAddRemove
    {
        void AddClicked(int selectedTabIndex);

        void RemoveClicked(int selectedTabIndex);
    }
}
