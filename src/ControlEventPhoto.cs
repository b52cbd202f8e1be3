/*
 * Shows access control events for a chosen period, group, employee and controller, and displays
 * the photo of the event picked in the list. The group picker fills the employee list, the two
 * combo boxes set mEmployee and mScanner, and those filters decide both which columns FillTable
 * builds and which cells AddRow writes. Show loads the events for the period and filters them in
 * memory. Column widths and the template choice are saved through SaveData and restored once from
 * the static mData, and the template methods feed the current filters and rows to printing
 * templates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Data;

namespace PelviRel
{
    public partial class ControlEventPhoto : ControlModule
    {
        public ControlEventPhoto()
        {
            InitializeComponent();

            mName = "EventPhoto";
            mTitle = "Fotorejestracja";
            mHelpTopicId = "120";

            // The ratio comes from the designer sizes, 539 of 1099, about 0.49; the resize handler
            // keeps the list at that share of the panel, so a panel 1400 wide gives a list
            // (int)(1400 × 0.4904) = 686 wide.
            mResizeWidth = ( float )cDataView.Width / ( float )panel.Width;
        }

        private void ControlEventPhoto_Resize( object sender, EventArgs e )
        {
            cDataView.Width = ( int )( panel.Width * mResizeWidth );
        }

        private void splitter_SplitterMoved( object sender, SplitterEventArgs e )
        {
            // Dragging the splitter stores the new share, so later resizes keep the width chosen
            // by dragging.
            mResizeWidth = ( float )cDataView.Width / ( float )panel.Width;
        }

        public override void Init()
        {
            mTemplateName = "Fotorejestracja";
            FillTable();

            cGroup.Init( this, buttonGroup );
            cGroup.EventSelect += SelectedGroup;
            cGroup.Fill();

            cDataView.EventSelection += SelectedItem;

            LoadData();
        }

        /// <summary>
        /// Data and Przejście are always present, Kontroler only when no controller is chosen and
        /// Pracownik only when no employee is, giving 2 to 4 columns. AddRow adds cells under the
        /// same two conditions, so the filters must not change between building the columns and
        /// adding the rows.
        /// </summary>
        private void FillTable()
        {
            cDataView.Clear();
            cDataView.AddColumn( "Data", 120, DataType.Text, SortType.None, 1, true, false, false, Align.Left );
            if( mScanner == null )
                cDataView.AddColumn( "Kontroler", 100, DataType.Text, SortType.None, 2, true, false, false, Align.Left );
            cDataView.AddColumn( "Przejście", 100, DataType.Text, SortType.None, 2, true, false, false, Align.Left );
            if( mEmployee == null )
                cDataView.AddColumn( "Pracownik", 160, DataType.Text, SortType.None, 2, true, false, false, Align.Left );
        }

        /// <summary>
        /// mData is static and is set to null after one use, so saved settings apply only the first
        /// time this runs after they were loaded.
        /// </summary>
        public void LoadData()
        {
            if( mData == null )
                return;
            foreach( DataStreamItem data in mData.mItems ) {
                switch( data.mName ) {
                    case "Template": data.Get( ref mTemplateActive ); break;
                    case "Table": LoadTable( data ); break;
                }
            }
            mData = null;
        }

        private void LoadTable( DataStreamItem data )
        {
            // Saved widths are used only when the column count matches: Init builds 4 columns with
            // no filters set, so widths saved while an employee was chosen (3 columns) are
            // skipped.
            if( cDataView.mColumns.Count != data.mValues.Count )
                return;
            for( Int32 i = 0; i < cDataView.mColumns.Count; ++i )
                cDataView.mColumns[ i ].mSize = data.GetInt( i );
            cDataView.UpdateColumnsSize();
        }

        public override void SaveData( DataStream stream )
        {
            stream.AddGroup( mName );

            stream.AddData( "Template", mTemplateActive );
            SaveTable( stream );

            stream.EndGroup();
        }

        /// <summary>
        /// One width is written per column in column order, which is the order LoadTable reads them
        /// back by index.
        /// </summary>
        private void SaveTable( DataStream stream )
        {
            stream.AddData( "Table" );
            foreach( DataViewColumn column in cDataView.mColumns )
                stream.AddValue( column.mSize );
        }

        public override void ShowModule()
        {
            base.ShowModule();

            FormMain.mInstance.SetModule( this );
            FormMain.mInstance.toolStripModulePrint.Enabled = false;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;

            // Each block compares a stored stamp with the class's static mUpdated and rebuilds
            // only what changed since the module was last shown; the stamps start at 0, so a
            // nonzero mUpdated triggers a refresh on the first show.
            if( mGroupUpdated != Group.mUpdated ) {
                mGroupUpdated = Group.mUpdated;
                cGroup.UpdateData();
            }

            if( mEmployeeUpdated != Employee.mUpdated ) {
                mEmployeeUpdated = Employee.mUpdated;
                cDataView.ClearData();
                cGroup.ClearSelecion();
            }

            if( mScannerUpdated != Scanner.mUpdated ) {
                mScannerUpdated = Scanner.mUpdated;
                FillScanners();
            }

            cGroup.Select();
        }

        private void FillScanners()
        {
            comboBoxScanner.Items.Clear();
            comboBoxScanner.Items.Add( "- Dowolny -" );
            foreach( Scanner scanner in Scanner.mList )
                comboBoxScanner.Items.Add( scanner.Description );
            // After Clear the selection is -1, so selecting entry 0 raises SelectedIndexChanged,
            // which clears the controller filter.
            comboBoxScanner.SelectedIndex = 0;
        }

        /// <summary>
        /// Entry 0 of the employee list is the any-employee choice, so list index i maps to
        /// mEmployees[i - 1]; the shown events are cleared until Show is pressed again.
        /// </summary>
        private void SelectedGroup( object sender, Group group )
        {
            comboBoxEmployee.Items.Clear();
            mEmployees = Group.GetEmployees( group );
            comboBoxEmployee.Items.Add( "- Dowolny -" );
            foreach( Employee employee in mEmployees )
                comboBoxEmployee.Items.Add( employee.FullName );

            if( comboBoxEmployee.Items.Count > 0 )
                comboBoxEmployee.SelectedIndex = 0;
            else
                mEmployee = null;

            cDataView.ClearData();
            cDataView.UpdateData();
        }

        private void comboBoxEmployee_SelectedIndexChanged( object sender, EventArgs e )
        {
            Employee employee = comboBoxEmployee.SelectedIndex != 0 ? mEmployees[ comboBoxEmployee.SelectedIndex - 1 ] : null;
            // Reselecting the same employee leaves the columns and rows as they are.
            if( mEmployee == employee )
                return;
            mEmployee = employee;

            FillTable();
            cDataView.UpdateData();
        }

        private void comboBoxScanner_SelectedIndexChanged( object sender, EventArgs e )
        {
            Scanner scanner = comboBoxScanner.SelectedIndex != 0 ? Scanner.mList[ comboBoxScanner.SelectedIndex - 1 ] : null;
            if( mScanner == scanner )
                return;
            mScanner = scanner;

            FillTable();
            cDataView.UpdateData();
        }

        private void SelectedItem( object sender, DataViewItem item )
        {
            if( item == null )
                return;
            // The row tag is the event that AddRow passed to DataViewRow, and its photo replaces
            // the one shown.
            AccessControlEvent acEvent = ( AccessControlEvent )item.mTag;
            pictureBox.Image = acEvent.GetPhoto();
        }

        private void buttonShow_Click( object sender, EventArgs e )
        {
            DateTime from = cPeriod.From;
            // Adding 23:59:59 to the end date makes the whole last day count, so an end of
            // midnight becomes the last second of that day.
            DateTime to = cPeriod.To.Add( new TimeSpan( 23, 59, 59 ) );
            // Select loads the period into AccessControlEvent.mList, or keeps a cached wider range;
            // Get takes the period out of it. Employee and scanner filtering happen here in memory.
            AccessControlEvent.Select( from, to );

            cDataView.ClearData();
            foreach( AccessControlEvent evt in AccessControlEvent.Get( from, to ) ) {
                // An event passes when each filter is either unset or matches the event's id; with
                // both unset, every event in the period is shown.
                if( ( mEmployee == null || mEmployee != null && mEmployee.mId == evt.mEmployee )
                    && ( mScanner == null || mScanner != null && mScanner.mId == evt.mScanner ) )
                    AddRow( evt );
            }

            cDataView.SortRows();
            cDataView.UpdateData();
        }

        private void AddRow( AccessControlEvent evt )
        {
            // A controller or passage that can't be found leaves its cell empty.
            Scanner scanner = Scanner.Get( evt.mScanner );
            ScannerItem scannerItem = scanner != null ? scanner.GetItem( evt.mScannerItem ) : null;

            DataViewRow row = new DataViewRow( evt );
            row.Add( evt.GetDateTimeFull() );
            if( mScanner == null )
                row.Add( scanner != null ? scanner.mDescription : "" );
            row.Add( scannerItem != null ? scannerItem.mDescription : "" );
            if( mEmployee == null )
                row.Add( Employee.GetFullName( evt.mEmployee ) );
            cDataView.AddRow( row );
        }

        /// <summary>
        /// Returns the group's employees, or a one-element list when an employee is chosen.
        /// </summary>
        private List<Employee> GetEmployees()
        {
            return mEmployee == null ? mEmployees : new List<Employee>( new Employee[] { mEmployee } );
        }

        private void contextMenuStrip_Opening( object sender, CancelEventArgs e )
        {
        }

        private void menuItemExport_Click( object sender, EventArgs e )
        {
        }

        private void menuItemPrintPreview_Click( object sender, EventArgs e )
        {
        }

        private void menuItemPrint_Click( object sender, EventArgs e )
        {
        }

        /// <summary>
        /// Fills the page placeholders from the current filter texts and the period; an unknown
        /// placeholder gives an empty string.
        /// </summary>
        public override string GetTemplateData( string data )
        {
            switch( data ) {
                case "[#grupa]": return cGroup.mSelected.mName;
                case "[#pracownik]": return comboBoxEmployee.Text;
                case "[#czynność]": return comboBoxScanner.Text;

                case "[#okres]": return cPeriod.Period;
                case "[#od]": return cPeriod.FromText;
                case "[#do]": return cPeriod.ToText;

            }
            return "";
        }

        public override string GetTemplateTableData( string table, string data, int row )
        {
            // index is the cell count of a row with no controller chosen: 4, or 3 when an employee
            // is chosen.
            Int32 index = 4;
            if( mEmployee != null )
                index--;
            // A row has 2 to 4 cells (see FillTable); a field past them, such as the start, end,
            // time and quantity this screen has no columns for, is empty.
            List<DataViewCell> cells = cDataView.mRows[ row ].mCells;
            Func<int, string> cell = i => i < cells.Count ? cells[ i ].mText : "";

            switch( data ) {
                case "#data": return cDataView.mRows[ row ].mCells[ 0 ].mText;
                // Pracownik is the last column, and there is none with one employee chosen.
                case "#pracownik": return mEmployee == null ? cells[ cells.Count - 1 ].mText : "";
                case "#zlecenie": return cDataView.mRows[ row ].mCells[ mEmployee == null ? 2 : 1 ].mText;
                case "#rozpoczęcie": return cell( index );
                case "#zakończenie": return cell( index + 1 );
                case "#czas": return cell( index + 2 );
                case "#ilość": return cell( index + 3 );
            }
            return "";
        }

        public override string GetTemplateTableSummary( string table, string data )
        {
            if( cDataView.mRowSummary == null )
                return "";

            // This is the same index as in GetTemplateTableData; with no employee chosen, #czas
            // reads summary cell 6 and #ilość reads cell 7.
            Int32 index = 4;
            if( mEmployee != null )
                index--;
            switch( data ) {
                case "#czas": return cDataView.mRowSummary.mCells[ index + 2 ].mText;
                case "#ilość": return cDataView.mRowSummary.mCells[ index + 3 ].mText;
            }
            return "";
        }

        public override bool CheckTemplateTableRow( string table, int index )
        {
            // Accepts a row index only inside the current row list, so an empty list rejects every
            // index.
            if( index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0 )
                return false;
            return true;
        }

        public override string[] GetTemplateData()
        {
            return new string[] { "#grupa", "#pracownik", "#zlecenie", "#czynność", "#okres", "#od", "#do" };
        }

        public override string[] GetTableTemplateData( string table )
        {
            return new string[] { "#data", "#pracownik", "#zlecenie", "#czynność", "#rozpoczęcie", "#zakończenie", "#czas", "#ilość" };
        }

        public override bool CheckTemplateTableData( string table, string data )
        {
            // Pracownik has no column when one employee is chosen, so that field is left out of
            // the table.
            if( data == "#pracownik" && mEmployee != null )
                return false;
            return true;
        }

        public override bool HaveTemplateTableSummary()
        {
            return true;
        }
    }
}
