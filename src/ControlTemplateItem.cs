using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PdfSharp.Drawing;

namespace PelviRel
{
    /// <summary>
    /// Base of the items placed on a template (text, image, table). In the template editor it is
    /// moved by its top-left handle and resized by its bottom-right one; when printing, the same
    /// object draws itself on the printer page, on the PDF page, or only counts (Ghost).
    /// Left, Top, Width and Height are in 1/100 inch, relative to the template's section.
    /// </summary>
    public class ControlTemplateItem : UserControl
    {
        public Template mTemplate;
        /// <summary>
        /// Set once the item of the main section is on a page; Prepare clears it.
        /// </summary>
        protected bool mDone = false;

        protected PictureBox pictureBoxMove;
        protected PictureBox pictureBoxNWSE;
        protected ContextMenuStrip contextMenuStrip;

        int mMouseX = 0;
        int mMouseY = 0;

        private IContainer components = null;

        public ControlTemplateItem(Template template)
        {
            mTemplate = template;
            InitializeComponent();
        }

        //----------------------------------------------------------------------------------
        /* LOAD / SAVE */
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Reads the values shared by every item; the rest go to LoadItem.
        /// </summary>
        protected void Load(DataStreamGroup group)
        {
            foreach (DataStreamItem item in group.mItems)
            {
                switch (item.mName)
                {
                    case "Position":
                        SetBounds(item.GetInt(0), item.GetInt(1), item.GetInt(2), item.GetInt(3));
                        break;
                    case "Font":
                        Font = new Font(item.GetString(0), ParseFloat(item.GetString(1), 10F), item.GetInt(2) == 1 ? FontStyle.Bold : FontStyle.Regular);
                        break;
                    default:
                        LoadItem(item);
                        break;
                }
            }
        }

        protected virtual void LoadItem(DataStreamItem item)
        {
        }

        /// <summary>
        /// Writes the item as a group named after its kind, read back by Template.LoadItems.
        /// </summary>
        public void Save(DataStream stream)
        {
            stream.AddGroup(GetName());
            stream.AddData("Position", Left, Top, Width, Height);
            stream.AddData("Font", Font.Name, Font.Size, Font.Bold ? 1 : 0);
            SaveItem(stream);
            stream.EndGroup();
        }

        protected virtual string GetName()
        {
            return "";
        }

        protected virtual void SaveItem(DataStream stream)
        {
        }

        public static float ParseFloat(string text, float value)
        {
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        //----------------------------------------------------------------------------------
        /* PRINT */
        //----------------------------------------------------------------------------------
        public virtual void Prepare()
        {
            mDone = false;
        }

        /// <summary>
        /// Top and bottom sections: drawn on every page at the section's corner x, y.
        /// </summary>
        public bool Print(Graphics graphics, int x, int y)
        {
            Draw(graphics, null, x, y);
            return true;
        }

        public bool MakePdf(XGraphics graphics, int x, int y)
        {
            PdfFontResolver.Set();
            Draw(null, graphics, x, y);
            return true;
        }

        public void Ghost()
        {
            Draw(null, null, 0, 0);
        }

        /// <summary>
        /// Main section: the item is drawn below yTop, moved by nextRowY (how much the items
        /// above it grew or, on a next page, how far up the page starts). False when it does not
        /// fit above yBottom: it goes on the next page.
        /// </summary>
        public bool Print(Graphics graphics, int x, int yTop, int yBottom, ref int nextRowY)
        {
            return Draw(graphics, null, x, yTop, yBottom, ref nextRowY);
        }

        public bool MakePdf(XGraphics graphics, int x, int yTop, int yBottom, ref int nextRowY)
        {
            PdfFontResolver.Set();
            return Draw(null, graphics, x, yTop, yBottom, ref nextRowY);
        }

        public bool Ghost(int yTop, int yBottom, ref int nextRowY)
        {
            return Draw(null, null, 0, yTop, yBottom, ref nextRowY);
        }

        /// <summary>
        /// Draws the item at x + Left, y + Top on the printer (graphics) or the PDF (pdf); with
        /// neither it only works out its content, as the page count needs.
        /// </summary>
        protected virtual void Draw(Graphics graphics, XGraphics pdf, int x, int y)
        {
        }

        protected virtual bool Draw(Graphics graphics, XGraphics pdf, int x, int yTop, int yBottom, ref int nextRowY)
        {
            if (mDone) return true;
            int y = yTop + Top + nextRowY;
            // An item that does not fit even at the top of a page is drawn there anyway.
            if (y + Height > yBottom && Top + nextRowY > 10) return false;
            Draw(graphics, pdf, x, yTop + nextRowY);
            mDone = true;
            return true;
        }

        protected static void DrawText(Graphics graphics, XGraphics pdf, Font font, string text, HorizontalAlignment alignment, Rectangle rect)
        {
            if (graphics != null)
            {
                StringFormat format = new StringFormat();
                format.Alignment = alignment == HorizontalAlignment.Left ? StringAlignment.Near : alignment == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Far;
                graphics.DrawString(text, font, Brushes.Black, rect, format);
            }
            if (pdf != null)
                Template.DrawPdfText(pdf, font, text, alignment, rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        /// One table cell: a frame and the text centred vertically.
        /// </summary>
        protected static void DrawCell(Graphics graphics, XGraphics pdf, Font font, string text, StringAlignment alignment, Rectangle rect)
        {
            if (graphics != null)
            {
                graphics.DrawRectangle(Pens.Black, rect);
                StringFormat format = new StringFormat();
                format.Alignment = alignment;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                graphics.DrawString(text, font, Brushes.Black, new Rectangle(rect.X + 2, rect.Y, rect.Width - 4, rect.Height), format);
            }
            if (pdf != null)
            {
                pdf.DrawRectangle(XPens.Black, rect.X, rect.Y, rect.Width, rect.Height);
                Template.DrawPdfText(pdf, font, text, alignment, rect.X + 2, rect.Y, rect.Width - 4, rect.Height);
            }
        }

        //----------------------------------------------------------------------------------
        /* EDITOR */
        //----------------------------------------------------------------------------------
        void move(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Left = Math.Max(0, Left + e.X - mMouseX);
                Top = Math.Max(0, Top + e.Y - mMouseY);
            }
            else
            {
                mMouseX = e.X;
                mMouseY = e.Y;
            }
        }

        void resize(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Width = Math.Max(30, Width + e.X - mMouseX);
                Height = Math.Max(16, Height + e.Y - mMouseY);
            }
            else
            {
                mMouseX = e.X;
                mMouseY = e.Y;
            }
        }

        void menuItemFont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = Font;
            dialog.ShowEffects = false;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Font = dialog.Font;
                Invalidate(true);
            }
        }

