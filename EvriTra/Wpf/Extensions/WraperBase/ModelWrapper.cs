/*
 * Derived wrappers expose the model's properties through GetValue and SetValue, which read and
 * write the model's property of the same name by reflection. SetValue records the first value a
 * property had before it changed in _originalValues and drops it when the value returns to it. It
 * then runs Validate, which rebuilds _errors from the overridable Validate(ValidationContext) and
 * raises ErrorsChanged. AcceptChanges forgets the originals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.Wpf.Extensions.WraperBase
{
    /// <summary>
    /// Wraps a model for editing: reads and writes its properties by name, remembers each
    /// property's original value until AcceptChanges, and keeps the errors of Validate.
    /// </summary>
    public class ModelWrapper<T> : BindableBase, INotifyDataErrorInfo, IValidatableObject
    {
        /// <summary>
        /// A key is present only while the property differs from the value it had before its first
        /// change; the count of keys drives IsChanged.
        /// </summary>
        private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public ModelWrapper(T model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            Model = model;
        }

        public T Model { get; private set; }

        public bool IsChanged => _originalValues.Count > 0;

        public bool HasErrors => _errors.Any();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            // The calling wrapper property's name must match a property of T.
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            var propertyInfo = typeof(T).GetProperty(propertyName);
            var currentValue = propertyInfo.GetValue(Model);
            if (Equals(currentValue, value))
            {
                return;
            }
            // Example: Name goes from A to B, so A is stored; setting A again matches the stored
            // original and removes it, so IsChanged turns false.
            if (!_originalValues.ContainsKey(propertyName))
            {
                _originalValues.Add(propertyName, currentValue);
            }
            else if (Equals(_originalValues[propertyName], value))
            {
                _originalValues.Remove(propertyName);
            }
            propertyInfo.SetValue(Model, value);
            Validate();
            OnPropertyChanged(propertyName);
            // For a Name property, this lets a view bind to NameIsChanged.
            OnPropertyChanged(propertyName + "IsChanged");
            OnPropertyChanged(nameof(IsChanged));
        }

        protected TValue GetOriginalValue<TValue>(string propertyName)
        {
            // An unchanged property's original value is its current value.
            return _originalValues.ContainsKey(propertyName)
                ? (TValue)_originalValues[propertyName]
                : GetValue<TValue>(propertyName);
        }

        protected bool GetIsChanged(string propertyName)
        {
            return _originalValues.ContainsKey(propertyName);
        }

        /// <summary>
        /// The current values become the original ones.
        /// </summary>
        public void AcceptChanges()
        {
            _originalValues.Clear();
            OnPropertyChanged(nameof(IsChanged));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName != null && _errors.TryGetValue(propertyName, out var errors))
            {
                return errors;
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Runs Validate(ValidationContext) and keeps its errors per property.
        /// </summary>
        protected void Validate()
        {
            // The keys are saved before clearing, so properties whose errors went away also get
            // ErrorsChanged.
            var changedProperties = _errors.Keys.ToList();
            _errors.Clear();
            foreach (var result in Validate(new ValidationContext(this)))
            {
                // A result that names no members adds no error to any property.
                foreach (var memberName in result.MemberNames)
                {
                    if (!_errors.ContainsKey(memberName))
                    {
                        _errors.Add(memberName, new List<string>());
                    }
                    _errors[memberName].Add(result.ErrorMessage);
                }
            }
            // Union drops duplicates, so the event is raised once per property.
            foreach (var propertyName in changedProperties.Union(_errors.Keys))
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
            OnPropertyChanged(nameof(HasErrors));
        }

        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Yields no errors unless a derived wrapper overrides it.
            yield break;
        }
    }
}
