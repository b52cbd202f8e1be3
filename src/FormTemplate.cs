/*
 * Edits a template on screen as three stacked panels that stand for its top, main and bottom
 * sections. Each panel's Tag holds the same list object as the matching Template field, so items
 * added through AddItem land in the template directly. Section heights live only on the panels
 * until Save copies them back. Set binds the panels to the template and lays them out, and
 * LayoutSections restacks them whenever a height or the orientation changes. Closing asks whether
 * to save, and saving a new template first asks for a name that also becomes part of its file
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Page layout of a template: vertical (portrait) or horizontal (landscape).
    /// </summary>
    public enum PageOrientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Template editor: the page's top, main and bottom sections, each as wide as the printed
    /// area, with the texts, tables and images placed on them. A section is made higher by
    /// dragging its lower edge; new items go to the section clicked last.
    /// </summary>
    public class FormTemplate : Form
    {
        public Template mTemplate;
        /// <summary>
        /// Empty for a new template, so Set leaves the name out of the title; Save fills it once a
        /// file name has been chosen.
        /// </summary>
        private string mName = "";
        /// <summary>
        /// The section that new items go to; SetSection keeps it and highlights it, and Set starts
        /// with the main section.
        /// </summary>
        private Panel mSection = null;

        private ToolStrip toolStrip;
        private ToolStripButton toolStripSave;
        private ToolStripButton toolStripSettings;
        private ToolStripButton toolStripText;
        private ToolStripButton toolStripTable;
        private ToolStripButton toolStripImage;
        private Panel panelPage;
        private Panel panelTop;
        private Panel panelMain;
        private Panel panelBottom;

        private IContainer components = null;

        /// <summary>
        /// A new template (FormTemplateNew), empty or copied; its name is asked on saving.
        /// </summary>
        public FormTemplate(Template template)
        {
            InitializeComponent();
            mTemplate = template;
            Set();
        }

        /// <summary>
        /// An existing template: its file and its name as the templates menu shows it.
        /// </summary>
        public FormTemplate(string filename, string name)
        {
            InitializeComponent();
            mTemplate = new Template();
            mName = name;
            // A failed load still opens the editor on the unloaded template; the message only
            // informs.
            if (!mTemplate.Load(filename))
                MessageBox.Show("Szablon \"" + name + "\" nie został znaleziony!", "Szablon", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            Set();
        }

        void Set()
        {
            // For name "Lista" and module template name "Osoby" the title is "Szablon - Lista
            // (Osoby)"; a new template shows only "Szablon" plus the module part.
            Text = "Szablon" + ( mName != "" ? " - " + mName : "" ) + ( mTemplate.mModule != null ? " (" + mTemplate.mModule.mTemplateName + ")" : "" );
            panelTop.Tag = mTemplate.mTop;
            panelMain.Tag = mTemplate.mMain;
            panelBottom.Tag = mTemplate.mBottom;
            // Heights are set before the layout below, because LayoutSections keeps each panel's
            // current height and only moves and widens it.
            panelTop.Height = mTemplate.mTopHeight;
            panelMain.Height = mTemplate.mMainHeight;
            panelBottom.Height = mTemplate.mBottomHeight;
            // Each stored item control is put back on its panel, so loaded items appear inside
            // their section.
            foreach (Panel panel in new Panel[] { panelTop, panelMain, panelBottom })
                foreach (ControlTemplateItem item in (List<ControlTemplateItem>)panel.Tag)
                    panel.Controls.Add(item);
            SetSection(panelMain);
            SetOrientation(mTemplate.mPageOrientation);
            // A template whose file was not read has no screen to take fields from.
            toolStrip.Enabled = mTemplate.mModule != null;
        }

        public void SetOrientation(PageOrientation orientation)
        {
            mTemplate.mPageOrientation = orientation;
            LayoutSections();
        }

        void LayoutSections()
        {
            // Sections stack 10 px apart from the top; AutoScrollPosition.Y is negative when
            // scrolled, e.g. -50, which puts the top section at y = -40 so the layout follows the
            // scrolled view.
            panelTop.SetBounds(10, 10 + panelPage.AutoScrollPosition.Y, mTemplate.GetAreaWidth(), panelTop.Height);
            panelMain.SetBounds(10, panelTop.Bottom + 10, mTemplate.GetAreaWidth(), panelMain.Height);
            panelBottom.SetBounds(10, panelMain.Bottom + 10, mTemplate.GetAreaWidth(), panelBottom.Height);
        }

        void SetSection(Panel panel)
        {
            mSection = panel;
            foreach (Panel section in new Panel[] { panelTop, panelMain, panelBottom })
                section.BackColor = section == mSection ? Color.FromArgb(255, 255, 235) : Color.White;
        }

        void AddItem(ControlTemplateItem item)
        {
            // Every new item starts at (10, 10) of the chosen section; BringToFront keeps it above
            // the items already there.
            item.Location = new Point(10, 10);
            ((List<ControlTemplateItem>)mSection.Tag).Add(item);
            mSection.Controls.Add(item);
            item.BringToFront();
        }

        /// <summary>
        /// Saves the template; a new one first gets its name. False when no name was given.
        /// </summary>
        bool Save()
        {
            // An empty file name marks a template that has never been saved.
            if (mTemplate.mFilename == "")
            {
                FormTextBox form = new FormTextBox("Nazwa szablonu");
                if (form.ShowDialog(this) != DialogResult.OK) return false;
                string name = form.GetText().Trim();
                // After trimming, an empty name or one with characters not allowed in file names
                // is refused, e.g. "a/b", and the template keeps no file name.
                if (name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1 || name.Contains("\\"))
                {
                    MessageBox.Show(this, "Nieprawidłowa nazwa szablonu!", "Szablon", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // For module template name "Osoby" and name "Lista" the file is mDirectory +
                // "Osoby - Lista.dat", stored relative; its existence is checked under
                // Settings.mDataPath.
                string filename = Template.mDirectory + mTemplate.mModule.mTemplateName + " - " + name + ".dat";
                if (File.Exists(Settings.mDataPath + filename) && MessageBox.Show(this, "Szablon o nazwie \"" + name + "\" już istnieje. Czy chcesz go zastąpić?", "Szablon", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
                mTemplate.mFilename = filename;
                mName = name;
                Text = "Szablon - " + mName + " (" + mTemplate.mModule.mTemplateName + ")";
            }
            // Heights are copied back here because dragging a section edge changes only the panel.
            mTemplate.mTopHeight = panelTop.Height;
            mTemplate.mMainHeight = panelMain.Height;
            mTemplate.mBottomHeight = panelBottom.Height;
            mTemplate.Save();
            return true;
        }

        //----------------------------------------------------------------------------------
        /* EVENTS */
        //----------------------------------------------------------------------------------
        private void FormTemplate_Load(object sender, EventArgs e)
        {
            // Pairs with FormData.Set in FormClosing, which runs only when the close goes ahead.
            FormData.Get(this);
        }

        private void FormTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Yes closes only if Save succeeds, so a dismissed or refused name keeps the editor
            // open; No closes without saving; Cancel stays.
            switch (MessageBox.Show(this, "Czy zapisać szablon przed zamknięciem?", "Szablon", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    if (!Save()) e.Cancel = true;
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
            if (!e.Cancel) FormData.Set(this);
        }

        private void FormTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets F9 reach this handler even when a child control has focus.
            if (e.KeyCode == Keys.F9) Helper.PrintScreen();
        }

        private void toolStripSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void toolStripSettings_Click(object sender, EventArgs e)
        {
            new FormTemplateSettings(this).ShowDialog(this);
        }

        private void toolStripText_Click(object sender, EventArgs e)
        {
            AddItem(new ControlTemplateText(mTemplate));
        }

        private void toolStripTable_Click(object sender, EventArgs e)
        {
            AddItem(new ControlTemplateTable(mTemplate));
        }

        private void toolStripImage_Click(object sender, EventArgs e)
        {
            AddItem(new ControlTemplateImage(mTemplate));
        }

        private void panelSection_MouseDown(object sender, MouseEventArgs e)
        {
            // Any press in a section, including the start of a resize, makes it the target for new
            // items.
            SetSection((Panel)sender);
        }

        /// <summary>
        /// The lower edge of a section drags its height.
        /// </summary>
        private void panelSection_MouseMove(object sender, MouseEventArgs e)
        {
            Panel panel = (Panel)sender;
            // SizeNS is set only while no button is down, so a drag keeps resizing after the
            // pointer leaves the edge; a 100 px panel shows SizeNS from y = 94, and a drag to y =
            // 5 gives the 20 px minimum.
            if (e.Button == MouseButtons.Left && panel.Cursor == Cursors.SizeNS)
            {
                panel.Height = Math.Max(20, e.Y);
                // Restacking moves the sections below so they keep their 10 px gaps.
                LayoutSections();
            }
            else if (e.Button == MouseButtons.None)
                panel.Cursor = e.Y >= panel.Height - 6 ? Cursors.SizeNS : Cursors.Default;
        }

        private void panelSection_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = (Panel)sender;
            string name = panel == panelTop ? "Nagłówek" : panel == panelMain ? "Treść" : "Stopka";
            // The section name is painted in silver in the bottom-right corner, 4 px from the
            // right edge and 2 px from the bottom, as text only, not as a control.
            TextRenderer.DrawText(e.Graphics, name, Font, new Rectangle(0, 0, panel.Width - 4, panel.Height - 2), Color.Silver, TextFormatFlags.Right | TextFormatFlags.Bottom);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            toolStripSave = new ToolStripButton();
            toolStripSettings = new ToolStripButton();
            toolStripText = new ToolStripButton();
            toolStripTable = new ToolStripButton();
            toolStripImage = new ToolStripButton();
            panelPage = new Panel();
            panelTop = new Panel();
            panelMain = new Panel();
            panelBottom = new Panel();
            toolStrip.SuspendLayout();
            panelPage.SuspendLayout();
            SuspendLayout();
            // toolStrip
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { toolStripSave, toolStripSettings, new ToolStripSeparator(), toolStripText, toolStripTable, toolStripImage });
            toolStrip.Name = "toolStrip";
            // toolStripSave
            toolStripSave.Image = Properties.Resources.MenuItemUpdate;
            toolStripSave.Name = "toolStripSave";
            toolStripSave.Text = "Zapisz";
            toolStripSave.Click += new EventHandler(toolStripSave_Click);
            // toolStripSettings
            toolStripSettings.Image = Properties.Resources.Settings;
            toolStripSettings.Name = "toolStripSettings";
            toolStripSettings.Text = "Ustawienia";
            toolStripSettings.Click += new EventHandler(toolStripSettings_Click);
            // toolStripText
            toolStripText.Image = Properties.Resources.MenuItemAdd;
            toolStripText.Name = "toolStripText";
            toolStripText.Text = "Tekst";
            toolStripText.Click += new EventHandler(toolStripText_Click);
            // toolStripTable
            toolStripTable.Image = Properties.Resources.MenuItemAdd;
            toolStripTable.Name = "toolStripTable";
            toolStripTable.Text = "Tabela";
            toolStripTable.Click += new EventHandler(toolStripTable_Click);
            // toolStripImage
            toolStripImage.Image = Properties.Resources.MenuItemAdd;
            toolStripImage.Name = "toolStripImage";
            toolStripImage.Text = "Obraz";
            toolStripImage.Click += new EventHandler(toolStripImage_Click);
            // panelPage
            panelPage.AutoScroll = true;
            panelPage.BackColor = SystemColors.ControlDark;
            panelPage.Controls.Add(panelTop);
            panelPage.Controls.Add(panelMain);
            panelPage.Controls.Add(panelBottom);
            panelPage.Dock = DockStyle.Fill;
            panelPage.Name = "panelPage";
            // panelTop, panelMain, panelBottom
            foreach (Panel panel in new Panel[] { panelTop, panelMain, panelBottom })
            {
                panel.BackColor = Color.White;
                panel.MouseDown += new MouseEventHandler(panelSection_MouseDown);
                panel.MouseMove += new MouseEventHandler(panelSection_MouseMove);
                panel.Paint += new PaintEventHandler(panelSection_Paint);
            }
            panelTop.Name = "panelTop";
            panelMain.Name = "panelMain";
            panelBottom.Name = "panelBottom";
            // FormTemplate
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(760, 700);
            Controls.Add(panelPage);
            Controls.Add(toolStrip);
            Icon = Properties.Resources.AppSmall;
            KeyPreview = true;
            Name = "FormTemplate";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Szablon";
            Load += new EventHandler(FormTemplate_Load);
            FormClosing += new FormClosingEventHandler(FormTemplate_FormClosing);
            KeyDown += new KeyEventHandler(FormTemplate_KeyDown);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            panelPage.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
