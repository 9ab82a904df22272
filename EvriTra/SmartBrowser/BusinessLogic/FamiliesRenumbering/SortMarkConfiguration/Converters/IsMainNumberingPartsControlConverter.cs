/*
 * One-way WPF converter that tells a binding whether a bound numbering part is the main calculated
 * part. Any other value, or an exception while reading the part, gives false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EvriTra.Common.DTO;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Converters
{
    public class IsMainNumberingPartsControlConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            try
            {
                // A null or wrongly typed value becomes null here and falls through to false.
                NumberingPart<ParameterData>? part = value as NumberingPart<ParameterData>;

                if (part != null)
                {
                    return part.IsMainCalculatedPart;
                }
            }
            catch { }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, without
        /// declaring a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => this;
    }
}
