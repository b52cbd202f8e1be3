/*
 * Prints a table whose rows come from the template. Draw asks GetTableData with "#nextRow" for
 * each next row and with each column's field for its cells, then uses HaveTableSummary and
 * GetTableSummary for a last line. mRowIndex and mRowPending outlive a call: when a page ends, a
 * row that was fetched but not drawn is drawn first on the next page, under a repeated header.
 * Prepare clears the done flag and passes "#init" to the template. In a top or bottom section the
 * table starts over on each call and shows only what fits its own height. In the editor, OnPaint
 * shows the headers and field names, and the context menu is rebuilt each time it opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PdfSharp.Drawing;

namespace PelviRel
{
    /// <summary>
    /// Column of a template table: the field it shows (e.g. #lp, #data), its header, its share of
    /// the table's width and the alignment of its cells.
    /// </summary>
    public class TemplateTableColumn
    {
        /// <summary>
        /// The field name passed to the template for each cell.
        /// </summary>
        public string mData = "";
        public string mText = "";
        /// <summary>
        /// A relative weight, not pixels: GetColumns shares out the table's Width by it.
        /// </summary>
        public int mWidth = 100;
        public StringAlignment mAlignment = StringAlignment.Near;
    }

    /// <summary>
    /// Table of a template: a header and one line for each row of the screen's table, going on
    /// over as many pages as it needs, then the screen's summary line when it has one.
    /// </summary>
    public class ControlTemplateTable : ControlTemplateItem
    {
        public List<TemplateTableColumn> mColumns = new List<TemplateTableColumn>();
        private string mTable = "Tabela";
        /// <summary>
        /// Index of the current row, -1 before the first one. NextRow advances it, and GetRowNumber
        /// shows it counted from 1.
        /// </summary>
        private int mRowIndex = -1;
        /// <summary>
        /// True when "#nextRow" has given a row that is not drawn yet; the next Draw draws that row
        /// before asking for another.
        /// </summary>
        private bool mRowPending = false;

        public ControlTemplateTable(Template template) : base(template)
        {
            InitializeComponent();
        }

        public ControlTemplateTable(DataStreamGroup group, Template template) : this(template)
        {
            Load(group);
        }

        protected override string GetName()
        {
            return "Table";
        }

        protected override void LoadItem(DataStreamItem item)
        {
            switch (item.mName)
            {
                case "Table":
                    mTable = item.GetString(0);
                    break;
                case "Column":
                    TemplateTableColumn column = new TemplateTableColumn();
                    column.mData = item.GetString(0);
                    column.mText = item.GetString(1);
                    column.mWidth = item.GetInt(2);
                    // The stored number is cast back to StringAlignment, the reverse of the cast
                    // in SaveItem.
                    column.mAlignment = (StringAlignment)item.GetInt(3);
                    mColumns.Add(column);
                    break;
            }
        }

        protected override void SaveItem(DataStream stream)
        {
            stream.AddData("Table", mTable);
            foreach (TemplateTableColumn column in mColumns)
                stream.AddData("Column", column.mData, column.mText, column.mWidth, (int)column.mAlignment);
        }

        public void AddColumn(string data, string text, int width, StringAlignment alignment)
        {
            TemplateTableColumn column = new TemplateTableColumn();
            column.mData = data;
            column.mText = text;
            column.mWidth = width;
            column.mAlignment = alignment;
            mColumns.Add(column);
            Invalidate();
        }

        //----------------------------------------------------------------------------------
        /* ROWS */
        //----------------------------------------------------------------------------------
        public string GetTable() { return mTable; }
        public int GetRowIndex() { return mRowIndex; }
        public string GetRowNumber() { return ( mRowIndex + 1 ).ToString(); }

        /// <summary>
        /// Returns the row state to before the first row, which drops any fetched row that was not
        /// drawn.
        /// </summary>
        public void Init()
        {
            mRowIndex = -1;
            mRowPending = false;
        }

        public void NextRow()
        {
            mRowIndex++;
        }

        //----------------------------------------------------------------------------------
        /* PRINT */
        //----------------------------------------------------------------------------------
        public override void Prepare()
        {
            base.Prepare();
            // The template is told to start its rows again before the table is drawn.
            mTemplate.GetTableData("#init", this);
        }

        int GetRowHeight()
        {
            // Text height plus 8 of padding: a font 16 high gives rows 24 high.
            return Font.Height + 8;
        }

        /// <summary>
        /// The columns (with check, only those the screen shows now), their widths fitted to the
        /// table's width.
        /// </summary>
        List<TemplateTableColumn> GetColumns(bool check, out int[] widths)
        {
            List<TemplateTableColumn> columns = new List<TemplateTableColumn>();
            int sum = 0;
            foreach (TemplateTableColumn column in mColumns)
            {
                // With check set, columns the screen does not show now are left out and do not
                // count toward the sum.
                if (check && !mTemplate.CheckTableData(column.mData, this)) continue;
                columns.Add(column);
                sum += column.mWidth;
            }
            widths = new int[columns.Count];
            for (int i = 0; i < columns.Count; i++)
                widths[i] = Width * columns[i].mWidth / sum;
            return columns;
        }

        void DrawRow(Graphics graphics, XGraphics pdf, Font font, List<TemplateTableColumn> columns, int[] widths, string[] texts, int x, int y)
        {
            // With neither target (a Ghost pass), no cell is drawn, but the caller still moves y
            // and counts rows.
            if (graphics == null && pdf == null) return;
            for (int i = 0; i < columns.Count; i++)
            {
                DrawCell(graphics, pdf, font, texts[i], columns[i].mAlignment, new Rectangle(x, y, widths[i], GetRowHeight()));
                x += widths[i];
            }
        }

        /// <summary>
        /// Header and rows from the top of the table down to yBottom; false when rows are left
        /// for the next page.
        /// </summary>
        protected override bool Draw(Graphics graphics, XGraphics pdf, int x, int yTop, int yBottom, ref int nextRowY)
        {
            if (mDone) return true;
            int rowHeight = GetRowHeight();
            int y = yTop + Top + nextRowY;
            int start = y;
            // At the top of a page the table goes on even where a line does not fit.
            bool pageTop = Top + nextRowY <= 10;
            // The table needs room for the header and at least one row; otherwise the whole table
            // waits for the next page.
            if (y + 2 * rowHeight > yBottom && !pageTop) return false;

            x += Left;
            int[] widths;
            List<TemplateTableColumn> columns = GetColumns(true, out widths);
            string[] texts = new string[columns.Count];
            // The header and the summary use a bold copy of the item's font.
            Font bold = new Font(Font, FontStyle.Bold);

            for (int i = 0; i < columns.Count; i++) texts[i] = columns[i].mText;
            // The header is drawn on every page the table reaches, before any rows.
            DrawRow(graphics, pdf, bold, columns, widths, texts, x, y);
            y += rowHeight;

            int count = 0;
            while (true)
            {
                if (!mRowPending)
                {
                    // Any answer other than "Ok" ends the rows.
                    if (mTemplate.GetTableData("#nextRow", this) != "Ok") break;
                    mRowPending = true;
                }
                // A row that does not fit stays pending and is drawn on the next page. At a page
                // top the first row is drawn even if it overflows, so a row taller than the free
                // space cannot hold the table back on every page.
                if (y + rowHeight > yBottom && !( pageTop && count == 0 )) return false;
                for (int i = 0; i < columns.Count; i++) texts[i] = mTemplate.GetTableData(columns[i].mData, this);
                DrawRow(graphics, pdf, Font, columns, widths, texts, x, y);
                // Cleared only after the row is drawn, so the next turn of the loop asks the
                // template for a new row.
                mRowPending = false;
                y += rowHeight;
                count++;
            }

            if (mTemplate.HaveTableSummary())
            {
                bool summary = false;
                for (int i = 0; i < columns.Count; i++)
                {
                    texts[i] = mTemplate.GetTableSummary(columns[i].mData, this);
                    // The summary line is drawn only when at least one shown column has summary
                    // text.
                    if (texts[i] != "") summary = true;
                }
                if (summary)
                {
                    // When the summary does not fit, no row is pending, so the next call asks
                    // "#nextRow" once more before it gets back here.
                    if (y + rowHeight > yBottom && !( pageTop && count == 0 )) return false;
                    DrawRow(graphics, pdf, bold, columns, widths, texts, x, y);
                    y += rowHeight;
                }
            }

            // Set only once all rows and the summary are drawn, so a table cut off by a page is
            // taken up again on the next one. For example, with Height 70, a header and five rows
            // of 24 end 144 below start, so nextRowY grows by 74; fewer rows than the item's
            // height make the change negative.
            mDone = true;
            // The items below move by as much as the table grew beyond its own height.
            nextRowY += y - start - Height;
            return true;
        }

        /// <summary>
        /// In the top or bottom section the table shows the rows that fit in its own height.
        /// </summary>
        protected override void Draw(Graphics graphics, XGraphics pdf, int x, int y)
        {
            // Prepare restarts the rows on each call, so every page shows the same first rows.
            Prepare();
            int nextRowY = 0;
            // yBottom is the item's own bottom, and with nextRowY at 0, pageTop depends only on
            // Top being 10 or less. This calls the table's own six-argument Draw, which never
            // calls back here.
            Draw(graphics, pdf, x, y, y + Top + Height, ref nextRowY);
        }

        //----------------------------------------------------------------------------------
        /* EDITOR */
        //----------------------------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int[] widths;
            List<TemplateTableColumn> columns = GetColumns(false, out widths);
            string[] texts = new string[columns.Count];
            for (int i = 0; i < columns.Count; i++) texts[i] = columns[i].mText;
            // Rows start at 9, below the 9-pixel move handle; the second row shows each column's
            // field name as a sample.
            DrawRow(e.Graphics, null, new Font(Font, FontStyle.Bold), columns, widths, texts, 0, 9);
            for (int i = 0; i < columns.Count; i++) texts[i] = columns[i].mData;
            DrawRow(e.Graphics, null, Font, columns, widths, texts, 0, 9 + GetRowHeight());
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Column widths depend on Width, so the whole table is repainted.
            Invalidate();
        }

        void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both submenus are rebuilt each time the menu opens, so they list the template's
            // current fields, those the module gives for mTable, and the current columns.
            menuItemAddColumn.DropDownItems.Clear();
            List<string> data = new List<string>(mTemplate.GetTableData());
            data.AddRange(mTemplate.mModule.GetTableTemplateData(mTable));
            foreach (string name in data)
                menuItemAddColumn.DropDownItems.Add(name, null, new EventHandler(menuItemAddColumn_Click));

            menuItemColumns.DropDownItems.Clear();
            foreach (TemplateTableColumn column in mColumns)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(column.mText + " (" + column.mData + ")");
                // Tag carries the column itself, so each handler changes that very object.
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Nagłówek", null, new EventHandler(menuItemHeader_Click)) { Tag = column });
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Szerokość", null, new EventHandler(menuItemWidth_Click)) { Tag = column });
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Do lewej", null, new EventHandler(menuItemAlign_Click)) { Tag = column, Checked = column.mAlignment == StringAlignment.Near });
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Do środka", null, new EventHandler(menuItemAlign_Click)) { Tag = column, Checked = column.mAlignment == StringAlignment.Center });
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Do prawej", null, new EventHandler(menuItemAlign_Click)) { Tag = column, Checked = column.mAlignment == StringAlignment.Far });
                menuItem.DropDownItems.Add(new ToolStripMenuItem("Usuń", Properties.Resources.MenuItemRemove, new EventHandler(menuItemRemoveColumn_Click)) { Tag = column });
                menuItemColumns.DropDownItems.Add(menuItem);
            }
            menuItemColumns.Enabled = mColumns.Count > 0;
        }

        void menuItemAddColumn_Click(object sender, EventArgs e)
        {
            string data = ((ToolStripItem)sender).Text;
            string text = data.TrimStart('#');
            // The header is made from the field name: "#data" becomes "Data", and a bare "#"
            // leaves an empty header.
            if (text.Length > 0) text = char.ToUpper(text[0]) + text.Substring(1);
            AddColumn(data, text, 100, StringAlignment.Near);
        }

        void menuItemHeader_Click(object sender, EventArgs e)
        {
            TemplateTableColumn column = (TemplateTableColumn)((ToolStripItem)sender).Tag;
            FormTextBox form = new FormTextBox("Nagłówek kolumny");
            if (form.ShowDialog(this) == DialogResult.OK) column.mText = form.GetText();
            Invalidate();
        }

        void menuItemWidth_Click(object sender, EventArgs e)
        {
            TemplateTableColumn column = (TemplateTableColumn)((ToolStripItem)sender).Tag;
            FormTextBox form = new FormTextBox("Szerokość kolumny (względna, np. 100)");
            // The width is kept at 1 or more, so for columns set here the sum in GetColumns stays
            // above 0.
            if (form.ShowDialog(this) == DialogResult.OK) column.mWidth = Math.Max(1, Helper.ParseInt(form.GetText(), column.mWidth));
            Invalidate();
        }

        void menuItemAlign_Click(object sender, EventArgs e)
        {
            ToolStripItem menuItem = (ToolStripItem)sender;
            TemplateTableColumn column = (TemplateTableColumn)menuItem.Tag;
            // The choice is read back from the item's text, which must match the texts given in
            // contextMenuStrip_Opening.
            column.mAlignment = menuItem.Text == "Do lewej" ? StringAlignment.Near : menuItem.Text == "Do środka" ? StringAlignment.Center : StringAlignment.Far;
            Invalidate();
        }

        void menuItemRemoveColumn_Click(object sender, EventArgs e)
        {
            // The Tag holds the column object itself, so Remove finds it by reference even when
            // two columns show the same field.
            mColumns.Remove((TemplateTableColumn)((ToolStripItem)sender).Tag);
            Invalidate();
        }

        private ToolStripMenuItem menuItemAddColumn;
        private ToolStripMenuItem menuItemColumns;

        private void InitializeComponent()
        {
            menuItemAddColumn = new ToolStripMenuItem("Dodaj kolumnę", Properties.Resources.MenuItemAdd);
            menuItemColumns = new ToolStripMenuItem("Kolumny");
            SuspendLayout();
            // contextMenuStrip
            contextMenuStrip.Items.Insert(0, menuItemAddColumn);
            contextMenuStrip.Items.Insert(1, menuItemColumns);
            contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip_Opening);
            // ControlTemplateTable
            Name = "ControlTemplateTable";
            Size = new Size(600, 70);
            ResumeLayout(false);
        }
    }
}
