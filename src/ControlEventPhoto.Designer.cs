using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace PelviRel
{
	partial class ControlEventPhoto
	{
		private Employee mEmployee;
		private List<Employee> mEmployees;
		private Scanner mScanner;
		public static DataStreamGroup mData;
		private ControlDataView cDataView;
		private PictureBox pictureBox;
		private Panel panel;
		private Splitter splitter;
		private Panel panelPhoto;
		private ComboBox comboBoxScanner;
		private ComboBox comboBoxEmployee;
		private Label labelScanner;
		private Button buttonGroup;
		private Label labelEmployee;
		private Label labelGroup;
		private Button buttonShow;
		private ControlPeriod cPeriod;
		private ControlGroup cGroup = new ControlGroup();
		private long mGroupUpdated = 0;
		private long mEmployeeUpdated = 0;
		private long mScannerUpdated = 0;
		private float mResizeWidth = 539f / 1099f;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cDataView = new ControlDataView();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.panel = new System.Windows.Forms.Panel();
			this.panelPhoto = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.comboBoxScanner = new System.Windows.Forms.ComboBox();
			this.comboBoxEmployee = new System.Windows.Forms.ComboBox();
			this.labelScanner = new System.Windows.Forms.Label();
			this.buttonGroup = new System.Windows.Forms.Button();
			this.labelEmployee = new System.Windows.Forms.Label();
			this.labelGroup = new System.Windows.Forms.Label();
			this.buttonShow = new System.Windows.Forms.Button();
			this.cPeriod = new ControlPeriod();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).BeginInit();
			this.panel.SuspendLayout();
			this.panelPhoto.SuspendLayout();
			this.SuspendLayout();
			// 
			// cDataView
			// 
			this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.cDataView.Dock = System.Windows.Forms.DockStyle.Left;
			this.cDataView.Location = new System.Drawing.Point(0, 0);
			this.cDataView.Name = "cDataView";
			this.cDataView.Size = new System.Drawing.Size( 539, 529 );
			this.cDataView.TabIndex = 46;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point( 0, 0 );
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size( 555, 527 );
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox.TabIndex = 55;
			this.pictureBox.TabStop = false;
			// 
			// panel
			// 
			this.panel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.panel.Controls.Add( this.panelPhoto );
			this.panel.Controls.Add( this.splitter );
			this.panel.Controls.Add( this.cDataView );
			this.panel.Location = new System.Drawing.Point( 3, 84 );
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(1099, 529);
			this.panel.TabIndex = 56;
			// 
			// panelPhoto
			// 
			this.panelPhoto.BorderStyle = BorderStyle.FixedSingle;
			this.panelPhoto.Controls.Add( this.pictureBox );
			this.panelPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPhoto.Location = new System.Drawing.Point( 542, 0 );
			this.panelPhoto.Name = "panelPhoto";
			this.panelPhoto.Size = new System.Drawing.Size( 557, 529 );
			this.panelPhoto.TabIndex = 56;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point( 539, 0 );
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size( 3, 529 );
			this.splitter.TabIndex = 47;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler( this.splitter_SplitterMoved );
			// 
			// comboBoxScanner
			// 
			this.comboBoxScanner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxScanner.FormattingEnabled = true;
			this.comboBoxScanner.Location = new System.Drawing.Point(71, 57);
			this.comboBoxScanner.MaxDropDownItems = 32;
			this.comboBoxScanner.Name = "comboBoxScanner";
			this.comboBoxScanner.Size = new System.Drawing.Size( 178, 21 );
			this.comboBoxScanner.TabIndex = 64;
			this.comboBoxScanner.SelectedIndexChanged += new System.EventHandler( this.comboBoxScanner_SelectedIndexChanged );
			// 
			// comboBoxEmployee
			// 
			this.comboBoxEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxEmployee.FormattingEnabled = true;
			this.comboBoxEmployee.Location = new System.Drawing.Point(71, 31);
			this.comboBoxEmployee.MaxDropDownItems = 32;
			this.comboBoxEmployee.Name = "comboBoxEmployee";
			this.comboBoxEmployee.Size = new System.Drawing.Size( 178, 21 );
			this.comboBoxEmployee.TabIndex = 62;
			this.comboBoxEmployee.SelectedIndexChanged += new System.EventHandler( this.comboBoxEmployee_SelectedIndexChanged );
			// 
			// labelScanner
			// 
			this.labelScanner.Location = new System.Drawing.Point(5, 60);
			this.labelScanner.Margin = new System.Windows.Forms.Padding(5);
			this.labelScanner.Name = "labelScanner";
			this.labelScanner.Size = new System.Drawing.Size( 60, 13 );
			this.labelScanner.TabIndex = 63;
			this.labelScanner.Text = "Kontroler";
			this.labelScanner.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonGroup
			// 
			this.buttonGroup.Location = new System.Drawing.Point(70, 4);
			this.buttonGroup.Margin = new System.Windows.Forms.Padding(0);
			this.buttonGroup.Name = "buttonGroup";
			this.buttonGroup.Size = new System.Drawing.Size( 180, 23 );
			this.buttonGroup.TabIndex = 60;
			this.buttonGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonGroup.UseVisualStyleBackColor = true;
			// 
			// labelEmployee
			// 
			this.labelEmployee.Location = new System.Drawing.Point(5, 35);
			this.labelEmployee.Margin = new System.Windows.Forms.Padding(5);
			this.labelEmployee.Name = "labelEmployee";
			this.labelEmployee.Size = new System.Drawing.Size( 60, 13 );
			this.labelEmployee.TabIndex = 61;
			this.labelEmployee.Text = "Pracownik";
			this.labelEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelGroup
			// 
			this.labelGroup.Location = new System.Drawing.Point(5, 9);
			this.labelGroup.Margin = new System.Windows.Forms.Padding(5);
			this.labelGroup.Name = "labelGroup";
			this.labelGroup.Size = new System.Drawing.Size( 60, 13 );
			this.labelGroup.TabIndex = 59;
			this.labelGroup.Text = "Grupa";
			this.labelGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonShow
			// 
			this.buttonShow.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 238 ) ) );
			this.buttonShow.Location = new System.Drawing.Point( 523, 3 );
			this.buttonShow.Name = "buttonShow";
			this.buttonShow.Size = new System.Drawing.Size( 95, 76 );
			this.buttonShow.TabIndex = 57;
			this.buttonShow.Text = "Pokaż";
			this.buttonShow.UseVisualStyleBackColor = true;
			this.buttonShow.Click += new System.EventHandler( this.buttonShow_Click );
			// 
			// cPeriod
			//
			this.cPeriod.Location = new System.Drawing.Point(255, 15);
			this.cPeriod.Name = "cPeriod";
			this.cPeriod.Size = new System.Drawing.Size(260, 50);
			this.cPeriod.TabIndex = 58;
			// 
			// ControlEventPhoto
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.comboBoxScanner);
			this.Controls.Add( this.panel );
			this.Controls.Add(this.comboBoxEmployee);
			this.Controls.Add(this.cPeriod);
			this.Controls.Add(this.labelScanner);
			this.Controls.Add(this.buttonShow);
			this.Controls.Add(this.buttonGroup);
			this.Controls.Add(this.labelGroup);
			this.Controls.Add(this.labelEmployee);
			this.Name = "ControlEventPhoto";
			this.Size = new System.Drawing.Size(1105, 616);
			this.Resize += new System.EventHandler(ControlEventPhoto_Resize);
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).EndInit();
			this.panel.ResumeLayout( false );
			this.panelPhoto.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		#endregion
	}
}
