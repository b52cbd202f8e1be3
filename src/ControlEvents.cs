/*
 * Shows access-control events for a chosen period, filtered by group, employee, controller and
 * passage, in a grid whose columns change with those filters. The group control raises
 * SelectedGroup, which fills the employee list. The three combo handlers store the chosen filter,
 * rebuild the columns through FillTable and refresh the grid. buttonShow_Click loads events for
 * the period and adds one row per event that passes all filters. The template and export members
 * read the same filter fields to work out which grid cell holds which value, and column widths are
 * saved and restored through DataStream groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public class ControlEvents : ControlModule
    {
        private Employee mEmployee;
        /// <summary>
        /// Employees of the selected group; employee combo index i maps to element i-1, because
        /// index 0 is the "any" entry.
        /// </summary>
        private System.Collections.Generic.List<Employee> mEmployees;
        private Scanner mScanner;
        private ScannerItem mScannerItem;
        /// <summary>
        /// Saved settings waiting to be applied; LoadData reads them once and then sets this to
        /// null.
        /// </summary>
        public static DataStreamGroup mData;
        private System.Windows.Forms.ComboBox comboBoxEmployee;
        private System.Windows.Forms.Label labelEmployee;
        private System.Windows.Forms.Button buttonGroup;
        private System.Windows.Forms.Label labelGroup;
        private ControlDataView cDataView;
        private ControlGroup cGroup = new ControlGroup();
        /// <summary>
        /// Last seen values of the Group, Employee and Scanner mUpdated counters, so ShowModule
        /// rebuilds only what changed since the module was last shown.
        /// </summary>
        private long mGroupUpdated = 0L;
        private long mEmployeeUpdated = 0L;
        private long mScannerUpdated = 0L;
        private ControlPeriod cPeriod;
        private System.Windows.Forms.Button buttonShow;
        private System.Windows.Forms.ComboBox comboBoxScanner;
        private System.Windows.Forms.Label labelScanner;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemPrintPreview;
        private System.Windows.Forms.ToolStripMenuItem menuItemPrint;
        private System.Windows.Forms.ToolStripMenuItem menuItemExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorPrint;
        private System.Windows.Forms.ToolStripMenuItem menuItemCreateEventRcp;
        private System.Windows.Forms.ToolStripMenuItem menuItemCorrectEntry;
        private System.Windows.Forms.ToolStripMenuItem menuItemCorrectExit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorExport;
        private System.Windows.Forms.ComboBox comboBoxScannerItem;
        private System.Windows.Forms.Label labelScannerItem;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer controls must exist before anything else touches them, so
        /// InitializeComponent runs first.
        /// </summary>
        public ControlEvents()
        {
            this.InitializeComponent();
            this.mName = "Events";
            this.mTitle = "Podgląd zdarzeń";
            this.mHelpTopicId = "120";
        }

        /// <summary>
        /// FillTable runs before LoadData so the column count matches the saved widths that
        /// LoadTable checks. The group handler is attached before Fill, so any selection Fill makes
        /// reaches SelectedGroup.
        /// </summary>
        public override void Init()
        {
            this.mTemplateName = "Podgląd zdarzeń";
            this.FillTable();
            this.cGroup.Init(this, this.buttonGroup);
            this.cGroup.EventSelect += new EventGroupSelect(this.SelectedGroup);
            this.cGroup.Fill();
            this.LoadData();
            Template.CreateMenu(this, this.contextMenuStrip);
        }

        /// <summary>
        /// Rebuilds the columns from scratch. A column is omitted when its filter fixes the value:
        /// for example, with a scanner chosen the "Kontroler" column is left out. AddRow and
        /// GetTemplateTableData depend on this same order: date, controller, passage, employee,
        /// status.
        /// </summary>
        private void FillTable()
        {
            this.cDataView.Clear();
            this.cDataView.mSelRows = true;
            this.cDataView.AddColumn("Data", 140, DataType.Text, SortType.DateTime, 1, true, false, false, Align.Left);
            if (this.mScanner == null)
                this.cDataView.AddColumn("Kontroler", 100, DataType.Text, SortType.Text, 2, true, false, false, Align.Left);
            if (this.mScannerItem == null)
                this.cDataView.AddColumn("Przejście", 100, DataType.Text, SortType.Text, 2, true, false, false, Align.Left);
            if (this.mEmployee == null)
                this.cDataView.AddColumn("Pracownik", 160, DataType.Text, SortType.Text, 2, true, false, false, Align.Left);
            this.cDataView.AddColumn("Status", 250, DataType.Text, SortType.Text, 3, true, false, false, Align.Left);
        }

        /// <summary>
        /// Applies the static saved settings once. Nulling mData afterwards means later calls do
        /// nothing until new data is assigned.
        /// </summary>
        public void LoadData()
        {
            if (ControlEvents.mData == null)
                return;
            foreach (DataStreamItem evt in ControlEvents.mData.mItems)
            {
                switch (evt.mName)
                {
                    case "Template":
                        evt.Get(ref this.mTemplateActive);
                        continue;
                    case "Table":
                        this.LoadTable(evt);
                        continue;
                    default:
                        continue;
                }
            }
            ControlEvents.mData = (DataStreamGroup)null;
        }

        /// <summary>
        /// Saved widths are applied by position only when the count matches the current columns.
        /// Widths saved while a filter hid some columns are ignored rather than shifted onto the
        /// wrong columns.
        /// </summary>
        private void LoadTable(DataStreamItem data)
        {
            if (this.cDataView.mColumns.Count != data.mValues.Count)
                return;
            for (int index = 0; index < this.cDataView.mColumns.Count; ++index)
                this.cDataView.mColumns[index].mSize = data.GetInt(index);
            this.cDataView.UpdateColumnsSize();
        }

        public override void SaveData(DataStream stream)
        {
            stream.AddGroup(this.mName);
            stream.AddData("Template", this.mTemplateActive);
            this.SaveTable(stream);
            stream.EndGroup();
        }

        /// <summary>
        /// Writes one width per current column, in column order, which is the order LoadTable reads
        /// them back.
        /// </summary>
        private void SaveTable(DataStream stream)
        {
            stream.AddData("Table");
            foreach (DataViewColumn mColumn in this.cDataView.mColumns)
                stream.AddValue(mColumn.mSize);
        }

        /// <summary>
        /// Each counter is compared with its saved stamp. A change to groups refreshes the group
        /// control. A change to employees clears the grid and the group selection, since rows and
        /// lists may refer to stale employees. A change to scanners refills both scanner combos.
        /// </summary>
        public override void ShowModule()
        {
            base.ShowModule();
            FormMain.mInstance.SetModule(this);
            FormMain.mInstance.toolStripModulePrint.Enabled = true;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = true;
            if ((long)this.mGroupUpdated != Group.mUpdated)
            {
                this.mGroupUpdated = Group.mUpdated;
                this.cGroup.UpdateData();
            }
            if ((long)this.mEmployeeUpdated != Employee.mUpdated)
            {
                this.mEmployeeUpdated = Employee.mUpdated;
                this.cDataView.ClearData();
                this.cGroup.ClearSelecion();
            }
            if ((long)this.mScannerUpdated != Scanner.mUpdated)
            {
                this.mScannerUpdated = Scanner.mUpdated;
                this.FillScanners();
                this.FillScannerItems();
            }
            this.cGroup.Select();
        }

        /// <summary>
        /// Index 0 is the "any" entry, so comboBoxScanner index i corresponds to
        /// Scanner.mList[i-1]. Setting SelectedIndex fires comboBoxScanner_SelectedIndexChanged.
        /// </summary>
        private void FillScanners()
        {
            this.comboBoxScanner.Items.Clear();
            this.comboBoxScanner.Items.Add((object)"- Dowolny -");
            foreach (Scanner mScanner in Scanner.mList)
                this.comboBoxScanner.Items.Add((object)mScanner.Description);
            this.comboBoxScanner.SelectedIndex = 0;
        }

        /// <summary>
        /// The passage combo stays disabled and empty unless a scanner with at least one item is
        /// chosen. Otherwise index i maps to mScanner.mItems[i-1].
        /// </summary>
        private void FillScannerItems()
        {
            this.comboBoxScannerItem.Enabled = false;
            this.comboBoxScannerItem.Items.Clear();
            if (this.mScanner == null || this.mScanner.mItems.Count == 0)
                return;
            this.comboBoxScannerItem.Items.Add((object)"- Dowolny -");
            foreach (ScannerItem mItem in this.mScanner.mItems)
                this.comboBoxScannerItem.Items.Add((object)mItem.Description);
            this.comboBoxScannerItem.SelectedIndex = 0;
            this.comboBoxScannerItem.Enabled = true;
        }

        /// <summary>
        /// After Clear, setting SelectedIndex to 0 fires comboBoxEmployee_SelectedIndexChanged,
        /// which resets mEmployee to "any" if it was set. The grid is then emptied, because shown
        /// rows may belong to the previous group.
        /// </summary>
        private void SelectedGroup(object sender, Group group)
        {
            this.comboBoxEmployee.Items.Clear();
            this.mEmployees = Group.GetEmployees(group);
            this.comboBoxEmployee.Items.Add((object)"- Dowolny -");
            foreach (Employee mEmployee in this.mEmployees)
                this.comboBoxEmployee.Items.Add((object)mEmployee.FullName);
            if (this.comboBoxEmployee.Items.Count > 0)
                this.comboBoxEmployee.SelectedIndex = 0;
            else
                this.mEmployee = (Employee)null;
            this.cDataView.ClearData();
            this.cDataView.UpdateData();
        }

        /// <summary>
        /// Returns early when the employee is unchanged, so the columns are not rebuilt needlessly.
        /// </summary>
        private void comboBoxEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
            Employee employee = this.comboBoxEmployee.SelectedIndex != 0
                ? this.mEmployees[this.comboBoxEmployee.SelectedIndex - 1]
                : (Employee)null;
            if (this.mEmployee == employee)
                return;
            this.mEmployee = employee;
            this.FillTable();
            this.cDataView.UpdateData();
        }

        /// <summary>
        /// mScannerItem is reset before FillScannerItems. When that call selects index 0, the
        /// passage handler then sees no change and returns. The columns are rebuilt because both
        /// the controller and passage filters may have changed.
        /// </summary>
        private void comboBoxScanner_SelectedIndexChanged(object sender, EventArgs e)
        {
            Scanner scanner = this.comboBoxScanner.SelectedIndex != 0
                ? Scanner.mList[this.comboBoxScanner.SelectedIndex - 1]
                : (Scanner)null;
            if (this.mScanner == scanner)
                return;
            this.mScanner = scanner;
            this.mScannerItem = (ScannerItem)null;
            this.FillScannerItems();
            this.FillTable();
            this.cDataView.UpdateData();
        }

        /// <summary>
        /// A passage can only be chosen after a scanner, because the list is filled only then. So a
        /// non-null mScannerItem always has a non-null mScanner.
        /// </summary>
        private void comboBoxScannerItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScannerItem item = this.comboBoxScannerItem.SelectedIndex != 0
                ? this.mScanner.mItems[this.comboBoxScannerItem.SelectedIndex - 1]
                : (ScannerItem)null;
            if (this.mScannerItem == item)
                return;
            this.mScannerItem = item;
            this.FillTable();
            this.cDataView.UpdateData();
        }

        /// <summary>
        /// Adding 23:59:59 to the end date makes the last day inclusive; for example, a To value at
        /// midnight covers events up to 23:59:59 that day. Rows are added unsorted and sorted once
        /// at the end.
        /// </summary>
        private void buttonShow_Click(object sender, EventArgs e)
        {
            DateTime from = this.cPeriod.From;
            DateTime dateTime = this.cPeriod.To.Add(new TimeSpan(23, 59, 59));
            AccessControlEvent.Select(from, dateTime);
            this.cDataView.ClearData();
            foreach (AccessControlEvent mList in AccessControlEvent.mList)
            {
                if (mList.mDateTime >= from && mList.mDateTime <= dateTime && (this.CheckScanner(mList) && this.CheckScannerItem(mList)) && this.CheckEmployee(mList))
                    this.AddRow(mList);
            }
            this.cDataView.SortRows();
            this.cDataView.UpdateData();
        }

        /// <summary>
        /// A null filter means "any" and accepts every event; otherwise the scanner ids must match.
        /// </summary>
        private bool CheckScanner(AccessControlEvent evt)
        {
            return this.mScanner == null || this.mScanner != null && this.mScanner.mId == evt.mScanner;
        }

        private bool CheckScannerItem(AccessControlEvent evt)
        {
            return this.mScannerItem == null || this.mScannerItem != null && this.mScannerItem.mId == evt.mScannerItem;
        }

        /// <summary>
        /// With "any" employee chosen, only events of employees in the selected group pass, so the
        /// group filter still applies.
        /// </summary>
        private bool CheckEmployee(AccessControlEvent evt)
        {
            if (this.mEmployee != null)
            {
                if (this.mEmployee.mId == evt.mEmployee)
                    return true;
            }
            else
            {
                foreach (Employee employee in this.mEmployees)
                {
                    if (employee.mId == evt.mEmployee)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cells are added in the same order and under the same conditions as the columns in
        /// FillTable, so each cell lands in its column. An unknown scanner or passage gives an
        /// empty cell.
        /// </summary>
        private void AddRow(AccessControlEvent evt)
        {
            Scanner scanner = Scanner.Get(evt.mScanner);
            ScannerItem scannerItem = scanner != null ? scanner.GetItem(evt.mScannerItem) : (ScannerItem)null;
            DataViewRow dataViewRow = new DataViewRow((object)evt);
            dataViewRow.Add(evt.GetDateTimeFull());
            if (this.mScanner == null)
                dataViewRow.Add(scanner != null ? scanner.mDescription : "");
            if (this.mScannerItem == null)
                dataViewRow.Add(scannerItem != null ? scannerItem.mDescription : "");
            if (this.mEmployee == null)
                dataViewRow.Add(Employee.GetFullName(evt.mEmployee));
            dataViewRow.Add(ScannerEvent.GetState(evt.mState, evt.mAuthorize, evt.mScannerItem));
            this.cDataView.AddRow(dataViewRow);
        }

        /// <summary>
        /// Returns either the whole group list or a new one-element list holding the chosen
        /// employee.
        /// </summary>
        private System.Collections.Generic.List<Employee> GetEmployees()
        {
            return this.mEmployee == null
                ? this.mEmployees
                : new System.Collections.Generic.List<Employee>((IEnumerable<Employee>)new Employee[1]
                {
                  this.mEmployee
                });
        }

        /// <summary>
        /// The registration submenu and its separator are shown only when grid rows are selected.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.menuItemCreateEventRcp.Visible = false;
            this.toolStripSeparatorExport.Visible = false;
            if (this.cDataView.mSelection.Count <= 0)
                return;
            this.menuItemCreateEventRcp.Visible = true;
            this.toolStripSeparatorExport.Visible = true;
        }

        /// <summary>
        /// Nothing is written if the save dialog is cancelled. The filter values are written as
        /// header lines above the grid data.
        /// </summary>
        private void menuItemExport_Click(object sender, EventArgs e)
        {
            if (!Export.ShowSaveFileDialog())
                return;
            Export.ExcelBegin();
            Export.ExcelSetColumnsSize(this.cDataView);
            Export.ExcelTitle(this.mTitle);
            Export.ExcelText("Grupa: " + this.cGroup.mSelected.mName);
            Export.ExcelText("Pracownik: " + this.comboBoxEmployee.Text);
            Export.ExcelText("Kontroler: " + this.comboBoxScanner.Text);
            Export.ExcelText("Okres: " + this.cPeriod.Period + " od " + this.cPeriod.FromText + " do " + this.cPeriod.ToText);
            Export.ExcelDataView(this.cDataView);
            Export.ExcelEnd();
        }

        private void menuItemPrintPreview_Click(object sender, EventArgs e)
        {
            Template.PrintPreview(this.GetTemplateActiveFullname());
        }

        private void menuItemPrint_Click(object sender, EventArgs e)
        {
            Template.Print(this.GetTemplateActiveFullname(), false);
        }

        private void menuItemCorrectEntry_Click(object sender, EventArgs e)
        {
            this.AddEvent(true);
        }

        private void menuItemCorrectExit_Click(object sender, EventArgs e)
        {
            this.AddEvent(false);
        }

        /// <summary>
        /// Nothing is inserted when SqlBase.InitEvent returns false. Each selected row's event gets
        /// its own insert: Type "0" for an entry and "1" for an exit.
        /// </summary>
        private void AddEvent(bool entry)
        {
            if (!SqlBase.InitEvent())
                return;
            AccessControlEvent tag = (AccessControlEvent)null;
            foreach (DataViewItem mItem in this.cDataView.mSelection)
            {
                tag = (AccessControlEvent)mItem.mTag;
                SqlBase.InsertEvent("insert into Events (DateTime, CardNumber, Type, Scanner) values ('" + tag.mDateTime.ToString("yyyyMMdd HH:mm:ss") + "', '" + tag.mCardNumber.ToString().Replace("'", "''") + "', '" + (entry ? "0" : "1") + "', '" + tag.mScanner.ToString() + "')");
            }
        }

        public override string GetTemplateData(string data)
        {
            switch (data)
            {
                case "[#grupa]":
                    return this.cGroup.mSelected.mName;
                case "[#pracownik]":
                    return this.comboBoxEmployee.Text;
                case "[#kontroler]":
                    return this.comboBoxScanner.Text;
                case "[#okres]":
                    return this.cPeriod.Period;
                case "[#od]":
                    return this.cPeriod.FromText;
                case "[#do]":
                    return this.cPeriod.ToText;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Because columns are left out when filters are set, cell indexes shift. Status sits at 4
        /// minus one for each set filter; for example, scanner and passage set with "any" employee
        /// gives 4-2=2 (date, employee, status). For the employee cell, a set passage implies a set
        /// scanner, so the three cases shown cover all states. Fields that CheckTemplateTableData
        /// hides are not requested.
        /// </summary>
        public override string GetTemplateTableData(string table, string data, int row)
        {
            int index1 = 4;
            if (this.mScanner != null)
                --index1;
            if (this.mScannerItem != null)
                --index1;
            if (this.mEmployee != null)
                --index1;
            switch (data)
            {
                case "#data":
                    return this.cDataView.mRows[row].mCells[0].mText;
                case "#kontroler":
                    return this.cDataView.mRows[row].mCells[1].mText;
                case "#przejście":
                    System.Collections.Generic.List<DataViewCell> mCells1 = this.cDataView.mRows[row].mCells;
                    int index2 = this.mScanner != null ? 1 : 2;
                    return mCells1[index2].mText;
                case "#pracownik":
                    System.Collections.Generic.List<DataViewCell> mCells2 = this.cDataView.mRows[row].mCells;
                    int index3 = this.mScanner != null ? (this.mScannerItem != null ? 1 : 2) : 3;
                    return mCells2[index3].mText;
                case "#status":
                    return this.cDataView.mRows[row].mCells[index1].mText;
                default:
                    return "";
            }
        }

        public override string[] GetTemplateData()
        {
            return new string[6]
            {
                "#grupa",
                "#pracownik",
                "#kontroler",
                "#okres",
                "#od",
                "#do"
            };
        }

        public override string[] GetTableTemplateData(string table)
        {
            return new string[5]
            {
                "#data",
                "#kontroler",
                "#przejście",
                "#pracownik",
                "#status"
            };
        }

        /// <summary>
        /// Accepts only row indexes inside the grid's current rows.
        /// </summary>
        public override bool CheckTemplateTableRow(string table, int index)
        {
            return index >= 0 && index < this.cDataView.mRows.Count && this.cDataView.mRows.Count != 0;
        }

        /// <summary>
        /// Hides a template field whenever its filter is set, because that column is then absent
        /// from the grid.
        /// </summary>
        public override bool CheckTemplateTableData(string table, string data)
        {
            if (data == "#przejście" && this.mScannerItem != null)
                return false;
            return !(data == "#kontroler") || this.mScanner == null
                ? !(data == "#pracownik") || this.mEmployee == null
                : false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, lays them out and connects their event handlers. The grid uses
        /// contextMenuStrip as its right-click menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemCreateEventRcp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCorrectEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCorrectExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorExport = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorPrint = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxScanner = new System.Windows.Forms.ComboBox();
            this.comboBoxEmployee = new System.Windows.Forms.ComboBox();
            this.labelScanner = new System.Windows.Forms.Label();
            this.buttonGroup = new System.Windows.Forms.Button();
            this.labelEmployee = new System.Windows.Forms.Label();
            this.cDataView = new PelviRel.ControlDataView();
            this.labelGroup = new System.Windows.Forms.Label();
            this.buttonShow = new System.Windows.Forms.Button();
            this.cPeriod = new PelviRel.ControlPeriod();
            this.comboBoxScannerItem = new System.Windows.Forms.ComboBox();
            this.labelScannerItem = new System.Windows.Forms.Label();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCreateEventRcp,
            this.toolStripSeparatorExport,
            this.menuItemExport,
            this.toolStripSeparatorPrint,
            this.menuItemPrintPreview,
            this.menuItemPrint});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(193, 104);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // menuItemCreateEventRcp
            // 
            this.menuItemCreateEventRcp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCorrectEntry,
            this.menuItemCorrectExit});
            this.menuItemCreateEventRcp.Image = global::PelviRel.Properties.Resources.MenuItemTask;
            this.menuItemCreateEventRcp.Name = "menuItemCreateEventRcp";
            this.menuItemCreateEventRcp.Size = new System.Drawing.Size(192, 22);
            this.menuItemCreateEventRcp.Text = "Dodaj rejestracje (Rcp)";
            // 
            // menuItemCorrectEntry
            // 
            this.menuItemCorrectEntry.Image = global::PelviRel.Properties.Resources.MenuItemNext;
            this.menuItemCorrectEntry.Name = "menuItemCorrectEntry";
            this.menuItemCorrectEntry.Size = new System.Drawing.Size(114, 22);
            this.menuItemCorrectEntry.Text = "Wejście";
            this.menuItemCorrectEntry.Click += new System.EventHandler(this.menuItemCorrectEntry_Click);
            // 
            // menuItemCorrectExit
            // 
            this.menuItemCorrectExit.Image = global::PelviRel.Properties.Resources.MenuItemPrev;
            this.menuItemCorrectExit.Name = "menuItemCorrectExit";
            this.menuItemCorrectExit.Size = new System.Drawing.Size(114, 22);
            this.menuItemCorrectExit.Text = "Wyjście";
            this.menuItemCorrectExit.Click += new System.EventHandler(this.menuItemCorrectExit_Click);
            // 
            // toolStripSeparatorExport
            // 
            this.toolStripSeparatorExport.Name = "toolStripSeparatorExport";
            this.toolStripSeparatorExport.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemExport
            // 
            this.menuItemExport.Image = global::PelviRel.Properties.Resources.MenuItemExport;
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.Size = new System.Drawing.Size(192, 22);
            this.menuItemExport.Text = "Eksportuj";
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // toolStripSeparatorPrint
            // 
            this.toolStripSeparatorPrint.Name = "toolStripSeparatorPrint";
            this.toolStripSeparatorPrint.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Image = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
            this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrintPreview.Name = "menuItemPrintPreview";
            this.menuItemPrintPreview.Size = new System.Drawing.Size(192, 22);
            this.menuItemPrintPreview.Text = "Podgląd wydruku";
            this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.Image = global::PelviRel.Properties.Resources.MenuItemPrint;
            this.menuItemPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrint.Name = "menuItemPrint";
            this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.menuItemPrint.Size = new System.Drawing.Size(192, 22);
            this.menuItemPrint.Text = "Drukuj";
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // comboBoxScanner
            // 
            this.comboBoxScanner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScanner.FormattingEnabled = true;
            this.comboBoxScanner.Location = new System.Drawing.Point(71, 57);
            this.comboBoxScanner.MaxDropDownItems = 32;
            this.comboBoxScanner.Name = "comboBoxScanner";
            this.comboBoxScanner.Size = new System.Drawing.Size(178, 21);
            this.comboBoxScanner.TabIndex = 49;
            this.comboBoxScanner.SelectedIndexChanged += new System.EventHandler(this.comboBoxScanner_SelectedIndexChanged);
            // 
            // comboBoxEmployee
            // 
            this.comboBoxEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEmployee.FormattingEnabled = true;
            this.comboBoxEmployee.Location = new System.Drawing.Point(71, 31);
            this.comboBoxEmployee.MaxDropDownItems = 32;
            this.comboBoxEmployee.Name = "comboBoxEmployee";
            this.comboBoxEmployee.Size = new System.Drawing.Size(178, 21);
            this.comboBoxEmployee.TabIndex = 47;
            this.comboBoxEmployee.SelectedIndexChanged += new System.EventHandler(this.comboBoxEmployee_SelectedIndexChanged);
            // 
            // labelScanner
            // 
            this.labelScanner.Location = new System.Drawing.Point(5, 60);
            this.labelScanner.Margin = new System.Windows.Forms.Padding(5);
            this.labelScanner.Name = "labelScanner";
            this.labelScanner.Size = new System.Drawing.Size(60, 13);
            this.labelScanner.TabIndex = 48;
            this.labelScanner.Text = "Kontroler";
            this.labelScanner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonGroup
            // 
            this.buttonGroup.Location = new System.Drawing.Point(70, 4);
            this.buttonGroup.Margin = new System.Windows.Forms.Padding(0);
            this.buttonGroup.Name = "buttonGroup";
            this.buttonGroup.Size = new System.Drawing.Size(180, 23);
            this.buttonGroup.TabIndex = 45;
            this.buttonGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonGroup.UseVisualStyleBackColor = true;
            // 
            // labelEmployee
            // 
            this.labelEmployee.Location = new System.Drawing.Point(5, 35);
            this.labelEmployee.Margin = new System.Windows.Forms.Padding(5);
            this.labelEmployee.Name = "labelEmployee";
            this.labelEmployee.Size = new System.Drawing.Size(60, 13);
            this.labelEmployee.TabIndex = 46;
            this.labelEmployee.Text = "Pracownik";
            this.labelEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cDataView
            // 
            this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cDataView.ContextMenuStrip = this.contextMenuStrip;
            this.cDataView.Location = new System.Drawing.Point(3, 110);
            this.cDataView.Name = "cDataView";
            this.cDataView.Size = new System.Drawing.Size(614, 187);
            this.cDataView.TabIndex = 43;
            // 
            // labelGroup
            // 
            this.labelGroup.Location = new System.Drawing.Point(5, 9);
            this.labelGroup.Margin = new System.Windows.Forms.Padding(5);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(60, 13);
            this.labelGroup.TabIndex = 44;
            this.labelGroup.Text = "Grupa";
            this.labelGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonShow
            // 
            this.buttonShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonShow.Location = new System.Drawing.Point(523, 3);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(95, 101);
            this.buttonShow.TabIndex = 41;
            this.buttonShow.Text = "Pokaż";
            this.buttonShow.UseVisualStyleBackColor = true;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // 
            // cPeriod
            // 
            this.cPeriod.Location = new System.Drawing.Point(255, 15);
            this.cPeriod.Name = "cPeriod";
            this.cPeriod.Size = new System.Drawing.Size(260, 50);
            this.cPeriod.TabIndex = 42;
            // 
            // comboBoxScannerItem
            // 
            this.comboBoxScannerItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScannerItem.FormattingEnabled = true;
            this.comboBoxScannerItem.Location = new System.Drawing.Point(71, 83);
            this.comboBoxScannerItem.MaxDropDownItems = 32;
            this.comboBoxScannerItem.Name = "comboBoxScannerItem";
            this.comboBoxScannerItem.Size = new System.Drawing.Size(178, 21);
            this.comboBoxScannerItem.TabIndex = 51;
            this.comboBoxScannerItem.SelectedIndexChanged += new System.EventHandler(this.comboBoxScannerItem_SelectedIndexChanged);
            // 
            // labelScannerItem
            // 
            this.labelScannerItem.Location = new System.Drawing.Point(5, 86);
            this.labelScannerItem.Margin = new System.Windows.Forms.Padding(5);
            this.labelScannerItem.Name = "labelScannerItem";
            this.labelScannerItem.Size = new System.Drawing.Size(60, 13);
            this.labelScannerItem.TabIndex = 50;
            this.labelScannerItem.Text = "Przejście";
            this.labelScannerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ControlEvents
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxScannerItem);
            this.Controls.Add(this.labelScannerItem);
            this.Controls.Add(this.comboBoxScanner);
            this.Controls.Add(this.comboBoxEmployee);
            this.Controls.Add(this.labelScanner);
            this.Controls.Add(this.buttonGroup);
            this.Controls.Add(this.labelEmployee);
            this.Controls.Add(this.cDataView);
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.cPeriod);
            this.Name = "ControlEvents";
            this.Size = new System.Drawing.Size(620, 300);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
