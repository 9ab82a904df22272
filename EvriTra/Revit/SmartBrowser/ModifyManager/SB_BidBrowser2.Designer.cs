using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Drawing;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        #region Methods
        /// <summary>
        /// Wraps each entry in double quotes in place, so abc becomes "abc". A null or empty list
        /// is left unchanged.
        /// </summary>
        private void AddDoubleQuotesInStartAndEndOfValues(ref List<string> values)
        {
            if (values != null && values.Count > 0)
            {
                for (int a = 0; a < values.Count; a++)
                {
                    values[a] = "\"" + values[a] + "\"";
                }
            }
        }

        /// <summary>
        /// Frees the container built in InitializeComponent only on an explicit Dispose, never from
        /// the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            try
            {
                components = new Container();
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            }
            catch (Exception)
            {
            }
        }
        #endregion Methods

    }
}
