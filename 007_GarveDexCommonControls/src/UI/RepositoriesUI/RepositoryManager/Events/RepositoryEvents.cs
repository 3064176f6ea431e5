using Prism.Events;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// The repository manager made this configuration the current one.
    /// </summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The user asked to save the current configuration; the window that edits it answers with RepositorySaveEvent.
    /// </summary>
    public class RepositorySaveInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// The user asked to save the current configuration as a new one; the window answers with RepositorySaveAsEvent.
    /// </summary>
    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// The user asked to rename the current configuration; the window answers with RepositoryRenameEvent.
    /// </summary>
    public class RepositoryRenameInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// The configuration as edited, to be saved over the current one.
    /// </summary>
    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The configuration as edited, to be saved as a new one.
    /// </summary>
    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The configuration as edited, to be saved under its new name in place of the current one.
    /// </summary>
    public class RepositoryRenameEvent<T> : PubSubEvent<T>
    {
    }
}
