/*
 * External-event handler that updates a ribbon button's small and large image, its text and its
 * tooltip, with Revit calling Execute when the raised event is processed. The values are captured
 * at construction. A null item or one that is not a RibbonButton is left unchanged, and any
 * exception is swallowed.
 */
using Autodesk.Revit.UI;
using System;
using System.Windows.Media;

namespace EvriTra.SmartBrowser.Menu.ExternalEventHandlers
{
    public class ChangeImageButtonHandler : IExternalEventHandler
    {
        private ImageSource _imageSource;
        private RibbonItem _ribbonItem;
        private string _toolTip;
        private string _itemText;

        public ChangeImageButtonHandler(RibbonItem ribbonItem, ImageSource imageSource, string itemText, string toolTip)
        {
            _ribbonItem = ribbonItem;
            _imageSource = imageSource;
            _toolTip = toolTip;
            _itemText = itemText;
        }

        public void Execute(UIApplication app)
        {
            try
            {
                if (_ribbonItem !=null)
                {
                    // Both Image and LargeImage receive the same source, so one image serves both
                    // the small and large button sizes.
                    if (_ribbonItem is RibbonButton) { 
                    (_ribbonItem as RibbonButton).Image = _imageSource;
                    (_ribbonItem as RibbonButton).LargeImage = _imageSource;
                    ((_ribbonItem as RibbonButton) as RibbonItem).ItemText = _itemText;
                    ((_ribbonItem as RibbonButton) as RibbonItem).ToolTip = _toolTip;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public string GetName()
        {
            return "Change Image Button Handler";
        }
    }
}
