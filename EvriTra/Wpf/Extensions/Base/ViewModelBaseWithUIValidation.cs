using System.Collections.Generic;
using System.Windows.Controls;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// View model that also knows the binding errors its view reports (values the view could not
    /// convert), so commands can refuse to run while any is shown. The view routes
    /// Validation.Error (with NotifyOnValidationError) to UIValidationError.
    /// </summary>
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        protected readonly List<ValidationError> _uiErrors = new List<ValidationError>();

        public bool HasUIErrors => _uiErrors.Count > 0;

        public void UIValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                _uiErrors.Add(e.Error);
            }
            else
            {
                _uiErrors.Remove(e.Error);
            }
            OnPropertyChanged(nameof(HasUIErrors));
        }
    }
}

// The view models that derive from ViewModelBaseWithUIValidation import this namespace as well;
// the class itself is in Base, where the others find it.
namespace EvriTra.Wpf.Extensions.ValidationBase
{
}
