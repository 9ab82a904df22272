/*
 * Binding converter that turns a date value into a localized Added N hours, minutes or days ago
 * phrase. DateTimeExtensions.GetDiff picks the unit and count against the local clock.
 */
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities.Extensions;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvriTra.SmartBrowser.Common.Converters
{
    /// <summary>
    /// Converter based on the System.Windows.Data.IValueConverter interface.  
    /// Converts a DateTime object to extended time string.  
    /// </summary>
    public class AddedTimeAgoConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int diff = 0;
            DateTimeExtensions.TimeEnum diffType = DateTimeExtensions.TimeEnum.Days;
            try
            {
                string strOut = string.Empty;
                // The value's text is parsed with DateTime.Parse; a null value or unparsable text
                // lands in the catch and yields null.
                DateTimeExtensions.GetDiff(DateTime.Parse( value.ToString()), DateTime.Now, out diff, out diffType);
                
                // A zero count gives an empty string unless the unit is Hour, which still prints
                // Added 0 hour(s) ago.
                if (diff > 0 || diffType == DateTimeExtensions.TimeEnum.Hour)
                {
                    // Hour and Minutes get their own phrases; every other unit falls back to the
                    // days phrase.
                    string phrase = diffType switch
                    {
                        DateTimeExtensions.TimeEnum.Hour => SmartBrowserMui.GetString(
                            "labelAddedHoursAgo", // Stringtable key
                            "Added {0} hour(s) ago"), // Default phrase

                        DateTimeExtensions.TimeEnum.Minutes => SmartBrowserMui.GetString("labelAddedMinuteAgo", "Added {0} minute(s) ago"),
                        _ => SmartBrowserMui.GetString("labelAddedDaysAgo", "Added {0} day(s) ago"),
                    };
                    strOut = string.Format(phrase, diff);
                }
                return strOut;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension without a
        /// resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