        void menuItemRemove_Click(object sender, EventArgs e)
        {
            mTemplate.mTop.Remove(this);
            mTemplate.mMain.Remove(this);
            mTemplate.mBottom.Remove(this);
            Parent.Controls.Remove(this);
            Dispose();
        }

        /// <summary>
        /// The resize handle stays in the bottom-right corner.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (pictureBoxNWSE != null)
                pictureBoxNWSE.Location = new Point(ClientSize.Width - 9, ClientSize.Height - 9);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            pictureBoxMove = new PictureBox();
            pictureBoxNWSE = new PictureBox();
            contextMenuStrip = new ContextMenuStrip(components);
            ((ISupportInitialize)pictureBoxMove).BeginInit();
            ((ISupportInitialize)pictureBoxNWSE).BeginInit();
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(200, 40);
            // pictureBoxMove
            pictureBoxMove.BackColor = Color.FromArgb(140, 140, 140);
            pictureBoxMove.BackgroundImage = Properties.Resources.Move;
            pictureBoxMove.BackgroundImageLayout = ImageLayout.Center;
            pictureBoxMove.Cursor = Cursors.SizeAll;
            pictureBoxMove.Location = new Point(0, 0);
            pictureBoxMove.Margin = new Padding(0);
            pictureBoxMove.Name = "pictureBoxMove";
            pictureBoxMove.Size = new Size(9, 9);
            pictureBoxMove.TabStop = false;
            pictureBoxMove.MouseMove += new MouseEventHandler(move);
            // pictureBoxNWSE
            pictureBoxNWSE.BackColor = Color.FromArgb(140, 140, 140);
            pictureBoxNWSE.BackgroundImage = Properties.Resources.ResizeNWSE;
            pictureBoxNWSE.BackgroundImageLayout = ImageLayout.Center;
            pictureBoxNWSE.Cursor = Cursors.SizeNWSE;
            pictureBoxNWSE.Location = new Point(ClientSize.Width - 9, ClientSize.Height - 9);
            pictureBoxNWSE.Margin = new Padding(0);
            pictureBoxNWSE.Name = "pictureBoxNWSE";
            pictureBoxNWSE.Size = new Size(9, 9);
            pictureBoxNWSE.TabStop = false;
            pictureBoxNWSE.MouseMove += new MouseEventHandler(resize);
            // contextMenuStrip
            contextMenuStrip.Items.Add("Czcionka", null, new EventHandler(menuItemFont_Click));
            contextMenuStrip.Items.Add("Usuń", Properties.Resources.MenuItemRemove, new EventHandler(menuItemRemove_Click));
            // ControlTemplateItem
            BackColor = Color.White;
            ContextMenuStrip = contextMenuStrip;
            Controls.Add(pictureBoxMove);
            Controls.Add(pictureBoxNWSE);
            DoubleBuffered = true;
            Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular);
            Margin = new Padding(0);
            Name = "ControlTemplateItem";
            ((ISupportInitialize)pictureBoxMove).EndInit();
            ((ISupportInitialize)pictureBoxNWSE).EndInit();
            ResumeLayout(false);
        }
    }
}
