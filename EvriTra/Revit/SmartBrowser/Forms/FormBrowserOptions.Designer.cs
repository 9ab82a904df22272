#pragma warning disable CA1416
namespace EvriTra.Revit.SmartBrowser.Forms
{
    partial class FormBrowserOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            buttonAdd = new System.Windows.Forms.Button();
            buttonUpdate = new System.Windows.Forms.Button();
            buttonClose = new System.Windows.Forms.Button();
            buttonDelete = new System.Windows.Forms.Button();
            groupBoxBrowserDataStorageLocation = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            buttonShowEdit = new System.Windows.Forms.Button();
            buttonMakeBuckUp = new System.Windows.Forms.Button();
            buttonDirectory = new System.Windows.Forms.Button();
            comboBoxDirectories = new System.Windows.Forms.ComboBox();
            comboBoxFileName = new System.Windows.Forms.ComboBox();
            buttonSelectExisting = new System.Windows.Forms.Button();
            buttonDummy1 = new System.Windows.Forms.Button();
            checkBoxDummy2 = new System.Windows.Forms.CheckBox();
            groupBoxNewFolderoAdd = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            buttonFamiliesDirectoryBrowse = new System.Windows.Forms.Button();
            checkBoxCreateDWFX = new System.Windows.Forms.CheckBox();
            comboBoxRootFolders = new System.Windows.Forms.ComboBox();
            checkBoxDummy1 = new System.Windows.Forms.CheckBox();
            groupBoxSynchronizeData = new System.Windows.Forms.GroupBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            pictureBoxSynchronize = new System.Windows.Forms.PictureBox();
            checkBoxCreateDWFX2 = new System.Windows.Forms.CheckBox();
            labelDoYouWantToSynchronize = new System.Windows.Forms.Label();
            labelWerecomend = new System.Windows.Forms.Label();
            checkBoxDeleteBackUps = new System.Windows.Forms.CheckBox();
            buttonDummy2 = new System.Windows.Forms.Button();
            checkBoxUpdateThumbnails = new System.Windows.Forms.CheckBox();
            tabControlUserCompany = new System.Windows.Forms.TabControl();
            tabPageUser = new System.Windows.Forms.TabPage();
            tableLayoutPanelUserSettings = new System.Windows.Forms.TableLayoutPanel();
            groupBoxCurrentConfiguration = new System.Windows.Forms.GroupBox();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            radioButtonUserConfiguration = new System.Windows.Forms.RadioButton();
            radioButtonCompanyConfiguration = new System.Windows.Forms.RadioButton();
            groupBoxThumbnailAndDwfxLocation = new System.Windows.Forms.GroupBox();
            tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            buttonBrowserPNGDWF = new System.Windows.Forms.Button();
            comboBoxPNGDWF = new System.Windows.Forms.ComboBox();
            button6 = new System.Windows.Forms.Button();
            checkBox1 = new System.Windows.Forms.CheckBox();
            tabPageCompany = new System.Windows.Forms.TabPage();
            tableLayoutPanelCompanyLayout = new System.Windows.Forms.TableLayoutPanel();
            groupBoxCompanyStorageLocation = new System.Windows.Forms.GroupBox();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            buttonShowEditCompany = new System.Windows.Forms.Button();
            buttonRemovePath = new System.Windows.Forms.Button();
            buttonDirectoryCompany = new System.Windows.Forms.Button();
            comboBoxCompanyDirectory = new System.Windows.Forms.ComboBox();
            comboBoxCompanyFileName = new System.Windows.Forms.ComboBox();
            toolTipStartDescription = new System.Windows.Forms.ToolTip(components);
            groupBoxBrowserDataStorageLocation.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBoxNewFolderoAdd.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            groupBoxSynchronizeData.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSynchronize).BeginInit();
            tabControlUserCompany.SuspendLayout();
            tabPageUser.SuspendLayout();
            tableLayoutPanelUserSettings.SuspendLayout();
            groupBoxCurrentConfiguration.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            groupBoxThumbnailAndDwfxLocation.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            tabPageCompany.SuspendLayout();
            tableLayoutPanelCompanyLayout.SuspendLayout();
            groupBoxCompanyStorageLocation.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            SuspendLayout();
            // 
            // buttonAdd
            // 
            buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonAdd.AutoSize = true;
            buttonAdd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonAdd.Location = new System.Drawing.Point(638, 4);
            buttonAdd.Margin = new System.Windows.Forms.Padding(4);
            buttonAdd.MinimumSize = new System.Drawing.Size(106, 29);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new System.Drawing.Size(148, 29);
            buttonAdd.TabIndex = 0;
            buttonAdd.Text = "Start";
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += buttonAdd_Click;
            // 
            // buttonUpdate
            // 
            buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonUpdate.AutoSize = true;
            buttonUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonUpdate.Location = new System.Drawing.Point(638, 4);
            buttonUpdate.Margin = new System.Windows.Forms.Padding(4);
            buttonUpdate.MinimumSize = new System.Drawing.Size(106, 29);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new System.Drawing.Size(148, 29);
            buttonUpdate.TabIndex = 1;
            buttonUpdate.Text = "Synchronize";
            buttonUpdate.UseVisualStyleBackColor = true;
            buttonUpdate.Click += buttonUpdate_Click;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonClose.AutoSize = true;
            buttonClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonClose.Location = new System.Drawing.Point(680, 589);
            buttonClose.Margin = new System.Windows.Forms.Padding(4, 4, 19, 9);
            buttonClose.MinimumSize = new System.Drawing.Size(106, 29);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(106, 29);
            buttonClose.TabIndex = 2;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += buttonClose_Click;
            // 
            // buttonDelete
            // 
            buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonDelete.AutoSize = true;
            buttonDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonDelete.Location = new System.Drawing.Point(601, 115);
            buttonDelete.Margin = new System.Windows.Forms.Padding(4);
            buttonDelete.MinimumSize = new System.Drawing.Size(106, 29);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(185, 29);
            buttonDelete.TabIndex = 3;
            buttonDelete.Text = "Delete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += buttonDelete_Click;
            // 
            // groupBoxBrowserDataStorageLocation
            // 
            groupBoxBrowserDataStorageLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxBrowserDataStorageLocation.AutoSize = true;
            tableLayoutPanelUserSettings.SetColumnSpan(groupBoxBrowserDataStorageLocation, 2);
            groupBoxBrowserDataStorageLocation.Controls.Add(tableLayoutPanel2);
            groupBoxBrowserDataStorageLocation.Location = new System.Drawing.Point(4, 4);
            groupBoxBrowserDataStorageLocation.Margin = new System.Windows.Forms.Padding(4);
            groupBoxBrowserDataStorageLocation.Name = "groupBoxBrowserDataStorageLocation";
            groupBoxBrowserDataStorageLocation.Padding = new System.Windows.Forms.Padding(4);
            groupBoxBrowserDataStorageLocation.Size = new System.Drawing.Size(798, 171);
            groupBoxBrowserDataStorageLocation.TabIndex = 6;
            groupBoxBrowserDataStorageLocation.TabStop = false;
            groupBoxBrowserDataStorageLocation.Text = "Browser Data Storage Location";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel2.Controls.Add(buttonShowEdit, 0, 3);
            tableLayoutPanel2.Controls.Add(buttonDelete, 2, 3);
            tableLayoutPanel2.Controls.Add(buttonMakeBuckUp, 2, 2);
            tableLayoutPanel2.Controls.Add(buttonDirectory, 2, 0);
            tableLayoutPanel2.Controls.Add(comboBoxDirectories, 0, 0);
            tableLayoutPanel2.Controls.Add(comboBoxFileName, 0, 1);
            tableLayoutPanel2.Controls.Add(buttonSelectExisting, 2, 1);
            tableLayoutPanel2.Controls.Add(buttonDummy1, 1, 4);
            tableLayoutPanel2.Controls.Add(checkBoxDummy2, 2, 4);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 5;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            tableLayoutPanel2.Size = new System.Drawing.Size(790, 148);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // buttonShowEdit
            // 
            buttonShowEdit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonShowEdit.AutoSize = true;
            buttonShowEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel2.SetColumnSpan(buttonShowEdit, 2);
            buttonShowEdit.Location = new System.Drawing.Point(4, 115);
            buttonShowEdit.Margin = new System.Windows.Forms.Padding(4);
            buttonShowEdit.MinimumSize = new System.Drawing.Size(108, 29);
            buttonShowEdit.Name = "buttonShowEdit";
            buttonShowEdit.Size = new System.Drawing.Size(155, 29);
            buttonShowEdit.TabIndex = 11;
            buttonShowEdit.Text = "Show/Edit Description";
            buttonShowEdit.UseVisualStyleBackColor = true;
            buttonShowEdit.Click += buttonShowEdit_Click;
            // 
            // buttonMakeBuckUp
            // 
            buttonMakeBuckUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonMakeBuckUp.AutoSize = true;
            buttonMakeBuckUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonMakeBuckUp.Location = new System.Drawing.Point(601, 78);
            buttonMakeBuckUp.Margin = new System.Windows.Forms.Padding(4);
            buttonMakeBuckUp.MinimumSize = new System.Drawing.Size(106, 29);
            buttonMakeBuckUp.Name = "buttonMakeBuckUp";
            buttonMakeBuckUp.Size = new System.Drawing.Size(185, 29);
            buttonMakeBuckUp.TabIndex = 4;
            buttonMakeBuckUp.Text = "Make Buckup";
            buttonMakeBuckUp.UseVisualStyleBackColor = true;
            buttonMakeBuckUp.Click += buttonMakeBuckUp_Click;
            // 
            // buttonDirectory
            // 
            buttonDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonDirectory.Location = new System.Drawing.Point(601, 4);
            buttonDirectory.Margin = new System.Windows.Forms.Padding(4);
            buttonDirectory.MinimumSize = new System.Drawing.Size(106, 29);
            buttonDirectory.Name = "buttonDirectory";
            buttonDirectory.Size = new System.Drawing.Size(185, 29);
            buttonDirectory.TabIndex = 5;
            buttonDirectory.Text = "Browse";
            buttonDirectory.UseVisualStyleBackColor = true;
            buttonDirectory.Click += buttonDirectory_Click;
            // 
            // comboBoxDirectories
            // 
            comboBoxDirectories.Anchor = System.Windows.Forms.AnchorStyles.Left;
            tableLayoutPanel2.SetColumnSpan(comboBoxDirectories, 2);
            comboBoxDirectories.FormattingEnabled = true;
            comboBoxDirectories.Location = new System.Drawing.Point(4, 6);
            comboBoxDirectories.Margin = new System.Windows.Forms.Padding(4);
            comboBoxDirectories.Name = "comboBoxDirectories";
            comboBoxDirectories.Size = new System.Drawing.Size(589, 24);
            comboBoxDirectories.TabIndex = 10;
            comboBoxDirectories.SelectedIndexChanged += comboBoxDirectories_SelectedIndexChanged;
            comboBoxDirectories.TextChanged += comboBoxDirectories_TextChanged;
            // 
            // comboBoxFileName
            // 
            comboBoxFileName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            tableLayoutPanel2.SetColumnSpan(comboBoxFileName, 2);
            comboBoxFileName.FormattingEnabled = true;
            comboBoxFileName.Location = new System.Drawing.Point(4, 43);
            comboBoxFileName.Margin = new System.Windows.Forms.Padding(4);
            comboBoxFileName.Name = "comboBoxFileName";
            comboBoxFileName.Size = new System.Drawing.Size(589, 24);
            comboBoxFileName.TabIndex = 9;
            comboBoxFileName.SelectedIndexChanged += comboBoxFileName_SelectedIndexChanged;
            comboBoxFileName.TextChanged += comboBoxFileName_TextChanged;
            // 
            // buttonSelectExisting
            // 
            buttonSelectExisting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonSelectExisting.AutoSize = true;
            buttonSelectExisting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonSelectExisting.Location = new System.Drawing.Point(601, 41);
            buttonSelectExisting.Margin = new System.Windows.Forms.Padding(4);
            buttonSelectExisting.MinimumSize = new System.Drawing.Size(106, 29);
            buttonSelectExisting.Name = "buttonSelectExisting";
            buttonSelectExisting.Size = new System.Drawing.Size(185, 29);
            buttonSelectExisting.TabIndex = 12;
            buttonSelectExisting.Text = "Select Existing";
            buttonSelectExisting.UseVisualStyleBackColor = true;
            buttonSelectExisting.Click += buttonSelect_Click;
            // 
            // buttonDummy1
            // 
            buttonDummy1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonDummy1.AutoSize = true;
            buttonDummy1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonDummy1.Location = new System.Drawing.Point(493, 152);
            buttonDummy1.Margin = new System.Windows.Forms.Padding(4);
            buttonDummy1.MinimumSize = new System.Drawing.Size(100, 29);
            buttonDummy1.Name = "buttonDummy1";
            buttonDummy1.Size = new System.Drawing.Size(100, 29);
            buttonDummy1.TabIndex = 13;
            buttonDummy1.Text = "Browse";
            buttonDummy1.UseVisualStyleBackColor = true;
            // 
            // checkBoxDummy2
            // 
            checkBoxDummy2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxDummy2.AutoSize = true;
            checkBoxDummy2.Checked = true;
            checkBoxDummy2.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxDummy2.Location = new System.Drawing.Point(601, 152);
            checkBoxDummy2.Margin = new System.Windows.Forms.Padding(4);
            checkBoxDummy2.Name = "checkBoxDummy2";
            checkBoxDummy2.Size = new System.Drawing.Size(148, 1);
            checkBoxDummy2.TabIndex = 14;
            checkBoxDummy2.Text = "Update thumbnails";
            checkBoxDummy2.UseVisualStyleBackColor = true;
            // 
            // groupBoxNewFolderoAdd
            // 
            groupBoxNewFolderoAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxNewFolderoAdd.AutoSize = true;
            tableLayoutPanelUserSettings.SetColumnSpan(groupBoxNewFolderoAdd, 2);
            groupBoxNewFolderoAdd.Controls.Add(tableLayoutPanel1);
            groupBoxNewFolderoAdd.Location = new System.Drawing.Point(4, 183);
            groupBoxNewFolderoAdd.Margin = new System.Windows.Forms.Padding(4);
            groupBoxNewFolderoAdd.Name = "groupBoxNewFolderoAdd";
            groupBoxNewFolderoAdd.Padding = new System.Windows.Forms.Padding(4);
            groupBoxNewFolderoAdd.Size = new System.Drawing.Size(798, 89);
            groupBoxNewFolderoAdd.TabIndex = 7;
            groupBoxNewFolderoAdd.TabStop = false;
            groupBoxNewFolderoAdd.Text = "Add New Families Folder from your computer or server";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(buttonFamiliesDirectoryBrowse, 1, 0);
            tableLayoutPanel1.Controls.Add(checkBoxCreateDWFX, 2, 1);
            tableLayoutPanel1.Controls.Add(buttonAdd, 2, 0);
            tableLayoutPanel1.Controls.Add(comboBoxRootFolders, 0, 0);
            tableLayoutPanel1.Controls.Add(checkBoxDummy1, 2, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            tableLayoutPanel1.Size = new System.Drawing.Size(790, 66);
            tableLayoutPanel1.TabIndex = 9;
            // 
            // buttonFamiliesDirectoryBrowse
            // 
            buttonFamiliesDirectoryBrowse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonFamiliesDirectoryBrowse.AutoSize = true;
            buttonFamiliesDirectoryBrowse.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonFamiliesDirectoryBrowse.Location = new System.Drawing.Point(530, 4);
            buttonFamiliesDirectoryBrowse.Margin = new System.Windows.Forms.Padding(4);
            buttonFamiliesDirectoryBrowse.MinimumSize = new System.Drawing.Size(100, 29);
            buttonFamiliesDirectoryBrowse.Name = "buttonFamiliesDirectoryBrowse";
            buttonFamiliesDirectoryBrowse.Size = new System.Drawing.Size(100, 29);
            buttonFamiliesDirectoryBrowse.TabIndex = 5;
            buttonFamiliesDirectoryBrowse.Text = "Browse";
            buttonFamiliesDirectoryBrowse.UseVisualStyleBackColor = true;
            buttonFamiliesDirectoryBrowse.Click += buttonFamiliesDirectoryBrowse_Click;
            // 
            // checkBoxCreateDWFX
            // 
            checkBoxCreateDWFX.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxCreateDWFX.AutoSize = true;
            checkBoxCreateDWFX.Location = new System.Drawing.Point(638, 41);
            checkBoxCreateDWFX.Margin = new System.Windows.Forms.Padding(4);
            checkBoxCreateDWFX.Name = "checkBoxCreateDWFX";
            checkBoxCreateDWFX.Size = new System.Drawing.Size(119, 21);
            checkBoxCreateDWFX.TabIndex = 7;
            checkBoxCreateDWFX.Text = "Create 3D dwf";
            checkBoxCreateDWFX.UseVisualStyleBackColor = true;
            // 
            // comboBoxRootFolders
            // 
            comboBoxRootFolders.Anchor = System.Windows.Forms.AnchorStyles.Left;
            comboBoxRootFolders.FormattingEnabled = true;
            comboBoxRootFolders.Location = new System.Drawing.Point(4, 6);
            comboBoxRootFolders.Margin = new System.Windows.Forms.Padding(4);
            comboBoxRootFolders.Name = "comboBoxRootFolders";
            comboBoxRootFolders.Size = new System.Drawing.Size(482, 24);
            comboBoxRootFolders.TabIndex = 8;
            comboBoxRootFolders.SelectedIndexChanged += comboBoxRootFolders_SelectedIndexChanged;
            comboBoxRootFolders.TextChanged += comboBoxRootFolders_TextChanged;
            // 
            // checkBoxDummy1
            // 
            checkBoxDummy1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxDummy1.AutoSize = true;
            checkBoxDummy1.Checked = true;
            checkBoxDummy1.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxDummy1.Location = new System.Drawing.Point(638, 70);
            checkBoxDummy1.Margin = new System.Windows.Forms.Padding(4);
            checkBoxDummy1.Name = "checkBoxDummy1";
            checkBoxDummy1.Size = new System.Drawing.Size(148, 1);
            checkBoxDummy1.TabIndex = 14;
            checkBoxDummy1.Text = "Update thumbnails";
            checkBoxDummy1.UseVisualStyleBackColor = true;
            // 
            // groupBoxSynchronizeData
            // 
            groupBoxSynchronizeData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxSynchronizeData.AutoSize = true;
            tableLayoutPanelUserSettings.SetColumnSpan(groupBoxSynchronizeData, 2);
            groupBoxSynchronizeData.Controls.Add(tableLayoutPanel3);
            groupBoxSynchronizeData.Location = new System.Drawing.Point(4, 348);
            groupBoxSynchronizeData.Margin = new System.Windows.Forms.Padding(4);
            groupBoxSynchronizeData.Name = "groupBoxSynchronizeData";
            groupBoxSynchronizeData.Padding = new System.Windows.Forms.Padding(4);
            groupBoxSynchronizeData.Size = new System.Drawing.Size(798, 147);
            groupBoxSynchronizeData.TabIndex = 8;
            groupBoxSynchronizeData.TabStop = false;
            groupBoxSynchronizeData.Text = "Synchronize your Browser Data with computer (server)";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.ColumnCount = 3;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel3.Controls.Add(buttonUpdate, 2, 0);
            tableLayoutPanel3.Controls.Add(pictureBoxSynchronize, 1, 0);
            tableLayoutPanel3.Controls.Add(checkBoxCreateDWFX2, 2, 2);
            tableLayoutPanel3.Controls.Add(labelDoYouWantToSynchronize, 0, 0);
            tableLayoutPanel3.Controls.Add(labelWerecomend, 0, 2);
            tableLayoutPanel3.Controls.Add(checkBoxDeleteBackUps, 2, 3);
            tableLayoutPanel3.Controls.Add(buttonDummy2, 1, 4);
            tableLayoutPanel3.Controls.Add(checkBoxUpdateThumbnails, 2, 1);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 5;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            tableLayoutPanel3.Size = new System.Drawing.Size(790, 124);
            tableLayoutPanel3.TabIndex = 9;
            // 
            // pictureBoxSynchronize
            // 
            pictureBoxSynchronize.Anchor = System.Windows.Forms.AnchorStyles.Right;
            pictureBoxSynchronize.Image = Properties.Resources.RecommendedUpdate;
            pictureBoxSynchronize.Location = new System.Drawing.Point(610, 8);
            pictureBoxSynchronize.Margin = new System.Windows.Forms.Padding(4);
            pictureBoxSynchronize.Name = "pictureBoxSynchronize";
            pictureBoxSynchronize.Size = new System.Drawing.Size(20, 20);
            pictureBoxSynchronize.TabIndex = 2;
            pictureBoxSynchronize.TabStop = false;
            pictureBoxSynchronize.Visible = false;
            // 
            // checkBoxCreateDWFX2
            // 
            checkBoxCreateDWFX2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxCreateDWFX2.AutoSize = true;
            checkBoxCreateDWFX2.Location = new System.Drawing.Point(638, 70);
            checkBoxCreateDWFX2.Margin = new System.Windows.Forms.Padding(4);
            checkBoxCreateDWFX2.Name = "checkBoxCreateDWFX2";
            checkBoxCreateDWFX2.Size = new System.Drawing.Size(119, 21);
            checkBoxCreateDWFX2.TabIndex = 10;
            checkBoxCreateDWFX2.Text = "Create 3D dwf";
            checkBoxCreateDWFX2.UseVisualStyleBackColor = true;
            // 
            // labelDoYouWantToSynchronize
            // 
            labelDoYouWantToSynchronize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelDoYouWantToSynchronize.Location = new System.Drawing.Point(4, 7);
            labelDoYouWantToSynchronize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelDoYouWantToSynchronize.Name = "labelDoYouWantToSynchronize";
            labelDoYouWantToSynchronize.Size = new System.Drawing.Size(482, 22);
            labelDoYouWantToSynchronize.TabIndex = 11;
            labelDoYouWantToSynchronize.Text = "Do you want to Synchronize?";
            // 
            // labelWerecomend
            // 
            labelWerecomend.Anchor = System.Windows.Forms.AnchorStyles.Left;
            tableLayoutPanel3.SetColumnSpan(labelWerecomend, 2);
            labelWerecomend.Location = new System.Drawing.Point(4, 70);
            labelWerecomend.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelWerecomend.Name = "labelWerecomend";
            labelWerecomend.Size = new System.Drawing.Size(590, 20);
            labelWerecomend.TabIndex = 12;
            labelWerecomend.Text = "We recommend to do it each week!";
            // 
            // checkBoxDeleteBackUps
            // 
            checkBoxDeleteBackUps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxDeleteBackUps.AutoSize = true;
            checkBoxDeleteBackUps.Checked = true;
            checkBoxDeleteBackUps.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxDeleteBackUps.Location = new System.Drawing.Point(638, 99);
            checkBoxDeleteBackUps.Margin = new System.Windows.Forms.Padding(4);
            checkBoxDeleteBackUps.Name = "checkBoxDeleteBackUps";
            checkBoxDeleteBackUps.Size = new System.Drawing.Size(129, 21);
            checkBoxDeleteBackUps.TabIndex = 13;
            checkBoxDeleteBackUps.Text = "Delete Backups";
            checkBoxDeleteBackUps.UseVisualStyleBackColor = true;
            // 
            // buttonDummy2
            // 
            buttonDummy2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonDummy2.AutoSize = true;
            buttonDummy2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonDummy2.Location = new System.Drawing.Point(530, 128);
            buttonDummy2.Margin = new System.Windows.Forms.Padding(4);
            buttonDummy2.MinimumSize = new System.Drawing.Size(100, 29);
            buttonDummy2.Name = "buttonDummy2";
            buttonDummy2.Size = new System.Drawing.Size(100, 29);
            buttonDummy2.TabIndex = 14;
            buttonDummy2.Text = "Browse";
            buttonDummy2.UseVisualStyleBackColor = true;
            // 
            // checkBoxUpdateThumbnails
            // 
            checkBoxUpdateThumbnails.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxUpdateThumbnails.AutoSize = true;
            checkBoxUpdateThumbnails.Checked = true;
            checkBoxUpdateThumbnails.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxUpdateThumbnails.Location = new System.Drawing.Point(638, 41);
            checkBoxUpdateThumbnails.Margin = new System.Windows.Forms.Padding(4);
            checkBoxUpdateThumbnails.Name = "checkBoxUpdateThumbnails";
            checkBoxUpdateThumbnails.Size = new System.Drawing.Size(148, 21);
            checkBoxUpdateThumbnails.TabIndex = 13;
            checkBoxUpdateThumbnails.Text = "Update thumbnails";
            checkBoxUpdateThumbnails.UseVisualStyleBackColor = true;
            // 
            // tabControlUserCompany
            // 
            tabControlUserCompany.Controls.Add(tabPageUser);
            tabControlUserCompany.Controls.Add(tabPageCompany);
            tabControlUserCompany.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlUserCompany.Location = new System.Drawing.Point(0, 0);
            tabControlUserCompany.Margin = new System.Windows.Forms.Padding(4);
            tabControlUserCompany.Name = "tabControlUserCompany";
            tabControlUserCompany.SelectedIndex = 0;
            tabControlUserCompany.Size = new System.Drawing.Size(822, 638);
            tabControlUserCompany.TabIndex = 9;
            // 
            // tabPageUser
            // 
            tabPageUser.BackColor = System.Drawing.SystemColors.Control;
            tabPageUser.Controls.Add(tableLayoutPanelUserSettings);
            tabPageUser.Location = new System.Drawing.Point(4, 25);
            tabPageUser.Margin = new System.Windows.Forms.Padding(4);
            tabPageUser.Name = "tabPageUser";
            tabPageUser.Padding = new System.Windows.Forms.Padding(4);
            tabPageUser.Size = new System.Drawing.Size(814, 609);
            tabPageUser.TabIndex = 0;
            tabPageUser.Text = "User Configuration";
            // 
            // tableLayoutPanelUserSettings
            // 
            tableLayoutPanelUserSettings.AutoSize = true;
            tableLayoutPanelUserSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelUserSettings.ColumnCount = 2;
            tableLayoutPanelUserSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelUserSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelUserSettings.Controls.Add(groupBoxBrowserDataStorageLocation, 0, 0);
            tableLayoutPanelUserSettings.Controls.Add(groupBoxCurrentConfiguration, 0, 4);
            tableLayoutPanelUserSettings.Controls.Add(groupBoxNewFolderoAdd, 0, 1);
            tableLayoutPanelUserSettings.Controls.Add(groupBoxSynchronizeData, 0, 3);
            tableLayoutPanelUserSettings.Controls.Add(groupBoxThumbnailAndDwfxLocation, 0, 2);
            tableLayoutPanelUserSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelUserSettings.Location = new System.Drawing.Point(4, 4);
            tableLayoutPanelUserSettings.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanelUserSettings.Name = "tableLayoutPanelUserSettings";
            tableLayoutPanelUserSettings.RowCount = 5;
            tableLayoutPanelUserSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelUserSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelUserSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelUserSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelUserSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelUserSettings.Size = new System.Drawing.Size(806, 601);
            tableLayoutPanelUserSettings.TabIndex = 11;
            // 
            // groupBoxCurrentConfiguration
            // 
            groupBoxCurrentConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            groupBoxCurrentConfiguration.AutoSize = true;
            groupBoxCurrentConfiguration.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxCurrentConfiguration.Controls.Add(tableLayoutPanel5);
            groupBoxCurrentConfiguration.Location = new System.Drawing.Point(4, 516);
            groupBoxCurrentConfiguration.Margin = new System.Windows.Forms.Padding(4);
            groupBoxCurrentConfiguration.Name = "groupBoxCurrentConfiguration";
            groupBoxCurrentConfiguration.Padding = new System.Windows.Forms.Padding(4);
            groupBoxCurrentConfiguration.Size = new System.Drawing.Size(221, 81);
            groupBoxCurrentConfiguration.TabIndex = 10;
            groupBoxCurrentConfiguration.TabStop = false;
            groupBoxCurrentConfiguration.Text = "Current Configuration";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.AutoSize = true;
            tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.Controls.Add(radioButtonUserConfiguration, 0, 0);
            tableLayoutPanel5.Controls.Add(radioButtonCompanyConfiguration, 0, 1);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 2;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel5.Size = new System.Drawing.Size(213, 58);
            tableLayoutPanel5.TabIndex = 9;
            // 
            // radioButtonUserConfiguration
            // 
            radioButtonUserConfiguration.AutoSize = true;
            radioButtonUserConfiguration.Checked = true;
            radioButtonUserConfiguration.Location = new System.Drawing.Point(4, 4);
            radioButtonUserConfiguration.Margin = new System.Windows.Forms.Padding(4);
            radioButtonUserConfiguration.Name = "radioButtonUserConfiguration";
            radioButtonUserConfiguration.Size = new System.Drawing.Size(176, 21);
            radioButtonUserConfiguration.TabIndex = 0;
            radioButtonUserConfiguration.TabStop = true;
            radioButtonUserConfiguration.Text = "Use User Configuration";
            radioButtonUserConfiguration.UseVisualStyleBackColor = true;
            radioButtonUserConfiguration.CheckedChanged += radioButtonUserConfiguration_CheckedChanged;
            // 
            // radioButtonCompanyConfiguration
            // 
            radioButtonCompanyConfiguration.AutoSize = true;
            radioButtonCompanyConfiguration.Location = new System.Drawing.Point(4, 33);
            radioButtonCompanyConfiguration.Margin = new System.Windows.Forms.Padding(4);
            radioButtonCompanyConfiguration.Name = "radioButtonCompanyConfiguration";
            radioButtonCompanyConfiguration.Size = new System.Drawing.Size(205, 21);
            radioButtonCompanyConfiguration.TabIndex = 1;
            radioButtonCompanyConfiguration.TabStop = true;
            radioButtonCompanyConfiguration.Text = "Use Company Configuration";
            radioButtonCompanyConfiguration.UseVisualStyleBackColor = true;
            radioButtonCompanyConfiguration.CheckedChanged += radioButtonCompanyConfiguration_CheckedChanged;
            // 
            // groupBoxThumbnailAndDwfxLocation
            // 
            groupBoxThumbnailAndDwfxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxThumbnailAndDwfxLocation.AutoSize = true;
            tableLayoutPanelUserSettings.SetColumnSpan(groupBoxThumbnailAndDwfxLocation, 2);
            groupBoxThumbnailAndDwfxLocation.Controls.Add(tableLayoutPanel7);
            groupBoxThumbnailAndDwfxLocation.Location = new System.Drawing.Point(4, 280);
            groupBoxThumbnailAndDwfxLocation.Margin = new System.Windows.Forms.Padding(4);
            groupBoxThumbnailAndDwfxLocation.Name = "groupBoxThumbnailAndDwfxLocation";
            groupBoxThumbnailAndDwfxLocation.Padding = new System.Windows.Forms.Padding(4);
            groupBoxThumbnailAndDwfxLocation.Size = new System.Drawing.Size(798, 60);
            groupBoxThumbnailAndDwfxLocation.TabIndex = 11;
            groupBoxThumbnailAndDwfxLocation.TabStop = false;
            groupBoxThumbnailAndDwfxLocation.Text = "Families thumbnails and 3D dwf files location";
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.AutoSize = true;
            tableLayoutPanel7.ColumnCount = 3;
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel7.Controls.Add(buttonBrowserPNGDWF, 2, 0);
            tableLayoutPanel7.Controls.Add(comboBoxPNGDWF, 0, 0);
            tableLayoutPanel7.Controls.Add(button6, 1, 1);
            tableLayoutPanel7.Controls.Add(checkBox1, 2, 1);
            tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel7.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 2;
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            tableLayoutPanel7.Size = new System.Drawing.Size(790, 37);
            tableLayoutPanel7.TabIndex = 1;
            // 
            // buttonBrowserPNGDWF
            // 
            buttonBrowserPNGDWF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            buttonBrowserPNGDWF.Location = new System.Drawing.Point(601, 4);
            buttonBrowserPNGDWF.Margin = new System.Windows.Forms.Padding(4);
            buttonBrowserPNGDWF.MinimumSize = new System.Drawing.Size(106, 29);
            buttonBrowserPNGDWF.Name = "buttonBrowserPNGDWF";
            buttonBrowserPNGDWF.Size = new System.Drawing.Size(185, 29);
            buttonBrowserPNGDWF.TabIndex = 5;
            buttonBrowserPNGDWF.Text = "Browse";
            buttonBrowserPNGDWF.UseVisualStyleBackColor = true;
            buttonBrowserPNGDWF.Click += buttonBrowserPNGDWF_Click;
            // 
            // comboBoxPNGDWF
            // 
            comboBoxPNGDWF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            tableLayoutPanel7.SetColumnSpan(comboBoxPNGDWF, 2);
            comboBoxPNGDWF.FormattingEnabled = true;
            comboBoxPNGDWF.Location = new System.Drawing.Point(4, 6);
            comboBoxPNGDWF.Margin = new System.Windows.Forms.Padding(4);
            comboBoxPNGDWF.Name = "comboBoxPNGDWF";
            comboBoxPNGDWF.Size = new System.Drawing.Size(589, 24);
            comboBoxPNGDWF.TabIndex = 10;
            comboBoxPNGDWF.SelectedIndexChanged += comboBoxPNGDWF_SelectedIndexChanged;
            comboBoxPNGDWF.TextChanged += comboBoxPNGDWF_TextChanged;
            // 
            // button6
            // 
            button6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button6.AutoSize = true;
            button6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            button6.Location = new System.Drawing.Point(493, 41);
            button6.Margin = new System.Windows.Forms.Padding(4);
            button6.MinimumSize = new System.Drawing.Size(100, 29);
            button6.Name = "button6";
            button6.Size = new System.Drawing.Size(100, 29);
            button6.TabIndex = 13;
            button6.Text = "Browse";
            button6.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            checkBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBox1.AutoSize = true;
            checkBox1.Checked = true;
            checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBox1.Location = new System.Drawing.Point(601, 41);
            checkBox1.Margin = new System.Windows.Forms.Padding(4);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size(148, 1);
            checkBox1.TabIndex = 14;
            checkBox1.Text = "Update thumbnails";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // tabPageCompany
            // 
            tabPageCompany.BackColor = System.Drawing.SystemColors.Control;
            tabPageCompany.Controls.Add(tableLayoutPanelCompanyLayout);
            tabPageCompany.Location = new System.Drawing.Point(4, 25);
            tabPageCompany.Margin = new System.Windows.Forms.Padding(4);
            tabPageCompany.Name = "tabPageCompany";
            tabPageCompany.Padding = new System.Windows.Forms.Padding(4);
            tabPageCompany.Size = new System.Drawing.Size(814, 609);
            tabPageCompany.TabIndex = 1;
            tabPageCompany.Text = "Company Configuration";
            // 
            // tableLayoutPanelCompanyLayout
            // 
            tableLayoutPanelCompanyLayout.AutoSize = true;
            tableLayoutPanelCompanyLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelCompanyLayout.ColumnCount = 1;
            tableLayoutPanelCompanyLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelCompanyLayout.Controls.Add(groupBoxCompanyStorageLocation, 0, 0);
            tableLayoutPanelCompanyLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelCompanyLayout.Location = new System.Drawing.Point(4, 4);
            tableLayoutPanelCompanyLayout.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanelCompanyLayout.Name = "tableLayoutPanelCompanyLayout";
            tableLayoutPanelCompanyLayout.RowCount = 2;
            tableLayoutPanelCompanyLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelCompanyLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelCompanyLayout.Size = new System.Drawing.Size(806, 601);
            tableLayoutPanelCompanyLayout.TabIndex = 8;
            // 
            // groupBoxCompanyStorageLocation
            // 
            groupBoxCompanyStorageLocation.AutoSize = true;
            groupBoxCompanyStorageLocation.Controls.Add(tableLayoutPanel4);
            groupBoxCompanyStorageLocation.Location = new System.Drawing.Point(4, 4);
            groupBoxCompanyStorageLocation.Margin = new System.Windows.Forms.Padding(4);
            groupBoxCompanyStorageLocation.Name = "groupBoxCompanyStorageLocation";
            groupBoxCompanyStorageLocation.Padding = new System.Windows.Forms.Padding(4);
            groupBoxCompanyStorageLocation.Size = new System.Drawing.Size(788, 137);
            groupBoxCompanyStorageLocation.TabIndex = 7;
            groupBoxCompanyStorageLocation.TabStop = false;
            groupBoxCompanyStorageLocation.Text = "Browser Data Common Storage Location";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.AutoSize = true;
            tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.Controls.Add(tableLayoutPanel6, 0, 2);
            tableLayoutPanel4.Controls.Add(buttonDirectoryCompany, 1, 0);
            tableLayoutPanel4.Controls.Add(comboBoxCompanyDirectory, 0, 0);
            tableLayoutPanel4.Controls.Add(comboBoxCompanyFileName, 0, 1);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(4, 19);
            tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 4;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.Size = new System.Drawing.Size(780, 114);
            tableLayoutPanel4.TabIndex = 0;
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.AutoSize = true;
            tableLayoutPanel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel6.Controls.Add(buttonShowEditCompany, 0, 0);
            tableLayoutPanel6.Controls.Add(buttonRemovePath, 1, 0);
            tableLayoutPanel6.Location = new System.Drawing.Point(4, 73);
            tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel6.Size = new System.Drawing.Size(246, 37);
            tableLayoutPanel6.TabIndex = 9;
            // 
            // buttonShowEditCompany
            // 
            buttonShowEditCompany.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonShowEditCompany.AutoSize = true;
            buttonShowEditCompany.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonShowEditCompany.Location = new System.Drawing.Point(4, 4);
            buttonShowEditCompany.Margin = new System.Windows.Forms.Padding(4);
            buttonShowEditCompany.MinimumSize = new System.Drawing.Size(108, 29);
            buttonShowEditCompany.Name = "buttonShowEditCompany";
            buttonShowEditCompany.Size = new System.Drawing.Size(127, 29);
            buttonShowEditCompany.TabIndex = 11;
            buttonShowEditCompany.Text = "Show Description";
            buttonShowEditCompany.UseVisualStyleBackColor = true;
            buttonShowEditCompany.Click += buttonShowEditCompany_Click;
            // 
            // buttonRemovePath
            // 
            buttonRemovePath.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonRemovePath.AutoSize = true;
            buttonRemovePath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonRemovePath.Location = new System.Drawing.Point(139, 4);
            buttonRemovePath.Margin = new System.Windows.Forms.Padding(4);
            buttonRemovePath.MinimumSize = new System.Drawing.Size(100, 29);
            buttonRemovePath.Name = "buttonRemovePath";
            buttonRemovePath.Size = new System.Drawing.Size(103, 29);
            buttonRemovePath.TabIndex = 0;
            buttonRemovePath.Text = "Remove Path";
            buttonRemovePath.UseVisualStyleBackColor = true;
            buttonRemovePath.Click += buttonRemovePath_Click;
            // 
            // buttonDirectoryCompany
            // 
            buttonDirectoryCompany.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonDirectoryCompany.Location = new System.Drawing.Point(668, 4);
            buttonDirectoryCompany.Margin = new System.Windows.Forms.Padding(4);
            buttonDirectoryCompany.MinimumSize = new System.Drawing.Size(108, 29);
            buttonDirectoryCompany.Name = "buttonDirectoryCompany";
            buttonDirectoryCompany.Size = new System.Drawing.Size(108, 29);
            buttonDirectoryCompany.TabIndex = 5;
            buttonDirectoryCompany.Text = "Browse";
            buttonDirectoryCompany.UseVisualStyleBackColor = true;
            buttonDirectoryCompany.Click += buttonDirectoryCompany_Click;
            // 
            // comboBoxCompanyDirectory
            // 
            comboBoxCompanyDirectory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            comboBoxCompanyDirectory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxCompanyDirectory.FormattingEnabled = true;
            comboBoxCompanyDirectory.Location = new System.Drawing.Point(4, 6);
            comboBoxCompanyDirectory.Margin = new System.Windows.Forms.Padding(4);
            comboBoxCompanyDirectory.Name = "comboBoxCompanyDirectory";
            comboBoxCompanyDirectory.Size = new System.Drawing.Size(656, 24);
            comboBoxCompanyDirectory.TabIndex = 10;
            comboBoxCompanyDirectory.SelectedIndexChanged += comboBoxCompanyDirectory_SelectedIndexChanged;
            // 
            // comboBoxCompanyFileName
            // 
            comboBoxCompanyFileName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            comboBoxCompanyFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxCompanyFileName.FormattingEnabled = true;
            comboBoxCompanyFileName.Location = new System.Drawing.Point(4, 41);
            comboBoxCompanyFileName.Margin = new System.Windows.Forms.Padding(4);
            comboBoxCompanyFileName.Name = "comboBoxCompanyFileName";
            comboBoxCompanyFileName.Size = new System.Drawing.Size(656, 24);
            comboBoxCompanyFileName.TabIndex = 9;
            comboBoxCompanyFileName.SelectedIndexChanged += comboBoxCompanyFileName_SelectedIndexChanged;
            // 
            // toolTipStartDescription
            // 
            toolTipStartDescription.AutomaticDelay = 200;
            toolTipStartDescription.AutoPopDelay = 10000;
            toolTipStartDescription.InitialDelay = 200;
            toolTipStartDescription.ReshowDelay = 40;
            toolTipStartDescription.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // FormBrowserOptions
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(822, 638);
            Controls.Add(buttonClose);
            Controls.Add(tabControlUserCompany);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(4);
            MinimumSize = new System.Drawing.Size(280, 188);
            Name = "FormBrowserOptions";
            ShowIcon = false;
            Text = "Browser Options";
            FormClosing += FormBrowserOptions_FormClosing;
            Load += FormBrowserOptions_Load;
            groupBoxBrowserDataStorageLocation.ResumeLayout(false);
            groupBoxBrowserDataStorageLocation.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBoxNewFolderoAdd.ResumeLayout(false);
            groupBoxNewFolderoAdd.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBoxSynchronizeData.ResumeLayout(false);
            groupBoxSynchronizeData.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSynchronize).EndInit();
            tabControlUserCompany.ResumeLayout(false);
            tabPageUser.ResumeLayout(false);
            tabPageUser.PerformLayout();
            tableLayoutPanelUserSettings.ResumeLayout(false);
            tableLayoutPanelUserSettings.PerformLayout();
            groupBoxCurrentConfiguration.ResumeLayout(false);
            groupBoxCurrentConfiguration.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            groupBoxThumbnailAndDwfxLocation.ResumeLayout(false);
            groupBoxThumbnailAndDwfxLocation.PerformLayout();
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            tabPageCompany.ResumeLayout(false);
            tabPageCompany.PerformLayout();
            tableLayoutPanelCompanyLayout.ResumeLayout(false);
            tableLayoutPanelCompanyLayout.PerformLayout();
            groupBoxCompanyStorageLocation.ResumeLayout(false);
            groupBoxCompanyStorageLocation.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.GroupBox groupBoxBrowserDataStorageLocation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button buttonMakeBuckUp;
        private System.Windows.Forms.Button buttonDirectory;
        private System.Windows.Forms.GroupBox groupBoxNewFolderoAdd;
        private System.Windows.Forms.GroupBox groupBoxSynchronizeData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonFamiliesDirectoryBrowse;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox checkBoxCreateDWFX;
        private System.Windows.Forms.CheckBox checkBoxCreateDWFX2;
        private System.Windows.Forms.Label labelDoYouWantToSynchronize;
        private System.Windows.Forms.Label labelWerecomend;
        private System.Windows.Forms.ComboBox comboBoxRootFolders;
        private System.Windows.Forms.ComboBox comboBoxFileName;
        private System.Windows.Forms.ComboBox comboBoxDirectories;
        private System.Windows.Forms.CheckBox checkBoxDeleteBackUps;
        private System.Windows.Forms.Button buttonShowEdit;
        private System.Windows.Forms.Button buttonSelectExisting;
        private System.Windows.Forms.TabControl tabControlUserCompany;
        private System.Windows.Forms.TabPage tabPageUser;
        private System.Windows.Forms.TabPage tabPageCompany;
        private System.Windows.Forms.GroupBox groupBoxCompanyStorageLocation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Button buttonShowEditCompany;
        private System.Windows.Forms.Button buttonDirectoryCompany;
        private System.Windows.Forms.ComboBox comboBoxCompanyDirectory;
        private System.Windows.Forms.ComboBox comboBoxCompanyFileName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.RadioButton radioButtonUserConfiguration;
        private System.Windows.Forms.RadioButton radioButtonCompanyConfiguration;
        private System.Windows.Forms.GroupBox groupBoxCurrentConfiguration;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Button buttonRemovePath;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelUserSettings;
        private System.Windows.Forms.Button buttonDummy2;
        private System.Windows.Forms.Button buttonDummy1;
        private System.Windows.Forms.CheckBox checkBoxDummy1;
        private System.Windows.Forms.CheckBox checkBoxDummy2;
        private System.Windows.Forms.GroupBox groupBoxThumbnailAndDwfxLocation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Button buttonBrowserPNGDWF;
        private System.Windows.Forms.ComboBox comboBoxPNGDWF;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.PictureBox pictureBoxSynchronize;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCompanyLayout;
        private System.Windows.Forms.ToolTip toolTipStartDescription;
        private System.Windows.Forms.CheckBox checkBoxUpdateThumbnails;
    }
}
