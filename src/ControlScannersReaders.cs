/*
 * Shows one row for each reader item of every controller in Scanner.mList, with its description,
 * device settings, parameters and modules, and lets the user edit the selected item in a dialog.
 * ShowModule rebuilds the rows only when the shared ScannerItem.mUpdated counter differs from the
 * value seen at the last fill. SaveData writes the column widths and the template flag as a group
 * named after mName. LoadData reads them back from the static mData group, which Init consumes
 * once after the columns exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public class ControlScannersReaders : ControlModule
    {
        /// <summary>
        /// Saved settings group waiting to be applied; LoadData reads it once and then sets it to
        /// null, so a later Init finds nothing to apply.
        /// </summary>
        public static DataStreamGroup mData;

        private ControlDataView cDataView;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemEdit;
        private ToolStripSeparator menuItemSeparatorOne;
        private ToolStripMenuItem menuItemExport;
        private ToolStripSeparator toolStripSeparatorTwo;
        private ToolStripMenuItem menuItemPrintPreview;
        private ToolStripMenuItem menuItemPrint;

        private static Dictionary<DataViewCell, string> mCopies = new Dictionary<DataViewCell, string>();
        /// <summary>
        /// Value of ScannerItem.mUpdated at the last Fill; starting at 0 makes the first ShowModule
        /// fill unless the shared counter is still 0.
        /// </summary>
        private long mUpdated = 0;
        private System.ComponentModel.IContainer components = null;

        public ControlScannersReaders()
        {
            InitializeComponent();

            mName = "ScannersReaders";
            mTitle = "Przejścia";
            mHelpTopicId = "40";
        }

        /// <summary>
        /// Columns must be added before LoadData, because LoadTable matches the saved widths to
        /// them by count and position.
        /// </summary>
        public override void Init()
        {
            mTemplateName = "Kontrolery - Przejścia";

            cDataView.mRowSize = 45;
            cDataView.AddColumn("Kontroler/Przejście", 160, DataType.Text, SortType.Text, 0, true, false, false, Align.Center);
            cDataView.AddColumn("Ustawienia", 220, DataType.Text, SortType.None, 0, true, false, false, Align.Center);
            cDataView.AddColumn("Parametry", 150, DataType.Text, SortType.None, 0, true, false, false, Align.Center);
            cDataView.AddColumn("Moduły", 150, DataType.Text, SortType.None, 0, true, false, false, Align.Center);

            cDataView.EventEdit = new EventHandler(Edit);

            LoadData();
        }

        /// <summary>
        /// Rebuilds every row from scratch and then sorts; only the first column has a sort type
        /// (SortType.Text), so rows are ordered by it.
        /// </summary>
        private void Fill()
        {
            cDataView.ClearData();

            foreach (Scanner scanner in Scanner.mList)
                foreach (ScannerItem item in scanner.mItems)
                    AddRow(item);

            cDataView.SortRows();
            cDataView.UpdateData();
        }

        public void LoadData()
        {
            if (mData == null)
                return;

            foreach (DataStreamItem item in mData.mItems)
            {
                switch (item.mName)
                {
                    case "Template": item.Get(ref mTemplateActive); break;
                    case "Table": LoadTable(item); break;
                }
            }

            mData = null;
        }

        /// <summary>
        /// Applies saved widths by position; a saved list of another length, for example 3 values
        /// against the 4 columns here, is ignored and the default widths stay.
        /// </summary>
        private void LoadTable(DataStreamItem data)
        {
            if (cDataView.mColumns.Count != data.mValues.Count)
                return;

            for (int i = 0; i < cDataView.mColumns.Count; i++)
                cDataView.mColumns[i].mSize = data.GetInt(i);

            cDataView.UpdateColumnsSize();
        }

        public override void SaveData(DataStream stream)
        {
            stream.AddGroup(mName);

            stream.AddData("Template", mTemplateActive);
            SaveTable(stream);

            stream.EndGroup();
        }

        /// <summary>
        /// Writes one width per column in column order, the order in which LoadTable reads them
        /// back with GetInt(i).
        /// </summary>
        private void SaveTable(DataStream stream)
        {
            stream.AddData("Table");

            foreach (DataViewColumn column in cDataView.mColumns)
                stream.AddValue(column.mSize);
        }

        public override void ShowModule()
        {
            base.ShowModule();

            if (mUpdated != ScannerItem.mUpdated)
            {
                mUpdated = ScannerItem.mUpdated;
                Fill();
            }

            FormMain.mInstance.SetModule(this);
        }

        public override void HideModule()
        {
            base.HideModule();
        }

        /// <summary>
        /// The item is kept as the row's tag, which Edit casts back; cells are added in the same
        /// order as the columns in Init.
        /// </summary>
        private void AddRow(ScannerItem item)
        {
            DataViewRow row = new DataViewRow(item);
            row.Add(item.DescriptionFull);
            row.Add(item.GetDevice());
            row.Add(item.GetParameters());
            row.Add(item.GetModules());

            cDataView.AddRow(row);
        }

        /// <summary>
        /// Rewrites the texts of an existing row in place after an edit, cell indices 0 to 3
        /// matching the column order, without a full Fill.
        /// </summary>
        private void UpdateRow(DataViewRow row, ScannerItem item)
        {
            row.mCells[0].mText = item.DescriptionFull;
            row.mCells[1].mText = item.GetDevice();
            row.mCells[2].mText = item.GetParameters();
            row.mCells[3].mText = item.GetModules();
        }

        /// <summary>
        /// Only the edited row is refreshed and redrawn; on Cancel nothing changes.
        /// </summary>
        private void Edit(object sender, EventArgs e)
        {
            if (cDataView.mSelectedItem == null)
                return;

            ScannerItem item = (ScannerItem)cDataView.mSelectedItem.mTag;

            FormScannerItem form = new FormScannerItem(item);
            if(form.ShowDialog(this) == DialogResult.OK)
            {
                UpdateRow(cDataView.mSelectedItem, item);
                cDataView.DrawRow(cDataView.mSelectedItem);
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Edit is enabled only when something is selected and there is a selected row for Edit
            // to cast to a ScannerItem.
            if (cDataView.mSelection.Count == 0 || cDataView.mSelectedItem == null)
            {
                menuItemEdit.Enabled = false;
            }
            else
            {
                menuItemEdit.Enabled = true;
            }
        }

        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            Edit(sender, e);
        }

        private void menuItemExport_Click(object sender, EventArgs e)
        {

        }

        private void menuItemPrintPreview_Click(object sender, EventArgs e)
        {
            
        }

        private void menuItemPrint_Click(object sender, EventArgs e)
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cDataView = new PelviRel.ControlDataView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // cDataView
            // 
            this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cDataView.ContextMenuStrip = this.contextMenuStrip;
            this.cDataView.Location = new System.Drawing.Point(3, 3);
            this.cDataView.Name = "cDataView";
            this.cDataView.Size = new System.Drawing.Size(634, 314);
            this.cDataView.TabIndex = 31;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEdit,
            this.menuItemSeparatorOne,
            this.menuItemExport,
            this.toolStripSeparatorTwo,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(168, 104);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Image = global::PelviRel.Properties.Resources.MenuItemEdit;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(167, 22);
            this.menuItemEdit.Text = "Edytuj";
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
            // 
            // menuItemSeparatorOne
            // 
            this.menuItemSeparatorOne.Name = "menuItemSeparatorOne";
            this.menuItemSeparatorOne.Size = new System.Drawing.Size(164, 6);
            this.menuItemSeparatorOne.Visible = false;
            // 
            // menuItemExport
            // 
            this.menuItemExport.Image = global::PelviRel.Properties.Resources.MenuItemExport;
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.menuItemExport.Size = new System.Drawing.Size(167, 22);
            this.menuItemExport.Text = "Eksportuj";
            this.menuItemExport.Visible = false;
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // toolStripSeparatorTwo
            // 
            this.toolStripSeparatorTwo.Name = "toolStripSeparatorTwo";
            this.toolStripSeparatorTwo.Size = new System.Drawing.Size(164, 6);
            this.toolStripSeparatorTwo.Visible = false;
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Image = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
            this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrintPreview.Name = "menuItemPrintPreview";
            this.menuItemPrintPreview.Size = new System.Drawing.Size(167, 22);
            this.menuItemPrintPreview.Text = "Podgląd wydruku";
            this.menuItemPrintPreview.Visible = false;
            this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.Image = global::PelviRel.Properties.Resources.MenuItemPrint;
            this.menuItemPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrint.Name = "menuItemPrint";
            this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.menuItemPrint.Size = new System.Drawing.Size(167, 22);
            this.menuItemPrint.Text = "Drukuj";
            this.menuItemPrint.Visible = false;
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // ControlScannersReaders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cDataView);
            this.Name = "ControlScannersReaders";
            this.Size = new System.Drawing.Size(640, 320);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
