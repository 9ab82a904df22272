/*
 * Contract with a single parameterless Renumber action that returns nothing.
 */
namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public interface IRenumber
    {
        void Renumber();
    }
}
