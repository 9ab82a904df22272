/*
 * Extends IProvider with a readable and writable Message string beside the provided value.
 */
namespace EvriTra.Common.ValueProviders.Interfaces
{
    public interface IProviderWithMessage<T> : IProvider<T>
    {
        string Message { get; set; }
    }
}
