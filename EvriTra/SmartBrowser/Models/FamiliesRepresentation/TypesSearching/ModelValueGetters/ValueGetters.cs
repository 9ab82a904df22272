using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters
{
    /// <summary>
    /// One value read from the item by a function.
    /// </summary>
    public class ValueGetter<T> : IManyFactory<object, T>
    {
        private readonly Func<T, object> _getter;

        public ValueGetter(Func<T, object> getter)
        {
            _getter = getter;
        }

        public IEnumerable<object> Construct(T item)
        {
            yield return _getter(item);
        }
    }

    /// <summary>
    /// The values a type getter reads from each type of the family.
    /// </summary>
    public class FamilyTypeValuesGetter : IManyFactory<object, oFamily>
    {
        private readonly IManyFactory<object, oType> _typeValuesGetter;

        public FamilyTypeValuesGetter(IManyFactory<object, oType> typeValuesGetter)
        {
            _typeValuesGetter = typeValuesGetter;
        }

        public IEnumerable<object> Construct(oFamily family)
        {
            return (family?.Types ?? new List<oType>()).SelectMany(t => _typeValuesGetter.Construct(t));
        }
    }

    /// <summary>
    /// A value read from every parameter of every type of the family, e.g. the parameter names.
    /// </summary>
    public class FamilyTypeParameterValuesGetter : IManyFactory<object, oFamily>
    {
        private readonly Func<ParameterData, object> _getter;

        public FamilyTypeParameterValuesGetter(Func<ParameterData, object> getter)
        {
            _getter = getter;
        }

        public IEnumerable<object> Construct(oFamily family)
        {
            return (family?.Types ?? new List<oType>())
                .SelectMany(t => t.Parameters ?? new List<ParameterData>())
                .Select(_getter)
                .Distinct();
        }
    }

    /// <summary>
    /// The value of the named parameter on a type; nothing when the type lacks it.
    /// </summary>
    public class TypeParameterValueGetter : IManyFactory<object, oType>
    {
        private readonly string _parameterName;

        public TypeParameterValueGetter(string parameterName)
        {
            _parameterName = parameterName;
        }

        public IEnumerable<object> Construct(oType type)
        {
            return (type?.Parameters ?? new List<ParameterData>())
                .Where(p => p.ParameterName == _parameterName)
                .Select(p => (object)p.ParameterValue);
        }
    }

    /// <summary>
    /// The values of the named parameter on every type of the family.
    /// </summary>
    public class FamilyTypeParameterValueGetter : IManyFactory<object, oFamily>
    {
        private readonly IManyFactory<object, oType> _typeParameterValueGetter;

        public FamilyTypeParameterValueGetter(IManyFactory<object, oType> typeParameterValueGetter, string parameterName)
        {
            _typeParameterValueGetter = typeParameterValueGetter;
            ParameterName = parameterName;
        }

        public string ParameterName { get; }

        public IEnumerable<object> Construct(oFamily family)
        {
            return (family?.Types ?? new List<oType>()).SelectMany(t => _typeParameterValueGetter.Construct(t));
        }
    }
}
