/*
 * Tests for modify-family jobs: adding families to a saved job through ModifyFamiliesInvoker,
 * turning the job editor's grid into a DataTable for export, and starting the two modify commands.
 * Answering drives the modal dialogs these calls open. It polls the open forms on a WinForms timer
 * while the action runs on the same thread, so no user is needed. The tests share the Modify002
 * collection, so they run one at a time with the other tests in it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.BusinessLogic.ModifyFamilies;
using EvriTra.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Dal;
using EvriTra.SmartBrowser.Tests.Modify002;
using EvriTra.Utilities;
using EvriTra.Wpf.Styles;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// Part 003's modify-family jobs over part 002's job editor; the editor keeps the open job in statics.
    /// </summary>
    [Collection("Modify002")]
    public class ModifyFamiliesJobsTests
    {
        /// <summary>Runs the action, answering each modal window it opens with the given answer.</summary>
        private static List<string> Answering(Action action, Action<Form> answer)
        {
            // Titles are added in the order the dialogs are seen. A dialog still open at the next
            // tick is recorded again, which is why a caller may compare them with Distinct.
            var titles = new List<string>();
            // A WinForms timer ticks on this thread's message loop, so the handler runs only while
            // action() is pumping messages, as inside a modal ShowDialog. The using disposes the
            // timer once action returns, which stops further ticks.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    // Only modal forms owned by this thread are answered. ToList takes a snapshot
                    // because answering can close a form and change Application.OpenForms during
                    // the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
                    {
                        titles.Add(form.Text);
                        // The answer sets DialogResult or calls Close, which ends the dialog's
                        // modal loop and lets the action go on.
                        answer(form);
                    }
                };
                timer.Start();
                action();
            }
            return titles;
        }

        [Fact]
        public void AddToExistingJob_AddsOnlyTheNewFamiliesToThePickedJob()
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            // The random six-character suffix gives each run its own job name.
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            // DoorC is written beside the library file and is not yet in the job.
            oFamily newFamily = ModifyJobTests.Family(Path.GetDirectoryName(libraryPath), "DoorC", "700");
            var dialogs = new AnsweringDialogs();
            var invoker = new ModifyFamiliesInvoker(SmartBrowserType.Revit, new DocumentContainer(new UIApplication(new Autodesk.Revit.ApplicationServices.Application())), null, null,
                                                    dialogs, new SilentProgress(), null, new FamiliesXmlLibraryRepositoryFactory());

            // library.Family[0] is already in the job, so only DoorC should be added; the expected
            // message below counts one element.
            Answering(() => invoker.InvokeElementAdditionToExistingJob(new LibraryLocation(libraryPath), library, new[] { library.Family[0], newFamily }), form =>
            {
                // The invoker asks for the target job in a FormSelectItem. The answer ticks the
                // row whose SavedJob points at this test's job file, then confirms.
                var selectItem = (FormSelectItem)form;
                DataGridViewRow row = selectItem.dataGrid.GetDataGridViewRows().Single(r => ((SavedJob)r.Cells[SBGlobalConstants.ColumnName_SavedJob].Value).JobOriginalFilePath == job.JobOriginalFilePath);
                row.Cells[SBGlobalConstants.ColumnName_Select].Value = true;
                form.DialogResult = DialogResult.OK;
            });

            // The job is read back from its file, so the assertion checks what was written to
            // disk.
            Families saved = FamiliesUtils.OpenFamiliesLibraryFromPath(job.JobOriginalFilePath, true);
            Assert.Equal(new[] { "DoorA", "DoorB", "DoorC" }, saved.Family.Select(f => f.FamilyName));
            Assert.Equal(new[] { "1 element was added." }, dialogs.Messages);
        }

        [Fact]
        public void DataConverter_GivesOneRowPerTypeWithTheCellsInExportColours()
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            // The job editor is opened without an owner; the using disposes the form after the
            // assertions.
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(null, job))
            {
                DataGridView grid = form.bidBrowser.dataGridView;
                // Marking the first row's Manufacturer cell with the modified-cell colour gives
                // the converter a colour to translate into the export colour.
                grid.Rows[0].Cells["Manufacturer"].Style.BackColor = ThemeResourceKey.GridModifiedCellBackground.GetColor();

                DataTable data = new DataConverter().GetData(grid);

                // Three rows, one per type across the job's families.
                Assert.Equal(3, data.Rows.Count);
                Assert.True((bool)data.ExtendedProperties["ColorsIncluded"]);
                string guid = grid.Rows[0].Cells[SBGlobalConstants.ColumnName_GUID].Value.ToString();
                // The row is found by GUID rather than by position, so the check does not depend
                // on row order.
                DataRow row = data.Select($"{SBGlobalConstants.ColumnName_GUID} = '{guid}'").Single();
                // Each exported cell sits in a column prefixed dgvc_ and holds a DataGridViewCell,
                // whose style carries the translated colour.
                Assert.Equal(ThemeResourceKey.ExportModifiedCellBackground.GetColor(), ((DataGridViewCell)row["dgvc_Manufacturer"]).Style.BackColor);
            }
        }

        /// <summary>Behind the licence check, each command opens the library-file dialog of part 002's job.</summary>
        [Theory]
        [InlineData(typeof(cModifyFamilies), "Modify Families")]
        [InlineData(typeof(cUpdateFamiliesFromLibrary), "Update Families from Library")]
        public void CommandBehindTheCheck_OpensTheDialogOfPart002sJob(Type commandType, string dialogTitle)
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            // The test library is saved as the only available library, so the command's dialog has
            // a library to offer.
            new LibrariesConfigFactory().Construct().Save(new BrowserLibrariesConfiguration { AvailableLibraries = new List<LibraryLocation> { new LibraryLocation(libraryPath) } });
            var command = (ICommandStart)Activator.CreateInstance(commandType);
            // The command gets a UI application with an active document titled Project.
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(new Document { Title = "Project" }) };
            // UiApp is looked up by name on the concrete command type and set by reflection.
            commandType.GetProperty("UiApp").SetValue(command, uiApp);
            // Starting at Failed means the assertion shows that Start itself returned Cancelled.
            Result result = Result.Failed;

            // Each dialog is closed without a choice, which should make Start return Cancelled.
            List<string> titles = Answering(() => result = command.Start(), form => form.Close());

            Assert.Equal(Result.Cancelled, result);
            // Distinct is needed because the same dialog can be seen on several ticks before it
            // closes.
            Assert.Equal(new[] { dialogTitle }, titles.Distinct());
        }
    }
}
