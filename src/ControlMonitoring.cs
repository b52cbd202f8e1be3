/*
 * Shows a live list of scanner events in a grid. A handler on Scanner.OnAddEvent queues each event
 * into a static list under mLock. A 500 ms timer, enabled only while the module is shown, drains
 * that queue into rows at the top of the grid. Column widths and the active template are restored
 * from the static mData group in Init and written back by SaveData in the same order. Init must
 * run first because it builds the columns that AddRow fills.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using Communication;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
public class ControlMonitoring : ControlModule
{
    /// <summary>
    /// Restored settings group; LoadData reads it at most once, then clears it so later calls
    /// return early.
    /// </summary>
    public static DataStreamGroup mData;

    /// <summary>
    /// Events received but not yet shown; static, so shared by every instance and only touched
    /// inside mLock.
    /// </summary>
    private static List<ScannerEvent> mEvents = new List<ScannerEvent>();
    /// <summary>
    /// Row cap for the grid; once the count exceeds it, AddRow drops the bottom row, so the 1001st
    /// insert removes the oldest.
    /// </summary>
    private static int mMaxEvents = 1000;
    /// <summary>
    /// Keeps UpdateData from re-entering while it is draining the queue.
    /// </summary>
    private static bool mAdding = false;
    /// <summary>
    /// Set by GetEvent when it takes an event, so the grid is redrawn only when rows were added.
    /// </summary>
    private static bool mUpdate = false;

    private static Object mLock = new Object();

    private ControlDataView cDataView; 
    private System.Windows.Forms.Timer timer;
    private System.ComponentModel.IContainer components = null;

    public ControlMonitoring()
	{
        InitializeComponent();
        mName = "Monitoring";
        mTitle = "Podgląd aktualnych zdarzeń";
        mHelpTopicId = "40";
    }

    public override void Init()
    {
        // This guard means columns and the event subscription are added once; a second
        // subscription would queue each event twice.
        if (mInit) return;
        mTemplateName = "Podgląd aktualnych zdarzeń";
        mInit = true;

        cDataView.Clear();
        cDataView.mHeadSize = 29;

        // Column order is the order AddRow fills cells and the index order LoadTable uses to match
        // saved widths.
        cDataView.AddColumn("Data", 140, DataType.Text, SortType.None, 1, true, false, false, Align.Left);
        cDataView.AddColumn("Kontroler", 100, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
        cDataView.AddColumn("Przejście", 100, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
        cDataView.AddColumn("Typ", 250, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
        cDataView.AddColumn("Informacja", 250, DataType.Text, SortType.None, 3, true, false, false, Align.Left);
        cDataView.UpdateData();

        LoadData();

        Scanner.OnAddEvent += new Scanner.ScannerEventHandler(OnAdd);
    }

    public void LoadData()
    {
        if (mData == null) return;

        // Items other than "Template" and "Table" are ignored.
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

    private void LoadTable(DataStreamItem data)
    {
        // A saved width list whose length differs from the column count is skipped entirely,
        // leaving the default widths.
        if (cDataView.mColumns.Count != data.mValues.Count) return;

        for (int i = 0; i < cDataView.mColumns.Count; i++)
            cDataView.mColumns[i].mSize = data.GetInt(i);
        cDataView.UpdateColumnsSize();
    }

    public override void SaveData(DataStream stream)
    {
        //dane grupy
        stream.AddGroup(mName);
        //szablon aktywny
        stream.AddData("Template", mTemplateActive);
        //tabela
        SaveTable(stream);
        //koniec grupy
        stream.EndGroup();
    }

    private void SaveTable(DataStream stream)
    {
        //dane tabeli
        stream.AddData("Table");
        // Widths are written in column order, matching the index-based read in LoadTable.
        foreach (DataViewColumn column in cDataView.mColumns)
            stream.AddValue(column.mSize);
    }

    public override void ShowModule()
    {
        base.ShowModule();
        FormMain.mInstance.SetModule(this);
        FormMain.mInstance.toolStripModulePrint.Enabled = false;
        FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;
        // The immediate UpdateData shows events queued while the module was hidden without waiting
        // for the first tick.
        timer.Enabled = true;
        UpdateData();
    }

    public override void HideModule()
    {
        base.HideModule();
        // The subscription stays active, so events keep queuing in mEvents and appear on the next
        // ShowModule.
        timer.Enabled = false;
    }

    private void OnAdd(ScannerEvent evt)
    {
        // The lock is needed because this handler and GetEvent both change the shared list.
        lock (mLock)
        {
            mEvents.Add(evt);
        }
    }

    public void AddRow(ScannerEvent evt)
    {
        DataViewRow row = new DataViewRow();

        row.Add(evt.DateTimeInfo);
        row.Add(evt.ScannerInfo);
        row.Add(evt.ScannerItemInfo);

        // Each listed type adds the Type and Information cells, giving five cells to match the
        // columns; any other type leaves only three.
        switch (evt.mType)
        {
            case ScannerEvent.TypeState.Card:
                if (evt.OrderControl)
                {
                    row.Add(evt.GetActionOrderControl());
                    row.Add(evt.GetEmployee());
                }
                else
                {
                    row.Add(evt.GetAction());
                    // Authorization details are appended to the employee text in the same cell.
                    row.Add(evt.GetEmployee() + evt.GetAuthorizeInfo());
                }
                break;
            case ScannerEvent.TypeState.Door:
                row.Add("Drzwi");
                row.Add(evt.GetState());
                break;
            case ScannerEvent.TypeState.Controller:
                row.Add("Kontroler");
                row.Add(evt.GetState());
                break;
            case ScannerEvent.TypeState.Barcode:
                row.Add("Kod kreskowy");
                row.Add(evt.GetBarcode());
                break;
        }

        // Newest rows go at index 0 so the grid reads newest first; the trim below removes from
        // the end, which holds the oldest row.
        cDataView.InsertRow(0, row);

        if (cDataView.mRows.Count > mMaxEvents)
            cDataView.mRows.RemoveAt(cDataView.mRows.Count - 1);
    }


    #region Driver

    private void timer_Tick(object sender, System.EventArgs e)
    {
        UpdateData();
    }

    private void UpdateData()
    {
        if (mAdding) return;
        mAdding = true;

        // Takes one event per pass until GetEvent returns null, which clears mAdding and ends the
        // loop.
        while (mAdding)
        {
            ScannerEvent evt = GetEvent();
            if (evt != null)
                AddRow(evt);
            else
                mAdding = false;
        }

        // The grid is redrawn once per batch, not once per row.
        if (mUpdate)
        {
            mUpdate = false;
            cDataView.UpdateData();
        }
    }

    private ScannerEvent GetEvent()
    {
        ScannerEvent evt = null;

        // Only the removal runs under the lock; AddRow runs outside it, so the handler is not held
        // up by grid work.
        lock (mLock)
        {
            if (mEvents.Count > 0)
            {
                mUpdate = true;
                // Oldest queued event first; inserting each at index 0 leaves the newest on top.
                evt = mEvents[0];
                mEvents.RemoveAt(0);
            }
        }

        return evt;
    }
    #endregion

    #region Print

    public override string GetTemplateData(string data)
    {
        string result = data;

        return "";
    }

    public override string GetTemplateTableData(string table, string data, int row)
    {
        if (row >= cDataView.mRows.Count) return "";

        string result = data;

        return "";
    }

    public override string GetTemplateTableSummary(string table, string data)
    {
        if (cDataView.mRowSummary == null)
            return "";

        string result = data;

        return "";
    }

    public override bool CheckTemplateTableRow(string table, int index)
    {
        if (index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0)
            return false;

        return true;
    }

    public override string[] GetTemplateData()
    {
        return new string[] { "#grupa", "#miesiąc", "#rok" };
    }

    public override string[] GetTableTemplateData(string table)
    {
        return new string[1] { "#pracownik" };
    }

    public override bool CheckTemplateTableData(string table, string data)
    {
        if (data.IndexOf("#dzień") == -1)
            return true;

        return true;
    }

    public override bool HaveTemplateTableSummary()
    {
        return true;
    }
    #endregion

    /// <summary>
    /// The timer was created with this container, so disposing it also disposes the timer and stops
    /// its ticks.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.cDataView = new PelviRel.ControlDataView();
        this.timer = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        // 
        // cDataView
        // 
        this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.cDataView.Location = new System.Drawing.Point(3, 3);
        this.cDataView.Name = "cDataView";
        this.cDataView.Size = new System.Drawing.Size(634, 314);
        this.cDataView.TabIndex = 30;
        // 
        // timer
        // 
        this.timer.Interval = 500;
        this.timer.Tick += new System.EventHandler(this.timer_Tick);
        // 
        // ControlMonitoring
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.cDataView);
        this.Name = "ControlMonitoring";
        this.Size = new System.Drawing.Size(640, 320);
        this.ResumeLayout(false);

    }
   
}
}
