/*
 * Builds, on each call, new value-getter choices for the advanced search, each named through
 * SmartBrowserMui with an English fallback. Each choice holds a factory that takes the value the
 * outer search found and returns a getter of values from a family. Choices that can judge single
 * types also hold a type getter factory. The parameter-value choice is built once per call and
 * serves both as the inner search of the parameter-name choice and as the last entry of the list.
 */
using System.Collections.Generic;
using EvriTra.Repository.Data.Factory.Implemantations;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories
{
    /// <summary>
    /// What the advanced search can look at: family name, type name and parameter name, the
    /// last with an inner search on the found parameter's values.
    /// </summary>
    public class FamilyValueGetterModelRepository : IGetRepositoryWithMaybe<FamilyValuesGetterFactory>
    {
        /// <summary>
        /// Returns four entries in a fixed order. Nothing is cached, so two calls give unconnected
        /// objects.
        /// </summary>
        public List<FamilyValuesGetterFactory> Get()
        {
            // One getter is shared by the family-type choice's family search (through
            // FamilyTypeValuesGetter, which yields one name per type) and its type search, so both
            // read the same value.
            var typeNameGetter = new ValueGetter<oType>(t => t.Name);
            // The argument o is the value the outer search found, such as the parameter name
            // "Width". Both getters then read the values of the parameter named "Width", and the
            // type getter lets the type search keep just the types whose value meets the inner
            // search.
            var parameterValue = new FamilyValuesGetterFactory
            {
                Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterValue", "Parameter Value"),
                FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeParameterValueGetter(new TypeParameterValueGetter(o?.ToString()), o?.ToString())),
                TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>(o => new TypeParameterValueGetter(o?.ToString())),
                Type = FamilyValuesGetterFactory.ValueGetterType.Inner
            };
            // The parameter-name entry's inner search starts with empty text and no comparison.
            // SearchModelMatcher.BelongsInner returns false without a comparison, so that search
            // finds nothing until one is chosen.
            return new List<FamilyValuesGetterFactory>
            {
                new FamilyValuesGetterFactory
                {
                    // The factory ignores its argument and there is no type getter, so a search by
                    // this choice keeps every type of a found family.
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new ValueGetter<oFamily>(f => f.FamilyName)),
                    Type = FamilyValuesGetterFactory.ValueGetterType.Simple
                },
                new FamilyValuesGetterFactory
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyType", "Family Type"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeValuesGetter(typeNameGetter)),
                    TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>(o => typeNameGetter),
                    Type = FamilyValuesGetterFactory.ValueGetterType.Simple
                },
                new FamilyValuesGetterFactory
                {
                    Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterName", "Parameter Name"),
                    FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>(o => new FamilyTypeParameterValuesGetter(p => p.ParameterName)),
                    InnerSearch = new SearchModel { SearchCriteria = "", FamilyValueGetterFactory = parameterValue },
                    Type = FamilyValuesGetterFactory.ValueGetterType.Simple
                },
                parameterValue
            };
        }
    }
}
