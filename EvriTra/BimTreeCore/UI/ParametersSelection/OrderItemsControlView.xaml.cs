using System.Windows.Controls;

namespace EvriTra.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Логика взаимодействия для OrderItemsControlView.xaml
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class OrderItemsControlView
    {
        /// <summary>
        /// Created only from SelectedParameterView.xaml, so code holds no references to it.
        /// </summary>
        public OrderItemsControlView()
        {
            InitializeComponent();
        }
    }
}
