/*
 * Shows the weekly time zones of every reader item, one column per day, and sends changed zones to
 * the controllers. Editing, pasting and clearing cells queue new values in mCopies, and
 * UpdateScanners starts one worker thread per active controller, each sending only its own cells.
 * Workers share Scanner.mThreads under Scanner.mManagerLock; the last to leave ends the batch on
 * the UI thread, clearing mCopies and unblocking the main form. "Aktualizuj dane" runs a
 * connection test batch and, only on success, a batch rewriting every zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    public class ControlScannersTimeZones : ControlModule
    {
        /// <summary>
        /// Saved settings group applied once by LoadData, which then sets it to null.
        /// </summary>
        public static DataStreamGroup mData;

        private ControlDataView cDataView;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemEdit;
        private ToolStripMenuItem menuItemRemove;
        /// <summary>
        /// Serializes the item.UpdateTimeZone calls made by the worker threads of one batch.
        /// </summary>
        private static object mLock = new object();
        private ToolStripSeparator menuItemSeparatorOne;
        private ToolStripMenuItem menuItemExport;
        private ToolStripSeparator toolStripSeparatorThree;
        private ToolStripMenuItem menuItemPrintPreview;
        private ToolStripMenuItem menuItemPrint;
        private ToolStripSeparator toolStripSeparatorTwo;
        private ToolStripMenuItem menuItemActualization;

        /// <summary>
        /// Cells waiting to be sent, mapped to the zone text each should receive. Filled by Edit,
        /// CopyCell and menuItemErease_Click, read by every worker, and emptied only in
        /// UpdateDataFinish; Dictionary.Add throws if the same cell is queued twice before that.
        /// </summary>
        private static Dictionary<DataViewCell, string> mCopies = new Dictionary<DataViewCell, string>();
        /// <summary>
        /// Value of ScannerItem.mUpdated at the last Fill, compared in ShowModule.
        /// </summary>
        private long mUpdated = 0;
        private System.ComponentModel.IContainer components = null;

        public ControlScannersTimeZones()
        {
            InitializeComponent();

            mName = "ScannersTimeZones";
            mTitle = "Strefy czasowe";
            mHelpTopicId = "40";
        }

        public override void Init()
        {
            mTemplateName = "Kontrolery - Strefy czasowe";

            cDataView.mRowSize = 45;
            // These flags allow selecting single or many cells, columns and rows; Edit acts only
            // on a cell selection.
            cDataView.mColFreeze = 0;
            cDataView.mSelCell = true;
            cDataView.mSelCells = true;
            cDataView.mSelColumn = true;
            cDataView.mSelColumns = true;
            cDataView.mSelRows = true;
            cDataView.SetPreviewKeyDown();
            cDataView.AddColumn("Kontroler/Przejście", 160, DataType.Text, SortType.Text, 0, true, false, false, Align.Center);
            cDataView.AddColumn("Poniedziałek", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Wtorek", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Środa", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Czwartek", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Piątek", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Sobota", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);
            cDataView.AddColumn("Niedziela", 80, DataType.Text, SortType.None, 0, true, false, true, Align.Center);

            // A paste through the grid calls CopyCell for each pasted cell and UpdateScanners once
            // the copy finishes, so a multi-cell paste reaches the controllers as one batch.
            cDataView.EventEdit = new EventHandler(Edit);
            cDataView.EventCopyCell += new EventDataViewCopyCell(CopyCell);
            cDataView.EventCopyCellsFinished += new EventDataViewFinished(UpdateScanners);

            LoadData();
        }

        /// <summary>
        /// Rebuilds all rows and sorts them by the first column, the only one with a sort type.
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
        /// Saved widths apply only when their count equals the 8 columns here; otherwise the
        /// default widths stay.
        /// </summary>
        private void LoadTable(DataStreamItem data)
        {
            if (cDataView.mColumns.Count != data.mValues.Count)
                return;

            for (int i = 0; i < cDataView.mColumns.Count; i++)
                cDataView.mColumns[i].mSize = data.GetInt(i);

            cDataView.UpdateColumnsSize();
        }

        /// <summary>
        /// Writes the template flag and one width per column in column order, the order LoadTable
        /// reads back.
        /// </summary>
        public override void SaveData(DataStream stream)
        {
            stream.AddGroup(mName);

            stream.AddData("Template", mTemplateActive);
            SaveTable(stream);

            stream.EndGroup();
        }

        private void SaveTable(DataStream stream)
        {
            stream.AddData("Table");

            foreach (DataViewColumn column in cDataView.mColumns)
                stream.AddValue(column.mSize);
        }

        public override void ShowModule()
        {
            base.ShowModule();

            // Rows are rebuilt only when ScannerItem.mUpdated has changed since the last fill.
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
        /// The item becomes the row's tag. Entries 1 to 6 of mTimeZoneInfo fill the first six day
        /// columns and entry 0 the last, so the cells follow the headers from Monday to Sunday;
        /// each cell also gets the matching mTimeZoneDay value.
        /// </summary>
        private void AddRow(ScannerItem item)
        {
            DataViewRow row = new DataViewRow(item);
            row.Add(item.DescriptionFull);
            row.Add(item.mTimeZoneInfo[1], ScannerItem.mTimeZoneDay[1]);
            row.Add(item.mTimeZoneInfo[2], ScannerItem.mTimeZoneDay[2]);
            row.Add(item.mTimeZoneInfo[3], ScannerItem.mTimeZoneDay[3]);
            row.Add(item.mTimeZoneInfo[4], ScannerItem.mTimeZoneDay[4]);
            row.Add(item.mTimeZoneInfo[5], ScannerItem.mTimeZoneDay[5]);
            row.Add(item.mTimeZoneInfo[6], ScannerItem.mTimeZoneDay[6]);
            row.Add(item.mTimeZoneInfo[0], ScannerItem.mTimeZoneDay[0]);

            cDataView.AddRow(row);
        }

        /// <summary>
        /// The dialog opens with the zone of the clicked cell, but its result is queued for every
        /// selected cell, so one edit can set many days and readers at once.
        /// </summary>
        private void Edit(object sender, EventArgs e)
        {
            if (cDataView.mSelection.Count == 0)
                return;

            if (cDataView.mSelectionType == ControlDataView.Sel.Cell)
            {
                ScannerItem item = (ScannerItem)cDataView.mSelectionCell.mRow.mTag;
                // The cell tag is a day number; minus one gives the index into mTimeZone and
                // mTimeZoneInfo, as UpdateScanner also uses it.
                int index = (int)cDataView.mSelectionCell.mTag - 1;
                FormTimeZone form = new FormTimeZone(item.mTimeZone[index]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    string data = form.GetData();
                    foreach (DataViewCell cell in cDataView.mSelection)
                        mCopies.Add(cell, data);

                    UpdateScanners(null);
                }
            }
        }

        /// <summary>
        /// Queues the source cell's stored zone string, not its displayed text, for the target
        /// cell.
        /// </summary>
        private void CopyCell(object sender, DataViewCell copy, DataViewCell paste)
        {
            mCopies.Add(paste, ((ScannerItem)copy.mRow.mTag).mTimeZone[(int)copy.mTag - 1]);
        }

        /// <summary>
        /// Sends nothing itself: it blocks the main form, starts the progress counter with
        /// mCopies.Count as total and hands the work to one UpdateScanner thread per active
        /// controller.
        /// </summary>
        private void UpdateScanners(object sender)
        {
            FormMain.Block();
            FormMain.ToolStripInfoTimerEnable("Aktualizuję strefę czasową ({0}/{1})", mCopies.Count);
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
                        // The thread is added to mThreads before Start, so its own Remove finds
                        // it; the lock around the loop keeps a fast thread from finding the list
                        // empty while others are still being started.
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }
                        thread.Start(scanner);
                    }
                }
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount() == 0) UpdateDataFinish();
        }

        /// <summary>
        /// Runs on a worker thread for one controller. It walks the whole of mCopies but sends only
        /// cells whose row item belongs to this controller, passing the cell's day number as is and
        /// the queued value.
        /// </summary>
        private void UpdateScanner(object data)
        {
            Scanner scanner = (Scanner)data;
            bool error = false;

            if (scanner.ConnectManager())
            {
                foreach (KeyValuePair<DataViewCell, string> copy in mCopies)
                {
                    if (((ScannerItem)copy.Key.mRow.mTag).mScanner == scanner)
                    {
                        DataViewCell cell = copy.Key;
                        ScannerItem item = (ScannerItem)cell.mRow.mTag;
                        int index = (int)cell.mTag - 1;

                        // The first refused zone stops this controller's remaining cells; cells
                        // already sent keep their new values and texts.
                        if (!scanner.SetTimeZone(item.mReader, (int)cell.mTag, copy.Value))
                        {
                            error = true;
                            break;
                        }

                        // The stored zone and cell text change only after the controller accepted
                        // the value, so a refused cell keeps its old zone and text.
                        item.SetTimeZone(index, copy.Value);
                        lock (mLock)
                        {
                            item.UpdateTimeZone(index);
                        }
                        // Only the cell text is set here; the grid is redrawn once in
                        // UpdateDataFinish.
                        cell.mText = item.mTimeZoneInfo[index];
                        FormMain.ToolStripInfoSetProgress(1);
                    }
                }
                scanner.DisconnectManager();
            }
            else error = true;

            if (error)
                Scanner.SetError(scanner);

            // The last worker to leave mThreads is the one that sees zero and runs the finish
            // method, so every worker must leave, failed or not.
            bool finish = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                finish = Scanner.mThreads.Count > 0 ? false : true;
            }

            if (finish)
                UpdateDataFinish();
        }

        /// <summary>
        /// Called from the worker thread that emptied the list; Invoke reruns it on the UI thread
        /// and waits for it to return.
        /// </summary>
        private void UpdateDataFinish()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventCallback(UpdateDataFinish));
            }
            else
            {
                mCopies.Clear();
                cDataView.UpdateData();
                FormMain.Unblock();
                FormMain.ToolStripInfoTimerDisable();

                if (!Scanner.IsSuccess())
                    MessageBox.Show("Nie wszystkie strefy czasowe zostały ustawione." + Scanner.GetErrors(),
                        "Strefy czasowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// First of the two batches behind "Aktualizuj dane": it only tests the connection of each
        /// active controller of type Control, with Scanner.GetCount(ScannerState.Control) as the
        /// progress total.
        /// </summary>
        private void ActualizationScanners()
        {
            FormMain.Block();
            FormMain.ToolStripInfoTimerEnable("Test połączenia w kontrolerach ({0}/{1})", Scanner.GetCount(ScannerState.Control));
            Scanner.InitThreads();

            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner scanner in Scanner.mList)
                {
                    if (scanner.mActive && scanner.mType == ScannerState.Control)
                    {
                        Thread thread = new Thread(ActualizationScannerTest);
                        // Monitor locks are reentrant, so this inner lock by the thread that
                        // already holds mManagerLock passes at once.
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }
                        thread.Start(scanner);
                    }
                }
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount(ScannerState.Control) == 0) ActualizationScannersTestFinish();
        }

        /// <summary>
        /// A failed test is recorded with Scanner.SetError; the thread leaves mThreads either way,
        /// and the last to leave calls ActualizationScannersTestFinish.
        /// </summary>
        private void ActualizationScannerTest(object data)
        {
            Scanner scanner = (Scanner)data;

            if (!scanner.TestConnection())
                Scanner.SetError(scanner);

            bool finish = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                finish = Scanner.mThreads.Count > 0 ? false : true;
            }

            if (finish)
                ActualizationScannersTestFinish();
        }

        /// <summary>
        /// Runs on the UI thread and ends the test batch. The rewrite batch starts only when
        /// Scanner.IsSuccess returns true; otherwise a warning is shown and nothing is sent.
        /// </summary>
        private void ActualizationScannersTestFinish()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventCallback(ActualizationScannersTestFinish));
            }
            else
            {
                cDataView.UpdateData();
                FormMain.Unblock();
                FormMain.ToolStripInfoTimerDisable();

                if (Scanner.IsSuccess())
                {
                    FormMain.Block();
                    FormMain.ToolStripInfoTimerEnable("Aktualizacja danych w kontrolerach ({0}/{1})", Scanner.GetCount(ScannerState.Control));
                    Scanner.InitThreads();

                    // The threads are added under the lock that each takes to leave the list, so
                    // none can find it empty, and end the batch, before the last one is added.
                    lock (Scanner.mManagerLock)
                    {
                        foreach (Scanner scanner in Scanner.mList)
                        {
                            if (scanner.mActive && scanner.mType == ScannerState.Control)
                            {
                                Thread thread = new Thread(ActualizationScanner);
                                lock (Scanner.mManagerLock)
                                {
                                    Scanner.mThreads.Add(thread);
                                }
                                thread.Start(scanner);
                            }
                        }
                    }
                    // Without a controller to send to no worker ends the batch, so it ends here.
                    if (Scanner.GetCount(ScannerState.Control) == 0) ActualizationScannersFinish();
                }
                else
                    MessageBox.Show("Nie można zaktualizować danych ponieważ nie ma poprawnego połączenia ze wszystkimi kontrolerami." + Scanner.GetErrors(),
                          "Aktualizacja danych", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rewrites every zone of one controller: sends "remove tz", then seven days from mTimeZone
        /// for each of its items. A failed "remove tz" is recorded but the zones are still sent,
        /// and a refused day stops only that item's remaining days; the next item is still tried.
        /// </summary>
        private void ActualizationScanner(object data)
        {
            Scanner scanner = (Scanner)data;
            bool error = false;

            if (scanner.ConnectManager())
            {
                if(!scanner.SendCommand("remove tz"))
                    error = true;
                
                foreach (ScannerItem item in scanner.mItems)
                {
                    // Day i is sent with mTimeZoneDay[i] and mTimeZone[i], the same pairing AddRow
                    // uses for display.
                    for (int i = 0; i < 7; i++)
                        if(!scanner.SetTimeZone(item.mReader, ScannerItem.mTimeZoneDay[i], item.mTimeZone[i]))
                        {
                            error = true;
                            break;
                        }
                }

                scanner.DisconnectManager();
            }
            else
                error = true;

            if (error)
                Scanner.SetError(scanner);

            bool finish = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                finish = Scanner.mThreads.Count > 0 ? false : true;
            }

            if (finish)
                ActualizationScannersFinish();
        }

        /// <summary>
        /// Ends the rewrite batch on the UI thread and reports the outcome.
        /// </summary>
        private void ActualizationScannersFinish()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventCallback(ActualizationScannersFinish));
            }
            else
            {
                cDataView.UpdateData();
                FormMain.Unblock();
                FormMain.ToolStripInfoTimerDisable();

                if (Scanner.IsSuccess())
                    MessageBox.Show("Dane zostały zaktualizowane!", "Aktualizacja danych", MessageBoxButtons.OK);
                else
                    MessageBox.Show("Nie można było zaktualizować wszystkich kontrolerów." + Scanner.GetErrors(),
                        "Aktualizacja danych", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Edit and "Ustaw pustą" are enabled only for a cell selection with a selected item.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (cDataView.mSelection.Count == 0 || cDataView.mSelectedItem == null || cDataView.mSelectedType != ControlDataView.Sel.Cell)
            {
                menuItemEdit.Enabled = false;
                menuItemRemove.Enabled = false;
            }
            else
            {
                menuItemEdit.Enabled = true;
                menuItemRemove.Enabled = true;
            }
        }

        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            Edit(sender, e);
        }

        /// <summary>
        /// After confirmation queues an empty zone for every selected cell and sends them all as
        /// one batch.
        /// </summary>
        private void menuItemErease_Click(object sender, EventArgs e)
        {
            if (cDataView.mSelection.Count == 0)
                return;

            if (MessageBox.Show(this, "Czy na pewno chcesz ustawić pustą strefę czasową?",
                "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (DataViewCell cell in cDataView.mSelection)
                    mCopies.Add(cell, "");

                UpdateScanners(null);
            }
        }

        /// <summary>
        /// Answering No cancels; otherwise the test batch starts and the rewrite follows from its
        /// finish method.
        /// </summary>
        private void menuItemActualization_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(FormMain.mInstance, "Czy na pewno chcesz aktualizawać strefy czasowe we wszystkich kontrolerach?",
                "Aktualizacja danych", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            ActualizationScanners();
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
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemActualization = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorThree = new System.Windows.Forms.ToolStripSeparator();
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
            this.menuItemRemove,
            this.menuItemSeparatorOne,
            this.menuItemExport,
            this.toolStripSeparatorTwo,
            this.menuItemActualization,
            this.toolStripSeparatorThree,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(168, 176);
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
            // menuItemRemove
            // 
            this.menuItemRemove.Image = global::PelviRel.Properties.Resources.MenuItemTemplateNew;
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuItemRemove.Size = new System.Drawing.Size(167, 22);
            this.menuItemRemove.Text = "Ustaw pustą";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemErease_Click);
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
            // menuItemActualization
            // 
            this.menuItemActualization.Image = global::PelviRel.Properties.Resources.MenuItemTask;
            this.menuItemActualization.Name = "menuItemActualization";
            this.menuItemActualization.Size = new System.Drawing.Size(167, 22);
            this.menuItemActualization.Text = "Aktualizuj dane";
            this.menuItemActualization.Click += new System.EventHandler(this.menuItemActualization_Click);
            // 
            // toolStripSeparatorThree
            // 
            this.toolStripSeparatorThree.Name = "toolStripSeparatorThree";
            this.toolStripSeparatorThree.Size = new System.Drawing.Size(164, 6);
            this.toolStripSeparatorThree.Visible = false;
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
            // ControlScannersTimeZones
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cDataView);
            this.Name = "ControlScannersTimeZones";
            this.Size = new System.Drawing.Size(640, 320);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
