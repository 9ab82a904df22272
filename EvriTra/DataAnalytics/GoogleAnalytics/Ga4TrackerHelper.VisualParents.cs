using System.Windows;
using System.Windows.Media;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

public partial class Ga4TrackerHelper {
    /// <summary>
    /// The nearest ancestor of the given type in the visual tree, or null when there is none.
    /// </summary>
    private static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject {
        var parent = child == null ? null : VisualTreeHelper.GetParent(child);
        while (parent != null && parent is not T) {
            parent = VisualTreeHelper.GetParent(parent);
        }

        return parent as T;
    }
}
