/*
 * A dialog validates a typed address with FormScanner's shared check against every stored
 * controller, then builds a new active Scanner from the fields. If the connection box is checked,
 * it refuses to store the controller unless TestConnection succeeds. After a successful insert,
 * mScanner holds the new controller and mConnection holds the box's final state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Adds one controller by its address. With mConnection the controller is asked first (which
    /// also reads its type), and the caller then sends it the time zones; without it the
    /// controller is only stored.
    /// </summary>
    public class FormScannerAddOne : Form
    {
        /// <summary>
        /// Stays null unless OK stores a controller.
        /// </summary>
        public Scanner mScanner = null;
        /// <summary>
        /// Read only in the constructor to set the box, so changing it afterwards does not change
        /// the box until OK copies the box back into it.
        /// </summary>
        public bool mConnection = true;

        private Label labelIp;
        private TextBox textBoxIp;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private CheckBox checkBoxConnection;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormScannerAddOne()
        {
            InitializeComponent();
            checkBoxConnection.Checked = mConnection;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string address = textBoxIp.Text.Trim();
            // Passing null means any stored controller with this address counts as a duplicate.
            if (!FormScanner.CheckAddress(this, address, null, "Dodaj kontroler"))
            {
                textBoxIp.Focus();
                return;
            }
            mConnection = checkBoxConnection.Checked;

            Scanner scanner = new Scanner();
            scanner.mIp = address;
            scanner.mDescription = textBoxDescription.Text.Trim();
            scanner.mActive = true;
            if (mConnection)
            {
                // TestConnection runs on the UI thread and blocks the dialog, so a wait cursor is
                // shown while it runs.
                Cursor = Cursors.WaitCursor;
                bool connected = scanner.TestConnection();
                Cursor = Cursors.Default;
                if (!connected)
                {
                    MessageBox.Show(this, "Brak połączenia z kontrolerem " + address + ".", "Dodaj kontroler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // On a failed probe nothing is stored and the dialog stays open for another
                    // attempt.
                    return;
                }
            }
            scanner.Insert();
            mScanner = scanner;
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelIp = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.checkBoxConnection = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelIp
            this.labelIp.Location = new System.Drawing.Point(12, 15);
            this.labelIp.Name = "labelIp";
            this.labelIp.Size = new System.Drawing.Size(60, 13);
            this.labelIp.Text = "Adres IP";
            // textBoxIp
            this.textBoxIp.Location = new System.Drawing.Point(78, 12);
            this.textBoxIp.MaxLength = 21;
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(212, 20);
            this.textBoxIp.TabIndex = 0;
            // labelDescription
            this.labelDescription.Location = new System.Drawing.Point(12, 41);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(60, 13);
            this.labelDescription.Text = "Opis";
            // textBoxDescription
            this.textBoxDescription.Location = new System.Drawing.Point(78, 38);
            this.textBoxDescription.MaxLength = 50;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(212, 20);
            this.textBoxDescription.TabIndex = 1;
            // checkBoxConnection
            this.checkBoxConnection.AutoSize = true;
            this.checkBoxConnection.Location = new System.Drawing.Point(78, 64);
            this.checkBoxConnection.Name = "checkBoxConnection";
            this.checkBoxConnection.Size = new System.Drawing.Size(210, 17);
            this.checkBoxConnection.TabIndex = 2;
            this.checkBoxConnection.Text = "Połącz i wyślij strefy czasowe";
            this.checkBoxConnection.UseVisualStyleBackColor = true;
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(175, 98);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Dodaj";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 98);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormScannerAddOne
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(302, 133);
            this.Controls.Add(this.labelIp);
            this.Controls.Add(this.textBoxIp);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.checkBoxConnection);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormScannerAddOne";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dodaj kontroler";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
