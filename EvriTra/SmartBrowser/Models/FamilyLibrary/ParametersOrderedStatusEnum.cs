/*
 * Ordering state of a family's parameters; Unordered is another name for NeverOrdered.
 */
namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    public enum ParametersOrderedStatusEnum
    {
        NeverOrdered,
        Ordered,
        OrderedAndDisabled,
        AlphabeticalParameters,
        Unordered = NeverOrdered
    }
}
