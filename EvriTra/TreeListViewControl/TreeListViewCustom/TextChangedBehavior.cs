namespace EvriTra.TreeListViewControl.TreeListViewCustom
{
    /// <summary>
    /// Text-changed behaviour of the tree list view; the add-in only constructs it, to load the
    /// control's library before XAML that uses it is parsed (Preloader).
    /// </summary>
    public class TextChangedBehavior
    {
    }
}
