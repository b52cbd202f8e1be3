/*
 * Hosts a ControlAccess module and a ControlAccessTimeZones module on two tabs, and shows only the
 * module on the selected tab. Showing the set and changing tabs both go through ShowModuleTitle.
 * It hides the module recorded in mSelected, then shows, focuses and records the module that
 * matches the selected tab's name. Hiding the set also hides that recorded module, so mSelected is
 * the only state the tabs share.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PelviRel
{
    public class ControlAccessSet : ControlModule
    {
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAccess;
        private System.Windows.Forms.TabPage tabPageAccessTimeZones;
        private System.Windows.Forms.ImageList imageList;
        private ControlAccess cAccess;
        private ControlAccessTimeZones cAccessTimeZones;

        /// <summary>
        /// Module on the current tab. It is null until the first ShowModule, which is why both hide
        /// calls check for null first.
        /// </summary>
        private ControlModule mSelected = null;

        public ControlAccessSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing to prepare here, because both child modules are built in InitializeComponent.
        /// </summary>
        public override void Init()
        {

        }

        public override void ShowModule()
        {
            base.ShowModule();
            
            ShowModuleTitle();
        }

        public override void HideModule()
        {
            base.HideModule();

            // The child that ShowModuleTitle showed is hidden together with the set, so it does
            // not stay active behind it.
            if (mSelected != null) mSelected.HideModule();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowModuleTitle();
        }

        private void ShowModuleTitle()
        {
            if (mSelected != null) mSelected.HideModule();

            // The case labels match the tab Name values from InitializeComponent. A tab with any
            // other name shows nothing, and mSelected keeps the module that was just hidden.
            switch (this.tabControl.SelectedTab.Name)
            {
                case "tabPageAccess":
                    this.cAccess.ShowModule();
                    this.cAccess.Focus();
                    mSelected = this.cAccess;
                    break;
                case "tabPageAccessTimeZones":
                    this.cAccessTimeZones.ShowModule();
                    this.cAccessTimeZones.Focus();
                    mSelected = this.cAccessTimeZones;
                    break;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccessSet));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAccess = new System.Windows.Forms.TabPage();
            this.cAccess = new PelviRel.ControlAccess();
            this.tabPageAccessTimeZones = new System.Windows.Forms.TabPage();
            this.cAccessTimeZones = new PelviRel.ControlAccessTimeZones();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageAccess.SuspendLayout();
            this.tabPageAccessTimeZones.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageAccess);
            this.tabControl.Controls.Add(this.tabPageAccessTimeZones);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.ItemSize = new System.Drawing.Size(80, 32);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 320);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageAccess
            // 
            this.tabPageAccess.Controls.Add(this.cAccess);
            this.tabPageAccess.ImageIndex = 0;
            this.tabPageAccess.Location = new System.Drawing.Point(4, 36);
            this.tabPageAccess.Name = "tabPageAccess";
            this.tabPageAccess.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAccess.Size = new System.Drawing.Size(632, 280);
            this.tabPageAccess.TabIndex = 0;
            this.tabPageAccess.Text = "Kontrola dostępu  ";
            this.tabPageAccess.UseVisualStyleBackColor = true;
            // 
            // cAccess
            // 
            this.cAccess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cAccess.Location = new System.Drawing.Point(3, 3);
            this.cAccess.Name = "cAccess";
            this.cAccess.Size = new System.Drawing.Size(626, 274);
            this.cAccess.TabIndex = 0;
            // 
            // tabPageAccessTimeZones
            // 
            this.tabPageAccessTimeZones.Controls.Add(this.cAccessTimeZones);
            this.tabPageAccessTimeZones.ImageIndex = 1;
            this.tabPageAccessTimeZones.Location = new System.Drawing.Point(4, 36);
            this.tabPageAccessTimeZones.Name = "tabPageAccessTimeZones";
            this.tabPageAccessTimeZones.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAccessTimeZones.Size = new System.Drawing.Size(632, 280);
            this.tabPageAccessTimeZones.TabIndex = 1;
            this.tabPageAccessTimeZones.Text = "Strefy czasowe kart  ";
            this.tabPageAccessTimeZones.UseVisualStyleBackColor = true;
            // 
            // cAccessTimeZones
            // 
            this.cAccessTimeZones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cAccessTimeZones.Location = new System.Drawing.Point(3, 3);
            this.cAccessTimeZones.Name = "cAccessTimeZones";
            this.cAccessTimeZones.Size = new System.Drawing.Size(626, 274);
            this.cAccessTimeZones.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.AddStrip(new System.Drawing.Bitmap(2 * 16, 16));
            this.imageList.Images.SetKeyName(0, "AccessControl.png");
            this.imageList.Images.SetKeyName(1, "AccessWeekLimit.png");
            // 
            // ControlAccessSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ControlAccessSet";
            this.Size = new System.Drawing.Size(640, 320);
            this.tabControl.ResumeLayout(false);
            this.tabPageAccess.ResumeLayout(false);
            this.tabPageAccessTimeZones.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
