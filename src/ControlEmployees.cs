/*
 * Lists the employees of the group chosen in the group picker in a data grid, and lets the user
 * search, edit cells, copy cells between rows, add, edit and delete employees, export and print.
 * Init builds the columns and the picker; picking a group calls SelectedGroup, which loads
 * mEmployees, and Fill turns that list into rows. The search box switches between Fill and
 * FillSearch over the same list. ShowModule compares stored stamps with Group.mUpdated and
 * Card.mUpdated to refresh stale data. The template methods read the grid's cells, so prints
 * follow the current sort and filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#nullable enable

namespace PelviRel;

public partial class ControlEmployees : ControlModule
{
    /// <summary>
    /// Group picker bound to buttonGroup in Init; its selection decides which employees the grid
    /// lists.
    /// </summary>
    private ControlGroup  cGroup         = new ControlGroup();
    /// <summary>
    /// Set by SelectedGroup; it must be assigned before Fill, FillSearch, adding or removing run,
    /// since they all read or change it.
    /// </summary>
    private List<Employee>mEmployees     = null!;
    /// <summary>
    /// Static settings to restore, set from outside; LoadData reads them once and then sets the
    /// field to null.
    /// </summary>
    public  static DataStreamGroup? mData;
    /// <summary>
    /// Last seen values of Group.mUpdated and Card.mUpdated; ShowModule compares against them to
    /// refresh only what changed.
    /// </summary>
    private long          mGroupUpdated  = 0;
    private long          mCardUpdated   = 0;

    public ControlEmployees()
    {
        InitializeComponent();

        mName       = "Employees";
        mTitle      = "Pracownicy";
        mHelpTopicId= "20";
    }

    public override void Init()
    {
        mTemplateName = "Pracownicy";

        cDataView.mColFreeze = 1;
        cDataView.mSelCell   = true;                         
        cDataView.mSelCells  = true;
        // The fifth argument (0 to 4) is the column index that EditCell and CopyCell switch on,
        // and the cell order that AddRow and UpdateRow must follow.
        cDataView.AddColumn     ("Pracownik"        , 160, DataType.Text  , SortType.Text  , 0, true, true, true, Align.Left);
        cDataView.AddColumn     ("Nr kadrowy"       ,  50, DataType.Text  , SortType.Number, 1, true, true, true, Align.Left);
        cDataView.AddColumn     ("Grupa"            , 100, DataType.Custom, SortType.Text  , 2, true, true, true, Align.Left);
        cDataView.AddColumn     ("Stanowisko"       , 100, DataType.Text  , SortType.Text  , 3, true, true, true, Align.Left);
        cDataView.AddColumn     ("Karty"            ,  75, DataType.Custom, SortType.Text  , 4, true, true, false, Align.Left);
        // Edit is assigned and replaces any earlier handler, while the cell handlers are added
        // with +=.
        cDataView.EventEdit     = Edit;
        cDataView.EventEditCell += EditCell;
        cDataView.EventCopyCell += CopyCell;

        cGroup.Init          (this, buttonGroup, true);
        // SelectedGroup is attached before Fill, so selections made in the picker from here on
        // rebuild the list.
        cGroup.EventSelect  += SelectedGroup;
        cGroup.Fill          ();

        // Runs after the columns exist, because LoadTable compares the saved widths with the
        // column count.
        LoadData();
        Template.CreateMenu(this, contextMenuStrip);
    }

    public void LoadData()
    {
        if (mData == null) return;
        foreach (DataStreamItem data in mData.mItems)
        {
            switch (data.mName)
            {
                case "Template": data.Get (ref mTemplateActive); break;
                case "Table"   : LoadTable(data);                break;
            }
        }
        // Cleared so the same stored settings are not applied again.
        mData = null;
    }

    private void LoadTable(DataStreamItem data)
    {
        // Five saved widths fit five columns; if the counts differ, for example four saved values,
        // no width is applied.
        if (cDataView.mColumns.Count != data.mValues.Count) return;
        for (int i = 0; i < cDataView.mColumns.Count; i++) cDataView.mColumns[i].mSize = data.GetInt(i);
        cDataView.UpdateColumnsSize ();
    }

    public override void SaveData(DataStream stream)
    {
        // Writes the item names "Template" and "Table", the same ones LoadData switches on.
        stream.AddGroup(mName);
        stream.AddData ("Template", mTemplateActive);
        SaveTable      (stream);
        stream.EndGroup();
    }

    private void SaveTable(DataStream stream)
    {
        stream.AddData("Table");
        // Widths are written in column order, and LoadTable reads them back by the same index.
        foreach (DataViewColumn col in cDataView.mColumns) stream.AddValue(col.mSize);
    }

    public override void ShowModule()
    {
        base.ShowModule();
        FormMain.mInstance.SetModule(this);

        FormMain.mInstance.toolStripModulePrint.Enabled       = true;
        FormMain.mInstance.toolStripModulePrintPreview.Enabled= true;

        // The picker reloads only when groups changed since this module last saw them.
        if (mGroupUpdated != Group.mUpdated)
        {
            mGroupUpdated = Group.mUpdated;
            cGroup.UpdateData();
        }
        // After a card change the grid and picker selection are cleared, so the next selection
        // rebuilds rows with current card text.
        if (mCardUpdated != Card.mUpdated)
        {
            mCardUpdated = Card.mUpdated;
            cDataView.ClearData();
            cGroup.ClearSelecion();
        }
        cGroup.Select();
    }

    private void SelectedGroup(object? sender, Group? group)
    {
        // Replaces the list that Fill and FillSearch both read.
        mEmployees = Group.GetEmployees(group);
        Fill();
    }

    private void Fill()
    {
        cDataView.ClearData();
        foreach (Employee emp in mEmployees) AddRow(emp);
        cDataView.SortRows  ();
        cDataView.UpdateData();
        CountEmployees      ();
    }

    private void FillSearch()
    {
        cDataView.ClearData ();
        // The text is lowered once and passed to each employee's Search.
        string search = textBoxSearch.Text.ToLower();
        foreach (Employee emp in mEmployees) if (emp.Search(search)) AddRow(emp);
        cDataView.SortRows  ();
        cDataView.UpdateData();
        CountEmployees      ();
    }

    private void AddRow(Employee emp)
    {
        DataViewRow row = new DataViewRow(emp);
        // Only the name and number cells get the white color; the others use AddRow's overload
        // without one.
        Color       col = Color.White;
        row.Add(emp.FullName   , col);
        row.Add(emp.mNumber    , col);
        row.Add(emp.GroupName      );
        row.Add(emp.mOffice        );
        row.Add(emp.GetCard()      );
        cDataView.AddRow(row);
    }

    /// <summary>
    /// Indices must match the order in which AddRow adds cells.
    /// </summary>
    private void UpdateRow(DataViewRow row, Employee emp)
    {
        row.mCells[0].mText = emp.FullName;
        row.mCells[1].mText = emp.mNumber;
        row.mCells[2].mText = emp.GroupName;
        row.mCells[3].mText = emp.mOffice;
        row.mCells[4].mText = emp.GetCard();
    }

    private void Edit(object? sender, EventArgs e)
    {
        // Only row or cell selections open the editor; other selection types do nothing.
        if (cDataView.mSelectedItem == null || (cDataView.mSelectionType != ControlDataView.Sel.Row && cDataView.mSelectionType != ControlDataView.Sel.Cell)) return;
        Edit(cDataView.mSelectedItem.ToRow());
    }

    private void Edit(DataViewRow row)
    {
        FormEmployee form = new FormEmployee((Employee)row.mTag);
        if (form.ShowDialog(this) == DialogResult.OK)
        {

            // In the "- Zwolnieni -" group the row stays if the employee is still exempt; in other
            // groups it stays only if the employee is still in that group and not exempt.
            if (cGroup.mSelected!.mName == "- Zwolnieni -" && form.mEmployee!.mExempt)
            {
                UpdateRow      (row, form.mEmployee);            
                cDataView.SortRows();
                cDataView.UpdateData();
            }
            else if (form.mEmployee!.mGroup!.Contain(cGroup.mSelected) && !form.mEmployee.mExempt)
            {
                UpdateRow      (row, form.mEmployee);
                cDataView.SortRows();
                cDataView.UpdateData();
            }
            else
            {
                // The employee left the shown group, so Fill and FillSearch no longer list it.
                mEmployees.Remove               (form.mEmployee);
                cDataView.RemoveRow             (row);
                cDataView.ClearSelections       ();
                cDataView.UpdateData            ();
            }
            // An edit can change the groups; the picker is refilled and the previous group
            // selected again so the view stays on it.
            if (Group.mUpdated != mGroupUpdated)
            {
                mGroupUpdated = Group.mUpdated;
                Group? group = cGroup.mSelected;
                cGroup.Fill();
                cGroup.ClearSelecion();
                cGroup.Select(group);
            }
        }
    }

    private void EditCell(object? sender, DataViewCell cell, string data)
    {
        Employee emp = (Employee)cell.mRow.mTag;
        // Column 0 splits the text with SetFullName and shows the recomposed FullName; both name
        // parts are saved. Columns 2 and 4 are Custom and change nothing.
        switch (cell.mColumn.mIndex)
        {
            case 0: emp.SetFullName(data);            cell.mText = emp.FullName;
                                                      emp.Update(Employee.Base.Name);
                                                      emp.Update(Employee.Base.Surname);break;
            case 1: cell.mText = emp.mNumber  = data; emp.Update(Employee.Base.Number);  break;
            case 2:                                                                      break;
            case 3: emp.mOffice = data; cell.mText =  data;
                                                      emp.Update(Employee.Base.Office);
                                                      // The new office text is also added to the Office
                                                      // list.
                                                      Employee.Office.Add(data);         break;
            case 4:                                                                      break;
        }
    }

    private void CopyCell(object? sender, DataViewCell copy, DataViewCell paste)
    {
        Employee       empCopy = (Employee)copy .mRow.mTag;
        Employee       empPaste= (Employee)paste.mRow.mTag;

        // Only group and office are copied into the target employee; for other columns only the
        // shown text of the pasted cell changes.
        switch (copy.mColumn.mIndex)
        {
            case 2:   empPaste.SetGroup    (empCopy.mGroup);  empPaste.Update(Employee.Base.Group);  break;
            case 3:   empPaste.SetOffice   (empCopy.mOffice); empPaste.Update(Employee.Base.Office); break;
        }
        paste.mText = copy.mText;
    }

    private void CountEmployees()
    {
        // Counts displayed rows, so during a search it shows the number of matches.
        labelQuantityEmployees.Text = "Liczba pracowników: " + cDataView.mRows.Count;
    }

    private void textBoxSearch_TextChanged(object? sender, EventArgs e)
    {
        // A green box marks an active search; emptying it restores the full list through Fill.
        textBoxSearch  .BackColor= textBoxSearch.Text != "" ? Color.PaleGreen : SystemColors.Control;
        buttonSearchClear.Enabled= textBoxSearch.Text != "";
        if (textBoxSearch.Text == "") Fill();
        else                          FillSearch();
    }

    private void buttonSearchClear_Click(object? sender, EventArgs e)
    {
        // Setting Text raises TextChanged, which does the refill.
        textBoxSearch.Text = "";
    }

    private void contextMenuStrip_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // Edit and Remove need a selection; Add, Export and printing stay enabled.
        if (cDataView.mSelection.Count == 0 || cDataView.mSelectedItem == null)
        {
            menuItemEdit.Enabled   = false;
            menuItemRemove.Enabled = false;
        }
        else
        {
            menuItemEdit.Enabled   = true;
            menuItemRemove.Enabled = true;
        }
    }

    private void menuItemAdd_Click(object? sender, EventArgs e)
    {
        FormEmployee form = new FormEmployee(null);
        if (form.ShowDialog(this) == DialogResult.OK)
        {
            // A row is added only when the selected group has mId 0 or is the same object as the
            // new employee's group; otherwise the grid is unchanged.
            if (cGroup.mSelected!.mId == 0 || cGroup.mSelected == form.mEmployee!.mGroup)
            {
                AddRow            (form.mEmployee);
                cDataView.SortRows();
                cDataView.UpdateData();
                // Added to mEmployees too, so later refills and searches include it.
                mEmployees.Add    (form.mEmployee);
                CountEmployees();
            }
        }
    }

    private void menuItemEdit_Click(object? sender, EventArgs e)
    {
        // Reuses Edit's selection checks.
        Edit(sender, e);
    }

    private void menuItemRemove_Click(object? sender, EventArgs e)
    {
        if (cDataView.mSelection.Count == 0) return;
        if (MessageBox.Show(this, "Czy na pewno chcesz usunąć pracownika?", "Usuń",
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            // Each selected employee is deleted before its row is removed, and leaves mEmployees,
            // so Fill and FillSearch do not list it again; the selection is cleared only after
            // the loop.
            foreach (DataViewItem item in cDataView.mSelection)
            {
                DataViewRow row = item.ToRow();
                ((Employee)row.mTag!).Delete();
                mEmployees.Remove((Employee)row.mTag!);
                cDataView.RemoveRow(row);
            }
            cDataView.ClearSelections();
            cDataView.UpdateData   ();
            CountEmployees();
        }
    }

    private void menuItemExport_Click(object? sender, EventArgs e)
    {
        // The Excel calls run only after a file is chosen, in the order begin, widths, title,
        // group line, grid rows, end.
        if (Export.ShowSaveFileDialog())
        {
            Export.ExcelBegin();
            Export.ExcelSetColumnsSize(cDataView);
            Export.ExcelTitle         (mTitle);
            Export.ExcelText          ("Grupa: " + cGroup.mSelected!.mName);
            Export.ExcelDataView      (cDataView);
            Export.ExcelEnd           ();
        }
    }

    private void menuItemPrintPreview_Click(object? sender, EventArgs e)
    {
        Template.PrintPreview(GetTemplateActiveFullname());
    }

    private void menuItemPrint_Click(object? sender, EventArgs e)
    {
        Template.Print(GetTemplateActiveFullname(), false);
    }

    public override string GetTemplateData(string data)
    {
        switch(data)
        {
            // The placeholder is checked with brackets, while GetTemplateData lists it without
            // them; any other name gives an empty string.
            case "[#grupa]": return cGroup.mSelected!.mName;
            default        : return "";
        }
    }  

    public override string GetTemplateTableData(string table, string data, int row)
    {
        // Values come from the displayed cells, so output follows the grid's sort and search; the
        // table argument is not used.
        switch(data)
        {
            case "#pracownik"   : return cDataView.mRows[row].mCells[0].mText;
            case "#nrKadrowy"   : return cDataView.mRows[row].mCells[1].mText;
            case "#grupa"       : return cDataView.mRows[row].mCells[2].mText;
            case "#stanowisko"  : return cDataView.mRows[row].mCells[3].mText;
            case "#karty"       : return cDataView.mRows[row].mCells[4].mText;
            default             : return "";
        }
    }

    public override bool CheckTemplateTableRow(string table, int index)
    {
        // Keeps row indexes within the displayed rows; an empty grid fails the range check as
        // well.
        if (index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0) return false;
        return true;
    }

    public override string[] GetTemplateData()
    {
        return new string[]{"#grupa"};
    }

    /// <summary>
    /// Names offered for table fields, in the same order as the grid's columns.
    /// </summary>
    public override string[] GetTableTemplateData(string table)
    {
        return new string[]{"#pracownik", "#nrKadrowy", "#grupa", "#stanowisko", "#karty"};
    }
}
