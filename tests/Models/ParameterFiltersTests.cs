/*
 * Tests how the parameter filter provider builds type filters from parameter descriptions, and how
 * each filter reads, converts and compares a type's values. One type carries a stored length and a
 * yes/no text. The test checks greater-than, equals and begins-with matching against that type. It
 * also checks that writing a value back only succeeds for a parameter the type actually holds.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class ParameterFiltersTests
    {
        [Fact]
        public void FiltersByParameter_ReadConvertAndCompareEachKindOfValue()
        {
            // Width is a Double length shown in millimetres, so its criteria are typed in
            // millimetres while the type stores an API value.
            var width = new ParameterData("Width", StorageType.Double, new ForgeTypeId(), SpecTypeId.Length, UnitTypeId.Millimeters, BuiltInParameter.INVALID, "", false, false, "", false);
            var fire = new ParameterData("Fire Rated", StorageType.Integer, new ForgeTypeId(), SpecTypeId.Boolean.YesNo, new ForgeTypeId(), BuiltInParameter.INVALID, "", false, false, "", false);
            var typeName = AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData();
            // The stored API value is in feet: 1000 / 304.8 ≈ 3.2808 ft, which is 1000 mm once
            // converted back.
            var type = new oType
            {
                Name = "Wide",
                Parameters = new List<ParameterData>
                {
                    new ParameterData { ParameterName = "Width", BuiltInStorageType = StorageType.Double, ParameterApiValue = 1000 / 304.8 },
                    new ParameterData { ParameterName = "Fire Rated", ParameterValue = "True" }
                }
            };

            // Three parameter descriptions go in and four filters come out. Index 0 is an extra
            // filter ahead of the three per-parameter filters, which keep the order passed.
            var filters = new AvailableTypeFiltersByParameterDataProvider(new DocumentContainer { Doc = new Document() }).Provide(new[] { width, fire, typeName });

            Assert.Equal(4, filters.Count);
            // The extra first filter accepts this type with its first criteria and a null criteria
            // value.
            Assert.True(filters[0].Belongs(type, filters[0].Criterias[0], null));
            var byWidth = filters[1];
            var greaterThan = byWidth.Criterias.Single(c => c.Name == "Is greater than");
            // 1000 mm > 900 passes and 1000 mm > 1100 fails, so the comparison runs on converted
            // millimetres, not raw feet.
            Assert.True(byWidth.Belongs(type, greaterThan, 900.0));
            Assert.False(byWidth.Belongs(type, greaterThan, 1100.0));
            // Reading back goes through the API converter: 3.2808… ft × 304.8 = 1000 mm, equal to
            // six decimals.
            Assert.Equal(1000.0, (double)byWidth.CriteriaValueConverterFromApi.Convert(byWidth.ValueProvider.Provide(type)), 6);
            var byFire = filters[2];
            // The stored text "True" equals the criteria value true for the yes/no filter.
            Assert.True(byFire.Belongs(type, byFire.Criterias.Single(c => c.Name == "Equals"), true));
            var byTypeName = filters[3];
            // "Wide" begins with "wi" although the case differs.
            Assert.True(byTypeName.Belongs(type, byTypeName.Criterias.Single(c => c.Name == "Begins with"), "wi"));

            // Values are written into the type's own parameter; a calculated one is not written.
            Assert.True(byWidth.ValueProvider.SetValue(type, 2.0));
            // SetValue stores 2.0 as given into the API value, with no millimetre conversion.
            Assert.Equal(2.0, type.Parameters[0].ParameterApiValue);
            Assert.False(byTypeName.ValueProvider.SetValue(type, "Narrow"));
            // A type without the parameter cannot be written, so the call reports false.
            Assert.False(byWidth.ValueProvider.SetValue(new oType(), 2.0));
        }
    }
}
