using System;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// A window of another program, by its handle, as the owner of the add-in's windows.
    /// </summary>
    public class FormWrapper : IWin32Window
    {
        public FormWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
