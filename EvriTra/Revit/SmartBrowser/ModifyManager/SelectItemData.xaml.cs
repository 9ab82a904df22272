/*
 * Code-behind for a WPF user control that loads its XAML and exposes a PropertyChanged event,
 * which OnPropertyChanged raises.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SelectItemData : UserControl
    {
        #region Constructors
        public SelectItemData()
        {
            InitializeComponent();
        }
        #endregion Constructors

        public event PropertyChangedEventHandler PropertyChanged;

        #region Methods
        /// <summary>
        /// Raises PropertyChanged for the given name; nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Methods
    }
}
