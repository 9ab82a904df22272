/*
 * Requires one method that handles a close command's parameter.
 */
namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public interface IClosableSideOptions
    {
        void ExecuteCloseCommand(object obj);
    }
}
