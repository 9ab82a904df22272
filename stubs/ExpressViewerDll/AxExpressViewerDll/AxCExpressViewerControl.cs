// Stand-in for the DWF viewer's AxExpressViewerDll interop: the ActiveX host control. A plain
// Windows Forms control that shows the open document's path and section instead of drawing it.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AdCommon;
using ExpressViewerDll;

namespace AxExpressViewerDll
{
    public class AxCExpressViewerControl : Control, ISupportInitialize
    {
        private readonly CExpressViewerControl _viewer = new CExpressViewerControl();

        public AxCExpressViewerControl()
        {
            _viewer.Changed += (sender, e) => Invalidate();
        }

        /// <summary>The ActiveX control's saved state; the stand-in keeps none.</summary>
        public AxHost.State OcxState { get; set; }

        public object ECompositeViewer => _viewer;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string text = _viewer.SourcePath + Environment.NewLine + (_viewer.Section as IAdSection)?.Title;
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
