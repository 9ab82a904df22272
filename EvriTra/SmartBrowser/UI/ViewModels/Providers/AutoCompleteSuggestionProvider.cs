/*
 * Fills the auto-complete list with the names of all family tags held by the
 * FamilyTaggingViewModel instance. The base Suggestions getter calls SetSuggestions on every read,
 * so the list is rebuilt each time. When no instance exists, the previous list stays.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using System.Collections.ObjectModel;
using System.Linq;

namespace EvriTra.SmartBrowser.UI.ViewModels.Providers
{
    public class AutoCompleteSuggestionProvider : SuggestionProvider, EvriTra.Wpf.Controls.CustomControls.TextBoxes.ISuggestionProvider
    {
        public override void SetSuggestions()
        {
            var familyTaggingVM = FamilyTaggingViewModel.GetInstance();

            if (familyTaggingVM != null)
            {
                Suggestions = new ObservableCollection<string>(familyTaggingVM
                    .AllFamilyTags
                    .Select(s => s.Name)
                    .ToList());
            }
        }
    }
}
