using System.Windows.Controls;

namespace EvriTra.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Логика взаимодействия для AddRemoveItemsControlView.xaml
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class AddRemoveItemsControlView
    {
        /// <summary>
        /// Created only from SelectedParameterView.xaml and SimpleSelectItemsView.xaml, so code
        /// holds no references to it.
        /// </summary>
        public AddRemoveItemsControlView()
        {
            InitializeComponent();
        }
    }
}
