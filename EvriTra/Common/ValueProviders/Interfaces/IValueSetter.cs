/*
 * Declares writing a TValue into an item of type T, returning a bool result.
 */
namespace EvriTra.Common.ValueProviders.Interfaces
{
    public interface IValueSetter<T, TValue>
    {
        bool SetValue(T item, TValue value);
    }
}
