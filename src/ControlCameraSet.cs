/*
 * Hosts a ControlCameras module and a ControlEventPhoto module on two tabs, and shows the module
 * on the selected tab. ShowModule and tab changes both go through ShowModuleTitle. It hides the
 * module recorded in mSelected, then shows, focuses and records the module that matches the
 * selected tab's name.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Data.OleDb;

namespace PelviRel
{
    public class ControlCameraSet : ControlModule
    {
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageCameras;
        private System.Windows.Forms.TabPage tabPageEventPhoto;
        private System.Windows.Forms.ImageList imageList;
        private ControlCameras cCameras;
        private ControlEventPhoto cEventPhoto;
        
        /// <summary>
        /// Null until the first show. After that it holds the last module shown, which the next
        /// ShowModuleTitle hides.
        /// </summary>
        private ControlModule mSelected = null;

        public ControlCameraSet()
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

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowModuleTitle();
        }

        private void ShowModuleTitle()
        {
            if (mSelected != null) mSelected.HideModule();

            // The case labels match the tab Name values set in InitializeComponent, so renaming a
            // tab there needs the same change here. An unmatched name shows no module.
            switch (this.tabControl.SelectedTab.Name)
            {
                case "tabPageCameras":
                    this.cCameras.ShowModule();
                    this.cCameras.Focus();
                    mSelected = this.cCameras;
                    break;
                case "tabPageEventPhoto":
                    this.cEventPhoto.ShowModule();
                    this.cEventPhoto.Focus();
                    mSelected = this.cEventPhoto;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCameraSet));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageCameras = new System.Windows.Forms.TabPage();
            this.cCameras = new PelviRel.ControlCameras();
            this.tabPageEventPhoto = new System.Windows.Forms.TabPage();
            this.cEventPhoto = new PelviRel.ControlEventPhoto();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageCameras.SuspendLayout();
            this.tabPageEventPhoto.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageCameras);
            this.tabControl.Controls.Add(this.tabPageEventPhoto);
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
            // tabPageCameras
            // 
            this.tabPageCameras.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCameras.Controls.Add(this.cCameras);
            this.tabPageCameras.ImageIndex = 0;
            this.tabPageCameras.Location = new System.Drawing.Point(4, 36);
            this.tabPageCameras.Name = "tabPageCameras";
            this.tabPageCameras.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCameras.Size = new System.Drawing.Size(632, 280);
            this.tabPageCameras.TabIndex = 1;
            this.tabPageCameras.Text = "Kamery  ";
            // 
            // cCameras
            // 
            this.cCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cCameras.Location = new System.Drawing.Point(3, 3);
            this.cCameras.Name = "cCameras";
            this.cCameras.Size = new System.Drawing.Size(626, 274);
            this.cCameras.TabIndex = 0;
            // 
            // tabPageEventPhoto
            // 
            this.tabPageEventPhoto.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageEventPhoto.Controls.Add(this.cEventPhoto);
            this.tabPageEventPhoto.ImageIndex = 1;
            this.tabPageEventPhoto.Location = new System.Drawing.Point(4, 36);
            this.tabPageEventPhoto.Name = "tabPageEventPhoto";
            this.tabPageEventPhoto.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEventPhoto.Size = new System.Drawing.Size(632, 280);
            this.tabPageEventPhoto.TabIndex = 2;
            this.tabPageEventPhoto.Text = "Fotorejestracja  ";
            // 
            // cEventPhoto
            // 
            this.cEventPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cEventPhoto.Location = new System.Drawing.Point(3, 3);
            this.cEventPhoto.Name = "cEventPhoto";
            this.cEventPhoto.Size = new System.Drawing.Size(626, 274);
            this.cEventPhoto.TabIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.AddStrip(new System.Drawing.Bitmap(2 * 16, 16));
            this.imageList.Images.SetKeyName(0, "Camera.png");
            this.imageList.Images.SetKeyName(1, "Photo.png");
            // 
            // ControlCameraSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ControlCameraSet";
            this.Size = new System.Drawing.Size(640, 320);
            this.tabControl.ResumeLayout(false);
            this.tabPageCameras.ResumeLayout(false);
            this.tabPageEventPhoto.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
