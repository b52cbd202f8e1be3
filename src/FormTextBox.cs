/*
 * Shows a modal prompt for one line of text, which the caller reads with GetText once ShowDialog
 * returns OK. OK is set only by the click handler after the text is checked, while Cancel and Esc
 * close through the cancel button's own DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Asks for one line of text under a caption; SetPassword masks it. The text is required.
    /// </summary>
    public class FormTextBox : Form
    {
        private Label labelText;
        private TextBox textBox;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormTextBox() : this("Wpisz tekst")
        {
        }

        public FormTextBox(string caption)
        {
            InitializeComponent();
            labelText.Text = caption;
        }

        /// <summary>
        /// Masks the typed text and changes the caption to the password prompt.
        /// </summary>
        public void SetPassword()
        {
            textBox.PasswordChar = '*';
            labelText.Text = "Wpisz hasło";
            Text = "Hasło";
        }

        public string GetText()
        {
            return textBox.Text;
        }

        private void FormTextBox_Shown(object sender, EventArgs e)
        {
            // Focus goes to the field on Shown, so typing starts there at once.
            textBox.Focus();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An empty text is refused and the dialog stays open.
            if (textBox.Text == "")
            {
                MessageBox.Show(this, "Pole nie może być puste!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBox.Focus();
                return;
            }
            // Enter also ends up here, since buttonOk is the AcceptButton; a text of only spaces
            // is not empty and passes.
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
            this.labelText = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelText
            this.labelText.Location = new System.Drawing.Point(12, 9);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(290, 18);
            this.labelText.TabIndex = 0;
            this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // textBox
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(12, 30);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(290, 20);
            this.textBox.TabIndex = 1;
            // buttonOk
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(187, 64);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 64);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormTextBox
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(314, 99);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTextBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Control Expert";
            this.Shown += new System.EventHandler(this.FormTextBox_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
