using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// View model that reports errors per property to its view (INotifyDataErrorInfo).
    /// </summary>
    public class ViewModelErrorInfoBase : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Any();

        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName != null && _errors.TryGetValue(propertyName, out var errors))
            {
                return errors;
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Clears the property's errors when it is valid, else sets them to the given ones.
        /// </summary>
        public void ChangeErrors(string propertyName, bool isValid, IEnumerable<string> errors)
        {
            if (isValid)
            {
                _errors.Remove(propertyName);
            }
            else
            {
                _errors[propertyName] = errors?.ToList() ?? new List<string>();
            }
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(HasErrors));
        }
    }
}
