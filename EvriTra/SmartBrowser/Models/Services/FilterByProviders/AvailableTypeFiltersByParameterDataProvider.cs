/*
 * Turns a list of ParameterData into filters over oType. Each filter combines three parts: the
 * comparison criteria chosen by the parameter's built-in id or storage type, a value provider that
 * extracts and types the parameter's value from an oType, and unit converters for doubles that use
 * the held document. The placeholder family and type name parameters skip the parameter lookup and
 * the conversion. The criteria lists are built once for each instance, and every filter that
 * instance produces shares them.
 */
using EvriTra.BimCore.Filtering.FiltersBy;
using EvriTra.BimCore.Services.Parameters.ValueChecking;
using EvriTra.BimCore.Services.Parameters.ValueConverter;
using EvriTra.Common.Filtering.Implementations.CriteriaComparers;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Common.ValueChecking;
using EvriTra.Common.ValueConverter;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.ElementExtentions;
using EvriTra.Revit.UnitUtilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EvriTra.SmartBrowser.Models.Services.FilterByProviders
{
    /// <summary>
    /// Predefined filters by supported ParameterData. 
    /// There is collection of predefined IFilterBy. Before this handler finds some IFilterBy from this collection by ParameterData, 
    /// it needs to prepare and completely initialized all IFilterBy -> all IFilterBy collection have to contains components which provide 
    /// necessary parameterData from some oType 
    /// </summary>
    public class AvailableTypeFiltersByParameterDataProvider
    {
        /// <summary>
        /// Its Doc is read only when a double parameter with a valid unit type needs a unit
        /// converter.
        /// </summary>
        DocumentContainer _docH;
        /// <summary>
        /// This list is the fallback for storage types with no comparable value, so such filters
        /// still have one criterion.
        /// </summary>
        List<ICriteriaComparer<oType, ParameterData, object>> _emptyCriterias = new List<ICriteriaComparer<oType, ParameterData, object>>
        {
            new EmptyCriteriaComparer<oType, ParameterData>()
        };
        /// <summary>
        /// These lists are shared by reference: every filter built by this instance that gets
        /// string, double or boolean criteria holds the same list object.
        /// </summary>
        List<ICriteriaComparer<oType, ParameterData, object>> _stringCriterias = CriteriaProvider<oType, ParameterData>.GetAllStringCriteriaComparers();
        List<ICriteriaComparer<oType, ParameterData, object>> _doubleCriterias = CriteriaProvider<oType, ParameterData>.GetAllDoubleCriteriaComparers();
        List<ICriteriaComparer<oType, ParameterData, object>> _booleanCriterias = CriteriaProvider<oType, ParameterData>.GetAllYesNoCriterias();

        public AvailableTypeFiltersByParameterDataProvider(DocumentContainer docH) => _docH = docH;
        /// <summary>
        /// Returns one filter for each parameter, in input order, after a leading EmptyFilterBy, so
        /// the result is never empty. If any step throws, the filters built so far are returned and
        /// the rest are dropped.
        /// </summary>
        public List<IFilterBy<oType, ParameterData, object>> Provide(IEnumerable<ParameterData> parameters)
        {
            var res = new List<IFilterBy<oType, ParameterData, object>>
            {
                new EmptyFilterBy<oType, ParameterData>()
            };

            try
            {
                // One checker instance is shared by all filters in the result.
                IValueCheckForObject valueChecker = new EmptyValueChecker();
                foreach (var par in parameters)
                {
                    IFilterBy<oType, ParameterData, object> obf = null;
                    // Matching is on par.Guid, while the filter records par.ParameterGUID. Family
                    // and type names are plain strings with no units, so they keep their own
                    // ValueGetterSetter and pass-through converters.
                    if (par.Guid == AdditionalCalculatedParameterDataUtils.CalculatedFamilyNameParamGuid 
                        || par.Guid == AdditionalCalculatedParameterDataUtils.CalculatedTypeNameParamGuid)
                    {
                        obf = new ElementFilterBy<oType, ParameterData>
                        {
                            Name = par.NameSource,
                            Guid = par.ParameterGUID,
                            Criterias = GetAvailableCriterias(par),
                            ValueProvider = par.ValueGetterSetter,
                            CriteriaValueChecker = valueChecker,
                            CriteriaValueConverterToApi = new EmptyValueConverter(),
                            CriteriaValueConverterFromApi = new EmptyValueConverter()
                        };
                    }
                    else
                    {
                        // Regular parameters get a typed value provider and, for doubles with a
                        // valid unit type, document-based unit converters.
                        obf = new ElementFilterBy<oType, ParameterData>
                        {
                            Name = par.NameSource,
                            Guid = par.ParameterGUID,
                            Criterias = GetAvailableCriterias(par),
                            ValueProvider = ConstructValueProvider(par),
                            CriteriaValueChecker = valueChecker,
                            CriteriaValueConverterToApi = GetValueConverterToApi(par),
                            CriteriaValueConverterFromApi = GetValueConverterFromApi(par)
                        };
                    }
                    res.Add(obf);
                }
            }
            catch { }
            return res;
        }
        /// <summary>
        /// Converts criteria values into API units only for double storage with a valid display
        /// unit type. Every other parameter, including Yes/No, gets a pass-through converter.
        /// </summary>
        IValueConverter<object, object> GetValueConverterToApi(ParameterData par)
        {
            if (par.BuiltInStorageType == StorageType.Double
               && MyUnit.IsValidUnitType(par.UnitTypeByDisplayUnitType))
            {
                return new ToApiValueConverter(_docH.Doc, par.UnitTypeByDisplayUnitType);
            }
            return new EmptyValueConverter();
        }
        /// <summary>
        /// member have to return converter for converting value from Api (e.g. document unit) to units defined in ParameterData
        /// (e.g. user units in Families or Smart Browser)
        /// </summary>
        IValueConverter<object, object> GetValueConverterFromApi(ParameterData par)
        {
            if (par.BuiltInStorageType == StorageType.Double
                && MyUnit.IsValidUnitType(par.UnitTypeByDisplayUnitType))
            {
                return new FromApiValueConverter(_docH.Doc, par.UnitTypeByDisplayUnitType);
            }
            else if (par.BuiltInParameterType == SpecTypeId.Boolean.YesNo)
            {
                return new IntAsBoolValueConverter();
            }
            else
            {
                return new EmptyValueConverter();
            }
        }
        /// <summary>
        /// The checks run in order, and the first match returns. A parameter whose BuiltInParam is
        /// one of the listed ids gets string criteria whatever its storage type. Otherwise the
        /// choice follows storage type: an Integer Yes/No parameter gets boolean criteria, any
        /// other Integer gets double criteria, ElementId and String get string criteria, and
        /// anything else gets the empty list.
        /// </summary>
        public List<ICriteriaComparer<oType, ParameterData, object>> GetAvailableCriterias(ParameterData p)
        {
            switch (p.BuiltInParam)
            {
                case (BuiltInParameter)(-1152364):
                case (BuiltInParameter)(-1152362):
                case (BuiltInParameter)(-1152361):
                case (BuiltInParameter)(-1017026):
                case (BuiltInParameter)(-1005163):
                case (BuiltInParameter)(-1001550):
                case (BuiltInParameter)(-1001503):
                case (BuiltInParameter)(-1001381):
                case (BuiltInParameter)(-1001119):
                case (BuiltInParameter)(-1001006):
                    return _stringCriterias;
                default:
                    break;
            }

            switch (p.BuiltInStorageType)
            {
                case StorageType.Double:
                    return _doubleCriterias;
                case StorageType.Integer:
                    if (p.BuiltInParameterType == SpecTypeId.Boolean.YesNo)
                    {
                        return _booleanCriterias;
                    }
                    else
                    {
                        return _doubleCriterias;
                    }
                case StorageType.ElementId:
                    return _stringCriterias;
                case StorageType.String:
                    return _stringCriterias;
                default:
                    return _emptyCriterias;
            }
        }
        /// <summary>
        /// Builds a two-step provider: oTypeParameterDataProvider finds the oType's ParameterData,
        /// and the outer provider turns it into a typed value. The order matters. One listed
        /// built-in id is handled first, then doubles, then Yes/No, then integers. An integer
        /// Yes/No parameter therefore gets BooleanValueProvider, not IntValueProvider.
        /// </summary>
        public IValueGeterAndSetter<oType, ParameterData, object> ConstructValueProvider(ParameterData p)
        {
            IValueProvider<oType, ParameterData> firstStepProvider = new oTypeParameterDataProvider(p);
            try
            {
                // This single built-in id reads its value through the ParameterData indexer on the
                // item, not from ParameterValue.
                switch ((BuiltInParameter)p.BuiltInParam)
                {
                    case (BuiltInParameter)(-1001006):
                        return new FunctionParameterValueProvider(firstStepProvider);
                    default:
                        break;
                }
                if (p.ParameterIsDouble)
                {
                    return new DoubleValueProvider(firstStepProvider);
                }
                else if (p.BuiltInParameterType == SpecTypeId.Boolean.YesNo)
                {
                    return new BooleanValueProvider(firstStepProvider);
                }
                else if (p.BuiltInStorageType == StorageType.Integer)
                {
                    return new IntValueProvider(firstStepProvider);
                }
            }
            catch { }
            // Reached by strings, element ids, unmatched storage types, and any exception raised
            // above, so a provider is always returned.
            return new StringValueProvider(firstStepProvider);
        }
    }
}
