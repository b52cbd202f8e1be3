using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public class ControlScannersSet : ControlModule
    {
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageScanners;
        private System.Windows.Forms.TabPage tabPageTimeZones;
        private System.Windows.Forms.ImageList imageList;
        private ControlScanners cScanners;
        private ControlScannersTimeZones cScannersTimeZones;
        private System.Windows.Forms.TabPage tabPageReaders;
        private ControlScannersReaders cScannersReaders;
        private System.ComponentModel.IContainer components = null;

        public ControlScannersSet()
        {
            InitializeComponent(); 
        }  

        public override void Init() 
        { 

        }


        public override void ShowModule()
        {
            base.ShowModule();  
            ShowModuleTitle();
        }

        ControlModule mSelected = null;

        void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowModuleTitle();
        }

        void ShowModuleTitle()
        {
            if(mSelected != null)
                mSelected.HideModule();

            switch(tabControl.SelectedTab.Name)
            {
                case "tabPageScanners" :
                    cScanners.ShowModule();
                    cScanners.Focus();
                    mSelected = cScanners;
                    break;
                case "tabPageReaders":
                    cScannersReaders.ShowModule();
                    cScannersReaders.Focus();
                    mSelected = cScannersReaders;
                    break;
                case "tabPageTimeZones":
                    cScannersTimeZones.ShowModule();
                    cScannersTimeZones.Focus();
                    mSelected = cScannersTimeZones;
                    break;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlScannersSet));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageScanners = new System.Windows.Forms.TabPage();
            this.cScanners = new PelviRel.ControlScanners();
            this.tabPageReaders = new System.Windows.Forms.TabPage();
            this.cScannersReaders = new PelviRel.ControlScannersReaders();
            this.tabPageTimeZones = new System.Windows.Forms.TabPage();
            this.cScannersTimeZones = new PelviRel.ControlScannersTimeZones();
            this.tabControl.SuspendLayout();
            this.tabPageScanners.SuspendLayout();
            this.tabPageReaders.SuspendLayout();
            this.tabPageTimeZones.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.AddStrip(new System.Drawing.Bitmap(3 * 16, 16));
            this.imageList.Images.SetKeyName(0, "Scanners.png");
            this.imageList.Images.SetKeyName(1, "ScannerItems.png");
            this.imageList.Images.SetKeyName(2, "ScannerTimeZones.png");
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageScanners); 
            this.tabControl.Controls.Add(this.tabPageReaders);
            this.tabControl.Controls.Add(this.tabPageTimeZones); 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.ItemSize = new System.Drawing.Size(80, 32);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(3, 3);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 320);
            this.tabControl.TabIndex = 1;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageScanners
            // 
            this.tabPageScanners.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageScanners.Controls.Add(this.cScanners);
            this.tabPageScanners.ImageIndex = 0;
            this.tabPageScanners.Location = new System.Drawing.Point(4, 36);
            this.tabPageScanners.Name = "tabPageScanners";
            this.tabPageScanners.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageScanners.Size = new System.Drawing.Size(632, 280);
            this.tabPageScanners.TabIndex = 1;
            this.tabPageScanners.Text = "Kontrolery  ";
            // 
            // cScanners
            // 
            this.cScanners.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cScanners.Location = new System.Drawing.Point(3, 3);
            this.cScanners.Name = "cScanners";
            this.cScanners.Size = new System.Drawing.Size(626, 274);
            this.cScanners.TabIndex = 0;
            // 
            // tabPageReaders
            // 
            this.tabPageReaders.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageReaders.Controls.Add(this.cScannersReaders);
            this.tabPageReaders.ImageIndex = 1;
            this.tabPageReaders.Location = new System.Drawing.Point(4, 36);
            this.tabPageReaders.Name = "tabPageReaders";
            this.tabPageReaders.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageReaders.Size = new System.Drawing.Size(632, 280);
            this.tabPageReaders.TabIndex = 3;
            this.tabPageReaders.Text = "Przejścia  ";
            // 
            // cScannersReaders
            // 
            this.cScannersReaders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cScannersReaders.Location = new System.Drawing.Point(3, 3);
            this.cScannersReaders.Name = "cScannersReaders";
            this.cScannersReaders.Size = new System.Drawing.Size(626, 274);
            this.cScannersReaders.TabIndex = 0;
            // 
            // tabPageTimeZones
            // 
            this.tabPageTimeZones.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageTimeZones.Controls.Add(this.cScannersTimeZones);
            this.tabPageTimeZones.ImageIndex = 2;
            this.tabPageTimeZones.Location = new System.Drawing.Point(4, 36);
            this.tabPageTimeZones.Name = "tabPageTimeZones";
            this.tabPageTimeZones.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTimeZones.Size = new System.Drawing.Size(632, 280);
            this.tabPageTimeZones.TabIndex = 2;
            this.tabPageTimeZones.Text = "Strefy czasowe  ";
            // 
            // cScannersTimeZones
            // 
            this.cScannersTimeZones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cScannersTimeZones.Location = new System.Drawing.Point(3, 3);
            this.cScannersTimeZones.Name = "cScannersTimeZones";
            this.cScannersTimeZones.Size = new System.Drawing.Size(626, 274);
            this.cScannersTimeZones.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ControlScannersSet";
            this.Size = new System.Drawing.Size(640, 320); 
            this.tabControl.ResumeLayout(false); 
            this.tabPageScanners.ResumeLayout(false);
            this.tabPageReaders.ResumeLayout(false);
            this.tabPageTimeZones.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
