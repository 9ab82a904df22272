/*
 * Generic Prism event carrying a SearchData<T>; each type argument T gives a distinct event type.
 */
using EvriTra.SmartBrowser.Models.FamiliesRepresentation;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class SearchEvent<T> : PubSubEvent<SearchData<T>>
    {
    }
}
