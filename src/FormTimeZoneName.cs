/*
 * Dialog for adding a time zone or editing an existing one, where the constructor picks the mode.
 * Adding starts with empty fields, while editing fills both fields from the given TimeZone and
 * locks the name. On Ok, adding checks the trimmed name; if a check fails, it warns, refocuses the
 * name box and leaves the dialog open, whereas editing closes at once. After an Ok result the
 * caller reads GetName and GetCode, both trimmed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Name and code of a card time zone. The name identifies the zone in the controllers, so it
    /// is required, unique, not one of the rights "0" (none) and "1" (always), and fixed once the
    /// zone exists; only the code is edited then.
    /// </summary>
    public class FormTimeZoneName : Form
    {
        /// <summary>
        /// Null while adding; otherwise the zone being edited, which also makes Shown and Ok skip
        /// the name.
        /// </summary>
        private TimeZone mTimeZone = null;

        private Label labelName;
        private TextBox textBoxName;
        private Label labelCode;
        private TextBox textBoxCode;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormTimeZoneName()
        {
            InitializeComponent();
            Text = "Dodaj strefę czasową";
        }

        public FormTimeZoneName(TimeZone timeZone)
        {
            InitializeComponent();
            mTimeZone = timeZone;
            Text = "Edytuj strefę czasową";
            textBoxName.Text = timeZone.mName;
            textBoxName.ReadOnly = true;
            textBoxCode.Text = timeZone.mCode;
        }

        public string GetName()
        {
            return textBoxName.Text.Trim();
        }

        public string GetCode()
        {
            return textBoxCode.Text.Trim();
        }

        private void FormTimeZoneName_Shown(object sender, EventArgs e)
        {
            // Focus goes to the first field the user can change, since the name is read-only when
            // editing.
            if (mTimeZone == null) textBoxName.Focus();
            else textBoxCode.Focus();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Only a new name is checked; when editing, the code is accepted as typed.
            if (mTimeZone == null)
            {
                string name = GetName();
                if (name == "")
                {
                    MessageBox.Show(this, "Podaj nazwę strefy czasowej!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxName.Focus();
                    return;
                }
                if (name == "0" || name == "1")
                {
                    MessageBox.Show(this, "Nazwy \"0\" i \"1\" są zarezerwowane!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxName.Focus();
                    return;
                }
                // The trimmed name is looked up among the existing zones, so the name the caller
                // later reads is the one that was checked.
                if (TimeZone.GetByName(name) != null)
                {
                    MessageBox.Show(this, "Strefa czasowa o tej nazwie już istnieje!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxName.Focus();
                    return;
                }
            }
            // Setting DialogResult closes the modal dialog; each failed check returns before
            // reaching it.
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
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelCode = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelName
            this.labelName.Location = new System.Drawing.Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(50, 13);
            this.labelName.Text = "Nazwa";
            // textBoxName
            this.textBoxName.Location = new System.Drawing.Point(68, 12);
            this.textBoxName.MaxLength = 50;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(222, 20);
            this.textBoxName.TabIndex = 0;
            // labelCode
            this.labelCode.Location = new System.Drawing.Point(12, 41);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new System.Drawing.Size(50, 13);
            this.labelCode.Text = "Kod";
            // textBoxCode
            this.textBoxCode.Location = new System.Drawing.Point(68, 38);
            this.textBoxCode.MaxLength = 10;
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(222, 20);
            this.textBoxCode.TabIndex = 1;
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(175, 72);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormTimeZoneName
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(302, 107);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTimeZoneName";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.FormTimeZoneName_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
