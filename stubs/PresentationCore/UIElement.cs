// Stand-in for WPF's PresentationCore where WPF is absent: the element base types a view is made of,
// with the members the add-in's start-up reaches. Nothing is laid out or drawn.
namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }
}

namespace System.Windows
{
    public class UIElement : Media.Visual
    {
        public event EventHandler LayoutUpdated;
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility { Visible, Hidden, Collapsed }
}
