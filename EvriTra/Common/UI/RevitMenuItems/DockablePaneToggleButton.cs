using Autodesk.Revit.UI;
using EvriTra.Wpf.Extensions;
using System.Drawing;

namespace EvriTra.Common.UI.RevitMenuItems
{
    /// <summary>
    /// A ribbon button that shows and hides a dockable pane: it keeps the state (shown or hidden),
    /// shows the image and text of that state, and follows the pane when the user closes it. The
    /// large image stays the one the start gave the button, which may carry the update marker.
    /// </summary>
    public class DockablePaneToggleButton
    {
        private readonly DockablePaneId _dockablePaneId;
        private readonly RibbonButton _button;
        private readonly Bitmap _onImage;
        private readonly string _onText;
        private readonly Bitmap _hideImage;
        private readonly string _hideText;
        private UIControlledApplication _application;

        public DockablePaneToggleButton(DockablePaneId dockablePaneId, RibbonButton button, Bitmap onImage, string onText, Bitmap hideImage, string hideText, ToggleStatus toggleState)
        {
            _dockablePaneId = dockablePaneId;
            _button = button;
            _onImage = onImage;
            _onText = onText;
            _hideImage = hideImage;
            _hideText = hideText;
            SetState(toggleState);
        }

        public ToggleStatus ToggleState { get; private set; }

        /// <summary>
        /// Keeps the button in step with the pane when the pane is shown or closed outside the button.
        /// </summary>
        public DockablePaneToggleButton RegisterEvents(UIControlledApplication application)
        {
            _application = application;
            application.DockableFrameVisibilityChanged += (sender, e) =>
            {
                if (e.PaneId == _dockablePaneId)
                    SetState(e.DockableFrameShown ? ToggleStatus.On : ToggleStatus.OnHide);
            };
            return this;
        }

        /// <summary>Switches the state and the button's image and text.</summary>
        public void Toggle()
        {
            SetState(ToggleState == ToggleStatus.On ? ToggleStatus.OnHide : ToggleStatus.On);
        }

        /// <summary>Shows the pane when the state is On, hides it otherwise.</summary>
        public void ToggleDockVisibility()
        {
            DockablePane pane = _application.GetDockablePane(_dockablePaneId);
            if (ToggleState == ToggleStatus.On)
                pane.Show();
            else
                pane.Hide();
        }

        private void SetState(ToggleStatus toggleState)
        {
            ToggleState = toggleState;
            if (_button == null)
                return;
            bool on = toggleState == ToggleStatus.On;
            _button.ItemText = on ? _onText : _hideText;
            _button.Image = (on ? _onImage : _hideImage)?.BitmapToImageSource();
        }
    }
}
