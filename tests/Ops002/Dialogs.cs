using System.Windows.Forms;

namespace EvriTra.SmartBrowser.Tests.Ops002
{
    /// <summary>
    /// Answers the dialogs a job shows while it runs: the given handler fills in a form of the job
    /// and presses its button; any other window (a message box, the progress window) is closed, its
    /// title recorded.
    /// </summary>
    internal static class Dialogs
    {
        public static T Run<T>(Func<T> job, Func<Form, bool> answer, List<string> closed = null)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    // Only this test's windows: tests running beside it have their own.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !f.InvokeRequired).ToList())
                    {
                        if (!answer(form))
                        {
                            closed?.Add(form.Text);
                            form.Close();
                        }
                    }
                };
                timer.Start();
                return job();
            }
        }

        public static T Control<T>(Form form, string name) where T : Control =>
            (T)form.Controls.Find(name, true).Single();
    }
}
