/*
 * Prism event whose subscribers receive an indexable list of oFamily items.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class FamilySelectionChangedEvent : PubSubEvent<IList<oFamily>>
    {
    }
}
