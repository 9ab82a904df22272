using System.Windows.Controls;

namespace EvriTra.BimTreeCore.UI.ParametersSelection
{
    /// <summary>
    /// Логика взаимодействия для OrderItemsControlHorizontalView.xaml
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class OrderItemsControlHorizontalView
    {
        /// <summary>
        /// No behavior beyond loading its XAML; all content is declared there.
        /// </summary>
        public OrderItemsControlHorizontalView()
        {
            InitializeComponent();
        }
    }
}
