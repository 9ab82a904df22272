/*
 * Holds one value given at construction and exposes it read-only through IArgument<T>.
 */
namespace EvriTra.Revit.ExcelReader.Utils;

internal class Argument<T> : IArgument<T>
{
    private T _value;

    public Argument(T value)
    {
        _value = value;
    }

    /// <summary>
    /// Explicit implementation, so the value is readable only via an IArgument&lt;T&gt; reference.
    /// </summary>
    T IArgument<T>.Value => _value;
}
