/*
 * Shows the configured controllers in a table, restores and saves that table's column widths, and
 * runs two kinds of background batch: adding controllers and uploading new software to them. Init
 * must run after the constructor, because the table and its columns only exist once
 * InitializeComponent has built them. Each batch blocks the main window and starts one thread per
 * controller. Every thread removes itself from the shared Scanner.mThreads list under
 * Scanner.mManagerLock, and the thread that leaves it empty calls the finish method. The finish
 * method moves onto the UI thread with Invoke, fills or reports results, and unblocks the window.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PelviRel.Properties;

#endregion

namespace PelviRel
{
    // Kontrolki
    public class ControlScanners : ControlModule
    {
        #region Zmienne

        /// <summary>
        /// Static, so a saved settings group can be set before the module exists. LoadData applies
        /// its Template and Table entries and then sets it to null, so the settings are applied at
        /// most once. While it is null there is nothing to restore.
        /// </summary>
        public static DataStreamGroup mData;
        /// <summary>
        /// Created in InitializeComponent. Each row's mTag holds its Scanner, and Edit, Remove,
        /// Test connection and Reboot cast that tag back to a Scanner.
        /// </summary>
        ControlDataView cDataView;
        /// <summary>
        /// The current add batch. It is filled before AddScanners runs and read again by
        /// AddScannersFinish on the UI thread, so its contents must stay the same while the batch's
        /// threads are running.
        /// </summary>
        List<Scanner> mScannersAdd = new List<Scanner>();

        #endregion

        #region Inicjalizacja

        /// <summary>
        /// Only sets the module's name, title and help topic. Columns and rows are added later, in
        /// Init.
        /// </summary>
        public ControlScanners()
        {
            InitializeComponent();

            mName = "Scanners";
            mTitle = "Kontrolery";
            mHelpTopicId = "40";
        }

        /// <summary>
        /// The column order here fixes the cell indexes that AddRow and UpdateRow write (0 active,
        /// 1 description, 2 IP, 3 the list from GetItems). It also fixes the column count that
        /// LoadTable checks saved widths against. Fill runs before LoadData, so saved widths are
        /// applied to columns that already exist.
        /// </summary>
        public override void Init()
        {
            // Szablon
            mTemplateName = "Kontrolery";

            // Tabela
            cDataView.mSelRows = true;
            cDataView.mHeadSize = 29;
            cDataView.mRowSize = 27;

            cDataView.AddColumn("Aktywny", 50, DataType.Bool, SortType.Text, 0, true, true);   
            cDataView.AddColumn("Opis", 110, DataType.Text, SortType.Text, 0, true, true);
            cDataView.AddColumn("IP", 80, DataType.Text, SortType.Text);
            cDataView.AddColumn("Przejścia", 400, DataType.Text, SortType.Text);

            // Pozostałe ustawienia
            cDataView.EventEdit = Edit;

            // Wypełnij tabelę
            Fill();

            // Wczytaj ustawienia
            LoadData();
        }

        #endregion

        #region Tabela

        /// <summary>
        /// Clears the table before refilling it from Scanner.mList, so calling this again rebuilds
        /// the rows without duplicating them.
        /// </summary>
        void Fill()
        {
            // Usuń wszystkie dane
            cDataView.ClearData();

            // Dodaj wszystkie dane do tabeli
            foreach(Scanner mScanner in Scanner.mList)
                AddRow(mScanner);

            // Aktualizuj tabelę
            cDataView.SortRows();
            cDataView.UpdateData();
        }

        #endregion

        #region Plik konfiguracyjny

        /// <summary>
        /// Entries with names other than Template and Table are skipped without error.
        /// </summary>
        public void LoadData()
        {
            if (mData == null)
                return;

            foreach(DataStreamItem data in mData.mItems)
                switch(data.mName)
                {
                    case "Template":
                        data.Get(ref mTemplateActive);
                        break;

                    case "Table":
                        LoadTable(data);
                        break;
                }

            // Cleared so that a later call to LoadData does not apply the same settings a second
            // time.
            mData = null;
        }

        /// <summary>
        /// Widths are matched to columns by position only. If the saved count differs from the
        /// current column count, every saved width is ignored. For example, 3 saved widths against
        /// 4 columns leaves all 4 columns at their Init sizes.
        /// </summary>
        void LoadTable(DataStreamItem data)
        {
            // Sprawdź liczbę kolumn
            if (cDataView.mColumns.Count != data.mValues.Count)
                return;

            // Szerokość
            for(int i = 0; i < cDataView.mColumns.Count; i++)
                cDataView.mColumns[i].mSize = data.GetInt(i);

            // Aktualizuj kolumny
            cDataView.UpdateColumnsSize();
        }

        /// <summary>
        /// Writes a group named mName holding Template and Table entries, the same names LoadData
        /// looks for. EndGroup closes the group after both entries have been added.
        /// </summary>
        public override void SaveData(DataStream stream)
        {
            // Dodaj nazwę
            stream.AddGroup(mName);

            // Szablon
            stream.AddData("Template", mTemplateActive);

            // Zapisz tabelę
            SaveTable(stream);

            // Zamknij nazwę
            stream.EndGroup();
        }

        /// <summary>
        /// Widths are written in column order, which is the order in which LoadTable reads them
        /// back with GetInt(i).
        /// </summary>
        void SaveTable(DataStream stream)
        {
            // Dodaj nazwę
            stream.AddData("Table");

            // Szerokość kolumn
            foreach(DataViewColumn column in cDataView.mColumns)
                stream.AddValue(column.mSize);
        }

        #endregion

        #region Ustawianie aktywnego modułu

        /// <summary>
        /// Calls the base ShowModule first, then registers this instance as the active module with
        /// the main form.
        /// </summary>
        public override void ShowModule()
        {
            // Pokaż moduł
            base.ShowModule();

            // Ustaw moduł jako aktywny
            FormMain.mInstance.SetModule(this);
        }

        public override void HideModule()
        {
            // Ukryj moduł
            base.HideModule();
        }

        #endregion

        #region Modyfikacja danych

        /// <summary>
        /// The cells are added in the same order as the columns in Init. The scanner itself becomes
        /// the row's tag, so later actions can reach it from the selected row.
        /// </summary>
        void AddRow(Scanner scanner)
        {
            // Wiersz danych
            DataViewRow row = new DataViewRow(scanner);

            // Dodaj dane
            row.Add(Helper.ToBool(scanner.mActive));
            row.Add(scanner.mDescription);
            row.Add(scanner.mIp);
            row.Add(scanner.GetItems());

            // Dodaj wiersz do tabeli
            cDataView.AddRow(row);
        }

        /// <summary>
        /// Overwrites the cells of the existing row by fixed index instead of building a new row,
        /// so the row keeps its place in the table. Nothing is repainted here; the caller has to
        /// call DrawRow.
        /// </summary>
        void UpdateRow(DataViewRow row, Scanner scanner)
        {
            row.mCells[0].mText = Helper.ToBool(scanner.mActive);
            row.mCells[1].mText = scanner.mDescription;
            row.mCells[2].mText = scanner.mIp;
            row.mCells[3].mText = scanner.GetItems();
        }

        /// <summary>
        /// Opens the editor for the scanner behind the selected row. The row is refreshed and
        /// redrawn only when the dialog returns OK, so a cancelled edit leaves the displayed values
        /// as they were. It is the table's edit event and is also called from the menu.
        /// </summary>
        void Edit(object sender, EventArgs e)
        {
            // Sprawdź czy zaznaczono daną
            if (cDataView.mSelectedItem == null)
                return;

            // Pobierz dane
            Scanner mScanner = (Scanner)cDataView.mSelectedItem.mTag;

            // Edytuj czytnik                                   
            FormScanner mForm = new FormScanner(mScanner);

            // Aktualizuj wiersz
            if (mForm.ShowDialog(this) == DialogResult.OK)
            {
                UpdateRow(cDataView.mSelectedItem, mScanner);
                cDataView.DrawRow(cDataView.mSelectedItem);
            }
        }

        #endregion

        #region Menu

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Edit, remove, connection test and restart need at least one selected row.
            menuItemEdit.Enabled = cDataView.mSelection.Count == 0 ? false : true;
            menuItemRemove.Enabled = cDataView.mSelection.Count == 0 ? false : true;
            menuItemTestConnection.Enabled = cDataView.mSelection.Count == 0 ? false : true;
            menuItemReboot.Enabled = cDataView.mSelection.Count == 0 ? false : true;
        }

        /// <summary>
        /// When the dialog sets mConnection, the new scanner goes through a threaded batch of one,
        /// and its row appears only if that batch records no error for it. Otherwise the row is
        /// added at once, without calling AddScanners.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            // Dodaj kontroler
            FormScannerAddOne mForm = new FormScannerAddOne();

            if (mForm.ShowDialog(this) == DialogResult.OK)
                if (mForm.mConnection)
                {
                    // Cleared so that scanners from an earlier batch are not added a second time.
                    mScannersAdd.Clear();
                    mScannersAdd.Add(mForm.mScanner);
                    AddScanners();
                }
                else
                {
                    AddRow(mForm.mScanner);
                    cDataView.SortRows();
                    cDataView.UpdateData();
                }
        }

        /// <summary>
        /// Only checked list items are collected. Each item's Tag must hold a Scanner, because it
        /// is cast directly.
        /// </summary>
        private void menuItemFindAdd_Click(object sender, EventArgs e)
        {
            // Dodaj wiele kontrolerów
            FormScannerAddMore mForm = new FormScannerAddMore();

            if (mForm.ShowDialog(this) == DialogResult.OK)
            {
                // Wyczyść tablicę
                mScannersAdd.Clear();

                // Pobierz zaznaczone kontrolery do dodania
                foreach (ListViewItem mItem in mForm.listView.Items)
                    if (mItem.Checked)
                        mScannersAdd.Add((Scanner)mItem.Tag);

                // Dodaj kontrolery
                AddScanners();
            }
        }

        /// <summary>
        /// The status text receives the batch size as its total. InitThreads is called before any
        /// worker thread is started.
        /// </summary>
        void AddScanners()
        {
            // Zablokuj okno programu
            FormMain.Block();

            // Ustaw status
            FormMain.ToolStripInfoTimerEnable("Dodaje kontrolery ({0}/{1})", mScannersAdd.Count);

            // Inicjalizuj wątki
            Scanner.InitThreads();

            // Twórz wątek dla każdego kontrolera
            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach(Scanner mScanner in mScannersAdd)
                {
                    // Each thread runs AddScanner and receives its scanner through Thread.Start.
                    Thread mThread = new Thread(AddScanner);

                    // Dodaj wątek do tablicy
                    lock (Scanner.mManagerLock)
                    {
                        // This thread already holds the monitor from the outer lock. C# locks are
                        // re-entrant, so the inner lock does not block.
                        Scanner.mThreads.Add(mThread);
                    }

                    // Uruchom wątek
                    mThread.Start(mScanner);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. It connects, sends every non-empty zone of every TimeZone using
        /// the 1-based slot i + 1, and then disconnects. For example, zones ["", "a"] send only
        /// slot 2. A failed connection or a failed send marks the scanner through Scanner.SetError.
        /// </summary>
        void AddScanner(object data)
        {
            // Pobierz dane
            Scanner mScanner = (Scanner)data;

            // Zainicjalizuj zmienne
            bool mError = false;

            // Połącz z kontrolerem
            if (mScanner.ConnectManager())
            {
                // Przejdź przez wszystkie harmonogramy
                foreach (TimeZone tz in TimeZone.mList)
                    for (int i = 0; i < tz.mZone.Length; i++)
                        if (tz.mZone[i] != "" && !mScanner.SetTimeZoneCard(tz.mName, i + 1, tz.mZone[i]))
                        {
                            mError = true;
                            // The break leaves only the loop over the current TimeZone's zones.
                            // The outer loop still sends the zones of the following TimeZone
                            // entries.
                            break;
                        }

                // Rozłącz z kontrolerem
                mScanner.DisconnectManager();
            }
            else
                mError = true;

            // Ustaw status
            if (mError) Scanner.SetError(mScanner);

            // Sprawdź wątki
            bool mFinish = false;

            // The removal and the count check happen inside one lock, so only the thread whose
            // removal empties the list sees a count of zero and finishes the batch.
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                mFinish = Scanner.mThreads.Count > 0 ? false : true;
            }

            // Zakończ dodawanie kontrolerów
            if (mFinish) AddScannersFinish();
        }

        /// <summary>
        /// Worker threads call this method, but controls may only be changed on the UI thread, so
        /// it re-invokes itself there and returns. Only scanners that are not in Scanner.mErrors
        /// get a row. In the warning, the text from Scanner.GetErrors is joined only to the message
        /// used for several controllers, because + binds tighter than ?:.
        /// </summary>
        void AddScannersFinish()
        {
            // Sprawdź czy można zmienić właścięciela
            if (InvokeRequired)
            {
                Invoke(new EventCallback(AddScannersFinish));
                return;
            }

            // Dodaj kontrolery do tabeli
            foreach (Scanner mScanner in mScannersAdd)
                if (Scanner.mErrors.IndexOf(mScanner) == -1)
                    AddRow(mScanner);

            // Aktualizuj tabelę
            cDataView.SortRows();
            cDataView.UpdateData();

            // Odblokuj okno programu
            FormMain.Unblock();
            FormMain.ToolStripInfoTimerDisable();

            // Wystąpił błąd
            if (!Scanner.IsSuccess())
                MessageBox.Show(mScannersAdd.Count == 1 ? "Nie można było dodać kontrolera" : "Nie można było dodać wszystkich kontrolerów." + Scanner.GetErrors(), "Dodaj", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Calls Edit with null sender and arguments; Edit reads neither of them.
        /// </summary>
        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            Edit(null, null);
        }

        /// <summary>
        /// One confirmation covers the whole selection. Each selected scanner is deleted and its
        /// row removed, and the selection is cleared only after the loop has finished.
        /// </summary>
        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            // Usuń czytnik
            if (MessageBox.Show(this, "Czy na pewno chcesz usunąć czytnik?", "Usuń", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Przejdź przez zaznaczone dane
                foreach (DataViewRow mRow in cDataView.mSelection)
                {
                    // Pobierz czytnik
                    Scanner mScanner = (Scanner)mRow.mTag;

                    // Usuń czytnik
                    mScanner.Delete();

                    // Usuń wiersz z tabeli
                    cDataView.RemoveRow(mRow);
                }

                // Usuń zaznaczenia
                cDataView.ClearSelections();

                // Aktualizuj dane
                cDataView.UpdateData();
            }
        }

        /// <summary>
        /// Uses the selected row only, not the whole selection. If TestConnection fails, Ping
        /// separates a device that answers on the network but not through its controller program
        /// from a device that does not answer at all, which gives three different messages.
        /// </summary>
        private void menuItemTestConnection_Click(object sender, EventArgs e)
        {
            // Pobierz kontroler
            Scanner mScanner = (Scanner)cDataView.mSelectedItem.mTag;

            // Wykonaj test
            if (mScanner.TestConnection())
                MessageBox.Show(this, "Połączenie prawidłowe.\n\nIP: " + mScanner.mIp + "\nWersja: " + mScanner.mType.ToString() + " v." + mScanner.Version, "Test połączenia", MessageBoxButtons.OK);
            else if(mScanner.Ping())
                MessageBox.Show(this, "Połączenie z kontrolerem (ping) prawidłowe. Natomiast nie można połączyć się z programem obsługującym kontroler.", "Test połączenia", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(this, "Brak połączenia z kontrolerem.", "Test połączenia", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Only an answer of No stops here. The dialog offers just Yes or No, so Yes goes on to
        /// open the reboot form for the selected row's scanner.
        /// </summary>
        private void menuItemReboot_Click(object sender, EventArgs e)
        {
            // Sprawdź czy można zrestartować kontroler
            if (MessageBox.Show(this, "Czy na pewno chcesz zrestartować kontroler?", "Restart kontrolera", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Rozpocznij restart
            new FormScannerReboot((Scanner)cDataView.mSelectedItem.mTag).ShowDialog(this);
        }

        /// <summary>
        /// The check works on the file name without its extension. For example, "GRXReader v.2.grx"
        /// becomes "GRXReader v.2", which contains both "v." and "GRXReader", so it is accepted as
        /// a Reader update.
        /// </summary>
        private void menuItemUpdate_Click(object sender, EventArgs e)
        {
            // Zapytaj co zaktualizować
            if (openFileDialogUpdate.ShowDialog(this) == DialogResult.OK)
            {
                // Pobierz nazwe pliku
                string mName = Path.GetFileNameWithoutExtension(Path.GetFileName(openFileDialogUpdate.FileName));

                // Sprawdź nazwę
                int i = mName.IndexOf("v.");
                // && binds tighter than ||, so the file is rejected when "v." is missing or when
                // neither "GRXControl" nor "GRXReader" appears. For example, a name containing
                // both "GRXControl" and "v." passes.
                if (i == -1 || mName.Substring(i) == "" || mName.IndexOf("GRXControl") == -1 && mName.IndexOf("GRXReader") == -1)
                {
                    MessageBox.Show(this, "Nieprawidłowy plik z aktualizacją!", "Aktualizacja oprogramowania", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Pobierz typ programu do aktualizacji
                ScannerState mType = ScannerState.Unknown;

                // GRXControl is checked first, so a name that contains both markers is treated as
                // a Control update.
                if (mName.IndexOf("GRXControl") != -1) mType = ScannerState.Control;
                else if (mName.IndexOf("GRXReader") != -1) mType = ScannerState.Reader;

                // Aktualizuj kontrolery
                UpdateScanners(mType, openFileDialogUpdate.FileName);
            }
        }

        /// <summary>
        /// Starts one thread per scanner in Scanner.mList whose type matches and whose mActive is
        /// set. Each thread gets an object[] holding the scanner and then the file path. The status
        /// total comes from Scanner.GetCount(type).
        /// </summary>
        void UpdateScanners(ScannerState type, string filename)
        {
            // Zablokuj okno programu
            FormMain.Block();

            // Ustaw status
            FormMain.ToolStripInfoTimerEnable("Aktualizuje oprogramowanie ({0}/{1})", Scanner.GetCount(type));

            // Inicjalizuj wątki
            Scanner.InitThreads();

            // Twórz wątek dla każdego kontrolera
            // The threads are added under the lock that each takes to leave the list, so none
            // can find it empty, and end the batch, before the last one is added.
            lock (Scanner.mManagerLock)
            {
                foreach (Scanner mScanner in Scanner.mList)
                    if (mScanner.mType == type && mScanner.mActive)
                    {
                        Thread mThread = new Thread(UpdateScanner);

                        // Dodaj wątek do tablicy
                        lock (Scanner.mManagerLock)
                        {
                            Scanner.mThreads.Add(mThread);
                        }

                        // Uruchom wątek
                        mThread.Start(new object[] { mScanner, filename });
                    }
            }

            // Without a controller of that type no worker ends the batch, so it ends here.
            if (Scanner.GetCount(type) == 0) UpdateScannersFinish();
        }

        /// <summary>
        /// Unpacks the scanner and the file path in the order UpdateScanners packed them. A failed
        /// Update is recorded with Scanner.SetError.
        /// </summary>
        void UpdateScanner(object data)
        {
            // Pobierz dane
            Scanner mScanner = (Scanner)((object[])data)[0];
            string mName = (string)((object[])data)[1];

            // Rozpocznij aktualizację
            if (!mScanner.Update(mName))
                Scanner.SetError(mScanner);

            // Sprawdź wątki
            bool mFinish = false;
            // The same last-thread check as in AddScanner: only the thread that empties the list
            // calls UpdateScannersFinish.
            lock (Scanner.mManagerLock)
            {
                Scanner.mThreads.Remove(Thread.CurrentThread);
                mFinish = Scanner.mThreads.Count > 0 ? false : true;
            }

            // Zakończ aktualizację kontrolerów
            if (mFinish) UpdateScannersFinish();
        }

        /// <summary>
        /// Moves onto the UI thread before unblocking the window. Scanner.IsSuccess then decides
        /// between the success message and a warning that includes Scanner.GetErrors.
        /// </summary>
        void UpdateScannersFinish()
        {
            // Sprawdź czy można zmienić właścięciela
            if (InvokeRequired)
            {
                Invoke(new EventCallback(UpdateScannersFinish));
                return;
            }

            // Odblokuj okno programu
            FormMain.Unblock();
            FormMain.ToolStripInfoTimerDisable();

            // Aktualizacja prawidłowa
            if (Scanner.IsSuccess())
                MessageBox.Show("Wszystkie akywne kontrolery zostały zaktualizowane.", "Aktualizacja oprogramowania", MessageBoxButtons.OK);
            else
                MessageBox.Show("Nie wszystkie kontrolery zostały zaktualizowane." + Scanner.GetErrors(), "Aktualizacja oprogramowania", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        #region Eksport

        /// <summary>
        /// Runs only if the save dialog is confirmed. The calls go in order, from ExcelBegin
        /// through column sizes, title and table data to ExcelEnd, which writes the file.
        /// </summary>
        private void menuItemExport_Click(object sender, EventArgs e)
        {
            // Eksport do Excela
            if (Export.ShowSaveFileDialog())
            {
                // Inicjalizuj zmienne
                Export.ExcelBegin();

                // Ustaw ilości kolumn
                Export.ExcelSetColumnsSize(cDataView);

                // Zapisz tytuł modułu
                Export.ExcelTitle(mTitle);

                // Dane
                Export.ExcelDataView(cDataView);

                // Zapisz dokument
                Export.ExcelEnd();
            }
        }

        #endregion

        #region Podgląd i drukowanie

        private void menuItemPrintPreview_Click(object sender, EventArgs e)
        {

        }

        private void menuItemPrint_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region Szablon

        /// <summary>
        /// The switch has no cases, so an empty string is returned for every key.
        /// </summary>
        public override string GetTemplateData(string data)
        {
            // Pobierz dane
            switch (data)
            {

            }
            return "";
        }

        /// <summary>
        /// The row bound is checked, but with no cases in the switch every call returns an empty
        /// string.
        /// </summary>
        public override string GetTemplateTableData(string table, string data, int row)
        {
            // Nagłówek
            if (row < cDataView.mRows.Count)
                switch (data)
                {

                }
            return "";
        }

        /// <summary>
        /// Returns an empty string when there is no summary row, and also when there is one.
        /// </summary>
        public override string GetTemplateTableSummary(string table, string data)
        {
            if (cDataView.mRowSummary == null)
                return "";

            // Podsumowanie
            switch (data)
            {

            }
            return "";
        }

        /// <summary>
        /// True only for an index from 0 to Count - 1. For example, with 3 rows, index 2 gives true
        /// and index 3 gives false.
        /// </summary>
        public override bool CheckTemplateTableRow(string table, int index)
        {
            if (index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// The placeholder names this module lists for its templates.
        /// </summary>
        public override string[] GetTemplateData()
        {
            return new string[] { "#grupa", "#miesiąc", "#rok" };
        }

        /// <summary>
        /// The table placeholder names listed for any table name.
        /// </summary>
        public override string[] GetTableTemplateData(string table)
        {
            return new string[] { "#pracownik" };
        }

        /// <summary>
        /// Returns true for any input. When data contains "#dzień", the text from character index 6
        /// onward is parsed into a local variable, and the result does not affect the return value.
        /// </summary>
        public override bool CheckTemplateTableData(string table, string data)
        {
            // Sprawdź dzień
            if (data.IndexOf("#dzień") == -1)
                return true;

            int i = 0;
            Int32.TryParse(data.Substring(6), out i);
            return true;
        }

        /// <summary>
        /// Returns true for every call.
        /// </summary>
        public override bool HaveTemplateTableSummary()
        {
            return true;
        }

        #endregion

        #region Kod wygenerowany przez projektanta

        /// <summary>
        /// Holds the components created with this container, such as the context menu, so Dispose
        /// can release them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When disposing, releases the container's components before handing off to the base
        /// Dispose.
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
        /// Builds the table and its context menu. The table is anchored on all four sides, so it
        /// resizes with the module. The menu's Opening event applies the selection-based enable
        /// rules, and the update dialog only lists .grx files. Export and both print items are
        /// created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cDataView = new PelviRel.ControlDataView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFindAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSeparatorTest = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemTestConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemReboot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorUpdate = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorExport = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorPrint = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialogUpdate = new System.Windows.Forms.OpenFileDialog();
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
            this.cDataView.TabIndex = 30;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAdd,
            this.menuItemFindAdd,
            this.menuItemEdit,
            this.menuItemRemove,
            this.menuItemSeparatorTest,
            this.menuItemTestConnection,
            this.menuItemReboot,
            this.toolStripSeparatorUpdate,
            this.menuItemUpdate,
            this.toolStripSeparatorExport,
            this.menuItemExport,
            this.toolStripSeparatorPrint,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(232, 248);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Image = Resources.MenuItemAdd;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Insert));
            this.menuItemAdd.Size = new System.Drawing.Size(231, 22);
            this.menuItemAdd.Text = "Dodaj";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemFindAdd
            // 
            this.menuItemFindAdd.Image = Resources.MenuItemAdd;
            this.menuItemFindAdd.Name = "menuItemFindAdd";
            this.menuItemFindAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert)));
            this.menuItemFindAdd.Size = new System.Drawing.Size(231, 22);
            this.menuItemFindAdd.Text = "Znajdź i dodaj";
            this.menuItemFindAdd.Click += new System.EventHandler(this.menuItemFindAdd_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Image = Resources.MenuItemEdit;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(231, 22);
            this.menuItemEdit.Text = "Edytuj";
            this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
            // 
            // menuItemRemove
            // 
            this.menuItemRemove.Image = Resources.MenuItemRemove;
            this.menuItemRemove.Name = "menuItemRemove";
            this.menuItemRemove.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
            this.menuItemRemove.Size = new System.Drawing.Size(231, 22);
            this.menuItemRemove.Text = "Usuń";
            this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
            // 
            // menuItemSeparatorTest
            // 
            this.menuItemSeparatorTest.Name = "menuItemSeparatorTest";
            this.menuItemSeparatorTest.Size = new System.Drawing.Size(228, 6);
            // 
            // menuItemTestConnection
            // 
            this.menuItemTestConnection.Image = Resources.MenuItemTask;
            this.menuItemTestConnection.Name = "menuItemTestConnection";
            this.menuItemTestConnection.Size = new System.Drawing.Size(231, 22);
            this.menuItemTestConnection.Text = "Testuj połączenie";
            this.menuItemTestConnection.Click += new System.EventHandler(this.menuItemTestConnection_Click);
            // 
            // menuItemReboot
            // 
            this.menuItemReboot.Image = Resources.MenuItemTask;
            this.menuItemReboot.Name = "menuItemReboot";
            this.menuItemReboot.Size = new System.Drawing.Size(231, 22);
            this.menuItemReboot.Text = "Zrestartuj";
            this.menuItemReboot.Click += new System.EventHandler(this.menuItemReboot_Click);
            // 
            // toolStripSeparatorUpdate
            // 
            this.toolStripSeparatorUpdate.Name = "toolStripSeparatorUpdate";
            this.toolStripSeparatorUpdate.Size = new System.Drawing.Size(228, 6);
            // 
            // menuItemUpdate
            // 
            this.menuItemUpdate.Image = Resources.MenuItemUpdate;
            this.menuItemUpdate.Name = "menuItemUpdate";
            this.menuItemUpdate.Size = new System.Drawing.Size(231, 22);
            this.menuItemUpdate.Text = "Aktualizacja oprogramowania";
            this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
            // 
            // toolStripSeparatorExport
            // 
            this.toolStripSeparatorExport.Name = "toolStripSeparatorExport";
            this.toolStripSeparatorExport.Size = new System.Drawing.Size(228, 6);
            this.toolStripSeparatorExport.Visible = false;
            // 
            // menuItemExport
            // 
            this.menuItemExport.Image = Resources.MenuItemExport;
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.menuItemExport.Size = new System.Drawing.Size(231, 22);
            this.menuItemExport.Text = "Eksportuj";
            this.menuItemExport.Visible = false;
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // toolStripSeparatorPrint
            // 
            this.toolStripSeparatorPrint.Name = "toolStripSeparatorPrint";
            this.toolStripSeparatorPrint.Size = new System.Drawing.Size(228, 6);
            this.toolStripSeparatorPrint.Visible = false;
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Image = Resources.MenuItemPrintPreview;
            this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrintPreview.Name = "menuItemPrintPreview";
            this.menuItemPrintPreview.Size = new System.Drawing.Size(231, 22);
            this.menuItemPrintPreview.Text = "Podgląd wydruku";
            this.menuItemPrintPreview.Visible = false;
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.Image = Resources.MenuItemPrint;
            this.menuItemPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrint.Name = "menuItemPrint";
            this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.menuItemPrint.Size = new System.Drawing.Size(231, 22);
            this.menuItemPrint.Text = "Drukuj";
            this.menuItemPrint.Visible = false;
            // 
            // openFileDialogUpdate
            // 
            this.openFileDialogUpdate.DefaultExt = "grx";
            this.openFileDialogUpdate.Filter = "Aktualizacja|*.grx";
            this.openFileDialogUpdate.Title = "Aktualizacja oprogramowania";
            // 
            // ControlScanners
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cDataView);
            this.Name = "ControlScanners";
            this.Size = new System.Drawing.Size(640, 320);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Assigned in InitializeComponent and used by the menu handlers above.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemAdd;
        private ToolStripMenuItem menuItemEdit;
        private ToolStripMenuItem menuItemRemove;
        private ToolStripSeparator menuItemSeparatorTest;
        private ToolStripMenuItem menuItemExport;
        private ToolStripSeparator toolStripSeparatorPrint;
        private ToolStripMenuItem menuItemPrintPreview;
        private ToolStripMenuItem menuItemPrint;
        private ToolStripMenuItem menuItemFindAdd;
        private ToolStripMenuItem menuItemTestConnection;
        private ToolStripSeparator toolStripSeparatorExport;
        private ToolStripSeparator toolStripSeparatorUpdate;
        private ToolStripMenuItem menuItemUpdate;
        private OpenFileDialog openFileDialogUpdate;
        private ToolStripMenuItem menuItemReboot;

        #endregion
    }
}
