/*
 * Prism event whose subscribers receive a LibraryRepositoryViewModel.
 */
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class FamiliesRepositoryChangedEvent : PubSubEvent<LibraryRepositoryViewModel>
    {
    }
}
