/*
 * Declares a parameterless source that yields a value of type T.
 */
namespace EvriTra.Common.ValueProviders.Interfaces
{
    public interface IProvider<T>
    {
        T Provide();
    }
}
