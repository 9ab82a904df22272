using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class FormUtilities
    {
        /// <summary>Brings the open form of this name to the front; false when no such form is open.</summary>
        public static bool CheckIfFormIsAlreadyOpenAndBringToFron(string formName)
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == formName);
            if (form == null)
                return false;
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.BringToFront();
            return true;
        }
    }
}
