/*
 * One-way WPF converter that tells a binding whether a numbering part's parameter is stored as a
 * Revit integer, judged by its BuiltInStorageType. Values that are not parts, and any exception
 * thrown while reading them, give false.
 */
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EvriTra.Common.DTO;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Converters
{
    public class IsParameterOfTypeIntegerPartsControlConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                NumberingPart<ParameterData>? part = value as NumberingPart<ParameterData>;

                if (part != null)
                {
                    // Any other storage type, such as Double or String, gives false.
                    return part.Parameter.BuiltInStorageType == StorageType.Integer;
                }
            }
            catch { }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must stay one-way, because pushing a value back throws
            // NotSupportedException.
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
            => this;
    }
}
