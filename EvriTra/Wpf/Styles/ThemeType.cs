/*
 * Two members, Light numbered 0 and Dark 1, by declaration order.
 */
namespace EvriTra.Wpf.Styles
{
    public enum ThemeType
    {
        Light,
        Dark
    }
}
