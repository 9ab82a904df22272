namespace EvriTra.Common.T4R
{
    /// <summary>
    /// One tool of the product family, as listed on the browser's tool tabs.
    /// </summary>
    public class Tools4RevitItem
    {
    }
}
