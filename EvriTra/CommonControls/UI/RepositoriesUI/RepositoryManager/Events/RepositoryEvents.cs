using Prism.Events;

namespace EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>The item the repository manager made current.</summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T> { }

    /// <summary>The user asked to save the current item (its editor answers with RepositorySaveEvent).</summary>
    public class RepositorySaveInvokedEvent : PubSubEvent { }

    /// <summary>The user asked to save the current item under a new name.</summary>
    public class RepositorySaveAsInvokedEvent : PubSubEvent { }

    /// <summary>The user asked to rename the current item.</summary>
    public class RepositoryRenameInvokedEvent : PubSubEvent { }

    /// <summary>The edited item to save in place of the current one.</summary>
    public class RepositorySaveEvent<T> : PubSubEvent<T> { }

    /// <summary>The edited item to save under a new name.</summary>
    public class RepositorySaveAsEvent<T> : PubSubEvent<T> { }

    /// <summary>The edited item to save under the current item's new name.</summary>
    public class RepositoryRenameEvent<T> : PubSubEvent<T> { }
}
