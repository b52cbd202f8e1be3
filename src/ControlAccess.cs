/*
 * Shows a grid of cards against the readers of each active scanner, and sends changed access
 * rights to the scanners on worker threads. The rows come from mCards, which the group selector,
 * the card-type combo box and ShowModule fill. Fill and AddCard must walk the scanners and their
 * items in the same order, so that each cell lines up with its column. Menu actions and cell edits
 * queue cell-to-value pairs in mCopies; SetCardsScanner then starts one thread per active scanner,
 * and the last thread to leave Scanner.mThreads runs the finish step on the UI thread, which
 * clears the queue. The full update runs this pattern twice over controller scanners: first a
 * connection test, then, only if that succeeded, a batch that resends time zones and every shown
 * cell. Column widths and the template choice are saved to and restored from a DataStream group
 * named by mName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
	public class ControlAccess : ControlModule
	{
		/// <summary>
		/// Shared by every worker thread so that only one of them at a time inserts or updates an
		/// AccessControl record.
		/// </summary>
		private static object mLock = new object();
		/// <summary>
		/// Saved settings handed in before Init; LoadData reads them once and then sets this to
		/// null.
		/// </summary>
		public  static DataStreamGroup          mData   = null;
		/// <summary>
		/// The pending batch: each cell paired with the value to send, either "0", "1" or a time
		/// zone name. Dictionary.Add throws if a cell is queued twice before the finish step clears
		/// the dictionary.
		/// </summary>
		private static Dictionary<DataViewCell, string> mCopies = new Dictionary<DataViewCell, string>();
		private ControlGroup                    cGroup  = new ControlGroup();
		private ControlDataView                 cDataView;
		private ContextMenuStrip                contextMenuStrip;
		private ToolStripMenuItem               menuItemAuthorize;
		private ToolStripMenuItem               menuItemUnauthorize;
		private ToolStripSeparator              menuItemSeparatorFirst;
		private ToolStripMenuItem               menuItemActualization;
		private ToolStripMenuItem               menuItemAuthorizeLimit;
		private ToolStripMenuItem               menuItemUpdate;
		private Button                          buttonGroup;
		private Label                           labelGroup;
		private ComboBox                        comboBoxCardsType;
		private Label                           labelCardsType;
		private Label                           labelSelectedCards;
		private Label                           labelSearch;
		private Button                          buttonSearchClear;
		private TextBox                         textBoxSearch;
		private IContainer                      components  = null;
		/// <summary>
		/// Cards that Fill and FillSearch turn into rows.
		/// </summary>
		private List<Card>                      mCards      = new List<Card>();
		private List<Scanner>                   mScanners   = new List<Scanner>();
		/// <summary>
		/// Copies of the static mUpdated counters as they stood the last time this module was
		/// shown; ShowModule compares them to see what changed.
		/// </summary>
		private long                            mEmployeeUpdated    = 0;
		private long                            mScannerUpdated     = 0;
		private long                            mCardUpdated        = 0;
		private long                            mGroupUpdated       = 0;
		private long                            mTimeZoneCodeUpdated= 0;

		public ControlAccess() : base()
		{
			InitializeComponent();

			// mName also names the group that SaveData writes.
			mName           = "AccessControl";
			mTitle          = "Kontrola dostępu";
			mHelpTopicId    = "40";
		}

		public override void Init()
		{
			mTemplateName = "Kontrola dostępu";
			// Moving the combo box from no selection to index 0 raises SelectedIndexChanged, so
			// the assigned cards are loaded and Fill builds the columns before LoadData restores
			// their widths.
			comboBoxCardsType.SelectedIndex = 0;

			cDataView.mHeadSize         = 30;
			cDataView.mSelCell          = true;
			cDataView.mSelCells         = true;
			cDataView.mSelColumn        = true;
			cDataView.mSelColumns       = true;
			cDataView.mSelRows          = true;
            cDataView.SetPreviewKeyDown();
			cDataView.EventEditCell     += new EventDataViewEditCell(EditCell);
			cDataView.EventSelectionFinished += EventSelectionFinished;
			cDataView.EventCopyCell     += new EventDataViewCopyCell(CopyCell);
			cDataView.EventCopyCellsFinished += new EventDataViewFinished(CopyCellsFinished);

			cGroup.Init(this, buttonGroup);
			cGroup.EventSelect += new EventGroupSelect(SelectedGroup);
			cGroup.Fill();

			LoadData();
		}

		private void EventSelectionFinished(object sender)
		{
			// The label shows the count only when it is above zero, and is cleared otherwise.
			int rows = cDataView.GetSelectedRow();
			labelSelectedCards.Text = (rows > 0 ? "Zaznaczono kart: " + rows.ToString() : "");
		}

		public void LoadData()
		{
			if (mData == null) return;
			foreach (DataStreamItem item in mData.mItems)
			{
				switch (item.mName)
				{
					case "Template"   : item.Get(ref mTemplateActive);      break;
					case "Table"      : LoadTable(item);                    break;
				}
			}
			// Cleared so that a second call restores nothing.
			mData = null;
		}

		private void LoadTable(DataStreamItem data)
		{
			// Widths are matched by position, so they are applied only when the saved count equals
			// the current column count. If a scanner item was added since the save, say 5 saved
			// against 6 now, the saved widths are ignored.
			if (cDataView.mColumns.Count != data.mValues.Count) return;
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

		private void SaveTable(DataStream stream)
		{
			// One value per column, in column order; LoadTable reads them back by the same index.
			stream.AddData("Table");
            foreach (DataViewColumn column in cDataView.mColumns)
				stream.AddValue(column.mSize);
		}

		public override void ShowModule()
		{
			base.ShowModule();
			// Each class keeps a static counter, and a mismatch with the copy kept here means its
			// data changed while the module was hidden.
			if (mGroupUpdated != Group.mUpdated)
			{
				mGroupUpdated = Group.mUpdated;
				cGroup.UpdateData();
			}
			if ((mEmployeeUpdated != Employee.mUpdated) || 
                (mScannerUpdated != Scanner.mUpdated) ||
                (mCardUpdated != Card.mUpdated))
            {
				mEmployeeUpdated = Employee.mUpdated;
				mScannerUpdated  = Scanner.mUpdated;
				mCardUpdated     = Card.mUpdated;
				// Any change to employees, scanners or cards clears the group selection and falls
				// back to the free cards.
				cGroup.ClearSelecion();
				SetCardsFree();
			}
			// A changed time zone code alters what cells show, so the grid is rebuilt.
			if (mTimeZoneCodeUpdated != TimeZone.mUpdatedCode)
			{
				mTimeZoneCodeUpdated = TimeZone.mUpdatedCode;
				Fill();
			}
			cGroup.Select();
			FormMain.mInstance.SetModule(this);
		}

		public override void HideModule()
		{
			base.HideModule();
		}

		private void SelectedGroup(object sender, Group group)
		{
			SetCardsAssigned(group);
			Fill();
		}

		private void SetCardsFree()
		{
			mCards.Clear();
			foreach (Card card in Card.mList)
				if (card.mEmployee == null)
					mCards.Add(card);
		}

		private void SetCardsAssigned(Group group)
		{
			mCards.Clear();
			List<Employee> employees = Group.GetEmployees(group);
			foreach (Employee employee in employees)
				foreach (Card card in employee.mCards)
					if (mCards.IndexOf(card) == -1)
						mCards.Add(card);
		}

		private void SetCardsAll()
		{
			mCards.Clear();
			foreach (Card card in Card.mList)
				mCards.Add(card);
		}

		private void Fill()
		{
			// Column 0 holds the card and is sorted by its integer tag; each further column is one
			// item of an active scanner and carries that ScannerItem as its tag, which the batch
			// code reads back.
			cDataView.Clear();
			cDataView.AddColumn("Karta"  , 160, DataType.Text, SortType.TagInt, 0, true, false, false, Align.Left);

			if (Scanner.mList.Count > 0)
				cDataView.mColFreeze     = 0;

			DataViewColumn column = null;
			foreach (Scanner scanner in Scanner.mList)
			{
                if (!scanner.mActive) //aktywne
                    continue;
				foreach (ScannerItem item in scanner.mItems)
				{
					column = new DataViewColumn(scanner.Description + "\n" + item.mDescription, 60, DataType.Mixed, SortType.None, 1, true, true, true, Align.Center, Align.Center, null);
					column.mTag = item;
					cDataView.AddColumn(column);
				}
			}

			foreach (Card card in mCards)
				AddCard(card);

			cDataView.SortRows();
			cDataView.UpdateData();
		}

		private void FillSearch()
		{
			cDataView.ClearData();
			// Lower-cased once; the column set is kept and only the rows are rebuilt from mCards.
			string txt = textBoxSearch.Text.ToLower();
			foreach (Card card in mCards)
				if ((card.mEmployee != null && card.mEmployee.Search(txt)) || (card.VirtualNumber.IndexOf(txt) != -1))
				    AddCard(card);

			cDataView.SortRows();
			cDataView.UpdateData();
		}

		private void AddCard(Card card)
		{
			DataViewRow row = new DataViewRow(card);
			row.mTag  = card;
			// The text joins the virtual number, the code in brackets if one is set, and the
			// employee's name. For example, number "0012" with code "AB" shows "0012 [AB] -
			// <name>" with sort key 12. int.Parse throws if mVirtualNumber is not numeric.
			row.Add(card.mVirtualNumber + (card.mCode != "" ? " [" + card.mCode + "]" : "") + (card.mEmployee != null ? " - " + card.mEmployee.FullName : ""), int.Parse(card.mVirtualNumber));

			foreach (Scanner scanner in Scanner.mList)
			{
                if (!scanner.mActive) //aktywne
                    continue;
				// Readers are numbered from 1, while the reader array in AccessControl starts at
				// 0, hence mReader - 1.
				AccessControl access = AccessControl.Get(card, scanner);

				foreach (ScannerItem item in scanner.mItems)
					row.Add(access.GetAuthorize(item.mReader - 1), access);
			}

			cDataView.AddRow(row);
		}

		private void SetCards(string authorize)
		{
			// Cell selection queues each chosen cell; Column queues that column's cell in every
			// row; Row queues each reader column, skipping the card column at index 0, for each
			// chosen row. For example, 2 rows and 3 reader columns give 6 entries.
			switch (cDataView.mSelectionType)
			{
				case ControlDataView.Sel.Cell   :
					foreach (DataViewCell cell in cDataView.mSelection)
						mCopies.Add(cell, authorize);
					break;
				case ControlDataView.Sel.Column :
					foreach(DataViewColumn column in cDataView.mSelection)
						foreach (DataViewRow row in cDataView.mRows)
							mCopies.Add(row.mCells[column.mIndex], authorize);
					break;
				case ControlDataView.Sel.Row    :
					ScannerItem item = null;
					foreach (DataViewColumn column in cDataView.mColumns)
                    {
						if (column.mIndex <= 0) //karta
							continue;

						item = (ScannerItem)column.mTag;

						foreach (DataViewRow row in cDataView.mSelection)
							mCopies.Add(row.mCells[column.mIndex], authorize);
					}
					break;
			}
			SetCardsScanner();
		}

		private void SetCardsScanner()
		{
			FormMain.Block();
			// The progress text counts against the number of queued cells; each worker advances it
			// by one per stored cell.
			FormMain.ToolStripInfoTimerEnable("Uprawniam karty ({0}/{1})", mCopies.Count);
			Scanner.InitThreads();
            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner scanner in Scanner.mList)
                {
                    if (!scanner.mActive) //aktywne
                        continue;
					Thread thread = new Thread(new ParameterizedThreadStart(SetCardsScanner));
					// This inner lock re-enters the one this thread already holds, because a
					// Monitor lock may be taken again by its owner.
					lock (Scanner.mManagerLock)
					{
						Scanner.mThreads.Add(thread);
					}
					thread.Start(scanner);
				}
            }
            // Without a controller to send to no worker ends the batch, so it ends here.
            if (Scanner.GetCount() == 0) SetCardsScannersFinish();
		}

		private void SetCardsScanner(object data)
		{
			// Runs on a worker thread, and handles only the queued cells whose column belongs to
			// this scanner. mCopies is only read here, and it stays unchanged until the finish
			// step clears it after every worker has left.
			Scanner scanner = (Scanner)data;
			bool    error   = false;
			if (scanner.ConnectManager())
			{
				foreach (KeyValuePair<DataViewCell, string> pair in mCopies)
					if (((ScannerItem)pair.Key.mColumn.mTag).mScanner == scanner)
				{
					DataViewCell   cell = pair.Key;
					Card           card = (Card)cell.mRow.mTag;
					ScannerItem    item = (ScannerItem)cell.mColumn.mTag;
					AccessControl  access = (AccessControl)cell.mTag;

					// The first failed send stops this scanner's loop; cells sent before it are
					// already stored and shown.
					if (!scanner.SetCard(card.mNumber, item.mReader, pair.Value, card.Code))
                    {
						error = true;
						break;
					}
					// The in-memory value changes before the record is written, so Insert or
					// Update stores the new value. A record with mId 0 has not been stored yet, so
					// it is inserted; otherwise only this reader's slot is updated.
					access.mReaders[item.mReader - 1] = pair.Value;

					lock (mLock)
					{
						if (access.mId == 0)
							access.Insert();
						else
							access.Update(item.mReader - 1);
					}
					// "0" and "1" are shown as they are, while a time zone name is shown as that
					// zone's code.
					cell.mText = pair.Value == "0" || pair.Value == "1" ? pair.Value : TimeZone.GetByName(pair.Value).mCode;

					FormMain.ToolStripInfoSetProgress(1);
				}
				scanner.DisconnectManager();
			}
			else error = true;
			if (error)
				Scanner.SetError(scanner);

			bool liveState = false;
			lock (Scanner.mManagerLock)
			{
				// Leaving the list and reading its count happen under one lock, so exactly one
				// worker sees the list empty and runs the finish step.
				Scanner.mThreads.Remove(Thread.CurrentThread);
				liveState = Scanner.mThreads.Count <= 0;
			}
			if (liveState)
				SetCardsScannersFinish();
		}

		private void SetCardsScannersFinish()
		{
			// Workers call this off the UI thread, so the call is marshalled with Invoke before it
			// touches the form or the queue.
			if (this.InvokeRequired) {
				this.Invoke(new EventCallback(SetCardsScannersFinish));
				return;
			}
			// Emptying the queue here lets the next batch add the same cells again without Add
			// throwing.
			mCopies.Clear();
			FormMain.Unblock();
			FormMain.ToolStripInfoTimerDisable();
			if (!Scanner.IsSuccess())
				MessageBox.Show("Nie wszystkie karty zostały zaktualizowane." + Scanner.GetErrors(), "Strefy czasowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

        private void comboBoxCardsType_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (comboBoxCardsType.SelectedIndex)
			{
				// Index 0 shows the cards of the selected group, 1 the free cards and 2 all cards;
				// only index 0 uses the group button.
				case 0: SetCardsAssigned(cGroup.mSelected);	break;
				case 1: SetCardsFree();						break;
				case 2: SetCardsAll();						break;
			}
			buttonGroup.Enabled = (comboBoxCardsType.SelectedIndex == 0);
			Fill();
		}

		private void EditCell(object sender, DataViewCell cell, string data)
		{
			// Toggles one cell: a cell showing "1" becomes "0", and any other value, "0" or a time
			// zone code, becomes "1". The edit is then sent as a batch of one.
			if (cDataView.mSelectedData != 1)
				return;
			mCopies.Add(cell, cell.mText != "1" ? "1" : "0");
			SetCardsScanner();
		}

		private void CopyCell(object sender, DataViewCell copy, DataViewCell paste)
		{
			// The cell shows a time zone by its code; the value sent and stored is the one kept
			// for the copied reader, "0", "1" or the time zone's name.
			mCopies.Add(paste, ((AccessControl)copy.mTag).mReaders[((ScannerItem)copy.mColumn.mTag).mReader - 1]);
		}

		private void CopyCellsFinished(object sender)
		{
			SetCardsScanner();
		}

		private void textBoxSearch_TextChanged(object sender, EventArgs e)
		{
			// An empty search box restores the full grid with Fill; any text filters the rows that
			// mCards already holds.
			textBoxSearch.BackColor      = (textBoxSearch.Text != "" ? Color.PaleGreen : SystemColors.Control);
			buttonSearchClear.Enabled    = (textBoxSearch.Text != "");
			if (textBoxSearch.Text == "")
				 Fill();
			else FillSearch();
		}

		private void buttonSearchClear_Click(object sender, EventArgs e)
		{
			textBoxSearch.Text = "";
		}

		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// The time zone submenu is rebuilt each time the menu opens, so its entries match the
			// current TimeZone.mList. It is cleared first so that entries do not pile up, and it
			// is hidden when there are no zones.
			menuItemActualization.Enabled = cGroup.mSelected.IsAny();

			if (cDataView.mSelectionType != ControlDataView.Sel.None)
			{
				menuItemAuthorize.Enabled       = true;
                menuItemAuthorizeLimit.Enabled  = true;
				menuItemUnauthorize.Enabled     = true;
				ToolStripMenuItem item = null; 

				//Czyści pozycje
				menuItemAuthorizeLimit.DropDownItems.Clear();
				//sprawdzenie czy strefa czasowa istnieje
				if (TimeZone.mList.Count > 0)
				{
					menuItemAuthorizeLimit.Visible = true;
					//Tworzenie pozycji w menu Uprawnienie ze strefa czasową
					foreach (TimeZone timeZone in TimeZone.mList)
					{
						item = new ToolStripMenuItem(timeZone.DescriptionMenu, Properties.Resources.MenuItemEdit, new EventHandler(menuItemAuthorizeTimeZone_Click));
						// Tworzy jako tag obiekt strefa czasowa
						item.Tag = timeZone;
						//dodaje do menu
						menuItemAuthorizeLimit.DropDownItems.Add(item);
					}
				}
				else
					menuItemAuthorizeLimit.Visible = false;
			}
			else
			{
				menuItemAuthorize.Enabled       = false;
				menuItemAuthorizeLimit.Enabled  = false;
				menuItemUnauthorize.Enabled     = false;
			}
		}

		private void menuItemAuthorize_Click(object sender, EventArgs e)
		{
			SetCards("1");
		}

		private void menuItemUnauthorize_Click(object sender, EventArgs e)
		{
			SetCards("0");
		}

		private void menuItemAuthorizeTimeZone_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			SetCards(((TimeZone)item.Tag).mName);
		}

		/// <summary>
		/// First phase of the full update: a connection test runs on each active controller, one
		/// thread apiece; ActualizationScannersTestFinish runs when the last test has ended.
		/// </summary>
		private void menuItemActualization_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(FormMain.mInstance, "Czy na pewno chcesz aktualizawać uprawnienia wszystkich kart we kontrolerach?", "Aktualizacja uprawnień", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			FormMain.Block();
			FormMain.ToolStripInfoTimerEnable("Test połączenia w kontrolerach ({0}/{1})", Scanner.GetCount(ScannerState.Control));
			Scanner.InitThreads();
			// The threads are added under the lock that each takes to leave the list, so none
			// can find it empty, and end the batch, before the last one is added.
			lock (Scanner.mManagerLock)
			{
				foreach (Scanner scanner in Scanner.mList)
                {
                    if (!scanner.mActive) //aktywne
                        continue;
                    if (scanner.mType != ScannerState.Control) //tylko kontrolery
                        continue;
					Thread thread = new Thread(new ParameterizedThreadStart(ActualizationScannerTest));
					lock (Scanner.mManagerLock)
					{
						Scanner.mThreads.Add(thread);
					}
					thread.Start(scanner);
				}
			}
			// Without a controller to send to no worker ends the batch, so it ends here.
			if (Scanner.GetCount(ScannerState.Control) == 0) ActualizationScannersTestFinish();
		}

		private void ActualizationScannerTest(object data)
		{
			Scanner scanner = (Scanner)data;
			// A failed test is recorded with Scanner.SetError, which Scanner.IsSuccess then
			// reflects in the finish step.
			if (!scanner.TestConnection())
				Scanner.SetError(scanner);

			bool liveState = false;
			lock (Scanner.mManagerLock)
			{
				Scanner.mThreads.Remove(Thread.CurrentThread);
				liveState = Scanner.mThreads.Count <= 0;
			}
			if (liveState)
				ActualizationScannersTestFinish();
		}

		private void ActualizationScannersTestFinish()
		{
			if (this.InvokeRequired) {
				this.Invoke(new EventCallback(ActualizationScannersTestFinish));
				return;
			}
			cDataView.UpdateData();
			FormMain.Unblock();
			FormMain.ToolStripInfoTimerDisable();
			// The data batch starts only when Scanner.IsSuccess holds after the tests; otherwise
			// the errors are listed and nothing is sent.
			if (Scanner.IsSuccess())
			{
				FormMain.Block();
				FormMain.ToolStripInfoTimerEnable("Aktualizacja danych w kontrolerach ({0}/{1})", Scanner.GetCount(ScannerState.Control));
				Scanner.InitThreads();
				// The threads are added under the lock that each takes to leave the list, so none
				// can find it empty, and end the batch, before the last one is added.
				lock (Scanner.mManagerLock)
				{
					foreach (Scanner scanner in Scanner.mList)
                    {
                        if (!scanner.mActive) //aktywne
                            continue;
                        if (scanner.mType != ScannerState.Control) //tylko kontrolery
                            continue;
						Thread thread = new Thread(new ParameterizedThreadStart(ActualizationScanner));
						lock (Scanner.mManagerLock)
						{
							Scanner.mThreads.Add(thread);
						}
						thread.Start(scanner);
					}
				}
				// Without a controller to send to no worker ends the batch, so it ends here.
				if (Scanner.GetCount(ScannerState.Control) == 0) ActualizationScannersFinish();
			}
			else
				MessageBox.Show("Nie można zaktualizować danych ponieważ nie ma poprawnego połączenia ze wszystkimi kontrolerami." + Scanner.GetErrors(), "Aktualizacja danych", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void ActualizationScanner(object data)
		{
			Scanner scanner = (Scanner)data;
			bool    error = false;
			if (scanner.ConnectManager())
			{
				// A failed command marks the scanner as failed, but the time zones and cards are
				// still sent.
				if (!scanner.SendCommand("remove c,tzc"))
					error = true;

				foreach (TimeZone timeZone in TimeZone.mList)
                {
					// Each non-empty zone entry is sent with its position numbered from 1; a
					// failure stops only the current zone, and the next zone is still tried.
					for (int i = 0; i < timeZone.mZone.Length; i++)
                        if (timeZone.mZone[i] != "" && !scanner.SetTimeZoneCard(timeZone.mName, i + 1, timeZone.mZone[i]))
						{
							error = true;
							break;
						}
				}

				// The cards are taken from the rows the grid holds now. Only cells tagged with an
				// AccessControl for this scanner are sent, and a failure stops only the current
				// row.
				foreach (DataViewRow row in cDataView.mRows)
				{
					Card card = (Card)row.mTag;
					foreach (DataViewCell cell in row.mCells)
						if (cell.mTag is AccessControl)
					{
						AccessControl access = (AccessControl)cell.mTag;
						if (access.mScanner != scanner)
							continue;
						ScannerItem item = (ScannerItem)cell.mColumn.mTag;
						if (!scanner.SetCard(card.mNumber, item.mReader, access.mReaders[item.mReader - 1], card.Code))
						{
							error = true;
							break;
						}
					}
				}
				scanner.DisconnectManager();
			}
			else error = true;
			if (error)
				Scanner.SetError(scanner);

			bool liveState = false;
			lock (Scanner.mManagerLock)
			{
				Scanner.mThreads.Remove(Thread.CurrentThread);
				liveState = Scanner.mThreads.Count <= 0;
			}

			if (liveState)
				ActualizationScannersFinish();
		}

		private void ActualizationScannersFinish()
		{
			if (this.InvokeRequired) {
				this.Invoke(new EventCallback(ActualizationScannersFinish));
				return;
			}
			cDataView.UpdateData();
			FormMain.Unblock();
			FormMain.ToolStripInfoTimerDisable();
			if (Scanner.IsSuccess())
				MessageBox.Show("Dane zostały zaktualizowane!", "Aktualizacja danych", MessageBoxButtons.OK);
			else
				MessageBox.Show("Nie można było zaktualizować wszystkich kontrolerów." + Scanner.GetErrors(), "Aktualizacja danych", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void menuItemUpdate_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(FormMain.mInstance, "Czy na pewno chcesz aktualizawać dane uprawnień kart?", "Aktualizacja danych", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			// Reloads the access records, then rebuilds the grid from them.
			AccessControl.Select();
			Fill();
		}

		public override string GetTemplateData(string data)
		{
			return "";
		}

		public override string GetTemplateTableData(string table, string data, int row)
		{
			// Every template field returns an empty string, whether the row is in range or not.
			if (row >= cDataView.mRows.Count)
				return "";
			return "";
		}

		public override string GetTemplateTableSummary(string table, string data)
		{
			if (cDataView.mRowSummary == null)
				return "";
			return "";
		}

		public override bool CheckTemplateTableRow(string table, int index)
		{
			// True only for an index inside the current rows.
			if (index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0)
				return false;
			return true;
		}

		public override string[]     GetTemplateData()
		{
			// Names of the fields this module offers to templates.
			return new string[] {"#grupa", "#miesiąc", "#rok"};
		}

		public override string[]     GetTableTemplateData(string table)
		{
		    return new string[] {""};
		}

		public override bool         CheckTemplateTableData(string table, string data)
		{
		    return true;
		}

		public override bool         HaveTemplateTableSummary()
		{
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child controls. The grid gets contextMenuStrip as its menu, and its Opening
		/// handler sets which items are enabled each time the menu is shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.components             = new Container();
			this.contextMenuStrip       = new ContextMenuStrip(this.components);
			this.menuItemAuthorize      = new ToolStripMenuItem();
			this.menuItemAuthorizeLimit = new ToolStripMenuItem();
			this.menuItemUnauthorize    = new ToolStripMenuItem();
			this.menuItemSeparatorFirst = new ToolStripSeparator();
			this.menuItemActualization  = new ToolStripMenuItem();
			this.menuItemUpdate         = new ToolStripMenuItem();
			this.labelSearch            = new Label();
			this.buttonSearchClear      = new Button();
			this.textBoxSearch          = new TextBox();
			this.labelSelectedCards     = new Label();
			this.labelCardsType         = new Label();
			this.comboBoxCardsType      = new ComboBox();
			this.buttonGroup            = new Button();
			this.labelGroup             = new Label();
			this.cDataView              = new ControlDataView();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// contextMenuStrip
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.menuItemAuthorize,
				this.menuItemAuthorizeLimit,
				this.menuItemUnauthorize,
				this.menuItemSeparatorFirst,
				this.menuItemActualization,
				this.menuItemUpdate});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new Size(209, 142);
			this.contextMenuStrip.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
			// menuItemAuthorize
			this.menuItemAuthorize.Image = Properties.Resources.MenuItemChecked;
			this.menuItemAuthorize.Name = "menuItemAuthorize";
			this.menuItemAuthorize.Size = new Size(208, 22);
			this.menuItemAuthorize.Text = "Uprawnij";
			this.menuItemAuthorize.TextDirection = ToolStripTextDirection.Horizontal;
			this.menuItemAuthorize.Click += new EventHandler(this.menuItemAuthorize_Click);
			// menuItemAuthorizeLimit
			this.menuItemAuthorizeLimit.Image = Properties.Resources.MenuItemChecked;
			this.menuItemAuthorizeLimit.Name = "menuItemAuthorizeLimit";
			this.menuItemAuthorizeLimit.Size = new Size(208, 22);
			this.menuItemAuthorizeLimit.Text = "Uprawnij (strefa czasowa)";
			this.menuItemAuthorizeLimit.TextDirection = ToolStripTextDirection.Horizontal;
			this.menuItemAuthorizeLimit.Visible = false;
			// menuItemUnauthorize
			this.menuItemUnauthorize.Image = Properties.Resources.MenuItemRemove;
			this.menuItemUnauthorize.Name = "menuItemUnauthorize";
			this.menuItemUnauthorize.Size = new Size(208, 22);
			this.menuItemUnauthorize.Text = "Anuluj uprawnienie";
			this.menuItemUnauthorize.Click += new EventHandler(this.menuItemUnauthorize_Click);
			// menuItemSeparatorFirst
			this.menuItemSeparatorFirst.Name = "menuItemSeparatorFirst";
			this.menuItemSeparatorFirst.Size = new Size(205, 6);
			// menuItemActualization
			this.menuItemActualization.Image = Properties.Resources.MenuItemTask;
			this.menuItemActualization.Name = "menuItemActualization";
			this.menuItemActualization.Size = new Size(208, 22);
			this.menuItemActualization.Text = "Aktualizuj uprawnienia";
			this.menuItemActualization.Visible = false;
			this.menuItemActualization.Click += new EventHandler(this.menuItemActualization_Click);
			// menuItemUpdate
			this.menuItemUpdate.Image = Properties.Resources.MenuItemTask;
			this.menuItemUpdate.Name = "menuItemUpdate";
			this.menuItemUpdate.Size = new Size(208, 22);
			this.menuItemUpdate.Text = "Aktualizuj dane";
			this.menuItemUpdate.Click += new EventHandler(this.menuItemUpdate_Click);
			// labelSearch
			this.labelSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.labelSearch.Location = new Point(6, 300);
			this.labelSearch.Margin = new Padding(5, 5, 0, 5);
			this.labelSearch.Name = "labelSearch";
			this.labelSearch.Size = new Size(60, 13);
			this.labelSearch.TabIndex = 70;
			this.labelSearch.Text = "Wyszukaj";
			this.labelSearch.TextAlign = ContentAlignment.MiddleRight;
			// buttonSearchClear
			this.buttonSearchClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonSearchClear.Enabled = false;
			this.buttonSearchClear.Image = Properties.Resources.MenuItemRemove;
			this.buttonSearchClear.Location = new Point(616, 296);
			this.buttonSearchClear.Name = "buttonSearchClear";
			this.buttonSearchClear.Size = new Size(22, 22);
			this.buttonSearchClear.TabIndex = 69;
			this.buttonSearchClear.UseVisualStyleBackColor = true;
			this.buttonSearchClear.Click += new EventHandler(this.buttonSearchClear_Click);
			// textBoxSearch
			this.textBoxSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxSearch.BackColor = SystemColors.Control;
			this.textBoxSearch.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.textBoxSearch.Location = new Point(69, 297);
			this.textBoxSearch.Margin = new Padding(3, 3, 0, 3);
			this.textBoxSearch.Name = "textBoxSearch";
			this.textBoxSearch.Size = new Size(544, 20);
			this.textBoxSearch.TabIndex = 68;
			this.textBoxSearch.TextChanged += new EventHandler(this.textBoxSearch_TextChanged);
			// labelSelectedCards
			this.labelSelectedCards.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelSelectedCards.Location = new Point(436, 3);
			this.labelSelectedCards.Name = "labelSelectedCards";
			this.labelSelectedCards.Size = new Size(201, 23);
			this.labelSelectedCards.TabIndex = 67;
			this.labelSelectedCards.TextAlign = ContentAlignment.MiddleRight;
			// labelCardsType
			this.labelCardsType.Location = new Point(252, 9);
			this.labelCardsType.Margin = new Padding(5);
			this.labelCardsType.Name = "labelCardsType";
			this.labelCardsType.Size = new Size(60, 13);
			this.labelCardsType.TabIndex = 66;
			this.labelCardsType.Text = "Karty";
			this.labelCardsType.TextAlign = ContentAlignment.MiddleRight;
			// comboBoxCardsType
			this.comboBoxCardsType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxCardsType.FormattingEnabled = true;
			this.comboBoxCardsType.Items.AddRange(new object[] {
				"Przydzielone",
				"Wolne",
				"Wszystkie"});
			this.comboBoxCardsType.Location = new Point(320, 4);
			this.comboBoxCardsType.Name = "comboBoxCardsType";
			this.comboBoxCardsType.Size = new Size(110, 21);
			this.comboBoxCardsType.TabIndex = 65;
			this.comboBoxCardsType.SelectedIndexChanged += new EventHandler(this.comboBoxCardsType_SelectedIndexChanged);
			// buttonGroup
			this.buttonGroup.Location = new Point(67, 3);
			this.buttonGroup.Margin = new Padding(0);
			this.buttonGroup.Name = "buttonGroup";
			this.buttonGroup.Size = new Size(180, 23);
			this.buttonGroup.TabIndex = 64;
			this.buttonGroup.TextAlign = ContentAlignment.MiddleLeft;
			this.buttonGroup.UseVisualStyleBackColor = true;
			// labelGroup
			this.labelGroup.Location = new Point(2, 8);
			this.labelGroup.Margin = new Padding(5);
			this.labelGroup.Name = "labelGroup";
			this.labelGroup.Size = new Size(60, 13);
			this.labelGroup.TabIndex = 63;
			this.labelGroup.Text = "Grupa";
			this.labelGroup.TextAlign = ContentAlignment.MiddleRight;
			// cDataView
			this.cDataView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.cDataView.BorderStyle = BorderStyle.FixedSingle;
			this.cDataView.ContextMenuStrip = this.contextMenuStrip;
			this.cDataView.Location = new Point(3, 31);
			this.cDataView.Name = "cDataView";
			this.cDataView.Size = new Size(634, 262);
			this.cDataView.TabIndex = 30;
			// ControlAccess
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.labelSearch);
			this.Controls.Add(this.buttonSearchClear);
			this.Controls.Add(this.textBoxSearch);
			this.Controls.Add(this.labelSelectedCards);
			this.Controls.Add(this.labelCardsType);
			this.Controls.Add(this.comboBoxCardsType);
			this.Controls.Add(this.buttonGroup);
			this.Controls.Add(this.labelGroup);
			this.Controls.Add(this.cDataView);
			this.Name = "ControlAccess";
			this.Size = new Size(640, 320);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
