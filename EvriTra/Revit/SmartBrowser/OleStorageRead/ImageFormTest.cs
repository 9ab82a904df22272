/*
 * Test window that shows one image centred in a picture box, which is anchored to all four sides
 * so it grows with the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.OleStorageRead
{
    public class ImageFormTest : Form
    {
        private Image img;

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;

        public ImageFormTest()
        {
            InitializeComponent();


        }

        private void ImageFormTest_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores the image in img and shows it at its own size in the centre of the box, because
        /// the picture box uses CenterImage mode.
        /// </summary>
        public void SetImage(Image img)
        {
            this.img = img;
            this.pictureBox1.Image = this.img;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox1.Location = new Point(13, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(328, 328);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(610, 446);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ImageFormTest";
            this.Text = "ImageFormTest";
            this.Load += new EventHandler(this.ImageFormTest_Load);
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
