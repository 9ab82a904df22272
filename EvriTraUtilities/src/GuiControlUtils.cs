using System;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class GuiControlUtils
    {
        /// <summary>
        /// Widens the combo box's drop-down list to its longest item, never below the box's width.
        /// </summary>
        public static void SetDropDownWidthByLongestText(ref ComboBox comboBox)
        {
            var box = comboBox;
            int width = box.Items.Cast<object>()
                .Select(item => TextRenderer.MeasureText(box.GetItemText(item), box.Font).Width)
                .DefaultIfEmpty(0).Max() + SystemInformation.VerticalScrollBarWidth;
            box.DropDownWidth = Math.Max(box.Width, width);
        }
    }
}
