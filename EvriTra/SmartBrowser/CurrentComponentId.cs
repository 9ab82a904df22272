/*
 * Identifier used to find this software inside the product package.
 */
namespace EvriTra.SmartBrowser
{
    internal class CurrentComponentId
    {
        public static string Id = "45D782EA-5000-4DD6-98C7-FF7EF36E8D9A";
    }
}
