/*
 * Print preview form plus the PDFsharp font resolver. Setting Document hands it to the preview
 * control and goes to the first page. SetPage clamps every page move from the buttons and the
 * PageUp and PageDown keys, then updates the page label and the button states. It takes the page
 * count from the document's PrinterSettings.MaximumPage. Printing runs through a PrintDialog on
 * the same document. PdfFontResolver answers every font request with one of two DejaVu Sans files
 * searched for in three folders.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Fonts;

namespace PelviRel
{
    /// <summary>
    /// Print preview of a template's document: its pages, page by page or zoomed, and printing
    /// it on a printer chosen with the pages chosen.
    /// </summary>
    public class FormPrint : Form
    {
        private PrintPreviewControl printPreviewControl;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripPrint;
        private ToolStripButton toolStripPrev;
        private ToolStripButton toolStripNext;
        private ToolStripLabel toolStripPage;
        private ToolStripComboBox toolStripZoom;

        private IContainer components = null;

        public FormPrint()
        {
            InitializeComponent();
        }

        public PrintDocument Document
        {
            get { return printPreviewControl.Document; }
            set { printPreviewControl.Document = value; SetPage(0); }
        }

        int GetPageCount()
        {
            // A MaximumPage of 0 still counts as one page, so SetPage always has a valid range.
            return Math.Max(1, Document.PrinterSettings.MaximumPage);
        }

        void SetPage(int page)
        {
            // Clamps to 0 through count - 1; with 3 pages, 5 becomes 2 and -1 becomes 0.
            page = Math.Max(0, Math.Min(page, GetPageCount() - 1));
            printPreviewControl.StartPage = page;
            // The label is 1-based, so page index 2 of 3 reads "Strona 3 z 3".
            toolStripPage.Text = "Strona " + ( page + 1 ) + " z " + GetPageCount();
            toolStripPrev.Enabled = page > 0;
            toolStripNext.Enabled = page < GetPageCount() - 1;
        }

        private void FormPrint_Load(object sender, EventArgs e)
        {
            // Restores the window data that FormPrint_FormClosing stores through FormData.Set.
            FormData.Get(this);
        }

        private void FormPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormData.Set(this);
        }

        private void FormPrint_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so these keys reach the form even while the preview or the toolbar
            // has focus.
            switch (e.KeyCode)
            {
                case Keys.F9: Helper.PrintScreen(); break;
                case Keys.PageUp: SetPage(printPreviewControl.StartPage - 1); break;
                case Keys.PageDown: SetPage(printPreviewControl.StartPage + 1); break;
                case Keys.Escape: Close(); break;
            }
        }

        private void toolStripPrint_Click(object sender, EventArgs e)
        {
            PrintDialog dialog = new PrintDialog();
            dialog.Document = Document;
            dialog.UseEXDialog = true;
            dialog.AllowCurrentPage = false;
            // The page range chosen here goes into the PrinterSettings of the document given to
            // the dialog, which Print then uses.
            dialog.AllowSomePages = true;
            dialog.AllowPrintToFile = false;
            dialog.AllowSelection = false;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // Under Mono the preview leaves its own controller on the document.
                Document.PrintController = new StandardPrintController();
                Document.Print();
            }
        }

        private void toolStripPrev_Click(object sender, EventArgs e)
        {
            SetPage(printPreviewControl.StartPage - 1);
        }

        private void toolStripNext_Click(object sender, EventArgs e)
        {
            SetPage(printPreviewControl.StartPage + 1);
        }

        private void toolStripZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the whole-page entry; the others are percent strings, e.g. "150%" trims
            // to 150 and gives a zoom of 1.5, and setting Zoom turns AutoZoom off.
            if (toolStripZoom.SelectedIndex == 0)
                printPreviewControl.AutoZoom = true;
            else
                printPreviewControl.Zoom = int.Parse(toolStripZoom.Text.TrimEnd('%')) / 100.0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            printPreviewControl = new PrintPreviewControl();
            toolStrip = new ToolStrip();
            toolStripPrint = new ToolStripButton();
            toolStripPrev = new ToolStripButton();
            toolStripNext = new ToolStripButton();
            toolStripPage = new ToolStripLabel();
            toolStripZoom = new ToolStripComboBox();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // printPreviewControl
            printPreviewControl.AutoZoom = true;
            printPreviewControl.Dock = DockStyle.Fill;
            printPreviewControl.Name = "printPreviewControl";
            printPreviewControl.UseAntiAlias = true;
            // toolStrip
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { toolStripPrint, new ToolStripSeparator(), toolStripPrev, toolStripPage, toolStripNext, new ToolStripSeparator(), toolStripZoom });
            toolStrip.Name = "toolStrip";
            // toolStripPrint
            toolStripPrint.Image = Properties.Resources.MenuItemPrint;
            toolStripPrint.Name = "toolStripPrint";
            toolStripPrint.Text = "Drukuj";
            toolStripPrint.Click += new EventHandler(toolStripPrint_Click);
            // toolStripPrev
            toolStripPrev.Image = Properties.Resources.MenuItemPrev;
            toolStripPrev.Name = "toolStripPrev";
            toolStripPrev.Text = "Poprzednia";
            toolStripPrev.Click += new EventHandler(toolStripPrev_Click);
            // toolStripPage
            toolStripPage.Name = "toolStripPage";
            toolStripPage.Text = "Strona 1 z 1";
            // toolStripNext
            toolStripNext.Image = Properties.Resources.MenuItemNext;
            toolStripNext.Name = "toolStripNext";
            toolStripNext.Text = "Następna";
            toolStripNext.Click += new EventHandler(toolStripNext_Click);
            // toolStripZoom
            toolStripZoom.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripZoom.Items.AddRange(new object[] { "Cała strona", "50%", "75%", "100%", "150%", "200%" });
            toolStripZoom.Name = "toolStripZoom";
            toolStripZoom.SelectedIndex = 0;
            toolStripZoom.SelectedIndexChanged += new EventHandler(toolStripZoom_SelectedIndexChanged);
            // FormPrint
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(600, 560);
            Controls.Add(printPreviewControl);
            Controls.Add(toolStrip);
            Icon = Properties.Resources.AppSmall;
            KeyPreview = true;
            Name = "FormPrint";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Podgląd wydruku";
            Load += new EventHandler(FormPrint_Load);
            FormClosing += new FormClosingEventHandler(FormPrint_FormClosing);
            KeyDown += new KeyEventHandler(FormPrint_KeyDown);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Fonts for the PDF (PDFsharp reads no system fonts off Windows): every family is drawn with
    /// DejaVu Sans, regular or bold, from the first folder that has it.
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        /// <summary>
        /// Searched in this order: program folder, the usual Linux DejaVu folder, then the system
        /// fonts folder, which is empty and skipped where the system has none.
        /// </summary>
        private static string[] mDirectories = {
            AppDomain.CurrentDomain.BaseDirectory,
            "/usr/share/fonts/truetype/dejavu",
            Environment.GetFolderPath( Environment.SpecialFolder.Fonts ),
        };

        /// <summary>
        /// Sets the resolver once, before the first PDF font is made.
        /// </summary>
        public static void Set()
        {
            // Only a missing resolver is replaced, so repeated calls keep the first one.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfFontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // The family is ignored, and the face name is later used as the file name in GetFont;
            // bold uses the bold file, while italic is passed as a simulation flag because no
            // italic file is used.
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans", false, italic);
        }

        public byte[] GetFont(string faceName)
        {
            foreach (string directory in mDirectories)
            {
                if (string.IsNullOrEmpty(directory)) continue;
                string filename = Path.Combine(directory, faceName + ".ttf");
                // The first folder that has the file wins, e.g. DejaVuSans-Bold.ttf in the program
                // folder before the system copy.
                if (File.Exists(filename)) return File.ReadAllBytes(filename);
            }
            // With no folder holding the file, the exception goes to the caller creating the font.
            throw new FileNotFoundException("Brak czcionki " + faceName + ".ttf");
        }
    }
}
