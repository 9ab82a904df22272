/*
 * Handles the family browser's context menu, sorting, cleaning, reload, focus tracking, closing
 * and window placement. The list view acListView1 and the family lists _currentFamilies and
 * FoundFamilies are read by most handlers. The closing handler saves the window's position and
 * size into fields that SetPosition reads to restore them. Which list the Reload button uses
 * depends on focus flags kept by the two LostFocus handlers. Family reloads run inside one Revit
 * transaction, with a dialog handler subscribed only while the families load.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using EvriTra.ElementExtentions;
using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.Wpf.Extensions;
using EvriTra.ProgressBar;
using EvriTra.Repository;
using EvriTra.Revit.AcListView;
using EvriTra.Revit.Extentions;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;
using Ac;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CheckBox = System.Windows.Forms.CheckBox;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;


namespace EvriTra.Revit.SmartBrowser.Forms
{
    public partial class InternalFamilyLoadAndSearchForm : Form, IF1Help
    {
        private void cmFiles_Opening(object sender, CancelEventArgs e)
        {
            // In Tile view the Thumbnails entry is disabled. In any other view the Details entry
            // is disabled. The List entry is enabled either way.
            if (acListView1.View == EvriTra.Revit.AcListView.View.Tile)
            {
                menuItemViewList.Enabled = true;
                menuItemDetails.Enabled = true;
                menuItemViewThumbnails.Enabled = false;
            }
            else
            {
                menuItemViewList.Enabled = true;
                menuItemDetails.Enabled = false;
                menuItemViewThumbnails.Enabled = true;
            }



            // The modify entries are only updated when both _fromLocal and _pro are set and the
            // menu item exists. They are enabled only while at least one list item is selected.
            if (_fromLocal)
                if (_pro)
                    if (menuItemModifyFamilies != null)
                    {
                        menuItemModifyFamilies.Enabled = acListView1.SelectedItems != null && acListView1.SelectedItems.Count > 0;
                        menuItemAddFamiliesForModify.Enabled = acListView1.SelectedItems != null && acListView1.SelectedItems.Count > 0;
                    }
        }


        private bool CheckForFamilyFromWebInListView()
        {
            // Searches FoundFamilies when it holds families, otherwise _currentFamilies. Returns
            // true only if GetFamilyFromWeb returns a family; a null result or any exception gives
            // false.
            try
            {
                oFamily overAllFamily = null;
                if (FoundFamilies == null || (FoundFamilies != null && FoundFamilies.Count == 0))
                {
                    overAllFamily = CgTraderWeb.Functions.GetFamilyFromWeb(_currentFamilies);
                }
                else
                {
                    overAllFamily = CgTraderWeb.Functions.GetFamilyFromWeb(FoundFamilies);
                }

                if (overAllFamily == null)
                {
                    return false;
                }
                overAllFamily = null;
                return true;
            }
            catch
            {
                return false;
            }
        }


        #region Sort by Price

        private void menuItemSortByPrice_Click(object sender, EventArgs e)
        {

            // Passes true as the last argument, the same as the Lowest Price handler.
            ImageManager.SortListViewByPrice(ref acListView1, FoundFamilies, _currentFamilies, true);


        }

        private void menuItemLowestPrice_Click(object sender, EventArgs e)
        {
            ImageManager.SortListViewByPrice(ref acListView1, FoundFamilies, _currentFamilies, true);

        }
        private void menuItemHighestPrice_Click(object sender, EventArgs e)
        {

            // Passes false as the last argument, the one difference from the other two price
            // handlers.
            ImageManager.SortListViewByPrice(ref acListView1, FoundFamilies, _currentFamilies, false);
        }

        private void acListView1_ColumnClick(object sender, EvriTra.Revit.AcListView.ColumnClickEventArgs e)
        {
            var column = e.Column.Text;

            if (column.Equals("Price")) ;


        }


        #endregion



        #region Form is Closing

        private void InternalFamilyLoadAndSearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DwfxViewerUtils.DWFViewerFormShutDown();

            // Loops over a copy of OpenForms, because closing a form removes it from that
            // collection during the loop. A form is closed only when both its Name and its Text
            // match.
            foreach (Form openForm in Application.OpenForms.Cast<Form>().ToList())
            {
                if (openForm.Name.Equals("FamilyLoadAndSearchForm") && openForm.Text.Equals("3D dwf viewer"))
                {
                    openForm.Close();
                }

            }

            // These saved values are what SetPosition later reads to put the window back.
            locationX = this.Location.X;
            locationY = this.Location.Y;

            formHeight = this.Height;
            formWidth = this.Width;
        }

        #endregion

        private void SetPosition()
        {
            // A locationX of zero counts as no saved position. In that case the form goes to (100,
            // 100) and keeps its current size, so a window last closed exactly at X = 0 is placed
            // there too.
            if (locationX != 0)
            {
                this.Location = new Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);

            }
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)

        {
            ConfigAppDomain.ShowHelp();

        }

        private void familySmartCleanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs only when there are current families and Revit has an active document. Every
            // family with a non-empty Path is cleaned, whether or not it is selected.
            if (_currentFamilies != null && _currentFamilies.Count > 0 && _uiApp != null && _uiApp.Application != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null)
            {
                CleanSettingsForm newClean = new CleanSettingsForm();
                newClean.ShowDialog();
                // The purge settings come from the dialog, and nothing is cleaned unless it
                // returns OK.
                if (newClean.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    PurgeSettingsXML purgeSettings = newClean.CleanSettings;


                    if (newClean != null)
                    {
                        FamilyCleaner cleaner = new FamilyCleaner();

                        for (int i = 0; i < _currentFamilies.Count; i++)
                        {

                            if (!string.IsNullOrEmpty(_currentFamilies[i].Path))
                            {
                                cleaner.CleanFamily(_uiApp, null, _currentFamilies[i].Path, purgeSettings, true);
                            }

                        }
                    }
                }

            }

        }


        private void toolStripMenuItemSmartClean_Click(object sender, EventArgs e)
        {

            if (_uiApp != null && _uiApp.Application != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null)
            {
                // The selection count is read before the settings dialog opens, and the loop below
                // indexes SelectedItems up to that count.
                int count = acListView1.SelectedItems.Count;
                CleanSettingsForm newClean = new CleanSettingsForm();
                newClean.ShowDialog();
                if (newClean.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    PurgeSettingsXML purgeSettings = newClean.CleanSettings;


                    if (newClean != null)
                    {
                        FamilyCleaner cleaner = new FamilyCleaner();



                        for (int i = 0; i < count; i++)
                        {
                            // A family matches when its FamilyName equals the item text and the
                            // item's FileName contains its PNGPath. A null PNGPath becomes "",
                            // which every FileName contains, so the match then rests on the name
                            // alone. Only the first match is cleaned.
                            oFamily family = _currentFamilies.Where(fm => fm.FamilyName == acListView1.SelectedItems[i].Text.ToString() && acListView1.SelectedItems[i].FileName.Contains(fm.PNGPath ?? string.Empty)).FirstOrDefault();
                            if (family != null && !string.IsNullOrEmpty(family.Path))
                            {
                                cleaner.CleanFamily(_uiApp, null, family.Path, purgeSettings, true);
                            }
                        }
                    }
                }
            }



        }



        private void toolStripButtonPreviewImage_Click(object sender, EventArgs e)
        {
            // Visibility is set from the flag before it flips. With _boolCollapsed true, the
            // preview is shown and the flag becomes false, so the next click hides it.
            pictureBoxPreviewImage.Visible = _boolCollapsed;
            _boolCollapsed = !_boolCollapsed;
        }

        private void buttonReload_Click(object sender, EventArgs e)
        {
            if (FamilyReloadMode)
            {
                List<oFamily> selectedFamilies = new List<oFamily>();
                // If the list view lost focus last, only the selected items are used; otherwise
                // every item in the list view is. Either helper is handed the empty list, and the
                // reload runs only if that list has families in it afterwards.
                if (_listViewLostFocus)
                {
                    if (acListView1.SelectedItems != null && acListView1.SelectedItems.Count > 0)
                    {
                        GetFamiliesFromSelection(selectedFamilies);
                    }


                }
                else
                {
                    if (acListView1.Items != null && acListView1.Items.Count > 0)
                    {
                        GetCurrentFamiliesInListView(selectedFamilies);
                    }
                }



                if (selectedFamilies != null && selectedFamilies.Count > 0)
                {
                    ReloadFamilies(selectedFamilies);
                }
            }
        }

        private void ReloadFamilies(List<oFamily> selectedFamilies)
        {


            // Cancel leaves the project untouched. Yes or No decide whether the parameter values
            // are overwritten and which dialog handler answers the prompts Revit raises while the
            // families reload.
            DialogResult answer = System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messageOverwirteParameterValues"), CurrentComponent.Component.DisplayName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            if (answer == DialogResult.Yes || answer == DialogResult.No)
            {

                // The handler is subscribed before the transaction starts and removed after the
                // commit, so it only answers prompts raised while these families load.
                if (answer == DialogResult.Yes)
                {
                    _uiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowingFamilyReloadOvevrite;
                }
                else
                {
                    _uiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowingFamilyReload;
                }
                Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(_uiApp.ActiveUIDocument.Document);
                t.Start(ConfigAppDomain.GetComponentDisplayName());
                // Shows a marquee progress bar, with the current family name as its comment for
                // each load.
                Progress.Show(Ac.Mui.Localization.GetString("messageLoadingData"), true, false);
                Progress.ProgressMargue();


                foreach (var fm in selectedFamilies)
                {
                    // A family that fails to load is skipped without notice, so the rest still
                    // load and the transaction still commits.
                    try
                    {
                        Progress.SetComment(fm.FamilyName);
                        Family fam = null;
                        // The load options match the answer: the overwrite options for Yes, the
                        // do-not-overwrite options for No.
                        _uiApp.ActiveUIDocument.Document.LoadFamily(fm.Path, answer == DialogResult.Yes ? new SBFamilyLoadOptionsOvewrite() : new SBFamilyLoadOptionsDoNotOvewrite(), out fam);
                    }
                    catch
                    { }

                }
                t.Commit();
                if (answer == DialogResult.Yes)
                {
                    _uiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowingFamilyReloadOvevrite;
                }
                else
                {
                    _uiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowingFamilyReload;
                }
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
        }


        private void acListView1_LostFocus(object sender, EventArgs e)
        {

            // Each LostFocus handler sets its own flag and clears the other, so the flags record
            // which of the two controls lost focus most recently. buttonReload_Click reads the
            // list view flag.
            _listViewLostFocus = true;
            _treeViewLostFocus = false;

        }

        private void treeViewFamilies_LostFocus(object sender, EventArgs e)
        {
            _listViewLostFocus = false;
            _treeViewLostFocus = true;
        }







        #region Hyperlink Events


        private void linkLabelSBProYouTube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink("http://www.youtube.com/watch?v=TDrM9uLOIIQ&feature=youtu.be");

        }
        #endregion

        private void acListView1_ItemCollectionChanged(object sender, EvriTra.Revit.AcListView.ItemCollectionChangedEventArgs e)
        {
            try
            {
                // The label shows "0" when the list is null or empty, and also when reading the
                // count throws.
                if (acListView1.Items != null && acListView1.Items.Count > 0)
                {
                    labelCountInListView.Text = acListView1.Items.Count.ToString();
                }
                else
                {
                    labelCountInListView.Text = "0";

                }

            }
            catch
            {
                labelCountInListView.Text = "0";

            }
        }

        private void tabPageHowtoUse_Enter(object sender, EventArgs e)
        {



        }

        protected override void Dispose(bool disposing)
        {
            // The standard designer pattern: disposes the container's components on explicit
            // disposal before the base form releases its handle.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }


}
