/*
 * Binding converter that shows multi-line text on one line by turning each line break into a comma
 * and a space.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvriTra.SmartBrowser.Common.Converters
{
    /// <summary>
    /// Converter based on the System.Windows.Data.IValueConverter interface.  
    /// Converts line breaks in a string to comma separators.  
    /// </summary>
    public class StringNewLineToCommaConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only the exact Environment.NewLine sequence is replaced; on Windows a\r\nb
                // becomes a, b while a lone \n is kept. A null value throws in ToString, and the
                // catch returns it unchanged.
                return value.ToString().Replace(Environment.NewLine,", ");
            }
            catch
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
