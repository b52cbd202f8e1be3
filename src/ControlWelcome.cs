/*
 * The name and address boxes are filled in from the values Expert already holds. Saving checks
 * both trimmed fields and calls Expert.SetCompany under a wait cursor. The trial button acts only
 * while Expert.mTrial is set. Each successful path first calls Finish, which detaches and disposes
 * this control, and then hands control back to ControlInit through Start or RunTrial.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// First start: asks for the company data, which Expert.SetCompany registers, or lets the
    /// program run as a trial. Either way it removes itself and resumes the stopped ControlInit.
    /// </summary>
    public class ControlWelcome : UserControl
    {
        /// <summary>
        /// This is the waiting initialiser. Each path that closes this control calls either Start
        /// or RunTrial on it.
        /// </summary>
        private ControlInit mControlInit;

        private Panel panelWelcome;
        private Label labelTitle;
        private Label labelInfo;
        private Label labelCompanyName;
        private TextBox textBoxCompanyName;
        private Label labelCompanyAddress;
        private TextBox textBoxCompanyAddress;
        private Button buttonSave;
        private Button buttonTrial;
        private System.ComponentModel.IContainer components = null;

        public ControlWelcome(ControlInit controlInit)
        {
            InitializeComponent();
            mControlInit = controlInit;
            textBoxCompanyName.Text = Expert.mCompanyName;
            textBoxCompanyAddress.Text = Expert.mCompanyAddress;
            // Adds the days left, or disables the button when the trial is over.
            Expert.SetTrialButtonInfo(buttonTrial);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Trimming makes input of only spaces count as empty, and the trimmed values are what
            // get registered.
            string name = textBoxCompanyName.Text.Trim();
            string address = textBoxCompanyAddress.Text.Trim();
            // Both fields are required; the dialog stays as it is until they are filled.
            if (name == "")
            {
                MessageBox.Show(this, "Podaj nazwę firmy!", "Dane firmowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxCompanyName.Focus();
                return;
            }
            if (address == "")
            {
                MessageBox.Show(this, "Podaj adres firmy!", "Dane firmowe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxCompanyAddress.Focus();
                return;
            }
            Cursor = Cursors.WaitCursor;
            // SetCompany registers the company with the licence server and shows its own error
            // when that fails; then this control stays and the trial remains open.
            bool set = Expert.SetCompany(name, address);
            // The cursor is restored before the result is checked, so it also resets when
            // registration fails.
            Cursor = Cursors.Default;
            if (!set) return;
            // Finish comes first, so the control is gone before initialisation carries on. The
            // mControlInit field is still readable after Dispose.
            Finish();
            mControlInit.Start();
        }

        private void buttonTrial_Click(object sender, EventArgs e)
        {
            // This check repeats the disabling done by SetTrialButtonInfo, so RunTrial is never
            // reached once the trial is over.
            if (!Expert.mTrial) return;
            Finish();
            mControlInit.RunTrial();
        }

        private void Finish()
        {
            // Parent is null if the control was never added. Dispose still runs in that case.
            if (Parent != null) Parent.Controls.Remove(this);
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 500×210 panel sits at 70,50 in the 640×320 control, which leaves 70 px on each side.
        /// With Anchor set to None it keeps that relative place when the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            panelWelcome = new Panel();
            labelTitle = new Label();
            labelInfo = new Label();
            labelCompanyName = new Label();
            textBoxCompanyName = new TextBox();
            labelCompanyAddress = new Label();
            textBoxCompanyAddress = new TextBox();
            buttonSave = new Button();
            buttonTrial = new Button();
            panelWelcome.SuspendLayout();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            labelTitle.Location = new Point(10, 8);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(480, 24);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Witamy w programie Control Expert";
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelInfo
            // 
            labelInfo.Location = new Point(10, 38);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(480, 42);
            labelInfo.TabIndex = 1;
            labelInfo.Text = "Przed pierwszym uruchomieniem podaj dane firmy, dla której będzie wygenerowana licencja programu. Program można też uruchomić w wersji trial.";
            labelInfo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelCompanyName
            // 
            labelCompanyName.Location = new Point(10, 93);
            labelCompanyName.Name = "labelCompanyName";
            labelCompanyName.Size = new Size(90, 13);
            labelCompanyName.TabIndex = 2;
            labelCompanyName.Text = "Nazwa firmy";
            // 
            // textBoxCompanyName
            // 
            textBoxCompanyName.Location = new Point(106, 90);
            textBoxCompanyName.MaxLength = 200;
            textBoxCompanyName.Name = "textBoxCompanyName";
            textBoxCompanyName.Size = new Size(384, 20);
            textBoxCompanyName.TabIndex = 3;
            // 
            // labelCompanyAddress
            // 
            labelCompanyAddress.Location = new Point(10, 122);
            labelCompanyAddress.Name = "labelCompanyAddress";
            labelCompanyAddress.Size = new Size(90, 13);
            labelCompanyAddress.TabIndex = 4;
            labelCompanyAddress.Text = "Adres firmy";
            // 
            // textBoxCompanyAddress
            // 
            textBoxCompanyAddress.Location = new Point(106, 119);
            textBoxCompanyAddress.MaxLength = 200;
            textBoxCompanyAddress.Name = "textBoxCompanyAddress";
            textBoxCompanyAddress.Size = new Size(384, 20);
            textBoxCompanyAddress.TabIndex = 5;
            // 
            // buttonSave
            // 
            buttonSave.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            buttonSave.Location = new Point(270, 155);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(220, 45);
            buttonSave.TabIndex = 6;
            buttonSave.Text = "Zapisz dane firmowe";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += new EventHandler(buttonSave_Click);
            // 
            // buttonTrial
            // 
            buttonTrial.Location = new Point(10, 155);
            buttonTrial.Name = "buttonTrial";
            buttonTrial.Size = new Size(220, 45);
            buttonTrial.TabIndex = 7;
            buttonTrial.Text = "Uruchom wersję trial";
            buttonTrial.UseVisualStyleBackColor = true;
            buttonTrial.Click += new EventHandler(buttonTrial_Click);
            // 
            // panelWelcome
            // 
            panelWelcome.Anchor = AnchorStyles.None;
            panelWelcome.Controls.Add(labelTitle);
            panelWelcome.Controls.Add(labelInfo);
            panelWelcome.Controls.Add(labelCompanyName);
            panelWelcome.Controls.Add(textBoxCompanyName);
            panelWelcome.Controls.Add(labelCompanyAddress);
            panelWelcome.Controls.Add(textBoxCompanyAddress);
            panelWelcome.Controls.Add(buttonSave);
            panelWelcome.Controls.Add(buttonTrial);
            panelWelcome.Location = new Point(70, 50);
            panelWelcome.Name = "panelWelcome";
            panelWelcome.Size = new Size(500, 210);
            panelWelcome.TabIndex = 0;
            // 
            // ControlWelcome
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelWelcome);
            Name = "ControlWelcome";
            Size = new Size(640, 320);
            panelWelcome.ResumeLayout(false);
            panelWelcome.PerformLayout();
            ResumeLayout(false);
        }
    }
}
