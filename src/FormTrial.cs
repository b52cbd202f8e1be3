/*
 * Shows the current trial days in the spinner. Ok closes with an OK result and the caller reads
 * the new value from the public numericUpDown, while Cancel or Esc closes without one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Service dialog that sets the trial days left. It is opened only after the service password
    /// check; the value is limited to 0..Expert.mTrialMaxDays, the range Expert.SetTrial accepts.
    /// </summary>
    public class FormTrial : Form
    {
        private Label labelDays;
        public NumericUpDown numericUpDown;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormTrial()
        {
            InitializeComponent();
            numericUpDown.Minimum = 0;
            // The bounds are set before Value, since NumericUpDown rejects a value outside
            // Minimum..Maximum.
            numericUpDown.Maximum = Expert.mTrialMaxDays;
            // Clamped for the same reason: for example, -2 days shows 0, and a count above the
            // maximum shows the maximum.
            numericUpDown.Value = Math.Max(0, Math.Min(Expert.mTrialMaxDays, Expert.GetTrialDays()));
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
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
            this.labelDays = new System.Windows.Forms.Label();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // labelDays
            this.labelDays.Location = new System.Drawing.Point(12, 14);
            this.labelDays.Name = "labelDays";
            this.labelDays.Size = new System.Drawing.Size(150, 13);
            this.labelDays.TabIndex = 0;
            this.labelDays.Text = "Pozostało dni wersji trial";
            // numericUpDown
            this.numericUpDown.Location = new System.Drawing.Point(168, 12);
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown.TabIndex = 1;
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(133, 48);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(105, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 48);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(105, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormTrial
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(250, 83);
            this.Controls.Add(this.labelDays);
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTrial";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serwis";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
