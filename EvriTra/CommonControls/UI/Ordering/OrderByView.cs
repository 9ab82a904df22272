/*
 * Code-behind for a WPF control that exposes a bindable order-by label text, defaulting to a
 * localized string with an English fallback.
 */
#region Namespaces
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;
#endregion

namespace EvriTra.CommonControls.UI.Ordering
{
	public partial class OrderByView
	{
		public string OrderByLabel
		{
			get => (string) GetValue(OrderByLabelProperty);
			set => SetValue(OrderByLabelProperty, value);
		}

		/// <summary>
		/// The default label is looked up once, when this static field is initialized.
		/// </summary>
		public static readonly DependencyProperty OrderByLabelProperty =
			DependencyProperty.Register("OrderByLabel", typeof(string), typeof(OrderByView),
				new PropertyMetadata(Localization.GetString("labelOrderBy", "Order by:")));
		
		public OrderByView()
		{
			InitializeComponent();
		}
	}
}
