/*
 * Modal dialog for a start number and a hex flag, read through GetNumber and NumbersHex after
 * ShowDialog closes it with OK. The designer caps the number at 999999.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Asks for a start number (not below the given minimum) and whether the numbers read with it
    /// are written in hex.
    /// </summary>
    public class FormNumber : Form
    {
        private Label labelNumber;
        private NumericUpDown numericUpDown;
        private CheckBox checkBoxHex;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormNumber(string caption, int value, int minimum)
        {
            InitializeComponent();
            Text = caption;
            // The minimum is set before the value, and a smaller value is raised to it, e.g. value
            // 5 with minimum 10 starts at 10.
            numericUpDown.Minimum = minimum;
            numericUpDown.Value = Math.Max(minimum, value);
        }

        public int GetNumber()
        {
            return (int)numericUpDown.Value;
        }

        public bool NumbersHex()
        {
            return checkBoxHex.Checked;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog; Cancel closes it through the
            // DialogResult set on its button.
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
            this.labelNumber = new System.Windows.Forms.Label();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.checkBoxHex = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // labelNumber
            this.labelNumber.Location = new System.Drawing.Point(12, 14);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(110, 13);
            this.labelNumber.TabIndex = 0;
            this.labelNumber.Text = "Numer początkowy";
            // numericUpDown
            this.numericUpDown.Location = new System.Drawing.Point(128, 12);
            this.numericUpDown.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(110, 20);
            this.numericUpDown.TabIndex = 1;
            // checkBoxHex
            this.checkBoxHex.AutoSize = true;
            this.checkBoxHex.Location = new System.Drawing.Point(15, 40);
            this.checkBoxHex.Name = "checkBoxHex";
            this.checkBoxHex.Size = new System.Drawing.Size(180, 17);
            this.checkBoxHex.TabIndex = 2;
            this.checkBoxHex.Text = "Numery kart szesnastkowo (HEX)";
            this.checkBoxHex.UseVisualStyleBackColor = true;
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(133, 70);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(105, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 70);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(105, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormNumber
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(250, 105);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.numericUpDown);
            this.Controls.Add(this.checkBoxHex);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNumber";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
