/*
 * Holds one picture as PNG bytes in mData and shows it in a zoomed PictureBox in the template
 * editor. The base class's Load hands each stored item to LoadItem, which decodes the Base64 text
 * and passes it to SetData. SaveItem writes the bytes back as Base64, or as an empty string when
 * there is no picture. The editor's menu re-encodes a chosen file as PNG before calling SetData.
 * When printing, Draw scales the picture to fit the item and draws it from the same bytes on the
 * printer page, the PDF page, or both.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Drawing;

namespace PelviRel
{
    /// <summary>
    /// Picture of a template (e.g. a logo), kept in the template file as PNG.
    /// </summary>
    public class ControlTemplateImage : ControlTemplateItem
    {
        private PictureBox pictureBox;
        /// <summary>
        /// Null until a picture is loaded; while it is null, Draw draws nothing.
        /// </summary>
        private byte[] mData = null;

        public ControlTemplateImage(Template template) : base(template)
        {
            InitializeComponent();
        }

        public ControlTemplateImage(DataStreamGroup group, Template template) : this(template)
        {
            Load(group);
        }

        protected override string GetName()
        {
            return "Image";
        }

        protected override void LoadItem(DataStreamItem item)
        {
            // An empty string means the template was saved without a picture, so mData stays null.
            if (item.mName == "Image" && item.GetString(0) != "")
                SetData(Convert.FromBase64String(item.GetString(0)));
        }

        protected override void SaveItem(DataStream stream)
        {
            stream.AddData("Image", mData == null ? "" : Convert.ToBase64String(mData));
        }

        private void SetData(byte[] data)
        {
            mData = data;
            // The shown picture and the saved bytes both come from mData, so they always change
            // together.
            pictureBox.Image = new Bitmap(new MemoryStream(mData));
        }

        /// <summary>
        /// The picture drawn as large as fits the item, keeping its proportions.
        /// </summary>
        protected override void Draw(Graphics graphics, XGraphics pdf, int x, int y)
        {
            if (mData == null) return;
            Image image = pictureBox.Image;
            // The smaller ratio makes the picture fit both ways. For an item of 120 × 80 and a
            // picture of 240 × 60, min(0.5, 1.33) = 0.5, so the picture is drawn 120 × 30 and
            // placed (80 − 30) / 2 = 25 down.
            float scale = Math.Min((float)Width / image.Width, (float)Height / image.Height);
            int width = (int)(image.Width * scale);
            int height = (int)(image.Height * scale);
            Rectangle rect = new Rectangle(x + Left + (Width - width) / 2, y + Top + (Height - height) / 2, width, height);
            if (graphics != null)
                graphics.DrawImage(image, rect);
            if (pdf != null)
                pdf.DrawImage(XImage.FromStream(new MemoryStream(mData)), rect.X, rect.Y, rect.Width, rect.Height);
        }

        //----------------------------------------------------------------------------------
        /* EDITOR */
        //----------------------------------------------------------------------------------
        void menuItemLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Obrazy (*.png;*.jpg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                MemoryStream stream = new MemoryStream();
                // The using releases the source image once it is re-encoded as PNG, so mData is
                // PNG whatever the file's format.
                using (Image image = Image.FromFile(dialog.FileName))
                    image.Save(stream, ImageFormat.Png);
                SetData(stream.ToArray());
            }
            catch (Exception)
            {
                // mData and the shown picture keep their previous values.
                MessageBox.Show(this, "Nie można wczytać obrazu \"" + dialog.FileName + "\"!", "Szablon", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void InitializeComponent()
        {
            pictureBox = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            // pictureBox
            pictureBox.ContextMenuStrip = contextMenuStrip;
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.Name = "pictureBox";
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.TabStop = false;
            // contextMenuStrip
            contextMenuStrip.Items.Insert(0, new ToolStripMenuItem("Wczytaj obraz", null, new EventHandler(menuItemLoad_Click)));
            // ControlTemplateImage
            Controls.Add(pictureBox);
            Name = "ControlTemplateImage";
            Size = new Size(120, 80);
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
