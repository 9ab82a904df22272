/*
 * Declares a holder that exposes one read-only value of type T.
 */
namespace EvriTra.Revit.ExcelReader.Utils;

internal interface IArgument<T>
{
    T Value { get; }
}
