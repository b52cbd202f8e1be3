/*
 * A template item whose text and alignment are edited in a borderless text box and stored as one
 * "Text" data item. When drawn, each [#...] field in the text is replaced with the template's
 * value for it. Right-clicking opens a menu that is rebuilt each time from the field names of the
 * template and of its module; choosing one inserts it at the caret. The same menu sets the
 * alignment.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PdfSharp.Drawing;

namespace PelviRel
{
    /// <summary>
    /// Text of a template. Fields written as [#name] (e.g. [#data], [#strona], the screen's
    /// [#grupa]) are replaced by their values when printed.
    /// </summary>
    public class ControlTemplateText : ControlTemplateItem
    {
        private TextBox textBox;

        public ControlTemplateText(Template template) : base(template)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chained constructor creates textBox before Load runs, because LoadItem writes into
        /// it.
        /// </summary>
        public ControlTemplateText(DataStreamGroup group, Template template) : this(template)
        {
            Load(group);
        }

        protected override string GetName()
        {
            return "Text";
        }

        protected override void LoadItem(DataStreamItem item)
        {
            if (item.mName != "Text") return;
            textBox.Text = item.GetString(0);
            // A missing value reads as 0, which casts to HorizontalAlignment.Left.
            textBox.TextAlign = (HorizontalAlignment)item.GetInt(1);
        }

        protected override void SaveItem(DataStream stream)
        {
            // The value order here must match the indexes 0 and 1 that LoadItem reads.
            stream.AddData("Text", textBox.Text, (int)textBox.TextAlign);
        }

        /// <summary>
        /// The text with each field replaced; every field is asked once (the page number counts
        /// the pages by being asked).
        /// </summary>
        public string GetText()
        {
            // The pattern runs from "[#" to the first "]", and the whole match, brackets included,
            // goes to GetTextData. An unclosed "[#x" is left as it is.
            return Regex.Replace(textBox.Text, @"\[#[^\]]*\]", match => mTemplate.GetTextData(match.Value));
        }

        protected override void Draw(Graphics graphics, XGraphics pdf, int x, int y)
        {
            // GetText runs before the null check, so the fields are still asked when nothing is
            // drawn.
            string text = GetText();
            if (graphics != null || pdf != null)
                DrawText(graphics, pdf, Font, text, textBox.TextAlign, new Rectangle(x + Left, y + Top, Width, Height));
        }

        //----------------------------------------------------------------------------------
        /* EDITOR */
        //----------------------------------------------------------------------------------
        void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            menuItemField.DropDownItems.Clear();
            foreach (string data in mTemplate.GetData())
                menuItemField.DropDownItems.Add(data, null, new EventHandler(menuItemField_Click));
            foreach (string data in mTemplate.mModule.GetTemplateData())
                menuItemField.DropDownItems.Add(data, null, new EventHandler(menuItemField_Click));
        }

        void menuItemField_Click(object sender, EventArgs e)
        {
            // GetText replaces the inserted text only when the name begins with "#".
            textBox.SelectedText = "[" + ((ToolStripItem)sender).Text + "]";
        }

        void menuItemAlign_Click(object sender, EventArgs e)
        {
            // Tag holds the HorizontalAlignment set in InitializeComponent.
            textBox.TextAlign = (HorizontalAlignment)((ToolStripItem)sender).Tag;
        }

        private ToolStripMenuItem menuItemField;

        /// <summary>
        /// The field and alignment items go in at positions 0 to 3, ahead of any items the strip
        /// already holds.
        /// </summary>
        private void InitializeComponent()
        {
            textBox = new TextBox();
            menuItemField = new ToolStripMenuItem("Wstaw pole");
            SuspendLayout();
            // textBox
            textBox.BorderStyle = BorderStyle.None;
            textBox.ContextMenuStrip = contextMenuStrip;
            // Mono's TextBox holds its own edit menu, which would win over the strip.
            textBox.ContextMenu = null;
            textBox.Dock = DockStyle.Fill;
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.Text = "Tekst";
            // contextMenuStrip
            contextMenuStrip.Items.Insert(0, menuItemField);
            contextMenuStrip.Items.Insert(1, new ToolStripMenuItem("Do lewej", null, new EventHandler(menuItemAlign_Click)) { Tag = HorizontalAlignment.Left });
            contextMenuStrip.Items.Insert(2, new ToolStripMenuItem("Do środka", null, new EventHandler(menuItemAlign_Click)) { Tag = HorizontalAlignment.Center });
            contextMenuStrip.Items.Insert(3, new ToolStripMenuItem("Do prawej", null, new EventHandler(menuItemAlign_Click)) { Tag = HorizontalAlignment.Right });
            contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip_Opening);
            // ControlTemplateText
            Controls.Add(textBox);
            Name = "ControlTemplateText";
            ResumeLayout(false);
        }
    }
}
