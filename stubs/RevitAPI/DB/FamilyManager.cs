// Stand-in for the host's RevitAPI: the family manager of a family document — its parameters,
// its types and the current type that Set writes to.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class FamilyManager
    {
        private readonly Document _document;
        internal readonly List<FamilyParameter> ParameterList = new List<FamilyParameter>();
        internal readonly List<FamilyType> TypeList = new List<FamilyType>();
        private FamilyType _currentType;

        internal FamilyManager(Document document) { _document = document; }

        public FamilyParameterSet Parameters => new FamilyParameterSet(ParameterList);
        public IList<FamilyParameter> GetParameters() => ParameterList.ToList();
        public FamilyTypeSet Types => new FamilyTypeSet(TypeList);

        public FamilyType CurrentType
        {
            get => _currentType ?? TypeList.FirstOrDefault();
            set
            {
                if (value == null || !TypeList.Contains(value))
                    throw new ArgumentException("The type does not belong to this family.");
                _currentType = value;
            }
        }

        public FamilyParameter get_Parameter(string name) =>
            ParameterList.FirstOrDefault(p => p.Definition.Name == name);

        public FamilyParameter get_Parameter(BuiltInParameter builtInParameter) =>
            builtInParameter == BuiltInParameter.INVALID ? null : ParameterList.FirstOrDefault(p => p.BuiltInParameter == builtInParameter);

        public FamilyType NewType(string typeName)
        {
            _document.CheckModifiable();
            if (string.IsNullOrEmpty(typeName) || TypeList.Any(t => t.Name == typeName))
                throw new ArgumentException($"The type name '{typeName}' is empty or already used.");
            var type = new FamilyType(typeName);
            var source = CurrentType;
            if (source != null)
                foreach (var parameter in ParameterList.Where(source.HasValue))
                    type.SetValue(parameter, source.GetValue(parameter));
            TypeList.Add(type);
            _currentType = type;
            return type;
        }

        /// <summary>Adds a family parameter; the spec decides what it stores.</summary>
        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            // groupTypeId is ignored in this stub; Revit places the new parameter in that group.
            _document.CheckModifiable();
            if (string.IsNullOrEmpty(parameterName) || get_Parameter(parameterName) != null)
                throw new ArgumentException($"The parameter name '{parameterName}' is empty or already used.");
            var parameter = new FamilyParameter(parameterName, FamilyParameter.StorageTypeOfSpec(specTypeId), isInstance);
            parameter.Definition.DataType = specTypeId;
            ParameterList.Add(parameter);
            return parameter;
        }

        /// <summary>Adds a shared parameter of a definition of a shared-parameter file.</summary>
        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, ForgeTypeId groupTypeId, bool isInstance)
        {
            // groupTypeId is ignored here too, unlike Revit, which uses it as the parameter's
            // group.
            _document.CheckModifiable();
            if (familyDefinition == null || get_Parameter(familyDefinition.Name) != null)
                throw new ArgumentException($"The parameter name '{familyDefinition?.Name}' is empty or already used.");
            var parameter = new FamilyParameter(familyDefinition.Name, FamilyParameter.StorageTypeOfSpec(familyDefinition.GetDataType()), isInstance)
            {
                IsShared = true,
                GUID = familyDefinition.GUID,
            };
            parameter.Definition.DataType = familyDefinition.GetDataType();
            ParameterList.Add(parameter);
            return parameter;
        }

        public void RenameCurrentType(string typeName)
        {
            _document.CheckModifiable();
            if (string.IsNullOrEmpty(typeName) || TypeList.Any(t => t.Name == typeName && t != CurrentType))
                throw new ArgumentException($"The type name '{typeName}' is empty or already used.");
            CurrentType.Name = typeName;
        }

        public void RemoveParameter(FamilyParameter familyParameter)
        {
            _document.CheckModifiable();
            if (familyParameter == null || !ParameterList.Remove(familyParameter))
                throw new ArgumentException("The parameter does not belong to this family.");
            foreach (var type in TypeList)
                type.RemoveValue(familyParameter);
        }

        public void MakeInstance(FamilyParameter familyParameter)
        {
            _document.CheckModifiable();
            familyParameter.IsInstance = true;
        }

        public void MakeType(FamilyParameter familyParameter)
        {
            _document.CheckModifiable();
            familyParameter.IsInstance = false;
        }

        public void SetFormula(FamilyParameter familyParameter, string formula)
        {
            // Any text is stored unchecked here; Revit throws on a formula it cannot evaluate.
            _document.CheckModifiable();
            familyParameter.Formula = formula ?? "";
        }

        public void SetDescription(FamilyParameter familyParameter, string description)
        {
            _document.CheckModifiable();
            familyParameter.Description = description ?? "";
        }

        public void SetParameterLocked(FamilyParameter familyParameter, bool locked)
        {
            _document.CheckModifiable();
            familyParameter.Locked = locked;
        }

        /// <summary>Orders the parameters as given (each one of this family).</summary>
        public void ReorderParameters(IList<FamilyParameter> parameters)
        {
            _document.CheckModifiable();
            if (parameters == null || parameters.Count != ParameterList.Count || parameters.Any(p => !ParameterList.Contains(p)))
                throw new ArgumentException("The parameters are not those of this family.");
            ParameterList.Clear();
            ParameterList.AddRange(parameters);
        }

        public void RenameParameter(FamilyParameter familyParameter, string name)
        {
            _document.CheckModifiable();
            if (familyParameter == null || !ParameterList.Contains(familyParameter) || familyParameter.IsShared || string.IsNullOrEmpty(name) || get_Parameter(name) != null)
                throw new ArgumentException($"The parameter cannot be renamed to '{name}'.");
            familyParameter.Definition.Name = name;
        }

        /// <summary>Replaces a family parameter by a new family parameter of the name (or a shared one), keeping its values.</summary>
        public FamilyParameter ReplaceParameter(FamilyParameter currentParameter, string parameterName, ForgeTypeId groupTypeId, bool isInstance) =>
            Replace(currentParameter, AddParameter(parameterName, groupTypeId, currentParameter?.Definition.GetDataType(), isInstance));

        public FamilyParameter ReplaceParameter(FamilyParameter currentParameter, ExternalDefinition familyDefinition, ForgeTypeId groupTypeId, bool isInstance) =>
            Replace(currentParameter, AddParameter(familyDefinition, groupTypeId, isInstance));

        private FamilyParameter Replace(FamilyParameter currentParameter, FamilyParameter parameter)
        {
            if (currentParameter == null || !ParameterList.Contains(currentParameter))
                throw new ArgumentException("The parameter does not belong to this family.");
            foreach (var type in TypeList.Where(t => t.HasValue(currentParameter)))
                type.SetValue(parameter, type.GetValue(currentParameter));
            parameter.Formula = currentParameter.Formula;
            ParameterList.Remove(parameter);
            ParameterList[ParameterList.IndexOf(currentParameter)] = parameter;
            return parameter;
        }

        /// <summary>Deletes the current type; the first remaining type becomes current.</summary>
        public void DeleteCurrentType()
        {
            _document.CheckModifiable();
            if (TypeList.Count <= 1)
                throw new InvalidOperationException("A family keeps at least one type.");
            TypeList.Remove(CurrentType);
            _currentType = null;
        }

        public void Set(FamilyParameter parameter, string value) => SetValue(parameter, StorageType.String, value);
        public void Set(FamilyParameter parameter, double value) => SetValue(parameter, StorageType.Double, value);
        public void Set(FamilyParameter parameter, int value) => SetValue(parameter, StorageType.Integer, value);
        public void Set(FamilyParameter parameter, ElementId value) => SetValue(parameter, StorageType.ElementId, value);

        private void SetValue(FamilyParameter parameter, StorageType storageType, object value)
        {
            _document.CheckModifiable();
            // This stub does not check for a formula; Revit's Set throws when a formula determines
            // the parameter's value.
            if (parameter == null || !ParameterList.Contains(parameter))
                throw new ArgumentException("The parameter does not belong to this family.");
            if (parameter.StorageType != storageType)
                throw new ArgumentException($"The parameter '{parameter.Definition.Name}' stores {parameter.StorageType}, not {storageType}.");
            if (CurrentType == null)
                throw new InvalidOperationException("The family has no type to set the value in.");
            CurrentType.SetValue(parameter, value);
        }
    }

    public class FamilyParameterSet : IEnumerable<FamilyParameter>
    {
        private readonly List<FamilyParameter> _parameters;
        internal FamilyParameterSet(IEnumerable<FamilyParameter> parameters) { _parameters = parameters.ToList(); }
        public int Size => _parameters.Count;
        public bool IsEmpty => _parameters.Count == 0;
        public IEnumerator<FamilyParameter> GetEnumerator() => _parameters.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FamilyTypeSet : IEnumerable<FamilyType>
    {
        private readonly List<FamilyType> _types;
        internal FamilyTypeSet(IEnumerable<FamilyType> types) { _types = types.ToList(); }
        public int Size => _types.Count;
        public bool IsEmpty => _types.Count == 0;
        public FamilyTypeSetIterator ForwardIterator() => new FamilyTypeSetIterator(_types);
        public IEnumerator<FamilyType> GetEnumerator() => _types.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
