using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

namespace PelviRel
{
    public class ControlScannerLogs : ControlModule
    {
        Scanner mScanner = null;
        long mScannerUpdated = 0;
        public static DataStreamGroup mData;
        
        private System.Windows.Forms.ComboBox comboBoxScanner;
        private System.Windows.Forms.Label labelScanner;
        private ControlDataView cDataView;
        private System.Windows.Forms.Button buttonShow;
        private ControlPeriod cPeriod;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorPrint;
        private System.Windows.Forms.ToolStripMenuItem menuItemPrintPreview;
        private System.Windows.Forms.ToolStripMenuItem menuItemPrint;
        private System.ComponentModel.IContainer components = null;

        public ControlScannerLogs()
        {
            InitializeComponent();

            mName = "ScannerLogs";
            mTitle = "Podgląd logów";
            mHelpTopicId = "120";
        } 

        public override void Init() 
        {
            mTemplateName = "Podgląd logów";
            FillTable(); 

            LoadData();
            Template.CreateMenu(this, contextMenuStrip);
        }
         
        void FillTable()
        {
            cDataView.Clear();
            cDataView.mSelRows = true;
            cDataView.AddColumn("Data", 140, DataType.Text, SortType.DateTime, 1);
            if(mScanner == null)
                cDataView.AddColumn("Kontroler", 100, DataType.Text, SortType.Text, 2);
            cDataView.AddColumn("Przejście", 100, DataType.Text, SortType.Text, 2);
            cDataView.AddColumn("Status", 250, DataType.Text, SortType.Text, 3);
        }

        public void LoadData()
        {
            if(mData == null)
                return;

            foreach (DataStreamItem item in mData.mItems)
            {
                switch (item.mName)
                {
                    case "Template" : item.Get(ref mTemplateActive); break; 
                    case "Table" : LoadTable(item); break;
                }
            }
            mData = null;
        }

        void LoadTable(DataStreamItem data)
        {
            if(cDataView.mColumns.Count != data.mValues.Count)
                return;

            for (int c = 0; c < cDataView.mColumns.Count; ++c)
                cDataView.mColumns[c].mSize = data.GetInt(c);

            cDataView.UpdateColumnsSize(); 
        }

        public override void SaveData(DataStream stream)
        {
            stream.AddGroup(mName);
            stream.AddData("Template", mTemplateActive);
            SaveTable(stream);
            stream.EndGroup();
        }

        void SaveTable(DataStream stream)
        {
            stream.AddData("Table");
            foreach (DataViewColumn column in cDataView.mColumns)
                stream.AddValue(column.mSize);
        }


        public override void ShowModule()
        {
            base.ShowModule(); 
            FormMain.mInstance.SetModule(this);

            if(mScannerUpdated != Scanner.mUpdated)
            {
                mScannerUpdated = Scanner.mUpdated;
                FillScanners();
            }
        }
        
        void FillScanners()
        {
            comboBoxScanner.Items.Clear();

            comboBoxScanner.Items.Add("- Dowolny -");
            foreach (Scanner scanner in Scanner.mList)
                comboBoxScanner.Items.Add(scanner.Description);
            
            comboBoxScanner.SelectedIndex = 0; 
        }

        void comboBoxScanner_SelectedIndexChanged(object sender, EventArgs e)
        {
            Scanner scanner = (comboBoxScanner.SelectedIndex == 0) ? null : Scanner.mList[comboBoxScanner.SelectedIndex - 1];
            if(mScanner == scanner)
                return;
            
            mScanner = scanner;
            FillTable();
            cDataView.UpdateData();
        }

        void buttonShow_Click(object sender, EventArgs e)
        {
            DateTime from = cPeriod.From;
            DateTime to = cPeriod.To.Add(new TimeSpan(23, 59, 59));
    
            AccessControlEvent.SelectLog(from, to);
            
            cDataView.ClearData();
            foreach(AccessControlEvent evt in AccessControlEvent.mListLog)
            {
                if(evt.mDateTime >= from && evt.mDateTime <= to && ((mScanner == null) || ((mScanner != null) && (mScanner.mId == evt.mScanner))))
                    AddRow(evt);
            }
        
            cDataView.SortRows();
            cDataView.UpdateData(); 
        }

        private void AddRow(AccessControlEvent evt)
        {
            Scanner scanner = Scanner.Get(evt.mScanner);
            ScannerItem item = (scanner != null)? scanner.GetItem(evt.mScannerItem) : null;

            DataViewRow row = new DataViewRow(evt);
            row.Add(evt.GetDateTimeFull()); 
            if(mScanner == null)
                row.Add((scanner != null)? scanner.mDescription : "");
            row.Add((item != null)? item.mDescription : "");
            row.Add(ScannerEvent.GetState(evt.mState, evt.mAuthorize, evt.mScannerItem));
            cDataView.AddRow(row); 
        }

        void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {

        }

        private void menuItemExport_Click(object sender, EventArgs e)
        {
            if (Export.ShowSaveFileDialog() == false)    
                return;
                
            Export.ExcelBegin();
            Export.ExcelSetColumnsSize(cDataView);
            Export.ExcelTitle(mTitle);
            Export.ExcelText("Kontroler: " + comboBoxScanner.Text);  
            Export.ExcelText("Okres: " + cPeriod.Period + " od " + cPeriod.FromText + " do " + cPeriod.ToText);  
            Export.ExcelDataView(cDataView);
            Export.ExcelEnd();
        }

