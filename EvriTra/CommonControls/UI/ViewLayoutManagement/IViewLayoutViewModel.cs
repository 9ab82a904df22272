using System.Collections.Generic;

namespace EvriTra.CommonControls.UI.ViewLayoutManagement
{
    /// <summary>
    /// A list's view model whose layout and item size a layout manager sets: ViewLayoutSize is
    /// the item width of each layout it offers.
    /// </summary>
    public interface IViewLayoutViewModel
    {
        ViewLayout ViewType { get; set; }

        Dictionary<ViewLayout, int> ViewLayoutSize { get; }

        int ZoomValueWidth { get; set; }

        int ZoomValueHeight { get; set; }
    }
}
