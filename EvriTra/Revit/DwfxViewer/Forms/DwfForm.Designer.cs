namespace EvriTra.Revit.DwfxViewer.Forms
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using ExpressViewerDll;
    using AdCommon;
    using AxExpressViewerDll;


    public class DwfForm : System.Windows.Forms.Form
    {
        public DwfForm()
        {
            if (VIEWEROK && (this.AxCExpressViewerControl1 == null))
            {
                base.WindowState = FormWindowState.Minimized;
                this.InitializeComponent();
            }            
        }

        public DwfForm(string[] paths) : this()
        {
            if (VIEWEROK)
            {
                if ((this.pathArray == null) || (this.pathArray.Length == 0))
                {
                    this.pathArray = paths;
                    if ((paths != null) && (paths.Length != 0) && paths[0].Contains("+++++"))
                    {
                        string[] textArray1 = paths[0].Split(new string[] { "+++++" }, StringSplitOptions.None);
                        if (textArray1.Length == 4)
                        {
                            this.Text = textArray1[0];
                            if (!base.DesignMode)
                            {
                                this.labelSelectDWFXFile.Text = textArray1[1];
                                this.labelSections.Text = textArray1[2];
                                this.buttonClose.Text = textArray1[3];
                            }
                        }
                    }
                }
            }            
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            base.Close();

        }

        private void DwfForm_Load(object sender, EventArgs e)
        {
        }

        private void DwfForm_Shown(object sender, EventArgs e)
        {
            bool flag = true;
            try
            {
                InitializeViewer();
                flag = true;
            }
            catch
            {
                MessageBox.Show("To see dwfx files in browser, please make sure that you have installed Autodesk Design Review 2010 or newer.\nVisit http:\\www.autodesk.com", "Smart Browser", MessageBoxButtons.OK, MessageBoxIcon.Information);
                flag = false;
                VIEWEROK = false;
            }            
            if (flag)
            {
                try
                {
                    this.cviewer = this.AxCExpressViewerControl1.ECompositeViewer as ExpressViewerDll.IAdECompositeViewer;
                    this.cviewer.ToolbarVisible = false;
                }
                catch
                {
                    MessageBox.Show("To see dwfx files in browser, please make sure that you have installed Autodesk Design Review 2010 or newer.\nVisit http:\\www.autodesk.com", "Smart Browser", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    VIEWEROK = false;
                }
                if (VIEWEROK)
                {
                    this.RefreshPaths(this.pathArray);
                }

            }

            this.SaveViewerStatus(VIEWEROK);

            if (!VIEWEROK)
            {
                base.Close();
            }
        }

        private void SaveViewerStatus(bool available)
        {
            try
            {
                Utilities.SerializationUtils.Serializer.SerilizeIntoToolAppFolder(new Utilities.StorageClasses.BooleanValue(available),
                    "DWFXViewerStatus.xml",
                    Properties.Resources.ApplicationData_ProductG90,
                    Properties.Resources.ApplicationData_SubProductG90);
            }
            catch
            {
            }
        }

        private void comboBoxViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._notSys && VIEWEROK)
            {
                cviewer.Section = this.comboBoxViews.SelectedItem;
                this.cviewer.WaitForSectionLoaded();
                try
                {
                    if (this.cviewer.DocumentType.ToString().EndsWith("eModel"))
                    {
                        this.cviewer.ExecuteCommand("FITTOWINDOW");
                    }
                }
                catch
                {
                }
            }
        }

        private void comboBoxDWFXFileSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (VIEWEROK && this.showSelection && ((!string.IsNullOrEmpty(this.comboBoxDWFXFileSelection.Text) && 
                (this.DwFXFilePathsWeb != null) && (this.DwFXFilePathsWeb.Count > 0) && this.DwFXFilePathsWeb.ContainsKey(this.comboBoxDWFXFileSelection.Text))))
            {
                this.ShowDwfxFile(this.DwFXFilePathsWeb[this.comboBoxDWFXFileSelection.Text]);
            }
        }
        
        private void InitializeViewer()
        {
            if (VIEWEROK)
            {
                base.SuspendLayout();

                this.AxCExpressViewerControl1 = new AxExpressViewerDll.AxCExpressViewerControl();
                this.AxCExpressViewerControl1.BeginInit();
                this.tableLayoutPanel5.Controls.Add(AxCExpressViewerControl1, 0, 0);

                this.AxCExpressViewerControl1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
                this.AxCExpressViewerControl1.Enabled = true;
                this.AxCExpressViewerControl1.Location = new System.Drawing.Point(3, 3);
                this.AxCExpressViewerControl1.Name = "AxCExpressViewerControl1";
                this.AxCExpressViewerControl1.OcxState = (AxHost.State)this.resources.GetObject("AxCExpressViewerControl1.OcxState");
                this.AxCExpressViewerControl1.Size = new System.Drawing.Size(407, 454);
                this.AxCExpressViewerControl1.TabIndex = 16;
                this.AxCExpressViewerControl1.EndInit();

                base.ResumeLayout();
            }
        }

        public void RefreshPaths(string[] newPaths)
        {
            if ((VIEWEROK && (newPaths != null)) && (newPaths.Length > 1))
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                }
                this._notSys = false;
                this.showSelection = false;
                this.pathArray = newPaths;
                if (this.comboBoxDWFXFileSelection != null)
                {
                    this.comboBoxDWFXFileSelection.Items.Clear();
                }
                if (this.comboBoxViews != null)
                {
                    this.comboBoxViews.Items.Clear();
                }
                this.DwFXFilePathsWeb.Clear();
                if (this.pathArray.Length > 1)
                {
                    for (int index = 1; index < this.pathArray.Length; index++)
                    {
                        string key = this.pathArray[index].Split(new[] { '\\' }).Last<string>().Replace(".dwfx", "").Replace(".DWFX", "").Replace(".rfa", "").Replace(".RFA", "");
                        if (key.Contains("http://"))
                        {
                            key = key.Split(new[] { '/' }).Last<string>();
                        }
                        if (!this.DwFXFilePathsWeb.ContainsKey(key))
                        {
                            this.DwFXFilePathsWeb.Add(key, this.pathArray[index]);
                            this.comboBoxDWFXFileSelection.Items.Add(key);
                        }
                    }
                }
                if (comboBoxDWFXFileSelection.Items.Count == 1) 
                {
                    this.comboBoxDWFXFileSelection.Enabled = false;
                }
                else 
                {
                    this.comboBoxDWFXFileSelection.Enabled = true;
                }
                if (this.pathArray.Length > 1)
                {
                    this.ShowDwfxFile(this.pathArray[1]);
                    this.comboBoxDWFXFileSelection.SelectedIndex = 0;
                }
                this.showSelection = true;
            }

        }

        public void RefreshPaths(ReadOnlyCollection<string> eCommandLine)
        {
            if (VIEWEROK)
            {
                string[] strArray = new string[eCommandLine.Count];
                for (int index = 0; index < eCommandLine.Count; index++)
                {
                    strArray[index] = eCommandLine[index];
                }
                this.RefreshPaths(strArray);
            }
        }

        private void ShowDwfxFile(string dwfxPath)
        {
            if (VIEWEROK)
            {
                if (this.cviewer == null)
                {
                    this.cviewer = this.AxCExpressViewerControl1.ECompositeViewer as ExpressViewerDll.IAdECompositeViewer;
                }
                try
                {
                    if (!dwfxPath.Contains("http://"))
                    {
                        this.cviewer.SourcePath = dwfxPath.Trim();
                    }
                    else
                    {
                        this.cviewer.NavigateToUrl(dwfxPath.Trim());
                    }

                    this.cviewer.WaitForDocumentLoaded();
                    this.sections = this.cviewer.Sections as AdCommon.IAdCollection;
                    this.comboBoxViews.Items.Clear();
                    foreach (AdCommon.IAdSection section in (IEnumerable)this.sections)
                    {
                        this.comboBoxViews.Items.Add(section.Title);
                    }
                    if (this.comboBoxViews.Items.Count > 1)
                    {
                        this.comboBoxViews.Enabled = true;
                        this.comboBoxViews.SelectedIndex = 0;
                        this.cviewer.WaitForSectionLoaded();
                    }
                    else if (this.comboBoxViews.Items.Count <= 1)
                    {
                        this.comboBoxViews.Enabled = false;
                    }
                    try
                    {
                        if ((this.cviewer.DocumentType != null) && this.cviewer.DocumentType.ToString().EndsWith("eModel"))
                        {
                            this.cviewer.ExecuteCommand("FITTOWINDOW");
                        }
                    }
                    catch
                    {
                    }
                    this._notSys = true;
                }
                catch
                {
                    cviewer.SourcePath = string.Empty;
                }
            }

        }

        private void SetEmptyDwfxFile()
        {
            if (VIEWEROK)
            {
                if (this.cviewer == null)
                {
                    this.cviewer = this.AxCExpressViewerControl1.ECompositeViewer as ExpressViewerDll.IAdECompositeViewer;
                }
                try
                {
                    this.cviewer.SourcePath = string.Empty;
                }
                catch
                {
                    cviewer.SourcePath = string.Empty;
                }
            }
        }

        private void DwfForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void SetPosition()
        {
            if (locationX != 0)
            {
                base.Location = new System.Drawing.Point(locationX, locationY);
                base.Size = new Size(formWidth, formHeight);
            }
            else
            {
                base.Location = new System.Drawing.Point(100, 100);
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(DwfForm));
            this.comboBoxViews = new System.Windows.Forms.ComboBox();
            this.labelSections = new System.Windows.Forms.Label();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxDWFXFileSelection = new System.Windows.Forms.ComboBox();
            this.labelSelectDWFXFile = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();

            // 
            // comboBoxViews
            //             
            this.comboBoxViews.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.comboBoxViews.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxViews.FormattingEnabled = true;
            this.comboBoxViews.Location = new System.Drawing.Point(125, 3);
            this.comboBoxViews.Name = "comboBoxViews";
            this.comboBoxViews.Size = new System.Drawing.Size(279, 21);
            this.comboBoxViews.TabIndex = 14;
            this.comboBoxViews.SelectedIndexChanged += new System.EventHandler(comboBoxViews_SelectedIndexChanged);

            // 
            // labelSections
            // 
            this.labelSections.Anchor = AnchorStyles.Right;
            this.labelSections.AutoSize = true;
            this.labelSections.Location = new System.Drawing.Point(56, 7);
            this.labelSections.MinimumSize = new System.Drawing.Size(63, 13);
            this.labelSections.Name = "labelSections";
            this.labelSections.Size = new System.Drawing.Size(63, 13);
            this.labelSections.TabIndex = 15;
            this.labelSections.Text = "Select View";

            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));            
            this.tableLayoutPanel5.Location = new System.Drawing.Point(12, 48);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));           

            this.tableLayoutPanel5.Size = new System.Drawing.Size(413, 460);
            this.tableLayoutPanel5.TabIndex = 18;

            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            tableLayoutPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 70F));
            this.tableLayoutPanel7.Controls.Add(this.comboBoxDWFXFileSelection, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.labelSelectDWFXFile, 0, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel7.Size = new System.Drawing.Size(407, 24);
            this.tableLayoutPanel7.TabIndex = 31;            

            // 
            // comboBoxDWFXFileSelection
            // 
            this.comboBoxDWFXFileSelection.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            this.comboBoxDWFXFileSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDWFXFileSelection.Enabled = false;
            this.comboBoxDWFXFileSelection.FormattingEnabled = true;
            this.comboBoxDWFXFileSelection.Location = new System.Drawing.Point(125, 3);
            this.comboBoxDWFXFileSelection.Name = "comboBoxDWFXFileSelection";
            this.comboBoxDWFXFileSelection.Size = new System.Drawing.Size(279, 21);
            this.comboBoxDWFXFileSelection.TabIndex = 14;
            this.comboBoxDWFXFileSelection.SelectedIndexChanged += new System.EventHandler(comboBoxDWFXFileSelection_SelectedIndexChanged);            

            // 
            // labelSelectDWFXFile
            // 
            this.labelSelectDWFXFile.Anchor = AnchorStyles.Right;
            this.labelSelectDWFXFile.AutoSize = true;
            this.labelSelectDWFXFile.Location = new System.Drawing.Point(28, 7);
            this.labelSelectDWFXFile.MinimumSize = new System.Drawing.Size(63, 13);
            this.labelSelectDWFXFile.Name = "labelSelectDWFXFile";
            this.labelSelectDWFXFile.Size = new System.Drawing.Size(91, 13);
            this.labelSelectDWFXFile.TabIndex = 15;
            this.labelSelectDWFXFile.Text = "Select DWFX File";


            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 70F));
            this.tableLayoutPanel4.Controls.Add(this.comboBoxViews, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.labelSections, 0, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(15, 518);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());	
            this.tableLayoutPanel4.Size = new System.Drawing.Size(407, 27);
            this.tableLayoutPanel4.TabIndex = 17;            
            

            // 
            // buttonClose
            //             
            this.buttonClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonClose.Location = new System.Drawing.Point(347, 554);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 19;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(buttonClose_Click);
            // 
            // DwfForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(435, 584);
            this.Controls.Add(this.tableLayoutPanel7);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.tableLayoutPanel4);
            this.Controls.Add(this.tableLayoutPanel5);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));

            this.Location = new System.Drawing.Point(100, 100);
            this.MinimumSize = new System.Drawing.Size(213, 129);
            this.Name = "FamilyLoadAndSearchForm";
            this.SizeGripStyle = SizeGripStyle.Show;                        
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "3D dwf viewer";
            
            this.FormClosing += new FormClosingEventHandler(DwfForm_FormClosing);
            this.Load += new System.EventHandler(DwfForm_Load);
            this.Shown += new System.EventHandler(DwfForm_Shown);
            
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
        }

        public AxExpressViewerDll.AxCExpressViewerControl AxCExpressViewerControl1;

        private TableLayoutPanel tableLayoutPanel4 ;
        
        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel7;
        internal ComboBox comboBoxDWFXFileSelection;
        internal Label labelSelectDWFXFile;
        private Button buttonClose;

        internal ComboBox comboBoxViews;

        internal Label labelSections;

        internal ComponentResourceManager resources;
        
        public bool VIEWEROK = true;
        
        private Dictionary<string, string> DwFXFilePathsWeb = new Dictionary<string, string>();
        private ExpressViewerDll.IAdECompositeViewer cviewer;
        private AdCommon.IAdCollection sections;
        private bool _notSys;
        public bool Initialized;
        private bool showSelection;        
        private string[] pathArray;
        
        private IContainer components;

        private static int locationX;

        private static int locationY;
        
        private static int formHeight;

        private static int formWidth;

        public static Stopwatch st;
    }
}
