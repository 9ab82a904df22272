using System.Collections;

namespace EvriTra.Wpf.Controls.CustomControls.TextBoxes
{
    /// <summary>
    /// Gives an auto-complete text box the suggestions for what has been typed.
    /// </summary>
    public interface ISuggestionProvider
    {
        IEnumerable GetSuggestions(string filter);
    }
}
