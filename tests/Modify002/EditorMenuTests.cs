/*
 * Tests that drive the browser's editor menu commands on a modify-families form opened for a saved
 * job. Each test opens the job with OpenJob, selects grid cells with SelectCells, and calls a
 * private click handler through Menu. It answers the dialog the handler shows from a Windows Forms
 * timer, either through WhileShown or through Ops002.Dialogs.Run. The timer ticks on the UI thread
 * while the handler waits in its modal dialog. The tests then assert on the browser's family
 * model, tree and grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// The editor's menu commands that open a dialog: the dialog is answered while it is shown.
    /// </summary>
    [Collection("Modify002")]
    public class EditorMenuTests
    {
        /// <summary>
        /// Answers the first form of the type shown while the action runs; a failing answer closes the
        /// form and fails the case.
        /// </summary>
        private static void WhileShown<T>(Action<T> answer, Action action) where T : Form
        {
            // The tick handler stores its error here instead of throwing inside the dialog's
            // message loop; it is raised, wrapped, only after the action has returned.
            Exception failure = null;
            // A Windows Forms timer ticks on the thread that runs the message loop, so its handler
            // runs while the action sits inside a modal dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // A message instead of the dialog fails the case rather than waiting for an answer.
                if (++ticks == 100)
                {
                    // Stopping first means no later tick repeats the timeout handling.
                    timer.Stop();
                    failure = new InvalidOperationException(typeof(T).Name + " was not shown.");
                    // A hundred ticks of 50 ms is about five seconds; every modal form is closed
                    // so the action's ShowDialog returns, and ToList copies the list because
                    // closing changes Application.OpenForms.
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        other.Close();
                    }
                    return;
                }
                // Only a visible form counts, so a form that exists but is not shown yet is found
                // on a later tick.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // The timer stops before the answer runs, so the form is answered once, even
                    // if the answer opens further dialogs.
                    timer.Stop();
                    try
                    {
                        answer(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        // Closing the form lets the action's modal call return, so the recorded
                        // failure can be raised.
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing in finally stops the timer even when the action throws, so it does not
                // tick into a later case.
                timer.Dispose();
            }
            // Only an error recorded by the tick handler is raised here; exceptions from the
            // action itself leave through the try above.
            if (failure != null)
            {
                throw new InvalidOperationException("The dialog could not be answered.", failure);
            }
        }

        /// <summary>
        /// Reads an instance field, public or not, from the object's runtime type; a name that does
        /// not exist makes GetField return null and the call throw.
        /// </summary>
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Invokes a non-public instance handler of the browser, with the browser as sender and
        /// EventArgs.Empty; an exception from the handler arrives wrapped in a
        /// TargetInvocationException.
        /// </summary>
        internal static object Menu(SB_BidBrowser2 browser, string handler)
        {
            return typeof(SB_BidBrowser2).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(browser, new object[] { browser, EventArgs.Empty });
        }

        /// <summary>
        /// Builds the test library, writes a minimal project document beside it, and opens and
        /// activates that project in a new UIApplication. It then creates a job on the library and
        /// opens the job's form.
        /// </summary>
        private static FormModifyFamilies OpenJob(out SavedJob job)
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            string project = Path.Combine(Path.GetDirectoryName(libraryPath), "Project.rvt");
            File.WriteAllText(project, "<RevitDocument Kind=\"Project\" />");
            UIApplication uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApp.OpenAndActivateDocument(project);
            // The job name is "Job" plus the first 6 of the 32 hex digits of a new GUID, so each
            // run gets its own name.
            job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(uiApp, job);
            // Show rather than ShowDialog returns at once, so the test can go on driving the open
            // form.
            form.Show();
            return form;
        }

        /// <summary>
        /// Selects the given column's cell in every row whose family-name cell equals familyName;
        /// rows of other families stay unselected, so a command acts only on that family.
        /// </summary>
        private static void SelectCells(DataGridView grid, string familyName, string column)
        {
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[SBGlobalConstants.ColumnName_FamilyName].Value == familyName))
            {
                row.Cells[column].Selected = true;
            }
        }

        [Fact]
        public void RenameTypesByRule_NamesEachTypeByPrefixValueAndPostfixOfTheRulesParameters()
        {
            using (FormModifyFamilies form = OpenJob(out SavedJob job))
            {
                SelectCells(form.bidBrowser.dataGridView, "DoorA", SBGlobalConstants.ColumnName_TypeName);
                WhileShown<FormNamingConfiguration>(naming =>
                {
                    ListBox parameters = (ListBox)Field(naming, "listBoxParameters");
                    // FindIndex gives -1 when "Material Note" is not listed, which leaves the list
                    // with no selection.
                    parameters.SelectedIndex = parameters.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Material Note");
                    Button add = (Button)Field(naming, "buttonAddItem");
                    // PerformClick raises Click only on a button that can be selected, which needs
                    // it enabled.
                    add.Enabled = true;
                    add.PerformClick();
                    DataGridView parts = (DataGridView)Field(naming, "dataGridViewMark");
                    // Cell 1 of the new rule row takes the prefix and cell 2 the postfix around
                    // the parameter's value.
                    parts.Rows[0].Cells[1].Value = "D-";
                    parts.Rows[0].Cells[2].Value = "-A";
                    ((Button)Field(naming, "buttonOk")).PerformClick();
                    // The dialog is also closed, so the handler's ShowDialog returns whatever OK
                    // did.
                    naming.Close();
                }, () => Menu(form.bidBrowser, "menuItemRenameTypeNameByConfiguration_Click"));

                oFamily doorA = form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorA");
                // Both types get the rule's name (a parameter both types share: Material Note = Oak); the
                // second is told apart by a number.
                Assert.All(doorA.Types, t => Assert.StartsWith("D-Oak-A", t.Name));
                // Two distinct names: one is exactly "D-Oak-A" and the other carries an extra
                // number after it.
                Assert.Equal(2, doorA.Types.Select(t => t.Name).Distinct().Count());
                Assert.All(doorA.Types, t => Assert.Equal(ActionStatus.RenameType, t.TypeStatus.action));
                // The previous names recorded on the types include "900".
                Assert.Contains("900", doorA.Types.SelectMany(t => t.TypeStatus.OldTypeName));
                // The other family is not renamed.
                Assert.Equal("800", form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorB").Types.Single().Name);
                form.Close();
            }
        }

        [Fact]
        public void DeleteType_KeepsTheTreeGroupedByCategoryFamilyAndType_WithItsSelectedNode()
        {
            using (FormModifyFamilies form = OpenJob(out SavedJob job))
            {
                TreeView tree = form.bidBrowser.treeView;
                // Find with searchAllChildren true looks through every level; Single requires
                // exactly one node keyed "DoorA".
                tree.SelectedNode = tree.Nodes.Find("DoorA", true).Single();
                SelectCells(form.bidBrowser.dataGridView, "DoorA", SBGlobalConstants.ColumnName_TypeName);
                // The second grid row is unselected, so only one of DoorA's two types is deleted.
                form.bidBrowser.dataGridView.Rows[1].Cells[SBGlobalConstants.ColumnName_TypeName].Selected = false;
                Menu(form.bidBrowser, "menuItemDeleteType_Click");

                // The tree has a single root, whose children are the categories.
                TreeNode all = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Doors" }, all.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The deleted type is listed, marked, until the job is applied; the other family stays.
                Assert.Equal(new[] { "DoorA > 1000,900", "DoorB > 800" }, all.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text + " > " + string.Join(",", n.Nodes.Cast<TreeNode>().Select(t => t.Text))));
                Assert.Equal("DoorA", tree.SelectedNode.Text);
                // The grid still has two rows after the deletion.
                Assert.Equal(2, form.bidBrowser.dataGridView.Rows.Count);
                form.Close();
            }
        }

        [Fact]
        public void ReplaceWithSharedParameter_OfANameATypeAlreadyHas_ChangesNoType()
        {
            using (FormModifyFamilies form = OpenJob(out SavedJob job))
            {
                oFamily doorA = form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorA");
                // Type 1000 gets its own Finish parameter, so the shared parameter of that name
                // clashes with a name the type already has.
                doorA.Types.Single(t => t.Name == "1000").Parameters.Add(ModifyJobTests.Parameter("Finish", "Matt", Autodesk.Revit.DB.StorageType.String));
                string sharedParameters = Path.Combine(Path.GetTempPath(), "Shared" + Guid.NewGuid().ToString("N") + ".txt");
                // The shared parameter file is tab-separated: a group table with group 1,
                // "Identity", and a parameter table with one TEXT parameter, Finish, in that
                // group.
                File.WriteAllText(sharedParameters, "# This is a Revit shared parameter file.\n*GROUP\tID\tNAME\nGROUP\t1\tIdentity\n"
                    + "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\nPARAM\t3f2b6a9e-1c4d-4e5f-8a7b-0c1d2e3f4a5b\tFinish\tTEXT\t\t1\t1\n");
                // The Width cells of DoorA are the parameter offered for replacement.
                SelectCells(form.bidBrowser.dataGridView, "DoorA", "Width");
                List<string> messages = new List<string>();
                // Every visible modal form is passed to the lambda; the picker loads the file,
                // ticks Select on its first row and accepts, and every other form is a message.
                Ops002.Dialogs.Run(() => Menu(form.bidBrowser, "menuItemConvertToSharedParameters_Click"), dialog =>
                {
                    if (dialog is EvriTra.Revit.SmartBrowser.SharedParameterCreationManager.SharedParameterCreationManagerForm picker)
                    {
                        picker.LoadFile(sharedParameters);
                        ((System.Data.DataTable)Ops002.Dialogs.Control<DataGridView>(dialog, "dataGridView").DataSource).Rows[0]["Select"] = true;
                        dialog.AcceptButton.PerformClick();
                        return true;
                    }
                    // The question (Yes) and the refusal (OK) are answered with their first button.
                    messages.Add(dialog.Text);
                    // Buttons are ordered by their Left position, so the leftmost button is
                    // pressed.
                    dialog.Controls.OfType<Button>().OrderBy(b => b.Left).First().PerformClick();
                    return true;
                });

                // Exactly two messages: the question and the refusal.
                Assert.Equal(2, messages.Count);
                // A null parameterState counts the same as replaceParam false, so no type is
                // marked for replacement.
                Assert.All(doorA.Types, t => Assert.Contains(t.Parameters, p => p.ParameterName == "Width" && p.parameterState?.replaceParam != true));
                form.Close();
            }
        }

        [Fact]
        public void CreateFamilyParameter_AddsItToEveryTypeOfTheSelectedFamilies_AndRefusesANameInUse()
        {
            using (FormModifyFamilies form = OpenJob(out SavedJob job))
            {
                SelectCells(form.bidBrowser.dataGridView, "DoorB", "Width");
                string refused = null;
                WhileShown<FormAddParameter>(dialog =>
                {
                    // CreateParameter is called directly with Width, a name the family already
                    // has; a null result means it was refused, and its message is kept.
                    refused = dialog.CreateParameter("Width", 0, "Data", false, "x", out string message) == null ? message : null;
                    dialog.TextBoxName.Text = "Fire Rating";
                    dialog.TextBoxValue.Text = "EI30";
                    dialog.AcceptButton.PerformClick();
                }, () => Menu(form.bidBrowser, "menuItemCreateFamilyParameters_Click"));

                Assert.NotNull(refused);
                ParameterData added = form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorB").Types.Single().Parameters.Single(p => p.ParameterName == "Fire Rating");
                Assert.Equal("EI30", added.ParameterValue);
                Assert.True(added.parameterState.newParameter);
                // DoorA gets nothing, because only DoorB's cells were selected.
                Assert.DoesNotContain(form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorA").Types.SelectMany(t => t.Parameters), p => p.ParameterName == "Fire Rating");
                // The browser's data table gains a column for the new parameter.
                Assert.True(form.bidBrowser._dataTable.Columns.Contains("Fire Rating"));
                form.Close();
            }
        }
    }
}
