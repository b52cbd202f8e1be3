/*
 * Lists card time zones in a grid, one row per zone with its name and a column for each weekday,
 * and pushes changes to every active scanner controller. Edits, pastes and blanking queue the
 * target cells with their new zone strings in mCopies, and removals queue rows with zone names in
 * mRemoveTimeZones. UpdateScanners or RemoveTimeZoneScanners then start one thread per active
 * scanner, and each thread sends the whole queue. The last thread to finish hands off to the UI
 * thread, which updates the grid, clears the queue and unblocks the main form. Column widths and
 * the active template round-trip through SaveData and the static mData that Init loads.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelviRel
{
    public class ControlAccessTimeZones : ControlModule
    {
        /// <summary>
        /// Saved group that must be handed in before Init. LoadData reads it once and sets it back
        /// to null, so a later LoadData call does nothing.
        /// </summary>
        public static DataStreamGroup mData = null;

        private ControlDataView cDataView;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemAdd;
        private ToolStripMenuItem menuItemEdit;
        private ToolStripMenuItem menuItemRemove;
        private ToolStripSeparator menuItemSeparatorOne;
        private ToolStripMenuItem menuItemExport;
        private ToolStripSeparator toolStripSeparatorTwo;
        private ToolStripMenuItem menuItemPrintPreview;
        private ToolStripMenuItem menuItemPrint;
        private ToolStripMenuItem menuItemErease;

        /// <summary>
        /// Copy of TimeZone.mUpdated taken at the last Fill. When it no longer matches, ShowModule
        /// rebuilds the grid, and the starting 0 forces the first fill whenever TimeZone.mUpdated
        /// is not 0.
        /// </summary>
        private long mUpdated = 0;

        public ControlAccessTimeZones()
        {
            InitializeComponent();

            // mName also serves as the group name that SaveData writes.
            this.mName = "AccessControl";
            this.mTitle = "Kontrola dostępu";
            this.mHelpTopicId = "40";
        }

        public override void Init()
        {
            this.mTemplateName = "Kontrola dostępu";

            this.cDataView.mRowSize = 50;
            this.cDataView.mColFreeze = 0;

            this.cDataView.mSelCell = true;
            this.cDataView.mSelCells = true;
            this.cDataView.mSelColumn = true;
            this.cDataView.mSelColumns = true;
            this.cDataView.mSelRows = true;
            this.cDataView.SetPreviewKeyDown();
    
            // One name column 160 wide and seven weekday columns 80 wide, Monday to Sunday.
            // LoadTable depends on this count of eight columns.
            this.cDataView.AddColumn("Nazwa", 160, DataType.Text, SortType.Text, 0, true, false, false, Align.Center);
            this.cDataView.AddColumn("Poniedziałek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Wtorek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Środa", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Czwartek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Piątek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Sobota", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            this.cDataView.AddColumn("Niedziela", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);

            // Edit opens the dialogs, CopyCell queues each pasted cell, and the end of a paste
            // sends the queue to the scanners.
            this.cDataView.EventEdit = this.Edit;
            this.cDataView.EventCopyCell += this.CopyCell;
            this.cDataView.EventCopyCellsFinished += this.UpdateScanners;

            // Runs after the columns exist, so saved widths replace the defaults above and the
            // count check in LoadTable can pass.
            LoadData();
        }
        
        public void LoadData()
        {            
            if (mData == null) return;

            foreach (DataStreamItem si in mData.mItems)
            {
                // Items other than Template and Table are ignored.
                switch (si.mName)
                {
                    case "Template":
                        si.Get(ref this.mTemplateActive);
                        break;
                    case "Table":
                        LoadTable(si);
                        break;
                }
            }

            mData = null;
        }

        private void LoadTable(DataStreamItem data)
        {
            // Widths are applied only when the saved list has exactly one value per column, for
            // example eight widths for eight columns. Any other count keeps the default widths.
            if (this.cDataView.mColumns.Count != data.mValues.Count) return;

            for (int i = 0; i < this.cDataView.mColumns.Count; i++)
                this.cDataView.mColumns[i].mSize = data.GetInt(i);

            this.cDataView.UpdateColumnsSize();
        }

        public override void SaveData(DataStream stream)
        {
            stream.AddGroup(this.mName);

            stream.AddData("Template", this.mTemplateActive);

            SaveTable(stream);

            stream.EndGroup();
        }

        private void SaveTable(DataStream stream)
        {
            // Writes the widths in column order, which is the order LoadTable reads them back by
            // index.
            stream.AddData("Table");
            foreach (DataViewColumn c in this.cDataView.mColumns) stream.AddValue(c.mSize);
        }

        public override void ShowModule()
        {
            base.ShowModule();

            // The grid is rebuilt only when the shared stamp has changed since the last Fill, so
            // showing the module again without changes keeps the current rows.
            if (mUpdated != TimeZone.mUpdated)
            {
                mUpdated = TimeZone.mUpdated;

                Fill();
            }  
       
            FormMain.mInstance.SetModule(this);
        }

        public override void HideModule()
        {
            base.HideModule();
        }

        private void Fill()
        {
            // Clears the grid and refills it from the full TimeZone.mList, then sorts. Rows for
            // zones that are no longer in the list therefore disappear.
            this.cDataView.ClearData();
            
            foreach (TimeZone tz in TimeZone.mList) AddRow(tz);

            this.cDataView.SortRows();
            this.cDataView.UpdateData();
        }

        private void AddTimeZone()
        {
            FormTimeZoneName form = new FormTimeZoneName();

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                TimeZone tz = new TimeZone();
                
                tz.mName = form.GetName();
                tz.mCode = form.GetCode();

                // The new zone is stored with Insert and added as a single row without a full
                // Fill. No day values are sent to the scanners at this step.
                tz.Insert();
                
                AddRow(tz);
                this.cDataView.SortRows();
                this.cDataView.UpdateData();
            }
        }

        private void AddRow(TimeZone tz)
        {
            DataViewRow row = new DataViewRow(tz);

            // Each day value is added with a number one higher than its mInfo index. For example,
            // mInfo[1] goes in the Monday column with 2, and mInfo[0] goes in the last, Sunday
            // column with 1. Edit, CopyCell and UpdateScanner subtract one from a cell's mTag to
            // index mZone and mInfo, so these numbers must stay in step with that.
            row.Add(tz.Description);
            row.Add(tz.mInfo[1], 2);
            row.Add(tz.mInfo[2], 3);
            row.Add(tz.mInfo[3], 4);
            row.Add(tz.mInfo[4], 5);
            row.Add(tz.mInfo[5], 6);
            row.Add(tz.mInfo[6], 7);
            row.Add(tz.mInfo[0], 1);

            this.cDataView.AddRow(row);
        }

        /// <summary>
        /// A row selection edits the zone's code. A cell selection edits one day's zone string and
        /// applies it to every selected cell. Both branches are tested against the current
        /// selection type.
        /// </summary>
        private void Edit(object sender, EventArgs e)
        {
            if (this.cDataView.mSelection.Count == 0) return;
       
            if (this.cDataView.mSelectionType == ControlDataView.Sel.Row)
            {
                TimeZone tz = (TimeZone)this.cDataView.mSelectedItem.mTag;

                FormTimeZoneName form = new FormTimeZoneName(tz);

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // The code is written back with Update only when it changed. It is then
                    // redrawn into the name cell and flagged through TimeZone.mUpdatedCode, and an
                    // unchanged code does nothing.
                    if (tz.mCode != form.GetCode())
                    {
                        tz.mCode = form.GetCode();
                        tz.Update(TimeZone.Base.Code);

                        DataViewRow row = (DataViewRow)this.cDataView.mSelectedItem;
                        row.mCells[0].mText = tz.Description;
                        this.cDataView.DrawRow(row);

                        Helper.SetUpdated(ref TimeZone.mUpdatedCode);
                    }
                }
            }

            if (this.cDataView.mSelectionType == ControlDataView.Sel.Cell)
            {
                TimeZone tz = (TimeZone)this.cDataView.mSelectionCell.mRow.mTag;
                // A cell's mTag is one-based, so the Monday cell has 2 and gives day 1 as the
                // mZone index. The dialog starts from the clicked cell's current zone string.
                int day = (int)this.cDataView.mSelectionCell.mTag - 1;

                FormTimeZone form = new FormTimeZone(tz.mZone[day]);

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    string str = form.GetData();
                    
                    // Every selected cell is queued with the same string. Dictionary.Add throws if
                    // a cell is already queued, so the queue must be empty when a batch starts,
                    // and each finish step clears it.
                    foreach (DataViewCell cell in this.cDataView.mSelection) mCopies.Add(cell, str);

                    UpdateScanners(this.cDataView);
                }
            }
        }
        
        private void CopyCell(object sender, DataViewCell copy, DataViewCell paste)
        {
            // Queues the pasted cell with the source cell's stored zone string, taken from the
            // source row's TimeZone at day index mTag - 1. Sending happens once the whole paste is
            // done.
            mCopies.Add(paste, ((TimeZone)copy.mRow.mTag).mZone[(int)copy.mTag - 1]);
        }

        /// <summary>
        /// Serializes TimeZone.UpdateDay across the scanner threads, which can update the same zone
        /// at the same moment.
        /// </summary>
        private static object mLock = new object();
        /// <summary>
        /// Cells waiting to be sent, each with its new zone string. Every worker thread of a batch
        /// reads it, and the UI thread clears it when the batch ends.
        /// </summary>
        private static Dictionary<DataViewCell, string> mCopies = new Dictionary<DataViewCell,string>();

        private void UpdateScanners(object sender)
        {
            // Keeps the main form blocked until UpdateScannersFinish unblocks it.
            FormMain.Block();
            // The progress total is one step per cell per active scanner. For example, 3 cells and
            // 2 active scanners give 6 steps, which matches the one step each worker reports per
            // cell it sends.
            FormMain.ToolStripInfoTimerEnable("Aktualizuję strefę czasową kart ({0}/{1})", mCopies.Count * Scanner.GetActives());
            Scanner.InitThreads();

            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner scanner in Scanner.mList)
                {
                    if (scanner.mActive)
                    {
                        Thread thread = new Thread(UpdateScanner);
                    
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }

                        thread.Start(scanner);
                    }
                }
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount() == 0) UpdateScannersFinish();
        }

        private void UpdateScanner(object data)
        {
            // Runs on its own thread for one scanner and sends every queued cell over a single
            // manager connection.
            Scanner s = (Scanner)data;
            bool error = false;

            if (s.ConnectManager())
            {
                foreach (KeyValuePair<DataViewCell, string> p in mCopies)
                {
                    DataViewCell cell = p.Key;
                    TimeZone tz = (TimeZone)cell.mRow.mTag;
                    int day = (int)cell.mTag - 1;

                    // The controller receives the one-based day number from mTag, while local data
                    // uses the zero-based day. The first refusal skips this scanner's remaining
                    // cells.
                    if (!s.SetTimeZoneCard(tz.mName, (int)cell.mTag, p.Value))
                    {
                        error = true;
                        break;
                    }

                    // Local zone data and cell text change after each accepted send, so with
                    // several scanners the same value is stored once for each scanner that accepts
                    // it.
                    tz.Set(day, p.Value);
                    lock (mLock)
                    {
                        tz.UpdateDay(day);
                    }
                    cell.mText = tz.mInfo[day];

                    FormMain.ToolStripInfoSetProgress(1);
                }

                s.DisconnectManager();
            }
            else error = true;

            // A failed connection or send is recorded for this scanner, for the report in
            // UpdateScannersFinish.
            if (error) Scanner.SetError(s);

            // Removing this thread from the list and checking whether the list is empty happen in
            // one lock, so only the last thread to leave runs the finish step.
            bool last = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                last = Scanner.mThreads.Count > 0 ? false : true;
            }
            if (last) UpdateScannersFinish();
        }

        private void UpdateScannersFinish()
        {
            // Worker threads call this method, so it re-invokes itself on the UI thread before
            // touching the grid or the form.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new EventCallback(UpdateScannersFinish));
                return;
            }

            // Emptying the queue lets the next batch add the same cells again.
            mCopies.Clear();

            this.cDataView.UpdateData();

            FormMain.Unblock();
            FormMain.ToolStripInfoTimerDisable();
            // Shows the errors that Scanner.SetError gathered when not every scanner succeeded.
            if (!Scanner.IsSuccess()) MessageBox.Show("Nie wszystkie strefy czasowe kart zostały ustawione." + Scanner.GetErrors(), "Strefy czasowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Rows waiting for removal, each paired with the zone name sent to the controllers.
        /// </summary>
        private static Dictionary<DataViewRow, string> mRemoveTimeZones = new Dictionary<DataViewRow, string>();

        private void RemoveTimeZoneScanners()
        {
            FormMain.Block();
            FormMain.ToolStripInfoTimerEnable("Usuwam strefę czasową kart ({0}/{1})", mRemoveTimeZones.Count * Scanner.GetActives());
            Scanner.InitThreads();

            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner scanner in Scanner.mList)
                {
                    if (scanner.mActive)
                    {
                        Thread thread = new Thread(RemoveTimeZone);
                    
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }

                        thread.Start(scanner);
                    }
                }
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount() == 0) RemoveTimeZoneScannersFinish();
        }

        /// <summary>
        /// Works like UpdateScanner, but asks each controller to remove every queued zone by name.
        /// Nothing local changes on these threads.
        /// </summary>
        private void RemoveTimeZone(object data)
        {
            Scanner s = (Scanner)data;
            bool error = false;

            if (s.ConnectManager())
            {
                foreach (KeyValuePair<DataViewRow, string> p in mRemoveTimeZones)
                {
                    if (!s.RemoveTimeZoneCard(p.Value))
                    {
                        error = true;
                        break;
                    }

                    FormMain.ToolStripInfoSetProgress(1);
                }

                s.DisconnectManager();
            }
            else error = true;

            if (error) Scanner.SetError(s);

            bool last = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                last = Scanner.mThreads.Count > 0 ? false : true;
            }
            if (last) RemoveTimeZoneScannersFinish();
        }

        private void RemoveTimeZoneScannersFinish()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new EventCallback(RemoveTimeZoneScannersFinish));
                return;
            }

            // Rows and TimeZone records are deleted only when every scanner succeeded. Otherwise
            // they all stay and only the queue is dropped, so the removal can be tried again.
            if (Scanner.IsSuccess())
            {
                foreach (KeyValuePair<DataViewRow, string> p in mRemoveTimeZones)
                {
                    this.cDataView.RemoveRow(p.Key);
                    ((TimeZone)p.Key.mTag).Delete();
                }

                this.cDataView.UpdateData();
            }

            mRemoveTimeZones.Clear();

            FormMain.Unblock();
            FormMain.ToolStripInfoTimerDisable();
            if (Scanner.IsError()) MessageBox.Show("Nie wszystkie strefy czasowe kart zostały usunięte." + Scanner.GetErrors(), "Strefy czasowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Context menu

        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Edit needs a selection. Blanking applies only to cell selections, and removal only
            // to row selections.
            if (this.cDataView.mSelection.Count == 0 || this.cDataView.mSelectedItem == null)
            {
                menuItemEdit.Enabled = false;
                menuItemErease.Enabled = false;
                menuItemRemove.Enabled = false;
            }
            else
            {
                menuItemEdit.Enabled = true;
                menuItemErease.Enabled = this.cDataView.mSelectionType == ControlDataView.Sel.Cell ? true : false;
                menuItemRemove.Enabled = this.cDataView.mSelectionType == ControlDataView.Sel.Row ? true : false;
            }
        }

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            AddTimeZone();
        }

        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            Edit(sender, e);
        }

        private void menuItemErease_Click(object sender, EventArgs e)
        {
            if (this.cDataView.mSelection.Count == 0) return;

            if (MessageBox.Show(this, "Czy na pewno chcesz ustawić pustą strefę czasową?", "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // An empty string is queued for each selected cell and sent as that day's zone,
                // through the same batch path as an edit.
                foreach (DataViewCell cell in this.cDataView.mSelection) mCopies.Add(cell, "");

                UpdateScanners(null);
            }
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            if (this.cDataView.mSelection.Count == 0) return;
            
            if (MessageBox.Show(this, "Czy na pewno chcesz usunąć strefę czasową?", "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Queues each selected row with its TimeZone's name for RemoveTimeZone to send.
                foreach (DataViewRow row in this.cDataView.mSelection) mRemoveTimeZones.Add(row, ((TimeZone)row.mTag).mName);

                RemoveTimeZoneScanners();
            }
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


        #endregion


        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cDataView = new PelviRel.ControlDataView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemErease = new System.Windows.Forms.ToolStripMenuItem();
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
            this.menuItemAdd,
            this.menuItemEdit,
            this.menuItemErease,
            this.menuItemRemove,
            this.menuItemSeparatorOne,
            this.menuItemExport,
            this.toolStripSeparatorTwo,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(168, 192);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Image = global::PelviRel.Properties.Resources.MenuItemAdd;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.menuItemAdd.Size = new System.Drawing.Size(167, 22);
            this.menuItemAdd.Text = "Dodaj";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Image = global::PelviRel.Properties.Resources.MenuItemEdit;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(167, 22);
            this.menuItemEdit.Text = "Edytuj";
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Image = global::PelviRel.Properties.Resources.MenuItemRemove;
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuItemRemove.Size = new System.Drawing.Size(167, 22);
            this.menuItemRemove.Text = "Usuń";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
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
            // menuItemErease
            // 
            this.menuItemErease.Image = global::PelviRel.Properties.Resources.MenuItemTemplateNew;
            this.menuItemErease.Name = "menuItemErease";
            this.menuItemErease.Size = new System.Drawing.Size(167, 22);
            this.menuItemErease.Text = "Ustaw pustą";
            this.menuItemErease.Click += new System.EventHandler(this.menuItemErease_Click);
            // 
            // ControlAccessTimeZones
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cDataView);
            this.Name = "ControlAccessTimeZones";
            this.Size = new System.Drawing.Size(640, 320);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
