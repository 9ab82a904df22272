// Stand-in for the maker's Ac.WpfControls library: the integer up-down control. The add-in only
// constructs one, so that the library is loaded before its XAML is parsed
// (EvriTra.Wpf.Preload.Preloader); a plain class, so that the preload also runs under Mono.
namespace Ac.WpfControls
{
    public class IntegerUpDown
    {
    }
}
