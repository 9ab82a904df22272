// Stand-in for WPF's PresentationFramework where WPF is absent: elements keep the values set on them;
// a view's XAML is not loaded (no renderer), and a dialog has no user, so it closes as it opens.
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public double Height { get; set; } = double.NaN;
        public double Width { get; set; } = double.NaN;
        public event RoutedEventHandler Loaded;
    }

    public enum WindowStartupLocation { Manual, CenterScreen, CenterOwner }

    public class Window : Controls.ContentControl
    {
        public WindowStartupLocation WindowStartupLocation { get; set; }

        public bool? ShowDialog() => false;

        public event EventHandler Closed;

        public void Close()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Application
    {
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }
    }
}

namespace System.Windows.Interop
{
    public class WindowInteropHelper
    {
        public WindowInteropHelper(Window window)
        {
        }

        public IntPtr Owner { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
    }

    public class UserControl : ContentControl
    {
    }

    public class ComboBox : Control
    {
    }

    public class TextBox : Control
    {
    }

    public class Button : Primitives.ButtonBase
    {
    }

    public class ValidationError
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
    }
}
