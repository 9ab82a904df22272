using Ac.Products;

namespace EvriTra.Revit.SmartBrowser.Common
{
    /// <summary>
    /// The add-in's component (its display name titles the messages), as part 003 reads it from the
    /// package file.
    /// </summary>
    internal static class CurrentComponent
    {
        public static Component Component => EvriTra.SmartBrowser.CurrentComponent.Component;
    }
}