        private void menuItemPrintPreview_Click(object sender, EventArgs e)
        {
            Template.PrintPreview(GetTemplateActiveFullname()); 
        }

        private void menuItemPrint_Click(object sender, EventArgs e)
        {
            Template.Print(GetTemplateActiveFullname(), false);   
        }
     
        public override string GetTemplateData(string data) 
        { 
            switch (data)
            {   
                case "[#kontroler]" : return comboBoxScanner.Text;
                case "[#okres]" : return cPeriod.Period;
                case "[#od]" : return cPeriod.FromText;
                case "[#do]" : return cPeriod.ToText;
                default : return ""; 
            } 
        }

        public override string GetTemplateTableData(string table, string data, int row)
        { 
            switch(data)
            {  
                case "#data" : return cDataView.mRows[row].mCells[0].mText;  
                case "#kontroler" : return cDataView.mRows[row].mCells[1].mText;  
                case "#przejście" : return cDataView.mRows[row].mCells[(mScanner == null)? 2 : 1].mText;   
                case "#status" : return cDataView.mRows[row].mCells[(mScanner == null)? 3 : 2].mText;   
            }
            return "";
        }

        public override string[] GetTemplateData() { return new string[] { "#kontroler", "#okres", "#od", "#do" }; }
        public override string[] GetTableTemplateData(string table) { return new string[] { "#data", "#kontroler", "#przejście", "#status" }; }
        public override bool CheckTemplateTableRow(string table, int index) { if (index < 0 || index >= cDataView.mRows.Count || cDataView.mRows.Count == 0) return false; return true; }        
        public override bool CheckTemplateTableData(string table, string data)
        {
            if(data == "#kontroler" && mScanner != null) return false;
            return true; 
        }
        #region Component Designer generated code
        
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboBoxScanner = new System.Windows.Forms.ComboBox();
            this.labelScanner = new System.Windows.Forms.Label();
            this.cDataView = new PelviRel.ControlDataView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorPrint = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonShow = new System.Windows.Forms.Button();
            this.cPeriod = new PelviRel.ControlPeriod();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
             
            this.comboBoxScanner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScanner.FormattingEnabled = true;  
            this.comboBoxScanner.Location = new System.Drawing.Point(70, 18);
            this.comboBoxScanner.MaxDropDownItems = 32;
            this.comboBoxScanner.Name = "comboBoxScanner";
            this.comboBoxScanner.Size = new System.Drawing.Size(178, 21);
            this.comboBoxScanner.TabIndex = 58;
            this.comboBoxScanner.SelectedIndexChanged += new System.EventHandler(this.comboBoxScanner_SelectedIndexChanged); 
            // 
            // labelScanner
            // 
            this.labelScanner.Location = new System.Drawing.Point(4, 21);
            this.labelScanner.Margin = new System.Windows.Forms.Padding(5);
            this.labelScanner.Name = "labelScanner";
            this.labelScanner.Size = new System.Drawing.Size(60, 13);
            this.labelScanner.TabIndex = 57;
            this.labelScanner.Text = "Kontroler";
            this.labelScanner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cDataView
            // 
            this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cDataView.ContextMenuStrip = this.contextMenuStrip;
            this.cDataView.Location = new System.Drawing.Point(3, 57);
            this.cDataView.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cDataView.Name = "cDataView";
            this.cDataView.Size = new System.Drawing.Size(614, 240);
            this.cDataView.TabIndex = 52;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemExport, 
            this.toolStripSeparatorPrint,
            this.menuItemPrintPreview, 
            this.menuItemPrint}); 
            this.contextMenuStrip.Name = "contextMenuStrip"; 
            this.contextMenuStrip.Size = new System.Drawing.Size(168, 76);
            // 
            // menuItemExport
            // 
            this.menuItemExport.Image = global::PelviRel.Properties.Resources.MenuItemExport;
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.Size = new System.Drawing.Size(167, 22);
            this.menuItemExport.Text = "Eksportuj";
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click); 
            // 
            // toolStripSeparatorPrint
            // 
            this.toolStripSeparatorPrint.Name = "toolStripSeparatorPrint";
            this.toolStripSeparatorPrint.Size = new System.Drawing.Size(164, 6);
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Image = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
            this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menuItemPrintPreview.Name = "menuItemPrintPreview";
            this.menuItemPrintPreview.Size = new System.Drawing.Size(167, 22);
            this.menuItemPrintPreview.Text = "Podgląd wydruku";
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
            this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // buttonShow
            // 
            this.buttonShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonShow.Location = new System.Drawing.Point(523, 3);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(95, 51);
            this.buttonShow.TabIndex = 50;
            this.buttonShow.Text = "Pokaż";
            this.buttonShow.UseVisualStyleBackColor = true;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click); 
            // 
            // cPeriod
            // 
            this.cPeriod.Location = new System.Drawing.Point(258, 2);
            this.cPeriod.Name = "cPeriod";
            this.cPeriod.Size = new System.Drawing.Size(260, 51);
            this.cPeriod.TabIndex = 51;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxScanner);
            this.Controls.Add(this.labelScanner); 
            this.Controls.Add(this.cDataView);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.cPeriod);
            this.Name = "ControlScannerLogs";
            this.Size = new System.Drawing.Size(620, 300);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
} 
