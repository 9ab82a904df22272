using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView.CloudLibraryRepository;
/// <summary>
/// Логика взаимодействия для CloudLibraryRepositoryView.xaml
/// </summary>
public partial class CloudLibraryRepositoryView : UserControl
{
	public CloudLibraryRepositoryView()
	{
		// Loads the XAML; comboBoxLibraryCloudName stays null until this runs.
		InitializeComponent();
	}
}
