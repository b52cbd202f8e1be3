using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

namespace PelviRel
{
    public class ControlSystemSet : ControlModule
    {
        private System.Windows.Forms.TabPage tabPageSystem;
        private System.Windows.Forms.ImageList imageList; 
        private System.Windows.Forms.TabPage tabPageMonitoring;
        public ControlSystem cSystem; 
        public ControlMonitoring cMonitoring; 
        private System.Windows.Forms.TabControl tabControl;
        private System.ComponentModel.IContainer components = null;

        public ControlSystemSet()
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
                case "tabPageSystem" :
                    cSystem.ShowModule();
                    cSystem.Focus(); 
                    mSelected = cSystem;
                    break;  
                case "tabPageMonitoring":
                    cMonitoring.ShowModule();
                    cMonitoring.Focus();
                    mSelected = cMonitoring;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSystemSet));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSystem = new System.Windows.Forms.TabPage();
            this.cSystem = new PelviRel.ControlSystem(); 
            this.tabPageMonitoring = new System.Windows.Forms.TabPage();
            this.cMonitoring = new PelviRel.ControlMonitoring(); 
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageSystem.SuspendLayout();
            this.tabPageMonitoring.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl 
            // 
            this.tabControl.Controls.Add(this.tabPageSystem); 
            this.tabControl.Controls.Add(this.tabPageMonitoring);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.ItemSize = new System.Drawing.Size(80, 32);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(3, 3);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 320);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageSystem
            // 
            this.tabPageSystem.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSystem.Controls.Add(this.cSystem);
            this.tabPageSystem.ImageIndex = 0;
            this.tabPageSystem.Location = new System.Drawing.Point(4, 36);
            this.tabPageSystem.Name = "tabPageSystem";
            this.tabPageSystem.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSystem.Size = new System.Drawing.Size(632, 280);
            this.tabPageSystem.TabIndex = 1;
            this.tabPageSystem.Text = "Komunikacja  ";
            // 
            // cSystem
            // 
            this.cSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cSystem.Location = new System.Drawing.Point(3, 3);
            this.cSystem.Name = "cSystem";
            this.cSystem.Size = new System.Drawing.Size(626, 274);
            this.cSystem.TabIndex = 0;
            // 
            // tabPageMonitoring
            // 
            this.tabPageMonitoring.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageMonitoring.Controls.Add(this.cMonitoring);
            this.tabPageMonitoring.ImageIndex = 1; 
            this.tabPageMonitoring.Location = new System.Drawing.Point(4, 36);
            this.tabPageMonitoring.Name = "tabPageMonitoring";
            this.tabPageMonitoring.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMonitoring.Size = new System.Drawing.Size(632, 280);
            this.tabPageMonitoring.TabIndex = 2;
            this.tabPageMonitoring.Text = "Podgląd aktualnych zdarzeń  ";
            // 
            // cMonitoring
            // 
            this.cMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cMonitoring.Location = new System.Drawing.Point(3, 3);
            this.cMonitoring.Name = "cMonitoring";
            this.cMonitoring.Size = new System.Drawing.Size(626, 274);
            this.cMonitoring.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.AddStrip(new System.Drawing.Bitmap(2 * 16, 16));
            this.imageList.Images.SetKeyName(0, "System.png");
            this.imageList.Images.SetKeyName(1, "Monitoring.png"); 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ControlSystemSet";
            this.Size = new System.Drawing.Size(640, 320); 
            this.tabControl.ResumeLayout(false);
            this.tabPageSystem.ResumeLayout(false); 
            this.tabPageMonitoring.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
} 
