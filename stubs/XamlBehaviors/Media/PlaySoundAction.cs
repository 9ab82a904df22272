// Stand-in for Microsoft.Xaml.Behaviors: the sound action. The add-in only constructs one, so that
// the behaviors assembly is loaded before its XAML is parsed (EvriTra.Wpf.Preload.Preloader).
namespace Microsoft.Xaml.Behaviors.Media
{
    public class PlaySoundAction
    {
    }
}
