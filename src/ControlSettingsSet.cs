/*
 * Hosts three settings pages in tabs and keeps one of their modules active at a time. Showing the
 * set, or switching tabs, hides the module shown before, then shows and focuses the one on the
 * selected tab. The module is chosen by the tab page's Name, so a page whose name matches no case
 * shows nothing. Init does nothing; the child modules are built in InitializeComponent.
 */
using System;
using Communication;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
public class ControlSettingsSet : ControlModule
{
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPageProperties;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.TabPage tabPageGroups;
    private System.Windows.Forms.TabPage tabPageInfo;
    private ControlGroups cGroups;
    private ControlProperties cProperties;
    private ControlInfo cInfo;
    /// <summary>
    /// Module currently shown; null until the first ShowModule, so nothing is hidden on that first
    /// call.
    /// </summary>
    private ControlModule mSelected = null;
    private System.ComponentModel.IContainer components = null;

    public ControlSettingsSet()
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

    private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        ShowModuleTitle();
    }

    private void ShowModuleTitle()
    {
        // Hiding the previous module first keeps only one child active.
        if (mSelected != null) mSelected.HideModule();
        switch (tabControl.SelectedTab.Name)
        {
            case "tabPageProperties":
                cProperties.ShowModule();
                cProperties.Focus();
                mSelected = cProperties;
                break;
            case "tabPageGroups":
                cGroups.ShowModule();
                cGroups.Focus();
                mSelected = cGroups;
                break;
            case "tabPageInfo":
                cInfo.ShowModule();
                cInfo.Focus();
                mSelected = cInfo;
                break;
        }
    }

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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsSet));
        this.tabControl = new System.Windows.Forms.TabControl();
        this.tabPageProperties = new System.Windows.Forms.TabPage();
        this.cProperties = new PelviRel.ControlProperties();
        this.tabPageGroups = new System.Windows.Forms.TabPage();
        this.cGroups = new PelviRel.ControlGroups();
        this.tabPageInfo = new System.Windows.Forms.TabPage();
        this.cInfo = new PelviRel.ControlInfo();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.tabControl.SuspendLayout();
        this.tabPageProperties.SuspendLayout();
        this.tabPageGroups.SuspendLayout();
        this.tabPageInfo.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        this.tabControl.Controls.Add(this.tabPageProperties);
        this.tabControl.Controls.Add(this.tabPageGroups);
        this.tabControl.Controls.Add(this.tabPageInfo);
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.ImageList = this.imageList;
        this.tabControl.ItemSize = new System.Drawing.Size(80, 32);
        this.tabControl.Location = new System.Drawing.Point(0, 0);
        this.tabControl.Name = "tabControl";
        this.tabControl.Padding = new System.Drawing.Point(3, 3);
        this.tabControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(640, 320);
        this.tabControl.TabIndex = 10;
        this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
        // 
        // tabPageProperties
        // 
        this.tabPageProperties.Controls.Add(this.cProperties);
        this.tabPageProperties.ImageIndex = 0;
        this.tabPageProperties.Location = new System.Drawing.Point(4, 36);
        this.tabPageProperties.Name = "tabPageProperties";
        this.tabPageProperties.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageProperties.Size = new System.Drawing.Size(632, 280);
        this.tabPageProperties.TabIndex = 4;
        this.tabPageProperties.Text = "Parametry  ";
        this.tabPageProperties.UseVisualStyleBackColor = true;
        // 
        // cProperties
        // 
        this.cProperties.BackColor = System.Drawing.SystemColors.Control;
        this.cProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.cProperties.Dock = System.Windows.Forms.DockStyle.Fill;
        this.cProperties.Location = new System.Drawing.Point(3, 3);
        this.cProperties.Name = "cProperties";
        this.cProperties.Size = new System.Drawing.Size(626, 274);
        this.cProperties.TabIndex = 1;
        // 
        // tabPageGroups
        // 
        this.tabPageGroups.Controls.Add(this.cGroups);
        this.tabPageGroups.ImageIndex = 2;
        this.tabPageGroups.Location = new System.Drawing.Point(4, 36);
        this.tabPageGroups.Name = "tabPageGroups";
        this.tabPageGroups.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageGroups.Size = new System.Drawing.Size(632, 280);
        this.tabPageGroups.TabIndex = 2;
        this.tabPageGroups.Text = "Grupy  ";
        this.tabPageGroups.UseVisualStyleBackColor = true;
        // 
        // cGroups
        // 
        this.cGroups.Dock = System.Windows.Forms.DockStyle.Fill;
        this.cGroups.Location = new System.Drawing.Point(3, 3);
        this.cGroups.Name = "cGroups";
        this.cGroups.Size = new System.Drawing.Size(626, 274);
        this.cGroups.TabIndex = 0;
        // 
        // tabPageInfo
        // 
        this.tabPageInfo.Controls.Add(this.cInfo);
        this.tabPageInfo.ImageIndex = 5;
        this.tabPageInfo.Location = new System.Drawing.Point(4, 36);
        this.tabPageInfo.Name = "tabPageInfo";
        this.tabPageInfo.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageInfo.Size = new System.Drawing.Size(632, 280);
        this.tabPageInfo.TabIndex = 5;
        this.tabPageInfo.Text = "Informacja  ";
        this.tabPageInfo.UseVisualStyleBackColor = true;
        // 
        // cInfo
        // 
        this.cInfo.Dock = System.Windows.Forms.DockStyle.Fill;
        this.cInfo.Location = new System.Drawing.Point(3, 3);
        this.cInfo.Name = "cInfo";
        this.cInfo.Size = new System.Drawing.Size(626, 274);
        this.cInfo.TabIndex = 0;
        // 
        // imageList
        // 
        this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.AddStrip(new System.Drawing.Bitmap(6 * 16, 16));
        this.imageList.Images.SetKeyName(0, "Properties.png");
        this.imageList.Images.SetKeyName(1, "Users.png");
        this.imageList.Images.SetKeyName(2, "Groups.png");
        this.imageList.Images.SetKeyName(3, "AbsenceDefinitions.png");
        this.imageList.Images.SetKeyName(4, "Modules.png");
        this.imageList.Images.SetKeyName(5, "Info.png");
        // 
        // ControlSettingsSet
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl);
        this.Name = "ControlSettingsSet";
        this.Size = new System.Drawing.Size(640, 320);
        this.tabControl.ResumeLayout(false);
        this.tabPageProperties.ResumeLayout(false);
        this.tabPageGroups.ResumeLayout(false);
        this.tabPageInfo.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
}
