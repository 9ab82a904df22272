/*
 * Prism event whose subscribers receive a sequence of oFamily items.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class AddFamiliesToExistingJobChangedEvent : PubSubEvent<IEnumerable<oFamily>>
    {
    }
}
