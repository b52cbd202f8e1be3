namespace PelviRel
{
    public partial class ControlProperties
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxService = new System.Windows.Forms.GroupBox();
            this.buttonCardsConvert32 = new System.Windows.Forms.Button();
            this.buttonCardsRemoveOverride = new System.Windows.Forms.Button();
            this.buttonLogService = new System.Windows.Forms.Button();
            this.pictureBoxService = new System.Windows.Forms.PictureBox();
            this.buttonEventsCorrect = new System.Windows.Forms.Button();
            this.buttonAssignEmployeesToEvents = new System.Windows.Forms.Button();
            this.buttonServiceBackupBase = new System.Windows.Forms.Button();
            this.buttonLog = new System.Windows.Forms.Button();
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.checkBoxEventsAuthorizationCard = new System.Windows.Forms.CheckBox();
            this.checkBoxRunSystem = new System.Windows.Forms.CheckBox();
            this.checkBoxPasswordSet = new System.Windows.Forms.CheckBox();
            this.buttonChangePassword = new System.Windows.Forms.Button();
            this.textBoxPasswordRepeat = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelPasswordRepeat = new System.Windows.Forms.Label();
            this.panelParameters = new System.Windows.Forms.Panel();
            this.groupBoxEmployeeImport = new System.Windows.Forms.GroupBox();
            this.textBoxEmployeeImportExemptGroup = new System.Windows.Forms.TextBox();
            this.textBoxEmployeeImportNewGroup = new System.Windows.Forms.TextBox();
            this.checkBoxEmployeeImport = new System.Windows.Forms.CheckBox();
            this.textBoxEmployeeImportExemptFile = new System.Windows.Forms.TextBox();
            this.textBoxEmployeeImportNewFile = new System.Windows.Forms.TextBox();
            this.labelEmployeeImportNew = new System.Windows.Forms.Label();
            this.labelEmployeeImportExempt = new System.Windows.Forms.Label();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.groupBoxService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxService)).BeginInit();
            this.groupBoxMain.SuspendLayout();
            this.panelParameters.SuspendLayout();
            this.groupBoxEmployeeImport.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxService
            // 
            this.groupBoxService.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxService.Controls.Add(this.buttonCardsConvert32);
            this.groupBoxService.Controls.Add(this.buttonCardsRemoveOverride);
            this.groupBoxService.Controls.Add(this.buttonLogService);
            this.groupBoxService.Controls.Add(this.pictureBoxService);
            this.groupBoxService.Controls.Add(this.buttonEventsCorrect);
            this.groupBoxService.Controls.Add(this.buttonAssignEmployeesToEvents);
            this.groupBoxService.Controls.Add(this.buttonServiceBackupBase);
            this.groupBoxService.Controls.Add(this.buttonLog);
            this.groupBoxService.Location = new System.Drawing.Point(6, 354);
            this.groupBoxService.Name = "groupBoxService";
            this.groupBoxService.Size = new System.Drawing.Size(580, 92);
            this.groupBoxService.TabIndex = 2;
            this.groupBoxService.TabStop = false;
            this.groupBoxService.Text = "Serwis";
            // 
            // buttonCardsConvert32
            // 
            this.buttonCardsConvert32.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCardsConvert32.Location = new System.Drawing.Point(320, 12);
            this.buttonCardsConvert32.Name = "button1";
            this.buttonCardsConvert32.Size = new System.Drawing.Size(90, 74);
            this.buttonCardsConvert32.TabIndex = 9;
            this.buttonCardsConvert32.Text = "Konwersja\r\nkart (32 bit)";
            this.buttonCardsConvert32.UseVisualStyleBackColor = true;
            this.buttonCardsConvert32.Click += new System.EventHandler(this.buttonCardsConvert32_Click);
            // 
            // buttonCardsRemoveOverride
            // 
            this.buttonCardsRemoveOverride.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCardsRemoveOverride.Location = new System.Drawing.Point(416, 12);
            this.buttonCardsRemoveOverride.Name = "buttonCardsRemoveOverride";
            this.buttonCardsRemoveOverride.Size = new System.Drawing.Size(73, 74);
            this.buttonCardsRemoveOverride.TabIndex = 8;
            this.buttonCardsRemoveOverride.Text = "Konwersja kart (nadpisanie)";
            this.buttonCardsRemoveOverride.UseVisualStyleBackColor = true;
            this.buttonCardsRemoveOverride.Click += new System.EventHandler(this.buttonCardsRemoveOverride_Click);
            // 
            // buttonLogService
            // 
            this.buttonLogService.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLogService.Location = new System.Drawing.Point(63, 52);
            this.buttonLogService.Name = "buttonLogService";
            this.buttonLogService.Size = new System.Drawing.Size(87, 34);
            this.buttonLogService.TabIndex = 7;
            this.buttonLogService.Text = "Informacja usł.";
            this.buttonLogService.UseVisualStyleBackColor = true;
            this.buttonLogService.Click += new System.EventHandler(this.buttonLogService_Click);
            // 
            // pictureBoxService
            // 
            this.pictureBoxService.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxService.Image = global::PelviRel.Properties.Resources.Service;
            this.pictureBoxService.Location = new System.Drawing.Point(21, 33);
            this.pictureBoxService.Name = "pictureBoxService";
            this.pictureBoxService.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxService.TabIndex = 5;
            this.pictureBoxService.TabStop = false;
            this.pictureBoxService.Click += new System.EventHandler(this.pictureBoxService_Click);
            // 
            // buttonEventsCorrect
            // 
            this.buttonEventsCorrect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonEventsCorrect.Location = new System.Drawing.Point(245, 12);
            this.buttonEventsCorrect.Name = "buttonEventsCorrect";
            this.buttonEventsCorrect.Size = new System.Drawing.Size(69, 74);
            this.buttonEventsCorrect.TabIndex = 4;
            this.buttonEventsCorrect.Text = "Korekta rejestracji (RCP)";
            this.buttonEventsCorrect.UseVisualStyleBackColor = true;
            this.buttonEventsCorrect.Click += new System.EventHandler(this.buttonEventsCorrect_Click);
            // 
            // buttonAssignEmployeesToEvents
            // 
            this.buttonAssignEmployeesToEvents.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonAssignEmployeesToEvents.Location = new System.Drawing.Point(156, 12);
            this.buttonAssignEmployeesToEvents.Name = "buttonAssignEmployeesToEvents";
            this.buttonAssignEmployeesToEvents.Size = new System.Drawing.Size(83, 74);
            this.buttonAssignEmployeesToEvents.TabIndex = 2;
            this.buttonAssignEmployeesToEvents.Text = "Przypisanie pracowników do rejestracji";
            this.buttonAssignEmployeesToEvents.UseVisualStyleBackColor = true;
            this.buttonAssignEmployeesToEvents.Click += new System.EventHandler(this.buttonAssignEmployeesToEvents_Click);
            // 
            // buttonServiceBackupBase
            // 
            this.buttonServiceBackupBase.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonServiceBackupBase.Location = new System.Drawing.Point(495, 12);
            this.buttonServiceBackupBase.Name = "buttonServiceBackupBase";
            this.buttonServiceBackupBase.Size = new System.Drawing.Size(73, 74);
            this.buttonServiceBackupBase.TabIndex = 1;
            this.buttonServiceBackupBase.Text = "Backup bazy";
            this.buttonServiceBackupBase.UseVisualStyleBackColor = true;
            this.buttonServiceBackupBase.Click += new System.EventHandler(this.buttonServiceBackupBase_Click);
            // 
            // buttonLog
            // 
            this.buttonLog.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLog.Location = new System.Drawing.Point(63, 12);
            this.buttonLog.Name = "buttonLog";
            this.buttonLog.Size = new System.Drawing.Size(87, 34);
            this.buttonLog.TabIndex = 0;
            this.buttonLog.Text = "Informacja";
            this.buttonLog.UseVisualStyleBackColor = true;
            this.buttonLog.Click += new System.EventHandler(this.buttonServiceInfo_Click);
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMain.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxMain.Controls.Add(this.checkBoxEventsAuthorizationCard);
            this.groupBoxMain.Controls.Add(this.checkBoxRunSystem);
            this.groupBoxMain.Controls.Add(this.checkBoxPasswordSet);
            this.groupBoxMain.Controls.Add(this.buttonChangePassword);
            this.groupBoxMain.Controls.Add(this.textBoxPasswordRepeat);
            this.groupBoxMain.Controls.Add(this.textBoxPassword);
            this.groupBoxMain.Controls.Add(this.labelPassword);
            this.groupBoxMain.Controls.Add(this.labelPasswordRepeat);
            this.groupBoxMain.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxMain.Location = new System.Drawing.Point(3, 6);
            this.groupBoxMain.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(565, 141);
            this.groupBoxMain.TabIndex = 0;
            this.groupBoxMain.TabStop = false;
            this.groupBoxMain.Text = "Podstawowe";
            // 
            // checkBoxEventsAuthorizationCard
            // 
            this.checkBoxEventsAuthorizationCard.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxEventsAuthorizationCard.AutoSize = true;
            this.checkBoxEventsAuthorizationCard.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxEventsAuthorizationCard.Location = new System.Drawing.Point(58, 115);
            this.checkBoxEventsAuthorizationCard.Name = "checkBoxEventsAuthorizationCard";
            this.checkBoxEventsAuthorizationCard.Size = new System.Drawing.Size(227, 17);
            this.checkBoxEventsAuthorizationCard.TabIndex = 21;
            this.checkBoxEventsAuthorizationCard.Text = "Rejestracje RCP tylko z kart uprawnionych";
            this.checkBoxEventsAuthorizationCard.UseVisualStyleBackColor = true;
            this.checkBoxEventsAuthorizationCard.CheckedChanged += new System.EventHandler(this.checkBoxEventsAuthorizationCard_CheckedChanged);
            // 
            // checkBoxRunSystem
            // 
            this.checkBoxRunSystem.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxRunSystem.AutoSize = true;
            this.checkBoxRunSystem.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxRunSystem.Location = new System.Drawing.Point(104, 92);
            this.checkBoxRunSystem.Name = "checkBoxRunSystem";
            this.checkBoxRunSystem.Size = new System.Drawing.Size(181, 17);
            this.checkBoxRunSystem.TabIndex = 4;
            this.checkBoxRunSystem.Text = "Uruchom komunikację po starcie";
            this.checkBoxRunSystem.UseVisualStyleBackColor = true;
            this.checkBoxRunSystem.CheckedChanged += new System.EventHandler(this.checkBoxRunSystem_CheckedChanged);
            // 
            // checkBoxPasswordSet
            // 
            this.checkBoxPasswordSet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxPasswordSet.AutoSize = true;
            this.checkBoxPasswordSet.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxPasswordSet.Location = new System.Drawing.Point(194, 14);
            this.checkBoxPasswordSet.Name = "checkBoxPasswordSet";
            this.checkBoxPasswordSet.Size = new System.Drawing.Size(91, 17);
            this.checkBoxPasswordSet.TabIndex = 0;
            this.checkBoxPasswordSet.Text = "Zmiana hasła";
            this.checkBoxPasswordSet.UseVisualStyleBackColor = true;
            this.checkBoxPasswordSet.CheckedChanged += new System.EventHandler(this.checkBoxPasswordSet_CheckedChanged);
            // 
            // buttonChangePassword
            // 
            this.buttonChangePassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonChangePassword.Enabled = false;
            this.buttonChangePassword.Location = new System.Drawing.Point(417, 37);
            this.buttonChangePassword.Name = "buttonChangePassword";
            this.buttonChangePassword.Size = new System.Drawing.Size(90, 49);
            this.buttonChangePassword.TabIndex = 3;
            this.buttonChangePassword.Text = "Ustaw hasło";
            this.buttonChangePassword.UseVisualStyleBackColor = true;
            this.buttonChangePassword.Click += new System.EventHandler(this.buttonChangePassword_Click);
            // 
            // textBoxPasswordRepeat
            // 
            this.textBoxPasswordRepeat.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxPasswordRepeat.Enabled = false;
            this.textBoxPasswordRepeat.Location = new System.Drawing.Point(271, 66);
            this.textBoxPasswordRepeat.Name = "textBoxPasswordRepeat";
            this.textBoxPasswordRepeat.PasswordChar = '*';
            this.textBoxPasswordRepeat.Size = new System.Drawing.Size(140, 20);
            this.textBoxPasswordRepeat.TabIndex = 2;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxPassword.Enabled = false;
            this.textBoxPassword.Location = new System.Drawing.Point(271, 37);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(140, 20);
            this.textBoxPassword.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelPassword.Location = new System.Drawing.Point(151, 39);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(114, 16);
            this.labelPassword.TabIndex = 5;
            this.labelPassword.Text = "Hasło";
            this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelPasswordRepeat
            // 
            this.labelPasswordRepeat.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelPasswordRepeat.Location = new System.Drawing.Point(151, 67);
            this.labelPasswordRepeat.Name = "labelPasswordRepeat";
            this.labelPasswordRepeat.Size = new System.Drawing.Size(114, 16);
            this.labelPasswordRepeat.TabIndex = 6;
            this.labelPasswordRepeat.Text = "Powtórz hasło";
            this.labelPasswordRepeat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelParameters
            // 
            this.panelParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelParameters.AutoScroll = true;
            this.panelParameters.Controls.Add(this.groupBoxEmployeeImport);
            this.panelParameters.Controls.Add(this.groupBoxMain);
            this.panelParameters.Location = new System.Drawing.Point(6, 13);
            this.panelParameters.Name = "panelParameters";
            this.panelParameters.Size = new System.Drawing.Size(568, 326);
            this.panelParameters.TabIndex = 3;
            // 
            // groupBoxEmployeeImport
            // 
            this.groupBoxEmployeeImport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEmployeeImport.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxEmployeeImport.Controls.Add(this.textBoxEmployeeImportExemptGroup);
            this.groupBoxEmployeeImport.Controls.Add(this.textBoxEmployeeImportNewGroup);
            this.groupBoxEmployeeImport.Controls.Add(this.checkBoxEmployeeImport);
            this.groupBoxEmployeeImport.Controls.Add(this.textBoxEmployeeImportExemptFile);
            this.groupBoxEmployeeImport.Controls.Add(this.textBoxEmployeeImportNewFile);
            this.groupBoxEmployeeImport.Controls.Add(this.labelEmployeeImportNew);
            this.groupBoxEmployeeImport.Controls.Add(this.labelEmployeeImportExempt);
            this.groupBoxEmployeeImport.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxEmployeeImport.Location = new System.Drawing.Point(3, 153);
            this.groupBoxEmployeeImport.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.groupBoxEmployeeImport.Name = "groupBoxEmployeeImport";
            this.groupBoxEmployeeImport.Size = new System.Drawing.Size(565, 99);
            this.groupBoxEmployeeImport.TabIndex = 22;
            this.groupBoxEmployeeImport.TabStop = false;
            this.groupBoxEmployeeImport.Text = "Automatyczne dodawanie i zwalnianie pracowników";
            // 
            // textBoxEmployeeImportExemptGroup
            // 
            this.textBoxEmployeeImportExemptGroup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxEmployeeImportExemptGroup.Location = new System.Drawing.Point(438, 68);
            this.textBoxEmployeeImportExemptGroup.Name = "textBoxEmployeeImportExemptGroup";
            this.textBoxEmployeeImportExemptGroup.Size = new System.Drawing.Size(121, 20);
            this.textBoxEmployeeImportExemptGroup.TabIndex = 8;
            this.textBoxEmployeeImportExemptGroup.Leave += new System.EventHandler(this.textBoxEmployeeImportExemptGroup_Leave);
            // 
            // textBoxEmployeeImportNewGroup
            // 
            this.textBoxEmployeeImportNewGroup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxEmployeeImportNewGroup.Location = new System.Drawing.Point(438, 42);
            this.textBoxEmployeeImportNewGroup.Name = "textBoxEmployeeImportNewGroup";
            this.textBoxEmployeeImportNewGroup.Size = new System.Drawing.Size(121, 20);
            this.textBoxEmployeeImportNewGroup.TabIndex = 7;
            this.textBoxEmployeeImportNewGroup.Leave += new System.EventHandler(this.textBoxEmployeeImportNewGroup_Leave);
            // 
            // checkBoxEmployeeImport
            // 
            this.checkBoxEmployeeImport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxEmployeeImport.AutoSize = true;
            this.checkBoxEmployeeImport.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxEmployeeImport.Location = new System.Drawing.Point(94, 23);
            this.checkBoxEmployeeImport.Name = "checkBoxEmployeeImport";
            this.checkBoxEmployeeImport.Size = new System.Drawing.Size(66, 17);
            this.checkBoxEmployeeImport.TabIndex = 0;
            this.checkBoxEmployeeImport.Text = "Aktywny";
            this.checkBoxEmployeeImport.UseVisualStyleBackColor = true;
            this.checkBoxEmployeeImport.CheckedChanged += new System.EventHandler(this.checkBoxEmployeeImport_CheckedChanged);
            // 
            // textBoxEmployeeImportExemptFile
            // 
            this.textBoxEmployeeImportExemptFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxEmployeeImportExemptFile.Location = new System.Drawing.Point(146, 68);
            this.textBoxEmployeeImportExemptFile.Name = "textBoxEmployeeImportExemptFile";
            this.textBoxEmployeeImportExemptFile.Size = new System.Drawing.Size(286, 20);
            this.textBoxEmployeeImportExemptFile.TabIndex = 2;
            this.textBoxEmployeeImportExemptFile.Leave += new System.EventHandler(this.textBoxEmployeeImportExemptFile_Leave);
            // 
            // textBoxEmployeeImportNewFile
            // 
            this.textBoxEmployeeImportNewFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxEmployeeImportNewFile.Location = new System.Drawing.Point(146, 42);
            this.textBoxEmployeeImportNewFile.Name = "textBoxEmployeeImportNewFile";
            this.textBoxEmployeeImportNewFile.Size = new System.Drawing.Size(286, 20);
            this.textBoxEmployeeImportNewFile.TabIndex = 1;
            this.textBoxEmployeeImportNewFile.Leave += new System.EventHandler(this.textBoxEmployeeImportNewFile_Leave);
            // 
            // labelEmployeeImportNew
            // 
            this.labelEmployeeImportNew.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelEmployeeImportNew.Location = new System.Drawing.Point(6, 44);
            this.labelEmployeeImportNew.Name = "labelEmployeeImportNew";
            this.labelEmployeeImportNew.Size = new System.Drawing.Size(134, 16);
            this.labelEmployeeImportNew.TabIndex = 5;
            this.labelEmployeeImportNew.Text = "Nowi [Plik/ Grupa]";
            this.labelEmployeeImportNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelEmployeeImportExempt
            // 
            this.labelEmployeeImportExempt.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelEmployeeImportExempt.Location = new System.Drawing.Point(6, 69);
            this.labelEmployeeImportExempt.Name = "labelEmployeeImportExempt";
            this.labelEmployeeImportExempt.Size = new System.Drawing.Size(134, 16);
            this.labelEmployeeImportExempt.TabIndex = 6;
            this.labelEmployeeImportExempt.Text = "Zwolnieni [Plik/ Grupa]";
            this.labelEmployeeImportExempt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxParameters.Controls.Add(this.panelParameters);
            this.groupBoxParameters.Location = new System.Drawing.Point(6, 3);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.Size = new System.Drawing.Size(580, 345);
            this.groupBoxParameters.TabIndex = 4;
            this.groupBoxParameters.TabStop = false;
            // 
            // ControlProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.groupBoxParameters);
            this.Controls.Add(this.groupBoxService);
            this.Name = "ControlProperties";
            this.Size = new System.Drawing.Size(592, 452);
            this.groupBoxService.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxService)).EndInit();
            this.groupBoxMain.ResumeLayout(false);
            this.groupBoxMain.PerformLayout();
            this.panelParameters.ResumeLayout(false);
            this.groupBoxEmployeeImport.ResumeLayout(false);
            this.groupBoxEmployeeImport.PerformLayout();
            this.groupBoxParameters.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
