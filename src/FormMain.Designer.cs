using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public partial class FormMain
    {
        /// <summary>
        /// Wymagana zmienna projektanta formy.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public static bool mClosing = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.panelToolBarButtons = new System.Windows.Forms.Panel();
            this.buttonScannerLogs = new System.Windows.Forms.Button();
            this.buttonCamera = new System.Windows.Forms.Button();
            this.buttonEvents = new System.Windows.Forms.Button();
            this.buttonSystem = new System.Windows.Forms.Button();
            this.buttonEmployees = new System.Windows.Forms.Button();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonAccessControl = new System.Windows.Forms.Button();
            this.buttonScanners = new System.Windows.Forms.Button();
            this.buttonCards = new System.Windows.Forms.Button();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.panelToolBar = new System.Windows.Forms.Panel();
            this.pictureBoxToolBarDown = new System.Windows.Forms.PictureBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelTeltalix = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panelModule = new System.Windows.Forms.Panel();
            this.labelModuleTitle = new System.Windows.Forms.Label();
            this.pictureBoxToolBarDownSmall = new System.Windows.Forms.PictureBox();
            this.toolStripModule = new System.Windows.Forms.ToolStrip();
            this.toolStripModuleHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripModulePrintPreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripModulePrint = new System.Windows.Forms.ToolStripButton();
            this.timerInfo = new System.Windows.Forms.Timer(this.components);
            this.panelToolBarButtons.SuspendLayout();
            this.panelToolBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxToolBarDown)).BeginInit();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxToolBarDownSmall)).BeginInit();
            this.toolStripModule.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelToolBarButtons
            // 
            this.panelToolBarButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.panelToolBarButtons.Controls.Add(this.buttonScannerLogs);
            this.panelToolBarButtons.Controls.Add(this.buttonCamera);
            this.panelToolBarButtons.Controls.Add(this.buttonEvents);
            this.panelToolBarButtons.Controls.Add(this.buttonSystem);
            this.panelToolBarButtons.Controls.Add(this.buttonEmployees);
            this.panelToolBarButtons.Controls.Add(this.buttonSettings);
            this.panelToolBarButtons.Controls.Add(this.buttonAccessControl);
            this.panelToolBarButtons.Controls.Add(this.buttonScanners);
            this.panelToolBarButtons.Controls.Add(this.buttonCards);
            this.panelToolBarButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelToolBarButtons.Location = new System.Drawing.Point(0, 0);
            this.panelToolBarButtons.Name = "panelToolBarButtons";
            this.panelToolBarButtons.Size = new System.Drawing.Size(370, 43);
            this.panelToolBarButtons.TabIndex = 14;
            this.panelToolBarButtons.Visible = false;
            // 
            // buttonScannerLogs
            // 
            this.buttonScannerLogs.BackColor = System.Drawing.Color.Transparent;
            this.buttonScannerLogs.BackgroundImage = PelviRel.Properties.Resources.ScannerLogs;
            this.buttonScannerLogs.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonScannerLogs.FlatAppearance.BorderSize = 0;
            this.buttonScannerLogs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScannerLogs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonScannerLogs.Location = new System.Drawing.Point(282, 2);
            this.buttonScannerLogs.Margin = new System.Windows.Forms.Padding(0);
            this.buttonScannerLogs.Name = "buttonScannerLogs";
            this.buttonScannerLogs.Size = new System.Drawing.Size(40, 40);
            this.buttonScannerLogs.TabIndex = 21;
            this.toolTip.SetToolTip(this.buttonScannerLogs, "Podgląd logów");
            this.buttonScannerLogs.UseVisualStyleBackColor = false;
            // 
            // buttonCamera
            // 
            this.buttonCamera.BackColor = System.Drawing.Color.Transparent;
            this.buttonCamera.BackgroundImage = PelviRel.Properties.Resources.Cameras;
            this.buttonCamera.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonCamera.FlatAppearance.BorderSize = 0;
            this.buttonCamera.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCamera.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonCamera.Location = new System.Drawing.Point(322, 2);
            this.buttonCamera.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCamera.Name = "buttonCamera";
            this.buttonCamera.Size = new System.Drawing.Size(40, 40);
            this.buttonCamera.TabIndex = 20;
            this.toolTip.SetToolTip(this.buttonCamera, "Fotorejestracja");
            this.buttonCamera.UseVisualStyleBackColor = false;
            // 
            // buttonEvents
            // 
            this.buttonEvents.BackColor = System.Drawing.Color.Transparent;
            this.buttonEvents.BackgroundImage = PelviRel.Properties.Resources.Events;
            this.buttonEvents.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonEvents.FlatAppearance.BorderSize = 0;
            this.buttonEvents.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEvents.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonEvents.Location = new System.Drawing.Point(242, 2);
            this.buttonEvents.Margin = new System.Windows.Forms.Padding(0);
            this.buttonEvents.Name = "buttonEvents";
            this.buttonEvents.Size = new System.Drawing.Size(40, 40);
            this.buttonEvents.TabIndex = 19;
            this.toolTip.SetToolTip(this.buttonEvents, "Podgląd zdarzeń");
            this.buttonEvents.UseVisualStyleBackColor = false;
            this.buttonEvents.Click += new System.EventHandler(this.buttonModule_Click);
            this.buttonEvents.MouseEnter += new System.EventHandler(this.buttonModule_MouseEnter);
            this.buttonEvents.MouseLeave += new System.EventHandler(this.buttonModule_MouseLeave);
            // 
            // buttonSystem
            // 
            this.buttonSystem.BackColor = System.Drawing.Color.Transparent;
            this.buttonSystem.BackgroundImage = PelviRel.Properties.Resources.SystemDeactive;
            this.buttonSystem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSystem.FlatAppearance.BorderSize = 0;
            this.buttonSystem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSystem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonSystem.Location = new System.Drawing.Point(2, 2);
            this.buttonSystem.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSystem.Name = "buttonSystem";
            this.buttonSystem.Size = new System.Drawing.Size(40, 40);
            this.buttonSystem.TabIndex = 18;
            this.toolTip.SetToolTip(this.buttonSystem, "Komunikacja");
            this.buttonSystem.UseVisualStyleBackColor = false;
            // 
            // buttonEmployees
            // 
            this.buttonEmployees.BackColor = System.Drawing.Color.Transparent;
            this.buttonEmployees.BackgroundImage = PelviRel.Properties.Resources.Employes;
            this.buttonEmployees.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonEmployees.FlatAppearance.BorderSize = 0;
            this.buttonEmployees.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEmployees.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(239)))), ((int)(((byte)(226)))));
            this.buttonEmployees.Location = new System.Drawing.Point(162, 2);
            this.buttonEmployees.Margin = new System.Windows.Forms.Padding(0);
            this.buttonEmployees.Name = "buttonEmployees";
            this.buttonEmployees.Size = new System.Drawing.Size(40, 40);
            this.buttonEmployees.TabIndex = 16;
            this.toolTip.SetToolTip(this.buttonEmployees, "Pracownicy");
            this.buttonEmployees.UseVisualStyleBackColor = false;
            this.buttonEmployees.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // buttonSettings
            // 
            this.buttonSettings.BackColor = System.Drawing.Color.Transparent;
            this.buttonSettings.BackgroundImage = PelviRel.Properties.Resources.Settings;
            this.buttonSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSettings.FlatAppearance.BorderSize = 0;
            this.buttonSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonSettings.Location = new System.Drawing.Point(42, 1);
            this.buttonSettings.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Size = new System.Drawing.Size(40, 40);
            this.buttonSettings.TabIndex = 1;
            this.toolTip.SetToolTip(this.buttonSettings, "Opcje");
            this.buttonSettings.UseVisualStyleBackColor = false;
            this.buttonSettings.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // buttonAccessControl
            // 
            this.buttonAccessControl.BackColor = System.Drawing.Color.Transparent;
            this.buttonAccessControl.BackgroundImage = PelviRel.Properties.Resources.AccessControlSet;
            this.buttonAccessControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonAccessControl.FlatAppearance.BorderSize = 0;
            this.buttonAccessControl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAccessControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonAccessControl.Location = new System.Drawing.Point(202, 2);
            this.buttonAccessControl.Margin = new System.Windows.Forms.Padding(0);
            this.buttonAccessControl.Name = "buttonAccessControl";
            this.buttonAccessControl.Size = new System.Drawing.Size(40, 40);
            this.buttonAccessControl.TabIndex = 15;
            this.toolTip.SetToolTip(this.buttonAccessControl, "Kontrola dostępu");
            this.buttonAccessControl.UseVisualStyleBackColor = false;
            this.buttonAccessControl.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // buttonScanners
            // 
            this.buttonScanners.BackColor = System.Drawing.Color.Transparent;
            this.buttonScanners.BackgroundImage = PelviRel.Properties.Resources.Scanners;
            this.buttonScanners.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonScanners.FlatAppearance.BorderSize = 0;
            this.buttonScanners.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScanners.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonScanners.Location = new System.Drawing.Point(82, 2);
            this.buttonScanners.Margin = new System.Windows.Forms.Padding(0);
            this.buttonScanners.Name = "buttonScanners";
            this.buttonScanners.Size = new System.Drawing.Size(40, 40);
            this.buttonScanners.TabIndex = 12;
            this.toolTip.SetToolTip(this.buttonScanners, "Kontrolery");
            this.buttonScanners.UseVisualStyleBackColor = false;
            this.buttonScanners.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // buttonCards
            // 
            this.buttonCards.BackColor = System.Drawing.Color.Transparent;
            this.buttonCards.BackgroundImage = PelviRel.Properties.Resources.Cards;
            this.buttonCards.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonCards.FlatAppearance.BorderSize = 0;
            this.buttonCards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCards.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.buttonCards.Location = new System.Drawing.Point(122, 2);
            this.buttonCards.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCards.Name = "buttonCards";
            this.buttonCards.Size = new System.Drawing.Size(40, 40);
            this.buttonCards.TabIndex = 11;
            this.toolTip.SetToolTip(this.buttonCards, "Karty");
            this.buttonCards.UseVisualStyleBackColor = false;
            this.buttonCards.Click += new System.EventHandler(this.buttonModule_Click);
            // 
            // labelDate
            // 
            this.labelDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.labelDate.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelDate.Location = new System.Drawing.Point(496, 4);
            this.labelDate.Name = "labelDate";
            this.labelDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelDate.Size = new System.Drawing.Size(285, 18);
            this.labelDate.TabIndex = 2;
            this.labelDate.Text = "7 października 2006";
            this.labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTime
            // 
            this.labelTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.labelTime.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelTime.Location = new System.Drawing.Point(579, 23);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(202, 18);
            this.labelTime.TabIndex = 6;
            this.labelTime.Text = "17:23:45";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelToolBar
            // 
            this.panelToolBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.panelToolBar.Controls.Add(this.panelToolBarButtons);
            this.panelToolBar.Controls.Add(this.labelDate);
            this.panelToolBar.Controls.Add(this.labelTime);
            this.panelToolBar.Controls.Add(this.pictureBoxToolBarDown);
            this.panelToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolBar.Location = new System.Drawing.Point(0, 0);
            this.panelToolBar.Name = "panelToolBar";
            this.panelToolBar.Size = new System.Drawing.Size(784, 44);
            this.panelToolBar.TabIndex = 5;
            // 
            // pictureBoxToolBarDown
            // 
            this.pictureBoxToolBarDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(215)))), ((int)(((byte)(182)))));
            this.pictureBoxToolBarDown.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureBoxToolBarDown.Location = new System.Drawing.Point(0, 43);
            this.pictureBoxToolBarDown.Name = "pictureBoxToolBarDown";
            this.pictureBoxToolBarDown.Size = new System.Drawing.Size(784, 1);
            this.pictureBoxToolBarDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxToolBarDown.TabIndex = 2;
            this.pictureBoxToolBarDown.TabStop = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelTeltalix,
            this.toolStripStatusLabelInfo});
            this.statusStrip.Location = new System.Drawing.Point(0, 542);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(784, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 19;
            this.statusStrip.Text = "statusStrip";
            // 
            // toolStripStatusLabelTeltalix
            // 
            this.toolStripStatusLabelTeltalix.AutoSize = false;
            this.toolStripStatusLabelTeltalix.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabelTeltalix.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripStatusLabelTeltalix.Image = global::PelviRel.Properties.Resources.Teltalix;
            this.toolStripStatusLabelTeltalix.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripStatusLabelTeltalix.IsLink = true;
            this.toolStripStatusLabelTeltalix.Name = "toolStripStatusLabelTeltalix";
            this.toolStripStatusLabelTeltalix.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripStatusLabelTeltalix.Size = new System.Drawing.Size(66, 17);
            this.toolStripStatusLabelTeltalix.Click += new System.EventHandler(this.toolStripStatusLabelTeltalix_Click);
            // 
            // toolStripStatusLabelInfo
            // 
            this.toolStripStatusLabelInfo.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            this.toolStripStatusLabelInfo.Size = new System.Drawing.Size(0, 17);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // panelModule
            // 
            this.panelModule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelModule.Location = new System.Drawing.Point(-1, 66);
            this.panelModule.Margin = new System.Windows.Forms.Padding(0);
            this.panelModule.Name = "panelModule";
            this.panelModule.Size = new System.Drawing.Size(785, 476);
            this.panelModule.TabIndex = 21;
            // 
            // labelModuleTitle
            // 
            this.labelModuleTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelModuleTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.labelModuleTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelModuleTitle.Location = new System.Drawing.Point(-1, 45);
            this.labelModuleTitle.Margin = new System.Windows.Forms.Padding(0);
            this.labelModuleTitle.Name = "labelModuleTitle";
            this.labelModuleTitle.Size = new System.Drawing.Size(785, 20);
            this.labelModuleTitle.TabIndex = 20;
            this.labelModuleTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBoxToolBarDownSmall
            // 
            this.pictureBoxToolBarDownSmall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxToolBarDownSmall.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pictureBoxToolBarDownSmall.Location = new System.Drawing.Point(0, 66);
            this.pictureBoxToolBarDownSmall.Name = "pictureBoxToolBarDownSmall";
            this.pictureBoxToolBarDownSmall.Size = new System.Drawing.Size(784, 1);
            this.pictureBoxToolBarDownSmall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxToolBarDownSmall.TabIndex = 22;
            this.pictureBoxToolBarDownSmall.TabStop = false;
            // 
            // toolStripModule
            // 
            this.toolStripModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripModule.AutoSize = false;
            this.toolStripModule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(241)))), ((int)(((byte)(226)))));
            this.toolStripModule.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripModule.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripModule.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripModuleHelp,
            this.toolStripModulePrintPreview,
            this.toolStripModulePrint});
            this.toolStripModule.Location = new System.Drawing.Point(671, 44);
            this.toolStripModule.Name = "toolStripModule";
            this.toolStripModule.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStripModule.Size = new System.Drawing.Size(111, 23);
            this.toolStripModule.TabIndex = 23;
            this.toolStripModule.Visible = false;
            // 
            // toolStripModuleHelp
            // 
            this.toolStripModuleHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripModuleHelp.Image = global::PelviRel.Properties.Resources.MenuItemHelp;
            this.toolStripModuleHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripModuleHelp.Name = "toolStripModuleHelp";
            this.toolStripModuleHelp.Size = new System.Drawing.Size(23, 20);
            this.toolStripModuleHelp.ToolTipText = "Pomoc";
            this.toolStripModuleHelp.Visible = false;
            this.toolStripModuleHelp.Click += new System.EventHandler(this.toolStripModuleHelp_Click);
            // 
            // toolStripModulePrintPreview
            // 
            this.toolStripModulePrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripModulePrintPreview.Image = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
            this.toolStripModulePrintPreview.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripModulePrintPreview.Name = "toolStripModulePrintPreview";
            this.toolStripModulePrintPreview.Size = new System.Drawing.Size(23, 20);
            this.toolStripModulePrintPreview.ToolTipText = "Podgląd wydruku";
            this.toolStripModulePrintPreview.Click += new System.EventHandler(this.toolStripModulePrintPreview_Click);
            // 
            // toolStripModulePrint
            // 
            this.toolStripModulePrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripModulePrint.Image = global::PelviRel.Properties.Resources.MenuItemPrint;
            this.toolStripModulePrint.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripModulePrint.Name = "toolStripModulePrint";
            this.toolStripModulePrint.Size = new System.Drawing.Size(23, 20);
            this.toolStripModulePrint.ToolTipText = "Drukuj";
            this.toolStripModulePrint.Click += new System.EventHandler(this.toolStripModulePrint_Click);
            // 
            // timerInfo
            // 
            this.timerInfo.Enabled = true;
            this.timerInfo.Interval = 500;
            this.timerInfo.Tick += new System.EventHandler(this.timerInfo_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.Add(this.pictureBoxToolBarDownSmall);
            this.Controls.Add(this.panelModule);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panelToolBar);
            this.Controls.Add(this.toolStripModule);
            this.Controls.Add(this.labelModuleTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(660, 430);
            this.Name = "FormMain";
            this.Text = "Control Expert 3.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.panelToolBarButtons.ResumeLayout(false);
            this.panelToolBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxToolBarDown)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxToolBarDownSmall)).EndInit();
            this.toolStripModule.ResumeLayout(false);
            this.toolStripModule.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Panel panelToolBarButtons;
        private System.Windows.Forms.Button buttonEmployees;
        private System.Windows.Forms.Button buttonAccessControl;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonScanners;
        private System.Windows.Forms.Button buttonCards;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Panel panelToolBar;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelTeltalix;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer timer;
        public System.Windows.Forms.Panel panelModule;
        private System.Windows.Forms.Label labelModuleTitle;
        private System.Windows.Forms.PictureBox pictureBoxToolBarDownSmall;
        public System.Windows.Forms.Button buttonSystem;
        private System.Windows.Forms.Button buttonEvents;
        private System.Windows.Forms.Button buttonCamera;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelInfo;
        private System.Windows.Forms.Button buttonScannerLogs;
        private System.Windows.Forms.ToolStrip toolStripModule;
        private System.Windows.Forms.ToolStripButton toolStripModuleHelp;
        public System.Windows.Forms.ToolStripButton toolStripModulePrintPreview;
        public System.Windows.Forms.ToolStripButton toolStripModulePrint;
        private System.Windows.Forms.PictureBox pictureBoxToolBarDown;
        private System.Windows.Forms.Timer timerInfo;
    }
}
