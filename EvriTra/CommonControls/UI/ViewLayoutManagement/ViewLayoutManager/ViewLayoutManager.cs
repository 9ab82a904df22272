using System.Linq;
using System.Windows.Input;

namespace EvriTra.CommonControls.UI.ViewLayoutManagement.ViewLayoutManager
{
    /// <summary>
    /// Sets a list's layout and item size: a layout gets its own item width, and zooming (Ctrl and
    /// the mouse wheel) changes the width in steps between the smallest and largest layout sizes.
    /// </summary>
    public class ViewLayoutManager : IViewLayoutManager
    {
        private const int ZoomStep = 10;

        public IViewLayoutViewModel ViewLayoutVM { get; set; }

        public void SetViewType(ViewLayout viewType)
        {
            ViewLayoutVM.ViewType = viewType;
            SetZoomValue(ViewLayoutVM.ViewLayoutSize[viewType]);
        }

        public bool IsControlDown()
        {
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        public void ZoomIn()
        {
            SetZoomValue(ViewLayoutVM.ZoomValueWidth + ZoomStep);
        }

        public void ZoomOut()
        {
            SetZoomValue(ViewLayoutVM.ZoomValueWidth - ZoomStep);
        }

        private void SetZoomValue(int value)
        {
            int smallest = ViewLayoutVM.ViewLayoutSize.Values.Min();
            int largest = ViewLayoutVM.ViewLayoutSize.Values.Max();
            value = value < smallest ? smallest : value > largest ? largest : value;
            ViewLayoutVM.ZoomValueWidth = value;
            ViewLayoutVM.ZoomValueHeight = value;
        }
    }
}
