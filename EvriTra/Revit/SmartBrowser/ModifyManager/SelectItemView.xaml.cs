/*
 * Dialog window whose OK button ends it with DialogResult set to true, so ShowDialog returns true
 * to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SelectItemView : Window
    {
        #region Constructors
        public SelectItemView()
        {
            InitializeComponent();
        }
        #endregion Constructors

        private void buttonOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
