namespace EvriTra.Common.ValueChecking
{
    /// <summary>
    /// Tells whether a value may be used, e.g. as a criterion value.
    /// </summary>
    public interface IValueCheckForObject
    {
        bool Check(object value);
    }
}
