/*
 * Window code-behind that defers to the ViewModelBase in DataContext: handlers are attached before
 * InitializeComponent, Loaded notifies the model once, Closing is cancelled while CanClose(null)
 * is false, and an accepted close ends in the model's CloseView(true).
 */
using System.ComponentModel;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Preload;

namespace EvriTra.BimTreeCore.UI.ParametersSelection
{
    // Interaction logic for SelectParametersMainView.xaml
    public partial class SelectParametersMainView
    {
        public SelectParametersMainView()
        {
            Preloader.Load();
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            InitializeComponent();
        }
        private void MainView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModelBase)DataContext).ViewLoaded();
            // Unsubscribing keeps ViewLoaded from running again if Loaded is raised later.
            Loaded -= MainView_Loaded;
        }
        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var model = (ViewModelBase)DataContext;

            if (!model.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            model.Close -= CloseView;
            model.CloseView(true);
        }
        public void CloseView(bool b)
        {
            DialogResult = b;

            var model = (ViewModelBase)DataContext;
            model.Close -= CloseView;

            Close();
        }
    }
}
