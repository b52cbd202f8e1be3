using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace PelviRel
{
	partial class ControlCameras
	{
		private Panel panelCameras;
		private Splitter splitter;
		private ControlDataView cDataView;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuItemAdd;
		private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
		private System.Windows.Forms.ToolStripMenuItem menuItemRemove;
		private System.Windows.Forms.Timer timerPhoto;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelCameras = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.cDataView = new ControlDataView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.timerPhoto = new System.Windows.Forms.Timer( this.components );
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCameras
			// 
			this.panelCameras.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 176 ) ) ) ), ( (int)( ( (byte)( 176 ) ) ) ), ( (int)( ( (byte)( 176 ) ) ) ) );
			this.panelCameras.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCameras.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCameras.Location = new System.Drawing.Point( 0, 0 );
			this.panelCameras.Margin = new System.Windows.Forms.Padding( 0 );
			this.panelCameras.Name = "panelCameras";
			this.panelCameras.Size = new System.Drawing.Size( 930, 451 );
			this.panelCameras.TabIndex = 5;
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter.Location = new System.Drawing.Point( 0, 451 );
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size( 930, 5 );
			this.splitter.TabIndex = 6;
			this.splitter.TabStop = false;
			// 
			// cDataView
			// 
			this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.cDataView.ContextMenuStrip = this.contextMenuStrip;
			this.cDataView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cDataView.Location = new System.Drawing.Point( 0, 456 );
			this.cDataView.Name = "cDataView";
			this.cDataView.Size = new System.Drawing.Size( 930, 84 );
			this.cDataView.TabIndex = 7;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAdd,
            this.menuItemEdit,
            this.menuItemRemove} );
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size( 108, 70 );
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip_Opening );
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Image = global::PelviRel.Properties.Resources.MenuItemAdd;
			this.menuItemAdd.Name = "menuItemAdd";
			this.menuItemAdd.Size = new System.Drawing.Size( 107, 22 );
			this.menuItemAdd.Text = "Dodaj";
			this.menuItemAdd.Click += new System.EventHandler( this.menuItemAdd_Click );
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Image = global::PelviRel.Properties.Resources.MenuItemEdit;
			this.menuItemEdit.Name = "menuItemEdit";
			this.menuItemEdit.Size = new System.Drawing.Size( 107, 22 );
			this.menuItemEdit.Text = "Edytuj";
			this.menuItemEdit.Click += new System.EventHandler( this.menuItemEdit_Click );
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Image = global::PelviRel.Properties.Resources.MenuItemRemove;
			this.menuItemRemove.Name = "menuItemRemove";
			this.menuItemRemove.Size = new System.Drawing.Size( 107, 22 );
			this.menuItemRemove.Text = "Usuń";
			this.menuItemRemove.Click += new System.EventHandler( this.menuItemRemove_Click );
			// 
			// timerPhoto
			// 
			this.timerPhoto.Interval = 1000;
			this.timerPhoto.Tick += new System.EventHandler( this.timerPhoto_Tick );
			// 
			// ControlCameras
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.panelCameras );
			this.Controls.Add( this.splitter );
			this.Controls.Add( this.cDataView );
			this.Name = "ControlCameras";
			this.Size = new System.Drawing.Size( 930, 540 );
			this.contextMenuStrip.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		#endregion
	}
}
