/*
 * Shows every access card in a sortable grid and lets the user add, edit, free, remove, import,
 * export and print cards, and filter them by employee or virtual number. Saved column widths and
 * the active template come in through the static mData group, which LoadData reads once during
 * Init; SaveData writes them back in the same order. Removing cards and changing a card code run
 * one worker thread per controller, and each worker takes itself off Scanner.mThreads under
 * Scanner.mManagerLock. The worker that leaves the list empty calls the finish step, which runs on
 * the UI thread, unblocks the main form and reports the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

namespace PelviRel
{
    /// <summary>
    /// A module page that the main form switches to through ShowModule and HideModule, and that
    /// takes part in saving settings and in template printing.
    /// </summary>
    public class ControlCards : ControlModule
    {
        /// <summary>
        /// Settings read before this module exists; LoadData applies them once and then clears this
        /// field, so later Init calls start from defaults.
        /// </summary>
        public static DataStreamGroup mData = null;
        /// <summary>
        /// Values of Card.mUpdated and Employee.mUpdated at the last refill; ShowModule rebuilds
        /// the grid only when either has changed.
        /// </summary>
        private long mCardUpdated = 0;
        private long mEmployeeUpdated = 0;

        /// <summary>
        /// Grid whose rows each carry their Card in mTag; Edit, Free, Remove and the scanner
        /// workers take the card from there.
        /// </summary>
        private ControlDataView cDataView;

        /// <summary>
        /// Owns the context menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemEdit;
        private ToolStripMenuItem menuItemRemove;
        private ToolStripMenuItem menuItemAdd;
        private ToolStripSeparator menuItemSeparatorOne;
        private ToolStripMenuItem menuItemPrintPreview;
        private ToolStripMenuItem menuItemPrint;
        private ToolStripMenuItem menuItemExport;
        private ToolStripSeparator toolStripSeparatorTwo;
        private ToolStripSeparator toolStripSeparatorThree;
        private ToolStripMenuItem menuItemConvertNumbers;
        private ToolStripSeparator menuItemSeparatorImport;
        private ToolStripMenuItem menuItemImport;
        private OpenFileDialog openFileDialog;
        private Label labelSearch;
        private Button buttonSearchClear;
        private TextBox textBoxSearch;
        private ToolStripMenuItem menuItemFree;
        private ToolStripMenuItem menuItemAddManually;
        private ToolStripMenuItem menuItemAddUSBReader;

        public ControlCards()
        {
            InitializeComponent();
            // mName also names the group that SaveData writes.
            mName = "Cards";
            mTitle = "Karty";
            mHelpTopicId = "30";
        }

        /// <summary>
        /// Columns must be added before LoadData, because LoadTable applies saved widths only when
        /// their count matches the number of columns.
        /// </summary>
        public override void Init()
        {
            mTemplateName = "Karty";

            cDataView.mSelRows = true;
            // Column order is fixed here; AddRow, UpdateRow and GetTemplateTableData address cells
            // by the same positions 0 to 8.
            cDataView.AddColumn("Numer", 100, DataType.Text, SortType.Number, 1, true, false, false, Align.Center);
            cDataView.AddColumn("Kod", 50, DataType.Text, SortType.Number, 1, true, false, false, Align.Center);
            cDataView.AddColumn("Pracownik", 160, DataType.Custom, SortType.Text, 2, true, false, false, Align.Center);
            cDataView.AddColumn("Ost. odbicie", 140, DataType.Text, SortType.DateTime, 5, true, false, false, Align.Center);
            cDataView.AddColumn("Ost. tryb", 100, DataType.Text, SortType.Text, 6, true, false, false, Align.Center);
            cDataView.AddColumn("Ost. kontroler", 100, DataType.Text, SortType.Text, 3, true, false, false, Align.Center);
            cDataView.AddColumn("Ost. przejście", 100, DataType.Text, SortType.Text, 4, true, false, false, Align.Center);
            cDataView.AddColumn("Licz. odbić", 100, DataType.Text, SortType.Number, 7, true, false, false, Align.Center);
            cDataView.AddColumn("Licz. odbić RCP", 100, DataType.Text, SortType.Number, 8, true, false, false, Align.Center);

            // Routes the grid's edit event to the same handler as the Edit menu item.
            cDataView.EventEdit = new EventHandler(Edit);

            LoadData();
            Template.CreateMenu(this, contextMenuStrip);
        }

        /// <summary>
        /// Reads the Template and Table items and ignores any others; with no staged data the grid
        /// keeps the widths given in Init.
        /// </summary>
        public void LoadData()
        {
            if (mData == null)
                return;
            foreach (DataStreamItem data in mData.mItems)
            {
                switch (data.mName)
                {
                    case "Template":
                        data.Get(ref mTemplateActive);
                        break;
                    case "Table":
                        LoadTable(data);
                        break;
                }
            }
            mData = null;
        }

        /// <summary>
        /// Each value is a column width in column order. If the widths were saved with a different
        /// number of columns, none of them is applied, so a changed column list falls back to the
        /// defaults.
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
        /// Writes the active template and the column widths inside a group named mName, which is
        /// the layout that LoadData and LoadTable read back.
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

        /// <summary>
        /// With, for example, mCardUpdated at 4 and Card.mUpdated at 5, the grid is rebuilt and 5
        /// is stored; if neither counter moved, the current rows, filter and selection stay.
        /// </summary>
        public override void ShowModule()
        {
            base.ShowModule();
            FormMain.mInstance.SetModule(this);
            if ((mCardUpdated != Card.mUpdated) || (mEmployeeUpdated != Employee.mUpdated))
            {
                mCardUpdated = Card.mUpdated;
                mEmployeeUpdated = Employee.mUpdated;
                Fill();
            }
        }

        /// <summary>
        /// Only the card counter is brought up to date here, so card changes made while the page
        /// was visible do not cause a rebuild on the next show, but employee changes still do.
        /// </summary>
        public override void HideModule()
        {
            base.HideModule();
            mCardUpdated = Card.mUpdated;
        }

        /// <summary>
        /// Rebuilds every row from Card.mList, ignoring any search text, then sorts and repaints.
        /// </summary>
        public void Fill()
        {
            cDataView.ClearData();
            foreach (Card card in Card.mList)
                AddRow(card);
            cDataView.SortRows();
            cDataView.UpdateData();
        }

        /// <summary>
        /// The search text is lower-cased before matching. A card without an employee can match
        /// only through its virtual number; a card with one matches if either test passes.
        /// </summary>
        public void FillSearch()
        {
            cDataView.ClearData();
            string text = textBoxSearch.Text.ToLower();
            foreach (Card card in Card.mList)
                if (((card.mEmployee != null) && card.mEmployee.Search(text)) || (card.VirtualNumber.IndexOf(text) != -1))
                    AddRow(card);
            cDataView.SortRows();
            cDataView.UpdateData();
        }

        /// <summary>
        /// Cell order must follow the columns added in Init.
        /// </summary>
        private void AddRow(Card card)
        {
            DataViewRow row = new DataViewRow(card);
            row.Add(card.VirtualNumber);
            row.Add(card.Code);
            row.Add(card.EmployeeFullName);
            row.Add(card.LastDateTime);
            row.Add(card.LastEvent);
            row.Add(card.LastScanner);
            row.Add(card.LastScannerItem);
            row.Add(card.UseAccessControlCount);
            row.Add(card.UseCount);
            cDataView.AddRow(row);
        }

        /// <summary>
        /// Refreshes the cells of an existing row in place so that its position and selection are
        /// kept; indexes follow AddRow.
        /// </summary>
        private void UpdateRow(DataViewRow row, Card card)
        {
            row.mCells[0].mText = card.VirtualNumber;
            row.mCells[1].mText = card.Code;
            row.mCells[2].mText = card.EmployeeFullName;
            row.mCells[3].mText = card.LastDateTime;
            row.mCells[4].mText = card.LastEvent;
            row.mCells[5].mText = card.LastScanner;
            row.mCells[6].mText = card.LastScannerItem;
            row.mCells[7].mText = card.UseAccessControlCount;
            row.mCells[8].mText = card.UseCount;
        }

        /// <summary>
        /// Acts only when a whole row is selected. After OK the row is redrawn from the card the
        /// form returns, and the new code is sent to controllers only when the form reports that
        /// the code was set.
        /// </summary>
        private void Edit(Object sender, EventArgs e)
        {
            if (cDataView.mSelectedType == ControlDataView.Sel.Row)
            {
                FormCard form = new FormCard((Card)cDataView.mSelectedItem.mTag);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateRow(cDataView.mSelectedItem, form.mCard);
                    cDataView.DrawRow(cDataView.mSelectedItem);
                    if (form.mCardCodeSet)
                        SetCardCodeInScanners(form.mCard);
                }
            }
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // A non-empty filter is shown with a green background and enables the clear button;
            // clearing it goes back to the full list through Fill.
            textBoxSearch.BackColor = (textBoxSearch.Text != "") ? System.Drawing.Color.PaleGreen : System.Drawing.SystemColors.Control;
            buttonSearchClear.Enabled = textBoxSearch.Text != "";
            if (textBoxSearch.Text == "")
                Fill();
            else FillSearch();
        }

        private void buttonSearchClear_Click(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, which refills the grid, so nothing else is
            // needed here.
            textBoxSearch.Text = "";
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Edit needs exactly one selected row; Free and Remove need at least one.
            menuItemEdit.Enabled = cDataView.mSelection.Count == 1;
            menuItemFree.Enabled = cDataView.mSelection.Count != 0;
            menuItemRemove.Enabled = cDataView.mSelection.Count != 0;
            // The number conversion item and its separator appear only if exactly Ctrl and Alt are
            // held while the menu opens; Shift with them hides the item.
            toolStripSeparatorTwo.Visible = menuItemConvertNumbers.Visible = ((ModifierKeys == (Keys.Control | Keys.Alt)) ? true : false);
        }

        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            Edit(sender, e);
        }

        private void menuItemFree_Click(object sender, EventArgs e)
        {
            // The question uses the singular form for one selected card and the plural form
            // otherwise.
            if (MessageBox.Show(this, "Czy na pewno chcesz zwolnić " + ((cDataView.mSelection.Count == 1) ? "kartę?" : "karty?"), "Karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Each card is freed at once and its row refreshed; the selection is then cleared
                // and the grid repainted.
                foreach (DataViewRow row in cDataView.mSelection)
                {
                    ((Card)row.mTag).Free();
                    UpdateRow(row, (Card)row.mTag);
                }
                cDataView.ClearSelections();
                cDataView.UpdateData();
            }
        }

        /// <summary>
        /// Every selected card is checked before anything is removed. The first one tied to an
        /// employee or assigned to a controller stops the whole action, so no card is removed at
        /// all.
        /// </summary>
        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            foreach (DataViewRow row in cDataView.mSelection)
            {
                if (((Card)row.mTag).mEmployee != null)
                {
                    MessageBox.Show(this, "Nie można usunąć karty, która jest przypisana do pracownika!", "Karty", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (AccessControl.IsAssigned((Card)row.mTag))
                {
                    MessageBox.Show(this, "Nie można usunąć karty, która jest przypisana do kontrolera!", "Karty", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            // Confirming only starts the controller update; cards leave the database and the grid
            // later, in RemoveCardFromScannersFinish, and only if every controller succeeded.
            if (MessageBox.Show(this, "Czy na pewno chcesz usunąć " + ((cDataView.mSelection.Count == 1) ? "kartę?" : "karty?"), "Karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                RemoveCardFromScanners();
        }

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            // Only this way of adding needs at least one controller in Scanner.mList; the manual
            // and USB reader ways do not check.
            if (Scanner.mList.Count == 0)
            {
                MessageBox.Show(this, "Nie można dodać karty, ponieważ nie został zdefiniowany żaden kontroler!", "Dodaj kartę", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            FormCardAdd form = new FormCardAdd();
            form.ShowDialog();
        }

        private void menuItemAddManually_Click(object sender, EventArgs e)
        {
            FormCardAddManually form = new FormCardAddManually();
            form.ShowDialog();
        }

        private void menuItemAddUSBReader_Click(object sender, EventArgs e)
        {
            FormCardAddUSBReader form = new FormCardAddUSBReader();
            form.ShowDialog();
        }

        private void menuItemImport_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Each non-empty line of the text file is one card number; line breaks of either
                // kind split the lines and blank lines are dropped.
                StreamReader streamReader = new StreamReader(File.OpenRead(openFileDialog.FileName));
                string[] numbers = streamReader.ReadToEnd().Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                streamReader.Close();
                int numberError = 0;
                int numberRepeated = 0;
                int numberCounted = 0;
                long scannedNumber = 0;
                // Asks for the first virtual number and for whether the lines are hexadecimal;
                // cancelling ends the import before any card is added.
                FormNumber formNumber = new FormNumber("Importuj od numeru", 1, 0);
                if (formNumber.ShowDialog(this) != DialogResult.OK)
                    return;
                int virtualNumber = formNumber.GetNumber();
                bool scannedNumberHex = formNumber.NumbersHex();
                foreach (string number in numbers)
                {
                    if (scannedNumberHex)
                    {
                        if ((!long.TryParse(number, NumberStyles.HexNumber, null, out scannedNumber)) || (scannedNumber == 0))
                        {
                            numberError++;
                            continue;
                        }
                    }
                    else
                    {
                        if ((!long.TryParse(number, out scannedNumber)) || (scannedNumber == 0))
                        {
                            numberError++;
                            continue;
                        }
                    }
                    // A number that is already stored counts as repeated and is skipped; the
                    // virtual number is not used up by skipped lines.
                    if (Card.Exist(scannedNumber))
                    {
                        numberRepeated++;
                        continue;
                    }
                    Card card = new Card();
                    card.mNumber = scannedNumber;
                    // The short number is the card field of a 26-bit read, the low 16 bits of the
                    // number, as for a card read on a scanner; for an eight-digit hex line these
                    // are its digits from the fifth onward.
                    card.mNumberShort = Helper.GetNumber26Bits(scannedNumber);
                    // Virtual numbers are padded to at least three digits and go up by one for
                    // each inserted card: a start of 7 gives 007, 008 and so on, while 1234 stays
                    // 1234.
                    card.mVirtualNumber = (virtualNumber++).ToString("D3");
                    card.Insert();
                    numberCounted++;
                }
                // The grid is refilled once at the end, and the summary lists the repeated and
                // error counts only when they are non-zero.
                Fill();
                string message = "Zaimportowanych kart: " + numberCounted.ToString();
                if (numberRepeated != 0)
                    message += "\nNumery kart już znajdujące się w bazie: " + numberRepeated.ToString();
                if (numberError != 0)
                    message += "\nBłędne numery kart: " + numberError.ToString();
                MessageBox.Show(this, message, "Import kart", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void menuItemExport_Click(object sender, EventArgs e)
        {
            // The Export steps run in this order only when the user picked a file: begin, column
            // widths from the grid, title, rows, end.
            if (Export.ShowSaveFileDialog())
            {
                Export.ExcelBegin();
                Export.ExcelSetColumnsSize(cDataView);
                Export.ExcelTitle(mTitle);
                Export.ExcelDataView(cDataView);
                Export.ExcelEnd();
            }
        }

        private void menuItemConvertNumbers_Click(object sender, EventArgs e)
        {
            // The conversion runs only when the dialog returns OK and the typed text equals the
            // fixed string; cancelling returns without a message.
            FormTextBox formTextBox = new FormTextBox();
            formTextBox.SetPassword();
            if (formTextBox.ShowDialog(this) == DialogResult.OK)
            {
                if (formTextBox.GetText() != "PASSWORD_PLACEHOLDER")
                {
                    MessageBox.Show(this, "Hasło nieprawidłowe", "Karta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            else return;
            foreach (Card card in Card.mList)
            {
                // The hex text of each number has its first two characters replaced by 11, so text
                // AB1234 becomes 111234; every card is changed and stored one by one.
                card.mNumber = Helper.ConvertHexToNumber("11" + Helper.ConvertNumberToHex(card.mNumber).Substring(2));
                card.Update(Card.Base.Number);
            }
            MessageBox.Show(this, "Numery kart zostały zmienione", "Karta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void menuItemPrintPreview_Click(object sender, EventArgs e)
        {
            // Both printing items use the active template, and that template pulls its rows
            // through GetTemplateTableData.
            Template.PrintPreview(GetTemplateActiveFullname());
        }

        private void menuItemPrint_Click(object sender, EventArgs e)
        {
            Template.Print(GetTemplateActiveFullname(), false);
        }

        #region  SCANNERS

        /// <summary>
        /// Blocks the main form and starts one thread per active controller. The threads are added
        /// to the shared list under its lock, so a fast thread cannot find the list empty while
        /// others are still being queued; without an active controller the finish step runs at
        /// once.
        /// </summary>
        private void RemoveCardFromScanners()
        {
            // The message takes the running and total counts of controllers through its two
            // placeholders.
            FormMain.Block();
            FormMain.ToolStripInfoTimerEnable("Usuwam kartę z kontrolerów ({0}/{1})", Scanner.GetCount());
            Scanner.InitThreads();
            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner scanner in Scanner.mList)
                    if (scanner.mActive)
                    {
                        Thread thread = new Thread(RemoveCardFromScanner);
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }
                        thread.Start(scanner);
                    }
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount() == 0) RemoveCardFromScannersFinish();
        }

        /// <summary>
        /// Worker for one controller. It sends one removecard command per selected card with the
        /// number in upper-case hex, so 255 is sent as removecard FF. The first failed command ends
        /// the loop, the connection is still closed, and the controller is marked with an error.
        /// </summary>
        private void RemoveCardFromScanner(Object data)
        {
            Scanner scanner = (Scanner)data;
            bool error = false;
            if (scanner.ConnectManager())
            {
                foreach (DataViewRow row in cDataView.mSelection)
                    if (!scanner.SendCommand("removecard " + ((Card)row.mTag).mNumber.ToString("X")))
                    {
                        error = true;
                        break;
                    }
                scanner.DisconnectManager();
            }
            else error = true;
            if (error)
                Scanner.SetError(scanner);
            // Leaving the list and testing its size happen under one lock, so exactly one worker,
            // the one that empties the list, runs the finish step.
            bool thread_last = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                thread_last = Scanner.mThreads.Count <= 0;
            }
            if (thread_last)
                RemoveCardFromScannersFinish();
        }

        /// <summary>
        /// Workers call this from their own threads, so it re-enters itself on the UI thread
        /// through Invoke before it touches the form or the grid.
        /// </summary>
        private void RemoveCardFromScannersFinish()
        {
            if (InvokeRequired)
            {
                Invoke(new EventCallback(RemoveCardFromScannersFinish));
            }
            else
            {
                FormMain.Unblock();
                FormMain.ToolStripInfoTimerDisable();
                // Cards are deleted and their rows removed only if every controller succeeded;
                // otherwise they stay, and the message lists the controllers that failed.
                if (Scanner.IsSuccess())
                {
                    foreach (DataViewRow row in cDataView.mSelection)
                    {
                        ((Card)row.mTag).Delete();
                        cDataView.RemoveRow(row);
                    }
                    cDataView.ClearSelections();
                    cDataView.UpdateData();
                }
                else MessageBox.Show("Karta nie została usunięta na wszystkich kontrolerach." + Scanner.GetErrors(), "Karty", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Counts the controllers that hold this card; when there are none, it returns before
        /// blocking the form, because no worker would call the finish step.
        /// </summary>
        private void SetCardCodeInScanners(Card card)
        {
            int count = Scanner.GetCount(card);
            if (count == 0)
                return;
            FormMain.Block();
            FormMain.ToolStripInfoTimerEnable("Aktualizuję kod karty w kontrolerach ({0}/{1})", count);
            Scanner.InitThreads();
            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                // Threads are started only for active controllers to which the card is assigned.
                foreach (Scanner scanner in Scanner.mList)
                    if (scanner.mActive && AccessControl.IsAssigned(scanner, card))
                    {
                        Thread thread = new Thread(SetCardCodeInScanner);
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(thread);
                        }
                        thread.Start(new object[] { scanner, card });
                    }
            }
        }

        /// <summary>
        /// Sends setcard with the number in upper-case hex followed by c: and the card code; a
        /// failed connection or command marks the controller with an error.
        /// </summary>
        private void SetCardCodeInScanner(Object data)
        {
            Scanner scanner = (Scanner)((Object[])data)[0];
            Card card = (Card)((Object[])data)[1];
            bool error = false;
            if (scanner.ConnectManager())
            {
                if (!scanner.SendCommand("setcard " + card.mNumber.ToString("X") + " c:" + card.mCode))
                    error = true;
                scanner.DisconnectManager();
            }
            else error = true;
            if (error)
                Scanner.SetError(scanner);
            // As in RemoveCardFromScanner, the worker that empties the list runs the finish step.
            bool thread_last = false;
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                thread_last = (Scanner.mThreads.Count <= 0);
            }
            if (thread_last)
                SetCardCodeInScannersFinish();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, unblocks the form, and reports only a failure;
        /// success shows nothing.
        /// </summary>
        private void SetCardCodeInScannersFinish()
        {
            if (InvokeRequired)
            {
                Invoke(new EventCallback(SetCardCodeInScannersFinish));
            }
            else
            {
                FormMain.Unblock();
                FormMain.ToolStripInfoTimerDisable();
                if (Scanner.IsError())
                    MessageBox.Show("Kod Karty nie został ustawiony na wszystkich kontrolerach." + Scanner.GetErrors(), "Karty", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region  TEMPLATES

        /// <summary>
        /// The module offers no single-value template fields, so every field gives an empty string.
        /// </summary>
        public override string GetTemplateData(string data)
        {
            String test = data;
            return "";
        }

        /// <summary>
        /// Reads from the grid's current rows, so a print follows the active filter and sort order.
        /// Each placeholder maps to the cell at the same position as in AddRow, and unknown names
        /// give an empty string.
        /// </summary>
        public override string GetTemplateTableData(string table, string data, int row)
        {
            switch (data)
            {
                case "#numer": return cDataView.mRows[row].mCells[0].mText;
                case "#pracownik": return cDataView.mRows[row].mCells[2].mText;
                case "#ostOdbicie": return cDataView.mRows[row].mCells[3].mText;
                case "#ostTryb": return cDataView.mRows[row].mCells[4].mText;
                case "#liczbaOdbić": return cDataView.mRows[row].mCells[7].mText;
                default: return "";
            }
        }

        /// <summary>
        /// Accepts an index only within the current row count, which the template uses as the end
        /// of the table.
        /// </summary>
        public override bool CheckTemplateTableRow(string table, int index)
        {
            if ((index < 0) || (index >= cDataView.mRows.Count) || (cDataView.mRows.Count == 0))
                return false;
            return true;
        }

        public override String[] GetTemplateData()
        {
            return new String[] { };
        }

        /// <summary>
        /// These names must match the cases in GetTemplateTableData.
        /// </summary>
        public override String[] GetTableTemplateData(string table)
        {
            return new String[] { "#numer", "#pracownik", "#ostOdbicie", "#ostTryb", "#liczbaOdbić" };
        }

        #endregion

        #region INIT

        /// <summary>
        /// Releases the components container, and with it the context menu it owns, before the base
        /// control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the page: a grid filling most of the area with the context menu attached, and a
        /// search row along the bottom. The print items, the number conversion item and its
        /// separators start hidden, and the import dialog accepts only text files.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddManually = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddUSBReader = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFree = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorImport = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemConvertNumbers = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorThree = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.labelSearch = new System.Windows.Forms.Label();
            this.buttonSearchClear = new System.Windows.Forms.Button();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.cDataView = new PelviRel.ControlDataView();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAdd,
            this.menuItemAddManually,
            this.menuItemAddUSBReader,
            this.menuItemEdit,
            this.menuItemFree,
            this.menuItemRemove,
            this.menuItemSeparatorImport,
            this.menuItemImport,
            this.menuItemSeparatorOne,
            this.menuItemExport,
            this.toolStripSeparatorTwo,
            this.menuItemConvertNumbers,
            this.toolStripSeparatorThree,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(177, 270);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Image = global::PelviRel.Properties.Resources.MenuItemAdd;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.menuItemAdd.Size = new System.Drawing.Size(176, 22);
            this.menuItemAdd.Text = "Dodaj";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemAddManually
            // 
            this.menuItemAddManually.Image = global::PelviRel.Properties.Resources.MenuItemAdd;
            this.menuItemAddManually.Name = "menuItemAddManually";
            this.menuItemAddManually.Size = new System.Drawing.Size(176, 22);
            this.menuItemAddManually.Text = "Dodaj (ręcznie)";
            this.menuItemAddManually.Click += new System.EventHandler(this.menuItemAddManually_Click);
            // 
            // menuItemAddUSBReader
            // 
            this.menuItemAddUSBReader.Image = global::PelviRel.Properties.Resources.MenuItemAdd;
            this.menuItemAddUSBReader.Name = "menuItemAddUSBReader";
            this.menuItemAddUSBReader.Size = new System.Drawing.Size(176, 22);
            this.menuItemAddUSBReader.Text = "Dodaj (USB Reader)";
            this.menuItemAddUSBReader.Click += new System.EventHandler(this.menuItemAddUSBReader_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Image = global::PelviRel.Properties.Resources.MenuItemEdit;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(176, 22);
            this.menuItemEdit.Text = "Edytuj";
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
            // 
            // menuItemFree
            // 
            this.menuItemFree.Image = global::PelviRel.Properties.Resources.MenuItemCardFree;
            this.menuItemFree.Name = "menuItemFree";
            this.menuItemFree.Size = new System.Drawing.Size(176, 22);
            this.menuItemFree.Text = "Zwolnij";
            this.menuItemFree.Click += new System.EventHandler(this.menuItemFree_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Image = global::PelviRel.Properties.Resources.MenuItemRemove;
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.menuItemRemove.Size = new System.Drawing.Size(176, 22);
            this.menuItemRemove.Text = "Usuń";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // menuItemSeparatorImport
            // 
            this.menuItemSeparatorImport.Name = "menuItemSeparatorImport";
            this.menuItemSeparatorImport.Size = new System.Drawing.Size(173, 6);
            // 
            // menuItemImport
            // 
            this.menuItemImport.Image = global::PelviRel.Properties.Resources.MenuItemImport;
            this.menuItemImport.Name = "menuItemImport";
            this.menuItemImport.Size = new System.Drawing.Size(176, 22);
            this.menuItemImport.Text = "Importuj";
            this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
            // 
            // menuItemSeparatorOne
            // 
            this.menuItemSeparatorOne.Name = "menuItemSeparatorOne";
            this.menuItemSeparatorOne.Size = new System.Drawing.Size(173, 6);
            // 
            // menuItemExport
            // 
            this.menuItemExport.Image = global::PelviRel.Properties.Resources.MenuItemExport;
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.menuItemExport.Size = new System.Drawing.Size(176, 22);
            this.menuItemExport.Text = "Eksportuj";
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // toolStripSeparatorTwo
            // 
            this.toolStripSeparatorTwo.Name = "toolStripSeparatorTwo";
            this.toolStripSeparatorTwo.Size = new System.Drawing.Size(173, 6);
            this.toolStripSeparatorTwo.Visible = false;
            // 
            // menuItemConvertNumbers
            // 
            this.menuItemConvertNumbers.Image = global::PelviRel.Properties.Resources.MenuItemTask;
            this.menuItemConvertNumbers.Name = "menuItemConvertNumbers";
            this.menuItemConvertNumbers.Size = new System.Drawing.Size(176, 22);
            this.menuItemConvertNumbers.Text = "Konwertuj numery";
            this.menuItemConvertNumbers.Visible = false;
            this.menuItemConvertNumbers.Click += new System.EventHandler(this.menuItemConvertNumbers_Click);
            // 
            // toolStripSeparatorThree
            // 
            this.toolStripSeparatorThree.Name = "toolStripSeparatorThree";
            this.toolStripSeparatorThree.Size = new System.Drawing.Size(173, 6);
            this.toolStripSeparatorThree.Visible = false;
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Image = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
            this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrintPreview.Name = "menuItemPrintPreview";
            this.menuItemPrintPreview.Size = new System.Drawing.Size(176, 22);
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
            this.menuItemPrint.Size = new System.Drawing.Size(176, 22);
            this.menuItemPrint.Text = "Drukuj";
            this.menuItemPrint.Visible = false;
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "txt";
            this.openFileDialog.Filter = "Karty|*.txt";
            this.openFileDialog.Title = "Import kart";
            // 
            // labelSearch
            // 
            this.labelSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSearch.Location = new System.Drawing.Point(6, 300);
            this.labelSearch.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(60, 13);
            this.labelSearch.TabIndex = 18;
            this.labelSearch.Text = "Wyszukaj";
            this.labelSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonSearchClear
            // 
            this.buttonSearchClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearchClear.Enabled = false;
            this.buttonSearchClear.Image = global::PelviRel.Properties.Resources.MenuItemRemove;
            this.buttonSearchClear.Location = new System.Drawing.Point(616, 296);
            this.buttonSearchClear.Name = "buttonSearchClear";
            this.buttonSearchClear.Size = new System.Drawing.Size(22, 22);
            this.buttonSearchClear.TabIndex = 17;
            this.buttonSearchClear.UseVisualStyleBackColor = true;
            this.buttonSearchClear.Click += new System.EventHandler(this.buttonSearchClear_Click);
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textBoxSearch.Location = new System.Drawing.Point(69, 297);
            this.textBoxSearch.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(544, 20);
            this.textBoxSearch.TabIndex = 16;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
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
            this.cDataView.Size = new System.Drawing.Size(634, 290);
            this.cDataView.TabIndex = 9;
            // 
            // ControlCards
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSearch);
            this.Controls.Add(this.buttonSearchClear);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.cDataView);
            this.Name = "ControlCards";
            this.Size = new System.Drawing.Size(640, 320);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
