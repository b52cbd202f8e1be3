/*
 * Builds a grouped two-column list view from the static values in Settings, Expert and
 * SqlBaseUtility. AddGroup adds a section, and Add puts a name and its value under it. Fill clears
 * both groups and items first, so showing the page again does not stack the rows. A null value
 * shows as an empty cell. The list's context menu runs the update check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Settings page with the program, licence and database information, read anew each time the
    /// page is shown.
    /// </summary>
    public class ControlInfo : ControlModule
    {
        private ListView listView;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItemCheckUpdate;

        public ControlInfo()
        {
            InitializeComponent();

            mName = "Info";
            mTitle = "Informacja";
            mHelpTopicId = "10";
        }

        public override void ShowModule()
        {
            base.ShowModule();
            FormMain.mInstance.SetModule(this);
            FormMain.mInstance.toolStripModulePrint.Enabled = false;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;
            // Filling on every show keeps changing values, such as the trial days left, current.
            Fill();
        }

        private void Fill()
        {
            listView.BeginUpdate();
            // Groups are cleared together with the items; otherwise every visit would add another
            // set of sections.
            listView.Groups.Clear();
            listView.Items.Clear();

            ListViewGroup group = AddGroup("Program");
            Add(group, "Nazwa", Settings.mTitle);
            Add(group, "Wersja", Helper.GetVersion());
            Add(group, "Folder programu", Settings.mProgramPath);
            Add(group, "Plik ustawień", Settings.mDataFile);

            group = AddGroup("Licencja");
            Add(group, "Firma", Expert.mCompanyName);
            Add(group, "Adres", Expert.mCompanyAddress);
            Add(group, "Numer klienta", Expert.mCompanyNumber);
            // For a trial licence, the text from GetTrialDaysInfo is appended to the fixed prefix.
            Add(group, "Rodzaj", Expert.mTrial ? "Wersja próbna, pozostało " + Expert.GetTrialDaysInfo() : "Pełna");
            Add(group, "Moduł RCP", Expert.IsActiveModuleRcp() ? "Tak" : "Nie");
            Add(group, "Moduł fotorejestracji", Expert.IsActiveModulePhoto() ? "Tak" : "Nie");
            // An unlimited licence shows a text instead of the number in mMaxEmployees.
            Add(group, "Liczba pracowników", Expert.IsUnlimitedEmployees() ? "Bez ograniczeń" : Expert.mMaxEmployees.ToString());
            Add(group, "Data instalacji", Expert.mInstallation);
            Add(group, "Aktualizacje do", ToDate(Expert.mUpdates));
            Add(group, "Wsparcie techniczne do", ToDate(Expert.mSupport));

            group = AddGroup("Baza danych");
            Add(group, "Serwer", Settings.mBaseSource);
            Add(group, "Użytkownik", Settings.mBaseUser);
            Add(group, "Baza danych", Settings.mBaseExpert);
            Add(group, "Baza zdjęć", Settings.mBaseExpertPhoto);
            Add(group, "Wersja bazy danych", SqlBaseUtility.mVersionFromBase);

            listView.EndUpdate();
        }

        /// <summary>
        /// The licence dates start at 2000-01-01 until the licence or the installation sets them.
        /// </summary>
        private static string ToDate(DateTime date)
        {
            // The test is "<=", so the starting value itself also gives an empty cell, and any
            // later date is written as year-month-day with dashes.
            return date <= new DateTime(2000, 1, 1) ? "" : date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Asks the update server for a newer version; Expert.CheckUpdate shows the answer or its
        /// own error.
        /// </summary>
        private void menuItemCheckUpdate_Click(object sender, EventArgs e)
        {
            // The wait cursor stays on while CheckUpdate runs on this thread and is set back
            // afterwards.
            Cursor = Cursors.WaitCursor;
            Expert.CheckUpdate();
            Cursor = Cursors.Default;
        }

        private ListViewGroup AddGroup(string name)
        {
            ListViewGroup group = new ListViewGroup(name);
            listView.Groups.Add(group);
            return group;
        }

        private void Add(ListViewGroup group, string name, string value)
        {
            // This constructor puts the item in the given section and sets its first column to the
            // name.
            ListViewItem item = new ListViewItem(name, group);
            // The value goes into the second column, and null becomes "" so the cell is empty.
            item.SubItems.Add(value ?? "");
            listView.Items.Add(item);
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderValue = new ColumnHeader();
            this.contextMenuStrip = new ContextMenuStrip();
            this.menuItemCheckUpdate = new ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new ColumnHeader[] { this.columnHeaderName, this.columnHeaderValue });
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.TabIndex = 0;
            this.listView.View = View.Details;
            this.listView.ContextMenuStrip = this.contextMenuStrip;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Pozycja";
            this.columnHeaderName.Width = 180;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Wartość";
            this.columnHeaderValue.Width = 400;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { this.menuItemCheckUpdate });
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // menuItemCheckUpdate
            // 
            this.menuItemCheckUpdate.Image = Properties.Resources.MenuItemUpdate;
            this.menuItemCheckUpdate.Name = "menuItemCheckUpdate";
            this.menuItemCheckUpdate.Text = "Sprawdź aktualizację";
            this.menuItemCheckUpdate.Click += new EventHandler(this.menuItemCheckUpdate_Click);
            // 
            // ControlInfo
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Name = "ControlInfo";
            this.Size = new Size(626, 274);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
