using EvriTra.SmartBrowser.UI.Views.Login;

namespace EvriTra.SmartBrowser.Applications
{
    public partial class StartUp
    {
        partial void ShowLoginView()
        {
            var wpfView = new LoginView();
            wpfView.ShowDialog();
        }
    }
}
