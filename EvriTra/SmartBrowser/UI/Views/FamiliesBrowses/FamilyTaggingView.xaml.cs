/*
 * Keeps the family tagging panel open while the pointer is over it: entering calls
 * SetTagsStaysOpenValue(true) on the FamiliesTreeViewModel data context, leaving calls it with
 * false, and both are traced.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses
{
    /// <summary>
    /// Interaction logic for FamilyTaggingView.xaml
    /// </summary>
    public partial class FamilyTaggingView : UserControl
    {
        public FamilyTaggingView()
        {
            InitializeComponent();
        }

        private void FamilyTaggingView_MouseLeave(object sender, MouseEventArgs e)
        {
            Trace.WriteLine("FamilyTaggingView_MouseLeave");

            // The hard cast requires DataContext to be a FamiliesTreeViewModel; any other object
            // throws here.
            var fTvm = (FamiliesTreeViewModel)DataContext;
            fTvm.SetTagsStaysOpenValue(false);
        }

        private void FamilyTaggingView_MouseEnter(object sender, MouseEventArgs e)
        {
            Trace.WriteLine("FamilyTaggingView_MouseEnter");

            var fTvm = (FamiliesTreeViewModel)DataContext;
            fTvm.SetTagsStaysOpenValue(true);
        }
    }
}
