namespace EvriTra.Common.ValueConverter
{
    /// <summary>
    /// Gives the value unchanged.
    /// </summary>
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        public object Convert(object value) => value;
    }
}
