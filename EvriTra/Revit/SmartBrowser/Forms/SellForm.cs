/*
 * Prepares chosen family files for sale: Export writes one PNG and one copy of each file into the
 * export folder, then Families.xml, which gives every file the same price, description, keywords
 * and free flag. Sell.json is written only when encrypting the seller text succeeds; otherwise the
 * export is still reported as done, with a different message. Images come from CreateFamilyImage,
 * which the Show Image button also uses for its preview. The controls are built in code, with
 * AddLabelled placing each label and input pair.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.OleStorageRead;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Revit.SmartBrowser.XMLDataSellClases;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Newtonsoft.Json;
using Sell = LoadFamily.XMLDataSellClases;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// Prepares families for sale on a web marketplace: for each chosen family file it writes the
    /// family's image (PNG) and a copy of the file into an export folder, and lists them with the
    /// price, description and keywords given in Families.xml. The upload data (Sell.json) carries the
    /// seller's token encrypted with the add-in's key (resource Crypto).
    /// </summary>
    public class SellForm : Form
    {
        private readonly UIApplication _uiApp;

        private ListBox listBoxFamilies;
        private Button buttonAddFamilies;
        private Label labelExportFolder;
        private TextBox textBoxExportFolder;
        private Label labelPrice;
        private TextBox textBoxPrice;
        private CheckBox checkBoxFreeModel;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private Label labelKeywords;
        private TextBox textBoxKeywords;
        private Label labelSeller;
        private TextBox textBoxSeller;
        private Button buttonShowImage;
        private Button buttonExport;
        private Button buttonClose;

        public SellForm(UIApplication uiApp)
        {
            _uiApp = uiApp;
            InitializeComponent();
            // Only a saved family document has a path; an unsaved one gives an empty PathName and
            // is not prefilled.
            string activePath = uiApp?.ActiveUIDocument?.Document.PathName;
            if (!string.IsNullOrEmpty(activePath) && uiApp.ActiveUIDocument.Document.IsFamilyDocument)
            {
                listBoxFamilies.Items.Add(activePath);
            }
        }

        /// <summary>
        /// A new list is built from the list box on every read. Every item is a path string,
        /// because these are the only things the form adds.
        /// </summary>
        public List<string> FamilyPaths => listBoxFamilies.Items.Cast<string>().ToList();

        public string ExportFolder
        {
            get { return textBoxExportFolder.Text.Trim(); }
            set { textBoxExportFolder.Text = value; }
        }

        /// <summary>
        /// The family's image as exported: its preview as the browser shows it, the PNG its entry in
        /// the browser's libraries names, scaled to 128 x 128; a blank picture when it has none.
        /// </summary>
        public static Image CreateFamilyImage(string familyPath)
        {
            // DefineIfFamiliesShouldBeReadFromLocalMachine decides whether the local or the
            // company library configuration is used.
            var configuration = CommonFunctions.CommonFunctions.DefineIfFamiliesShouldBeReadFromLocalMachine() ? CommonFunctions.CommonFunctions.GetXMLConfiguration() : CommonFunctions.CommonFunctions.GetXMLConfigurationCompany();
            // Each configured library is opened in turn and searched for an entry whose path
            // matches the family path, ignoring case. The first PNG path that exists on disk is
            // used. Select is lazy, so libraries after the first hit are not opened. A null
            // configuration gives null, which leads to the blank image.
            string pngPath = configuration?.Paths.Select(path => FamiliesUtils.OpenFamiliesLibraryFromPath(path, false)?.Family?.FirstOrDefault(f => string.Equals(f.Path, familyPath, StringComparison.OrdinalIgnoreCase))?.PNGPath).FirstOrDefault(InputOutputUtilities.FileExists);
            if (pngPath != null)
            {
                return ThumbnailExtractor.ImageFromFile(pngPath, new Size(128, 128));
            }
            // Fallback: a plain white 128 x 128 bitmap, so every exported family still gets an
            // image file.
            Bitmap image = new Bitmap(128, 128);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(System.Drawing.Color.White);
            }
            return image;
        }

        /// <summary>
        /// Writes the images, the family copies and Families.xml into the export folder; then
        /// Sell.json, whose token needs the encryption key. Returns the message for the user.
        /// </summary>
        public string Export()
        {
            // Nothing is written until there is at least one family and a folder.
            if (FamilyPaths.Count == 0 || string.IsNullOrEmpty(ExportFolder))
            {
                return Localization.GetString("messageSelectFamiliesAndFolder");
            }
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(ExportFolder);
            List<FamiliesForSalesDictionary> filesForSale = FamilyPaths
                .Select(path => new FamiliesForSalesDictionary(Path.GetFileName(path), path, true)).ToList();
            Sell.Families families = new Sell.Families { OFamily = new List<Sell.oFamily>() };
            foreach (FamiliesForSalesDictionary file in filesForSale)
            {
                // The file name without its extension is both the listed family name and the
                // image's base name, for example "Door.rfa" gives "Door" and "Door.png".
                string name = Path.GetFileNameWithoutExtension(file.fileName);
                string imageName = name + ".png";
                // CreateFamilyImage returns a new image each time, so it is disposed once it has
                // been saved.
                using (Image image = CreateFamilyImage(file.filePath))
                {
                    image.Save(Path.Combine(ExportFolder, imageName), ImageFormat.Png);
                }
                if (file.copy)
                {
                    // Overwrite is true, so exporting again into the same folder replaces the
                    // earlier copies.
                    System.IO.File.Copy(file.filePath, Path.Combine(ExportFolder, file.fileName), true);
                }
                // Each entry names one image and one file by file name only, both relative to the
                // export folder; the text fields are the same for every family.
                families.OFamily.Add(new Sell.oFamily
                {
                    oFamilyName = name,
                    oCost = textBoxPrice.Text.Trim(),
                    FreeModel = checkBoxFreeModel.Checked,
                    Description = textBoxDescription.Text.Trim(),
                    keywords = new Sell.Keywords { oKeywords = textBoxKeywords.Text.Trim() },
                    Images = new Sell.Images { oImages = new List<Sell.Image> { new Sell.Image { oImage = imageName } } },
                    Files = new Sell.Files { oFiles = new List<Sell.File> { new Sell.File { oFile = file.fileName } } },
                });
            }
            // Families.xml is written before the token step, so it is kept even when Sell.json is
            // not written.
            using (StreamWriter writer = new StreamWriter(Path.Combine(ExportFolder, "Families.xml")))
            {
                new XmlSerializer(typeof(Sell.Families)).Serialize(writer, families);
            }

            string token;
            try
            {
                // Any exception from encryption ends the export here with a message giving the
                // family count and the folder; the images, copies and Families.xml already written
                // stay in place.
                token = CryptEncrypt.Encrypt(textBoxSeller.Text.Trim(), true);
            }
            catch (Exception)
            {
                return string.Format(Localization.GetString("messageSellExportedWithoutUploadData"), families.OFamily.Count, ExportFolder);
            }
            // Sell.json holds the token together with the same family list, serialized with
            // Json.NET.
            System.IO.File.WriteAllText(Path.Combine(ExportFolder, "Sell.json"), JsonConvert.SerializeObject(new SellJason(token, families)));
            return string.Format(Localization.GetString("messageSellExported"), families.OFamily.Count, ExportFolder);
        }

        private void buttonAddFamilies_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Revit family (*.rfa)|*.rfa";
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Paths that are already listed are skipped, so adding the same file twice
                    // keeps a single entry.
                    listBoxFamilies.Items.AddRange(dialog.FileNames.Where(f => !listBoxFamilies.Items.Contains(f)).ToArray<object>());
                }
            }
        }

        private void buttonShowImage_Click(object sender, EventArgs e)
        {
            // The pattern match also covers no selection, when SelectedItem is null.
            if (listBoxFamilies.SelectedItem is string familyPath)
            {
                using (ImageFormTest imageForm = new ImageFormTest())
                {
                    imageForm.SetImage(CreateFamilyImage(familyPath));
                    imageForm.ShowDialog(this);
                }
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Export's returned text is shown whether it reports success or asks for families and
            // a folder.
            MessageBox.Show(Export(), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void AddLabelled(ref Label label, string labelName, Control input, string inputName, int top)
        {
            // The label's text is looked up by its control name. The input sits 3 pixels higher at
            // x = 120, with a fixed 300 x 20 size. The label is passed by ref so the caller's
            // field receives the new Label.
            label = new Label { AutoSize = true, Location = new Point(12, top), Name = labelName, Text = Localization.GetString(labelName) };
            input.Location = new Point(120, top - 3);
            input.Name = inputName;
            input.Size = new Size(300, 20);
            Controls.Add(label);
            Controls.Add(input);
        }

        /// <summary>
        /// buttonClose has DialogResult Cancel and is the CancelButton, so when the form is shown
        /// with ShowDialog it closes without a Click handler. Enter triggers buttonExport, the
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.listBoxFamilies = new ListBox { Location = new Point(12, 12), Name = "listBoxFamilies", Size = new Size(408, 95) };
            this.buttonAddFamilies = new Button { Location = new Point(12, 112), Name = "buttonAddFamilies", Size = new Size(100, 23), Text = Localization.GetString("buttonAddFamilies") };
            this.buttonAddFamilies.Click += new EventHandler(this.buttonAddFamilies_Click);
            this.buttonShowImage = new Button { Location = new Point(118, 112), Name = "buttonShowImage", Size = new Size(100, 23), Text = Localization.GetString("buttonShowImage") };
            this.buttonShowImage.Click += new EventHandler(this.buttonShowImage_Click);
            this.Controls.Add(this.listBoxFamilies);
            this.Controls.Add(this.buttonAddFamilies);
            this.Controls.Add(this.buttonShowImage);
            this.textBoxExportFolder = new TextBox();
            AddLabelled(ref this.labelExportFolder, "labelExportFolder", this.textBoxExportFolder, "textBoxExportFolder", 148);
            this.textBoxPrice = new TextBox();
            AddLabelled(ref this.labelPrice, "labelPrice", this.textBoxPrice, "textBoxPrice", 174);
            this.textBoxDescription = new TextBox();
            AddLabelled(ref this.labelDescription, "labelDescription", this.textBoxDescription, "textBoxDescription", 200);
            this.textBoxKeywords = new TextBox();
            AddLabelled(ref this.labelKeywords, "labelKeywords", this.textBoxKeywords, "textBoxKeywords", 226);
            this.textBoxSeller = new TextBox();
            AddLabelled(ref this.labelSeller, "labelSeller", this.textBoxSeller, "textBoxSeller", 252);
            this.checkBoxFreeModel = new CheckBox { AutoSize = true, Location = new Point(120, 276), Name = "checkBoxFreeModel", Text = Localization.GetString("checkBoxFreeModel") };
            this.Controls.Add(this.checkBoxFreeModel);
            this.buttonExport = new Button { Location = new Point(264, 306), Name = "buttonExport", Size = new Size(75, 23), Text = Localization.GetString("buttonExport") };
            this.buttonExport.Click += new EventHandler(this.buttonExport_Click);
            this.buttonClose = new Button { DialogResult = DialogResult.Cancel, Location = new Point(345, 306), Name = "buttonClose", Size = new Size(75, 23), Text = Localization.GetString("buttonClose") };
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonClose);
            this.AcceptButton = this.buttonExport;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(432, 341);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SellForm";
            this.Text = Localization.GetString("commandExportImageForSell");
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
