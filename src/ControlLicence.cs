/*
 * Each button calls one of Expert's licence routines, and the request and check buttons do so
 * under a wait cursor. The screen ends only when a check leaves Licence.Corrected true, or when
 * the trial is chosen while Expert.mTrial holds. In both cases Finish removes and disposes the
 * control first, and then ControlInit continues through Start or RunTrial.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Shown when no corrected licence is found: sends the licence request, checks whether the
    /// licence has been generated, or runs the trial while it lasts. It removes itself and resumes
    /// the stopped ControlInit once the licence is corrected or the trial is chosen.
    /// </summary>
    public class ControlLicence : UserControl
    {
        /// <summary>
        /// The stopped initialisation that this screen resumes.
        /// </summary>
        private ControlInit mControlInit;

        private Panel panelLicence;
        private Label labelTitle;
        private Label labelInfo;
        private Label labelCompany;
        private Button buttonRequest;
        private Button buttonCheck;
        private Button buttonTrial;
        private System.ComponentModel.IContainer components = null;

        public ControlLicence(ControlInit controlInit)
        {
            InitializeComponent();
            mControlInit = controlInit;
            // Shows the company name, address and client number on three lines, taken from Expert
            // when the screen is built.
            labelCompany.Text = Expert.mCompanyName + "\n" + Expert.mCompanyAddress + "\nNumer klienta: " + Expert.mCompanyNumber;
            // Adds the days left, or disables the button when the trial is over.
            Expert.SetTrialButtonInfo(buttonTrial);
        }

        private void buttonRequest_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // LicenceSend shows its own error when the request cannot be sent.
            bool sent = Expert.LicenceSend();
            Cursor = Cursors.Default;
            if (sent)
                MessageBox.Show(this, "Prośba o licencję została wysłana.\nPo wygenerowaniu licencji naciśnij \"Sprawdź licencję\".", "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // LicenceCheck stores a generated licence that matches this installation, and shows
            // its own error when the server cannot be asked.
            Expert.LicenceCheck(Licence.mLicence);
            Cursor = Cursors.Default;
            // Corrected is read again after the check. When it is still false, a message appears
            // only if Expert.mError is empty, because otherwise LicenceCheck has already shown its
            // own error.
            if (Licence.Corrected())
            {
                Finish();
                mControlInit.Start();
            }
            else if (Expert.mError == "")
                MessageBox.Show(this, "Licencja nie została jeszcze wygenerowana.", "Licencja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonTrial_Click(object sender, EventArgs e)
        {
            // The flag is checked again, so a click does nothing once Expert.mTrial no longer
            // holds.
            if (!Expert.mTrial) return;
            Finish();
            mControlInit.RunTrial();
        }

        private void Finish()
        {
            // Parent is null when the control was never added, and then only Dispose runs.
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
        /// The panel has no anchors, so it keeps its place in the middle as the control is resized.
        /// </summary>
        private void InitializeComponent()
        {
            panelLicence = new Panel();
            labelTitle = new Label();
            labelInfo = new Label();
            labelCompany = new Label();
            buttonRequest = new Button();
            buttonCheck = new Button();
            buttonTrial = new Button();
            panelLicence.SuspendLayout();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            labelTitle.Location = new Point(10, 8);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(480, 24);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Licencja programu";
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelInfo
            // 
            labelInfo.Location = new Point(10, 38);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(480, 42);
            labelInfo.TabIndex = 1;
            labelInfo.Text = "Nie znaleziono licencji programu. Wyślij prośbę o wygenerowanie licencji, a po jej wygenerowaniu sprawdź licencję.";
            labelInfo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelCompany
            // 
            labelCompany.Location = new Point(10, 84);
            labelCompany.Name = "labelCompany";
            labelCompany.Size = new Size(480, 48);
            labelCompany.TabIndex = 2;
            labelCompany.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonRequest
            // 
            buttonRequest.Location = new Point(10, 145);
            buttonRequest.Name = "buttonRequest";
            buttonRequest.Size = new Size(155, 45);
            buttonRequest.TabIndex = 3;
            buttonRequest.Text = "Wyślij prośbę o licencję";
            buttonRequest.UseVisualStyleBackColor = true;
            buttonRequest.Click += new EventHandler(buttonRequest_Click);
            // 
            // buttonCheck
            // 
            buttonCheck.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            buttonCheck.Location = new Point(172, 145);
            buttonCheck.Name = "buttonCheck";
            buttonCheck.Size = new Size(155, 45);
            buttonCheck.TabIndex = 4;
            buttonCheck.Text = "Sprawdź licencję";
            buttonCheck.UseVisualStyleBackColor = true;
            buttonCheck.Click += new EventHandler(buttonCheck_Click);
            // 
            // buttonTrial
            // 
            buttonTrial.Location = new Point(335, 145);
            buttonTrial.Name = "buttonTrial";
            buttonTrial.Size = new Size(155, 45);
            buttonTrial.TabIndex = 5;
            buttonTrial.Text = "Uruchom wersję trial";
            buttonTrial.UseVisualStyleBackColor = true;
            buttonTrial.Click += new EventHandler(buttonTrial_Click);
            // 
            // panelLicence
            // 
            panelLicence.Anchor = AnchorStyles.None;
            panelLicence.Controls.Add(labelTitle);
            panelLicence.Controls.Add(labelInfo);
            panelLicence.Controls.Add(labelCompany);
            panelLicence.Controls.Add(buttonRequest);
            panelLicence.Controls.Add(buttonCheck);
            panelLicence.Controls.Add(buttonTrial);
            panelLicence.Location = new Point(70, 55);
            panelLicence.Name = "panelLicence";
            panelLicence.Size = new Size(500, 200);
            panelLicence.TabIndex = 0;
            // 
            // ControlLicence
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelLicence);
            Name = "ControlLicence";
            Size = new Size(640, 320);
            panelLicence.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
