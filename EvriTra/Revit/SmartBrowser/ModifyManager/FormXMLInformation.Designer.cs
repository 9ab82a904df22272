using Ac.Mui;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    partial class FormXMLInformation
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
            tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            textBoxDateModified = new System.Windows.Forms.TextBox();
            labelPersonCreated = new System.Windows.Forms.Label();
            textBoxPersonCreated = new System.Windows.Forms.TextBox();
            labelDateModified = new System.Windows.Forms.Label();
            richTextBoxDescription = new System.Windows.Forms.RichTextBox();
            labelXMLDescription = new System.Windows.Forms.Label();
            labelDateCreated = new System.Windows.Forms.Label();
            textBoxDateCreated = new System.Windows.Forms.TextBox();
            labelPersonModified = new System.Windows.Forms.Label();
            textBoxPersonModified = new System.Windows.Forms.TextBox();
            labelCompanyName = new System.Windows.Forms.Label();
            textBoxCompanyName = new System.Windows.Forms.TextBox();
            tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            labelShortDescription = new System.Windows.Forms.Label();
            textBoxShortDescription = new System.Windows.Forms.TextBox();
            userControlJobHistory = new UserControlJobHistory();
            labelJobHistory = new System.Windows.Forms.Label();
            tableLayoutPanelSuper.SuspendLayout();
            tableLayoutPanelMain.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanelOKCancel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelSuper
            // 
            tableLayoutPanelSuper.AutoSize = true;
            tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelSuper.ColumnCount = 1;
            tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSuper.Controls.Add(tableLayoutPanelMain, 0, 0);
            tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(4, 4, 4, 0);
            tableLayoutPanelSuper.RowCount = 1;
            tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSuper.Size = new System.Drawing.Size(538, 314);
            tableLayoutPanelSuper.TabIndex = 0;
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.AutoSize = true;
            tableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelMain.ColumnCount = 3;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.Controls.Add(tableLayoutPanel1, 2, 5);
            tableLayoutPanelMain.Controls.Add(labelPersonCreated, 1, 2);
            tableLayoutPanelMain.Controls.Add(textBoxPersonCreated, 2, 2);
            tableLayoutPanelMain.Controls.Add(labelDateModified, 1, 5);
            tableLayoutPanelMain.Controls.Add(richTextBoxDescription, 2, 7);
            tableLayoutPanelMain.Controls.Add(labelXMLDescription, 1, 7);
            tableLayoutPanelMain.Controls.Add(labelDateCreated, 1, 4);
            tableLayoutPanelMain.Controls.Add(textBoxDateCreated, 2, 4);
            tableLayoutPanelMain.Controls.Add(labelPersonModified, 1, 3);
            tableLayoutPanelMain.Controls.Add(textBoxPersonModified, 2, 3);
            tableLayoutPanelMain.Controls.Add(labelCompanyName, 1, 1);
            tableLayoutPanelMain.Controls.Add(textBoxCompanyName, 2, 1);
            tableLayoutPanelMain.Controls.Add(tableLayoutPanelOKCancel, 2, 8);
            tableLayoutPanelMain.Controls.Add(labelShortDescription, 1, 6);
            tableLayoutPanelMain.Controls.Add(textBoxShortDescription, 2, 6);
            tableLayoutPanelMain.Controls.Add(userControlJobHistory, 0, 1);
            tableLayoutPanelMain.Controls.Add(labelJobHistory, 0, 0);
            tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelMain.Location = new System.Drawing.Point(7, 7);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 9;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.Size = new System.Drawing.Size(524, 304);
            tableLayoutPanelMain.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(textBoxDateModified, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(267, 117);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(257, 26);
            tableLayoutPanel1.TabIndex = 9;
            // 
            // textBoxDateModified
            // 
            textBoxDateModified.Enabled = false;
            textBoxDateModified.Location = new System.Drawing.Point(3, 3);
            textBoxDateModified.Name = "textBoxDateModified";
            textBoxDateModified.Size = new System.Drawing.Size(135, 20);
            textBoxDateModified.TabIndex = 10;
            // 
            // labelPersonCreated
            // 
            labelPersonCreated.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelPersonCreated.AutoSize = true;
            labelPersonCreated.Location = new System.Drawing.Point(168, 45);
            labelPersonCreated.Name = "labelPersonCreated";
            labelPersonCreated.Size = new System.Drawing.Size(80, 13);
            labelPersonCreated.TabIndex = 0;
            labelPersonCreated.Text = "Person Created";
            // 
            // textBoxPersonCreated
            // 
            textBoxPersonCreated.Dock = System.Windows.Forms.DockStyle.Fill;
            textBoxPersonCreated.Location = new System.Drawing.Point(270, 42);
            textBoxPersonCreated.Name = "textBoxPersonCreated";
            textBoxPersonCreated.Size = new System.Drawing.Size(251, 20);
            textBoxPersonCreated.TabIndex = 2;
            // 
            // labelDateModified
            // 
            labelDateModified.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelDateModified.AutoSize = true;
            labelDateModified.Location = new System.Drawing.Point(168, 123);
            labelDateModified.Name = "labelDateModified";
            labelDateModified.Size = new System.Drawing.Size(96, 13);
            labelDateModified.TabIndex = 2;
            labelDateModified.Text = "Last Modified Date";
            // 
            // richTextBoxDescription
            // 
            richTextBoxDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            richTextBoxDescription.Location = new System.Drawing.Point(270, 172);
            richTextBoxDescription.Name = "richTextBoxDescription";
            richTextBoxDescription.Size = new System.Drawing.Size(251, 94);
            richTextBoxDescription.TabIndex = 6;
            // 
            // labelXMLDescription
            // 
            labelXMLDescription.AutoSize = true;
            labelXMLDescription.Location = new System.Drawing.Point(168, 179);
            labelXMLDescription.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            labelXMLDescription.Name = "labelXMLDescription";
            labelXMLDescription.Size = new System.Drawing.Size(60, 13);
            labelXMLDescription.TabIndex = 3;
            labelXMLDescription.Text = "Description";
            // 
            // labelDateCreated
            // 
            labelDateCreated.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelDateCreated.AutoSize = true;
            labelDateCreated.Location = new System.Drawing.Point(168, 97);
            labelDateCreated.Name = "labelDateCreated";
            labelDateCreated.Size = new System.Drawing.Size(70, 13);
            labelDateCreated.TabIndex = 1;
            labelDateCreated.Text = "Date Created";
            // 
            // textBoxDateCreated
            // 
            textBoxDateCreated.Enabled = false;
            textBoxDateCreated.Location = new System.Drawing.Point(270, 94);
            textBoxDateCreated.Name = "textBoxDateCreated";
            textBoxDateCreated.Size = new System.Drawing.Size(135, 20);
            textBoxDateCreated.TabIndex = 9;
            // 
            // labelPersonModified
            // 
            labelPersonModified.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelPersonModified.AutoSize = true;
            labelPersonModified.Location = new System.Drawing.Point(168, 71);
            labelPersonModified.Name = "labelPersonModified";
            labelPersonModified.Size = new System.Drawing.Size(83, 13);
            labelPersonModified.TabIndex = 8;
            labelPersonModified.Text = "Person Modified";
            // 
            // textBoxPersonModified
            // 
            textBoxPersonModified.Dock = System.Windows.Forms.DockStyle.Fill;
            textBoxPersonModified.Location = new System.Drawing.Point(270, 68);
            textBoxPersonModified.Name = "textBoxPersonModified";
            textBoxPersonModified.Size = new System.Drawing.Size(251, 20);
            textBoxPersonModified.TabIndex = 3;
            // 
            // labelCompanyName
            // 
            labelCompanyName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelCompanyName.AutoSize = true;
            labelCompanyName.Location = new System.Drawing.Point(168, 19);
            labelCompanyName.Name = "labelCompanyName";
            labelCompanyName.Size = new System.Drawing.Size(82, 13);
            labelCompanyName.TabIndex = 0;
            labelCompanyName.Text = "Company Name";
            // 
            // textBoxCompanyName
            // 
            textBoxCompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
            textBoxCompanyName.Location = new System.Drawing.Point(270, 16);
            textBoxCompanyName.Name = "textBoxCompanyName";
            textBoxCompanyName.Size = new System.Drawing.Size(251, 20);
            textBoxCompanyName.TabIndex = 1;
            // 
            // tableLayoutPanelOKCancel
            // 
            tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanelOKCancel.AutoSize = true;
            tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelOKCancel.ColumnCount = 2;
            tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelOKCancel.Controls.Add(buttonOk, 0, 0);
            tableLayoutPanelOKCancel.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanelOKCancel.Location = new System.Drawing.Point(349, 272);
            tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            tableLayoutPanelOKCancel.RowCount = 1;
            tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            tableLayoutPanelOKCancel.TabIndex = 10;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonOk.Location = new System.Drawing.Point(3, 3);
            buttonOk.MinimumSize = new System.Drawing.Size(80, 23);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(80, 23);
            buttonOk.TabIndex = 0;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(89, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // labelShortDescription
            // 
            labelShortDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelShortDescription.AutoSize = true;
            labelShortDescription.Location = new System.Drawing.Point(168, 149);
            labelShortDescription.Name = "labelShortDescription";
            labelShortDescription.Size = new System.Drawing.Size(88, 13);
            labelShortDescription.TabIndex = 12;
            labelShortDescription.Text = "Short Description";
            // 
            // textBoxShortDescription
            // 
            textBoxShortDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            textBoxShortDescription.Location = new System.Drawing.Point(270, 146);
            textBoxShortDescription.Name = "textBoxShortDescription";
            textBoxShortDescription.Size = new System.Drawing.Size(251, 20);
            textBoxShortDescription.TabIndex = 5;
            // 
            // userControlJobHistory
            // 
            userControlJobHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            userControlJobHistory.Location = new System.Drawing.Point(3, 16);
            userControlJobHistory.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            userControlJobHistory.Name = "userControlJobHistory";
            tableLayoutPanelMain.SetRowSpan(userControlJobHistory, 7);
            userControlJobHistory.Size = new System.Drawing.Size(159, 253);
            userControlJobHistory.TabIndex = 13;
            userControlJobHistory.Visible = false;
            // 
            // labelJobHistory
            // 
            labelJobHistory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelJobHistory.AutoSize = true;
            labelJobHistory.Location = new System.Drawing.Point(3, 0);
            labelJobHistory.Name = "labelJobHistory";
            labelJobHistory.Size = new System.Drawing.Size(76, 13);
            labelJobHistory.TabIndex = 14;
            labelJobHistory.Text = "Job {0} History";
            labelJobHistory.Visible = false;
            // 
            // FormXMLInformation
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(538, 314);
            Controls.Add(tableLayoutPanelSuper);
            MinimumSize = new System.Drawing.Size(475, 352);
            Name = "FormXMLInformation";
            ShowIcon = false;
            Text = "XML Save Information";
            Load += FormXMLInformarion_Load;
            tableLayoutPanelSuper.ResumeLayout(false);
            tableLayoutPanelSuper.PerformLayout();
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanelOKCancel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;

        private System.Windows.Forms.Label labelPersonCreated;

        private System.Windows.Forms.Label labelDateCreated;

        private System.Windows.Forms.Label labelDateModified;

        private System.Windows.Forms.Label labelXMLDescription;

        private System.Windows.Forms.TextBox textBoxPersonCreated;

        private System.Windows.Forms.RichTextBox richTextBoxDescription;

        private System.Windows.Forms.TextBox textBoxDateModified;

        private System.Windows.Forms.TextBox textBoxDateCreated;

        private System.Windows.Forms.Label labelPersonModified;

        private System.Windows.Forms.TextBox textBoxPersonModified;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOKCancel;

        private System.Windows.Forms.Button buttonOk;

        private System.Windows.Forms.Button buttonCancel;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelCompanyName;
        private System.Windows.Forms.TextBox textBoxCompanyName;
        private System.Windows.Forms.Label labelShortDescription;
        private System.Windows.Forms.TextBox textBoxShortDescription;
        private UserControlJobHistory userControlJobHistory;
        private System.Windows.Forms.Label labelJobHistory;
    }
}
