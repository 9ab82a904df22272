/*
 * One-way WPF converter that passes a numbering part's parameter unit type, taken by its display
 * unit type, to MyUnit.IsValidUnitType. It returns that flag to a binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EvriTra.Common.DTO;
using EvriTra.Revit.UnitUtilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Converters
{
    public class IsParameterValidUnitsPartsControlConverter : MarkupExtension, IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                NumberingPart<ParameterData>? part = value as NumberingPart<ParameterData>;

                if (part != null)
                {
                    // If reading the parameter or running the check throws, the empty catch
                    // swallows the exception and false is returned below. A bound control then
                    // treats the part as having no valid units.
                    return MyUnit.IsValidUnitType(part.Parameter.UnitTypeByDisplayUnitType);
                }
            }
            catch { }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
            => this;
    }
}
