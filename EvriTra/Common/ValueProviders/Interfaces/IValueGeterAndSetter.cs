/*
 * Combines reading and writing a TValue on T with a settable ParameterProvider that yields
 * TSource.
 */
namespace EvriTra.Common.ValueProviders.Interfaces
{
    public interface IValueGeterAndSetter<T, TSource, TValue> : IValueProvider<T, TValue>, IValueSetter<T, TValue>
    {
        IValueProvider<T, TSource> ParameterProvider { get; set; }
    }
}
