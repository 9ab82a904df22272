/*
 * Wraps one ParameterData for the rearranging list. Name reads through to the wrapped parameter,
 * and Parameter hands the same object back once the order is chosen. IsSelected raises
 * PropertyChanged on every set, even when the value does not change, so a bound view always sees
 * it.
 */
using System.ComponentModel;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels
{
    /// <summary>
    /// One family parameter in the list being rearranged.
    /// </summary>
    public class MyFamilyParameter : INotifyPropertyChanged
    {
        private bool _isSelected;

        public MyFamilyParameter(ParameterData parameter)
        {
            Parameter = parameter;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ParameterData Parameter { get; }

        public string Name => Parameter.Name;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
