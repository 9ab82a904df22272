/*
 * Prism event whose subscribers receive a single oFamily.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class OpenFamilyEvent : PubSubEvent<oFamily>
    {
    }
}
