/*
 * Drives the browsing side of the family load form. Choosing a tree node fills the list view with
 * that node's families, merged so each file path appears once. Choosing a list item fills the type
 * combo box, parameter grid, preview image, file location and button states from the matching
 * family. A search builds a request from the search controls, runs it over the listed families or
 * the whole library, and replaces the list with the results; while those results are non-empty,
 * list selections are resolved against FoundFamilies instead of _currentFamilies. The 3D preview
 * reuses or restarts a DWFX viewer process whose window handle is kept in hWnd, and type loading
 * is handed to a modeless executor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.AcListView;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.DwfxManager;
using EvriTra.Revit.SmartBrowser.Search;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Windows.Media.Animation;
using Ac;
using EvriTra.Utilities;
using ProgressBar = EvriTra.ProgressBar;
using System.Runtime.Versioning;
using Properties = EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.ProgressBar;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using EvriTra.Wpf.Extensions;
using System.Drawing;

namespace EvriTra.Revit.SmartBrowser.Forms
{
	public partial class InternalFamilyLoadAndSearchForm : System.Windows.Forms.Form, EvriTra.Revit.Extentions.Utilities.IF1Help
	{
		/// <summary>
		/// Resets the detail panel to its empty state before repopulating: buttons are hidden and
		/// the parameter grid is put back in row 1 of tableLayoutPanel4 in place of the description
		/// box.
		/// </summary>
		private void treeViewFamilies_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.buttonEditFamily.Visible = false;
			this.buttonGoToLocation.Enabled = false;
			this.buttonLoadFamily.Visible = false;
			this.buttonLoadType.Visible = false;
			this.menuItemEditFamily.Visible = false;
			this.buttonPreview3d.Enabled = false;
			this.menuItemPreview3D.Visible = false;
			if (tableLayoutPanel4.Controls.Contains(this.richTextBoxDescription))
			{
				tableLayoutPanel4.Controls.Remove(this.richTextBoxDescription);
			}
			this.dataGridViewParameters.Visible = true;
			if (!tableLayoutPanel4.Controls.Contains(this.dataGridViewParameters))
			{
				tableLayoutPanel4.Controls.Add(this.dataGridViewParameters, 0, 1);
			}
			this.richTextBoxDescription.Visible = false;
			// Clearing the search results makes later item selections resolve against this node's
			// families rather than an earlier search.
			if (FoundFamilies != null)
			{ FoundFamilies.Clear(); }
			this.comboBoxType.Items.Clear();
			this.buttonLoadType.Enabled = false;
			this.comboBoxType.Enabled = false;
			this.textBoxFileLocation.Clear();
			dataGridViewParameters.DataSource = null;
			// _currentFamilies is emptied and refilled in place by ViewNodeFamilies, then replaced
			// by the merged list before the list view is filled.
			_currentFamilies.Clear();
			//set the families choosen for populationg the listview
			ViewNodeFamilies(_currentFamilies, e.Node);
			try
			{
				// CheckDetailViewColumns indexes columns 2 to 5 directly; any failure there is
				// swallowed so the list still gets populated.
				CheckDetailViewColumns();
			}
			catch { }
			//after all foundFamilies are put into current familis , the next lines will join the families for load and preview
			_currentFamilies = JoinFamilies(_currentFamilies);
			ImageManager.PopulateListView(ref acListView1, _currentFamilies);
		}

		/// <summary>
		/// Merges families that share the same Path. For each repeated path, the first entry is
		/// cloned through XML serialization so the source object is not changed. The clone's Types
		/// become the union of all entries' types, deduplicated by Name with the first occurrence
		/// kept. Example: two entries for one path with types A,B and B,C give one clone with
		/// A,B,C. A merged group that ends with no types is dropped. If no path repeats, the merged
		/// list is empty, or any step throws, the input list is returned unchanged.
		/// </summary>
		private List<oFamily> JoinFamilies(List<oFamily> _currentFamilies)
		{
			if (!CollectionUtils.IsNullOrEmptyIList(_currentFamilies))
			{
				try
				{
					var g = _currentFamilies.GroupBy(x => x.Path);
					if (g.Any(x => x.Count() > 1))
					{
						List<oFamily> newListFamilies = new List<oFamily>();
						foreach (var familyGroup in g)
						{
							if (familyGroup.Count() > 1)
							{
								oFamily one_group_newitem = SerializationUtils.Serializer.CloneObjectByXmlSerialization(familyGroup.FirstOrDefault());
								one_group_newitem.Types = new List<oType>();
								foreach (var item in familyGroup)
								{
									foreach (var type_item in item.Types)
									{
										if (!one_group_newitem.Types.Any(x => x.Name == type_item.Name))
										{
											one_group_newitem.Types.Add(type_item);
										}
									}
								}
								if (!CollectionUtils.IsNullOrEmptyIList(one_group_newitem.Types))
								{
									newListFamilies.Add(one_group_newitem);
								}
							}
							else
								newListFamilies.Add(familyGroup.FirstOrDefault());
						}
						if (!CollectionUtils.IsNullOrEmptyIList(newListFamilies))
							return newListFamilies;
					}
				}
				catch { }

			}
			return _currentFamilies;
		}

		/// <summary>
		/// Column visibility only changes in Details view: columns 2 to 5 are shown when
		/// CheckForFamilyFromWebInListView reports a web family in the list, and hidden otherwise.
		/// </summary>
		private void CheckDetailViewColumns()
		{
			if (acListView1.View == EvriTra.Revit.AcListView.View.Details)
			{
				if (CheckForFamilyFromWebInListView())
				{
					acListView1.Columns[2].Visible = true;
					acListView1.Columns[3].Visible = true;
					acListView1.Columns[4].Visible = true;
					acListView1.Columns[5].Visible = true;
				}
				else
				{
					acListView1.Columns[2].Visible = false;
					acListView1.Columns[3].Visible = false;
					acListView1.Columns[4].Visible = false;
					acListView1.Columns[5].Visible = false;
				}
			}
		}

		/// <summary>
		/// The preview image is reset to the blank resource on every call, so a family without a
		/// PNG never keeps the previous thumbnail.
		/// </summary>
		private void ListItemSelectedIndexChanged()
		{
			try
			{
				pictureBoxPreviewImage.Image = Properties.Resources._Blank128;
			}
			catch { }
			if (acListView1.SelectedItems.Count == 0)
			{
				if (tableLayoutPanel4.Controls.Contains(this.richTextBoxDescription))
				{
					tableLayoutPanel4.Controls.Remove(this.richTextBoxDescription);
				}
				this.dataGridViewParameters.Visible = true;
				if (!tableLayoutPanel4.Controls.Contains(this.dataGridViewParameters))
				{
					tableLayoutPanel4.Controls.Add(this.dataGridViewParameters, 0, 1);
				}
				this.richTextBoxDescription.Visible = false;
				selectedFamily = null;
				comboBoxType.Items.Clear();
				this.textBoxFileLocation.Clear();
				dataGridViewParameters.DataSource = null;
				this.buttonEditFamily.Visible = false;
				this.buttonGoToLocation.Enabled = false;
				this.buttonLoadFamily.Visible = false;
				this.buttonLoadType.Visible = false;
				this.menuItemEditFamily.Visible = false;
				this.buttonPreview3d.Enabled = false;
				this.menuItemPreview3D.Visible = false;
				// SelectListViewFile may have painted the type label in the error colour, so
				// reload mode restores black when nothing is selected.
				if (FamilyReloadMode)
				{
					this.labelType.ForeColor = System.Drawing.Color.Black;
				}
			}
			else
			{
				//check ProgressBar show status
				SelectListViewFile();
			}
		}

		/// <summary>
		/// Does nothing while the progress bar is shown. A single selection is matched by item text
		/// and file name against FoundFamilies when a search returned results, otherwise against
		/// _currentFamilies; a lookup exception leaves selectedFamily null.
		/// </summary>
		private void SelectListViewFile()
		{
			if (!Progress.IsShown)
			{
				selectedFamilySymbol = null;
				if (acListView1.SelectedItems.Count == 1)
				{
					comboBoxType.Items.Clear();
					try
					{
						if (FoundFamilies == null || (FoundFamilies != null && FoundFamilies.Count == 0))
						{
							selectedFamily = acListView1.SelectedItems[0].Text.ToString().GetSelectedFamily(acListView1.SelectedItems[0].FileName, _currentFamilies);
						}
						else
							selectedFamily = acListView1.SelectedItems[0].Text.ToString().GetSelectedFamily(acListView1.SelectedItems[0].FileName, FoundFamilies);
					}
					catch
					{ selectedFamily = null; }
					if (selectedFamily != null)
					{
						// 3D preview is offered when DWFXPath names an existing file or the family
						// carries DWFX files.
						if ((!string.IsNullOrEmpty(selectedFamily.DWFXPath) && InputOutputUtilities.FileExists(selectedFamily.DWFXPath)) || (selectedFamily.DWFXFiles != null && selectedFamily.DWFXFiles.Count > 0))
						{
							buttonPreview3d.Enabled = true;
							menuItemPreview3D.Visible = true;
						}
						else
						{
							buttonPreview3d.Enabled = false;
							menuItemPreview3D.Visible = false;
						}
						// Fallback when no DWFXPath is set: a file named as the family path plus
						// ".dwfx" also enables preview, e.g. C:\lib\door.rfa looks for
						// C:\lib\door.rfa.dwfx.
						if (string.IsNullOrEmpty(selectedFamily.DWFXPath) && InputOutputUtilities.FileExists(selectedFamily.Path + ".dwfx"))
						{
							buttonPreview3d.Enabled = true;
							menuItemPreview3D.Visible = true;
						}
						this.textBoxFileLocation.Text = selectedFamily.Path;
						if (!string.IsNullOrEmpty(selectedFamily.PNGPath) && InputOutputUtilities.FileExists(selectedFamily.PNGPath))
						{
							try
							{
								// The thumbnail is scaled to 128 by 128; if reading it fails the
								// blank image is shown instead.
								pictureBoxPreviewImage.Image = ThumbnailExtractor.ImageFromFile(selectedFamily.PNGPath, new System.Drawing.Size(128, 128));
							}
							catch
							{
								pictureBoxPreviewImage.Image = Properties.Resources._Blank128;
							}
						}
						if (FamilyReloadMode)
						{
							// In reload mode the type label turns to the theme error colour when
							// the comparison result flags a different symbol count.
							if (selectedFamily.comparisionResult != null && selectedFamily.comparisionResult.differentSymbolCount == true)
							{
								this.labelType.ForeColor =
								SharedResourcesExtensions.GetColor(ThemeResourceKey.ErrorBrush);
							}
							else
								this.labelType.ForeColor = System.Drawing.Color.Black;
						}
					}
					if (selectedFamily != null && selectedFamily.Types != null && selectedFamily.Types.Count > 0)
					{
						comboBoxType.Enabled = true;
						buttonLoadType.Enabled = true;
						if (tableLayoutPanel4.Controls.Contains(this.richTextBoxDescription))
						{
							tableLayoutPanel4.Controls.Remove(this.richTextBoxDescription);
						}
						this.dataGridViewParameters.Visible = true;
						if (!tableLayoutPanel4.Controls.Contains(this.dataGridViewParameters))
						{
							tableLayoutPanel4.Controls.Add(this.dataGridViewParameters, 0, 1);
						}
						this.richTextBoxDescription.Visible = false;
						int tCount = selectedFamily.Types.Count;
						bool Notes = false;
						// The sorted list replaces selectedFamily.Types itself, so the
						// case-insensitive order also holds for later uses of this family object.
						selectedFamily.Types = selectedFamily.Types.OrderBy(x => x.Name.ToLower(), _typeNameComparer).ToList();
						CurrentFamilyTypesParameters = new Dictionary<string, List<ParameterData>>();
						// Builds one parameter list per type name: the type's own parameters
						// followed by the family parameters. A type with no parameters of its own
						// gets only the family parameters. Both are copied with Select and ToList,
						// so AddRange never grows the type's own Parameters list. A repeated type
						// name is skipped, so the combo box lists each name once.
						for (int i = 0; i < tCount; i++)
						{
							if (!CurrentFamilyTypesParameters.ContainsKey(selectedFamily.Types[i].Name))
							{
								if (!CollectionUtils.IsNullOrEmptyIList(selectedFamily.Types[i].Parameters))
								{
									var _List_type_parameterdata = selectedFamily.Types[i].Parameters.Select(x => x).ToList();
									CurrentFamilyTypesParameters.Add(selectedFamily.Types[i].Name, _List_type_parameterdata);
								}
								if (!CollectionUtils.IsNullOrEmptyIList(selectedFamily.FamilyParameters))
								{
									if (!CurrentFamilyTypesParameters.ContainsKey(selectedFamily.Types[i].Name))
									{
										var _list_famParam_equalToType = selectedFamily.FamilyParameters.Select(x => x).ToList();
										CurrentFamilyTypesParameters.Add(selectedFamily.Types[i].Name, _list_famParam_equalToType);
									}
									else
									{
										var _list_famParam_equalToType = selectedFamily.FamilyParameters.Select(x => x).ToList();
										CurrentFamilyTypesParameters[selectedFamily.Types[i].Name].AddRange(_list_famParam_equalToType);
									}
								}
								comboBoxType.Items.Add(selectedFamily.Types[i].Name);
							}
						}
						if (comboBoxType.Items.Count > 0)
						{
							// The first type is preselected so the grid shows its parameters.
							comboBoxType.SelectedIndex = 0;
						}
						if (!Notes)
						{
							CommonFunctions.CommonFunctions.PopulateDataGridView(ref parametersDT, comboBoxType, CurrentFamilyTypesParameters, dataGridViewParameters, FamilyReloadMode);
						}
						else
						{
							richTextBoxDescription.Text = selectedFamily.Types[0].Parameters[0].ParameterValue;
						}
					}
					else if (selectedFamily != null && selectedFamily.Types != null && selectedFamily.Types.Count == 0)
					{
						// A family with an empty Types list disables type loading and clears the
						// grid; a null Types list leaves those controls as they were.
						buttonLoadType.Enabled = false;
						comboBoxType.Enabled = false;
						dataGridViewParameters.DataSource = null;
						comboBoxType.Items.Clear();
					}
					// Edit, location and load buttons are shown after any single selection, then
					// an already visible viewer is switched to the new family.
					DisableEnbleButtons(true);
					RefreshViewerWithNewSelectedFamily();
				}
				else if (acListView1.SelectedItems.Count > 1)
				{
					// Several selected items only enable family loading; the type and detail
					// controls keep their previous content.
					buttonLoadFamily.Enabled = true;
					buttonLoadFamily.Visible = true;
				}
				else if (acListView1.SelectedItems.Count == 0)
				{
					comboBoxType.Items.Clear();
					textBoxFileLocation.Clear();
					dataGridViewParameters.DataSource = null;
				}
			}
		}

		/// <summary>
		/// Refreshes only when preview is enabled for the new family and the viewer window is
		/// already visible, so changing the selection never opens the viewer by itself.
		/// </summary>
		private void RefreshViewerWithNewSelectedFamily()
		{
			if (buttonPreview3d.Enabled && DwfxExternalFormManager.CheckForDwfViewerProcessVisible())
			{
				InvokeShowDWF();
			}
		}

		/// <summary>
		/// Only a family whose DWFXPath names an existing file is sent to the viewer; any error
		/// from the viewer is swallowed.
		/// </summary>
		private void InvokeShowDWF()
		{
			try
			{
				if (selectedFamily != null
					&& !string.IsNullOrWhiteSpace(selectedFamily.DWFXPath)
					&& InputOutputUtilities.FileExists(selectedFamily.DWFXPath))
				{
					DwfxExternalFormManager.ShowDwfxViewForm(selectedFamily);
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// With a running viewer and a known handle, the window is shown with ShowWindow(hWnd, 1).
		/// If the process is not running, the handle is zero, or the window is still not visible,
		/// the viewer is shut down, restarted hidden and its handle fetched again.
		/// </summary>
		private void CheckForExistingOrStartViewerProcess()
		{
			bool _showWindow = false;
			if (DwfxExternalFormManager.CheckForDwfViewerProcess() && hWnd != 0)
			{
				_showWindow = true;
				ShowWindow(hWnd, 1);
			}
			if (!_showWindow || !DwfxExternalFormManager.CheckForDwfViewerProcessVisible() || hWnd == 0)
			{
				hWnd = 0;
				DwfxViewerUtils.DWFViewerFormShutDown();
				DwfxExternalFormManager.StartHiddenDwfxViewForm();
				GetViewerWindowHandleID();
			}
		}

		/// <summary>
		/// When the viewer status is false, the viewer is shut down and hWnd is left unchanged. A
		/// null answer from the manager keeps hWnd at the zero it was reset to, which counts as a
		/// failed attempt. With showWindowHiddenOnRetrieved set, each successful attempt hides the
		/// window with ShowWindow(hWnd, 0).
		/// </summary>
		private void GetViewerWindowHandleID(bool showWindowHiddenOnRetrieved = true)
		{
			_viewerStatus = DwfxExternalFormManager.GetViewerStatus();
			if (_viewerStatus)
			{
				hWnd = 0;
				bool retry = true;
				int rounds = 3;
				// A round makes up to 3 attempts and starts over whenever one returns no handle.
				// The loop ends after a round in which every attempt leaves hWnd nonzero, or after 3
				// rounds, so a viewer that never shows a window leaves hWnd zero.
				while (retry && rounds-- > 0)
				{
					retry = false;
					int i = 3;
					while (i > 0)
					{
						i--;
						object o = DwfxExternalFormManager.GetStartedProcessWithProceseCountCheckLoopHWND(5000);
						if (o != null)
						{ hWnd = (int)o; }
						if (hWnd == 0)
						{
							retry = true;
							break;
						}
						if (showWindowHiddenOnRetrieved)
						{
							ShowWindow(hWnd, 0);
						}
					}
				}
			}
			else
			{
				DwfxViewerUtils.DWFViewerFormShutDown();
			}
		}

		/// <summary>
		/// In reload mode the load buttons are not touched, so they keep whatever state they were
		/// given elsewhere.
		/// </summary>
		private void DisableEnbleButtons(bool status)
		{
			buttonEditFamily.Visible = status;
			buttonGoToLocation.Enabled = status;
			if (!FamilyReloadMode)
			{
				this.buttonLoadFamily.Visible = status;
				this.buttonLoadType.Visible = status;
			}
			this.menuItemEditFamily.Visible = status;
		}

		private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilds the grid for the newly chosen type from the CurrentFamilyTypesParameters
			// cache built in SelectListViewFile, without reading the family again.
			CommonFunctions.CommonFunctions.PopulateDataGridView(ref parametersDT, comboBoxType, CurrentFamilyTypesParameters, dataGridViewParameters, FamilyReloadMode);
		}

		private void buttonConfigureFilter_Click(object sender, EventArgs e)
		{
			// The progress bar is hidden before the modal dialog; on confirmation the tree
			// configuration is reloaded and the tree rebuilt.
			ProgressBar.Progress.Hide(true);
			if (new OrganizeBrowserTreeWindow(_oTypesParameters).ShowDialog() == true)
			{
				_cofiguration = TreeViewFamiliesConfigurationManager.GetTreeViewFamiliesConfiguration();
				UpdateTree(true);
			}
		}

		private void buttonGoToLocation_Click(object sender, EventArgs e)
		{
			// The text box holds the selected family's path, so this only acts when that file
			// still exists.
			if (this.textBoxFileLocation.Text.Length > 0 &&
				InputOutputUtilities.FileExists(this.textBoxFileLocation.Text))
			{
				InputOutputUtilities.GotoLocationAndSelectFile(textBoxFileLocation.Text);
			}
		}

		private void buttonSearch_Click(object sender, EventArgs e)
		{
			InitialiezeSearch();
		}

		private void InitialiezeSearch()
		{
			// An empty search text shows a message instead of searching; the second condition is
			// added only when its text box has text.
			if (textBoxSearch.Text.Length > 0)
			{
				SearchRequestManager searchRequestManager = new SearchRequestManager();
				// The search type and condition combo boxes need a selection here, since
				// SelectedItem is dereferenced.
				searchRequestManager.SearchType = comboBoxSearchType.SelectedItem.ToString();
				searchRequestManager.SearchCondition = comboBoxFilterTerm.SelectedItem.ToString();
				searchRequestManager.SearchText = textBoxSearch.Text;
				if (textBoxSearchAnd.Text.Length > 0)
				{
					searchRequestManager.SearchTypeAnd = comboBoxSearchTypeAnd.SelectedItem.ToString();
					searchRequestManager.SearchConditionAnd = comboBoxFilterTermAnd.SelectedItem.ToString();
					searchRequestManager.SearchTextAnd = textBoxSearchAnd.Text;
				}
				SearchManager searchManager = null;
				// Unchecked searches only the families currently listed; checked collects every
				// non-null entry of the whole library, skipping entries whose access throws.
				if (!checkBoxSearchAll.Checked)
				{
					searchManager = new SearchManager(_currentFamilies, searchRequestManager);
				}
				else
				{
					List<oFamily> fs = new List<oFamily>();
					if (_families != null)
					{
						for (int i = 0; i < _families.Family.Count; i++)
						{
							try
							{
								if (_families.Family[i] != null)
								{
									fs.Add(_families.Family[i]);
								}
							}
							catch { }
						}
					}
					searchManager = new SearchManager(fs, searchRequestManager);
				}
				FoundFamilies = searchManager.Search();
				// A non-null result replaces the list view content even when empty, and
				// SelectListViewFile then falls back to _currentFamilies; a null result only shows
				// the no-family message.
				if (FoundFamilies != null)
				{
					this.acListView1.Items.Clear();
					comboBoxType.Items.Clear();
					textBoxFileLocation.Clear();
					this.dataGridViewParameters.DataSource = null;
					PopulateListViewWithSearchRezults();
				}
				else
					MessageBox.Show(Ac.Mui.Localization.GetString("messageNoFamily"),
						Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
						MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(Ac.Mui.Localization.GetString("messageEnterValue"),
					Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void comboBoxSearchType_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetAndFilterFields();
		}

		private void buttonLoadType_Click(object sender, EventArgs e)
		{
			try
			{
				// Proceeds only with an active document, an existing family file and a selected
				// type. selectedFamilySymbol is cleared, then Task_LoadType runs through the
				// modeless executor looked up by name; without an executor nothing happens, and
				// exceptions are swallowed.
				if (selectedFamily != null)
				{
					if (_uiApp != null && _uiApp.Application != null &&
						_uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null &&
						!string.IsNullOrEmpty(selectedFamily.Path) && InputOutputUtilities.FileExists(selectedFamily.Path) &&
						!string.IsNullOrEmpty(comboBoxType.SelectedItem.ToString()))
					{
						this.selectedFamilySymbol = null;
						var modelessExecutor = EvriTra.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("EvriTra.Revit.Extentions.Modeless_Task_Executor");
						if (modelessExecutor != null)
						{
							modelessExecutor(() => Task_LoadType());
						}
					}
				}
			}
			catch { }
		}
	}
}
