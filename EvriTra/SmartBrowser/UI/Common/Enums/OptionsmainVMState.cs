/*
 * Defines three named states, New, Edit and Connect, for selecting a mode.
 */
namespace EvriTra.SmartBrowser.UI.Common.Enums
{
    public enum OptionsMainVMState
    {
        New,
        Edit,
        Connect,
    }
}
