namespace EvriTra.Common.ValueConverter
{
    public interface IValueConverter<TIn, TOut>
    {
        TOut Convert(TIn value);
    }
}
