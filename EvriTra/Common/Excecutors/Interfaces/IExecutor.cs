using Autodesk.Revit.UI;

namespace EvriTra.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs work in the host's API context on behalf of a modeless window.
    /// </summary>
    public interface IExecutor<T>
    {
        UIApplication UiApp { get; }

        void Execute(T task);
    }
}
