using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Edits one card: its number shown on the list, its code and its employee. OK stores the
    /// card; mCardCodeSet tells the caller that the code changed and must go to the controllers.
    /// </summary>
    public class FormCard : Form
    {
        public Card mCard;
        public bool mCardCodeSet = false;

        private List<Employee> mEmployees = new List<Employee>();

        private Label labelNumberFull;
        private Label labelNumberFullValue;
        private Label labelVirtualNumber;
        private TextBox textBoxVirtualNumber;
        private Label labelCode;
        private TextBox textBoxCode;
        private Label labelEmployee;
        private ComboBox comboBoxEmployee;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormCard(Card card)
        {
            InitializeComponent();
            mCard = card;
            labelNumberFullValue.Text = mCard.mNumber.ToString("X");
            textBoxVirtualNumber.Text = mCard.mVirtualNumber;
            textBoxCode.Text = mCard.mCode;
            // The first entry is "no employee".
            comboBoxEmployee.Items.Add("");
            mEmployees.Add(null);
            foreach (Employee employee in Employee.mList)
            {
                comboBoxEmployee.Items.Add(employee.FullName);
                mEmployees.Add(employee);
            }
            comboBoxEmployee.SelectedIndex = Math.Max(0, mEmployees.IndexOf(mCard.mEmployee));
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string virtualNumber = textBoxVirtualNumber.Text.Trim();
            string code = textBoxCode.Text.Trim();
            int number;

            // The number shown on the list is required and numeric, and no other card may have it.
            if (!int.TryParse(virtualNumber, out number) || number < 0)
            {
                MessageBox.Show(this, "Podaj prawidłowy numer karty!", "Karta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxVirtualNumber.Focus();
                return;
            }
            foreach (Card card in Card.mList)
                if (card != mCard && Helper.ParseInt(card.mVirtualNumber, -1) == number)
                {
                    MessageBox.Show(this, "Karta o numerze " + virtualNumber + " już istnieje!", "Karta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxVirtualNumber.Focus();
                    return;
                }
            // The code is numeric; an empty code means none.
            foreach (char c in code)
                if (!char.IsDigit(c))
                {
                    MessageBox.Show(this, "Kod karty może zawierać tylko cyfry!", "Karta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxCode.Focus();
                    return;
                }

            mCardCodeSet = mCard.mCode != code;
            mCard.mVirtualNumber = virtualNumber;
            mCard.mCode = code;
            mCard.Update();

            Employee employee = mEmployees[Math.Max(0, comboBoxEmployee.SelectedIndex)];
            if (employee != mCard.mEmployee)
            {
                if (employee == null) mCard.Free();
                else mCard.Set(employee);
            }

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
            this.labelNumberFull = new System.Windows.Forms.Label();
            this.labelNumberFullValue = new System.Windows.Forms.Label();
            this.labelVirtualNumber = new System.Windows.Forms.Label();
            this.textBoxVirtualNumber = new System.Windows.Forms.TextBox();
            this.labelCode = new System.Windows.Forms.Label();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.labelEmployee = new System.Windows.Forms.Label();
            this.comboBoxEmployee = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelNumberFull
            this.labelNumberFull.Location = new System.Drawing.Point(12, 15);
            this.labelNumberFull.Name = "labelNumberFull";
            this.labelNumberFull.Size = new System.Drawing.Size(80, 13);
            this.labelNumberFull.Text = "Numer (HEX)";
            // labelNumberFullValue
            this.labelNumberFullValue.Location = new System.Drawing.Point(98, 15);
            this.labelNumberFullValue.Name = "labelNumberFullValue";
            this.labelNumberFullValue.Size = new System.Drawing.Size(200, 13);
            // labelVirtualNumber
            this.labelVirtualNumber.Location = new System.Drawing.Point(12, 41);
            this.labelVirtualNumber.Name = "labelVirtualNumber";
            this.labelVirtualNumber.Size = new System.Drawing.Size(80, 13);
            this.labelVirtualNumber.Text = "Numer";
            // textBoxVirtualNumber
            this.textBoxVirtualNumber.Location = new System.Drawing.Point(98, 38);
            this.textBoxVirtualNumber.MaxLength = 9;
            this.textBoxVirtualNumber.Name = "textBoxVirtualNumber";
            this.textBoxVirtualNumber.Size = new System.Drawing.Size(200, 20);
            this.textBoxVirtualNumber.TabIndex = 0;
            // labelCode
            this.labelCode.Location = new System.Drawing.Point(12, 67);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new System.Drawing.Size(80, 13);
            this.labelCode.Text = "Kod";
            // textBoxCode
            this.textBoxCode.Location = new System.Drawing.Point(98, 64);
            this.textBoxCode.MaxLength = 8;
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(200, 20);
            this.textBoxCode.TabIndex = 1;
            // labelEmployee
            this.labelEmployee.Location = new System.Drawing.Point(12, 94);
            this.labelEmployee.Name = "labelEmployee";
            this.labelEmployee.Size = new System.Drawing.Size(80, 13);
            this.labelEmployee.Text = "Pracownik";
            // comboBoxEmployee
            this.comboBoxEmployee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEmployee.FormattingEnabled = true;
            this.comboBoxEmployee.Location = new System.Drawing.Point(98, 90);
            this.comboBoxEmployee.Name = "comboBoxEmployee";
            this.comboBoxEmployee.Size = new System.Drawing.Size(200, 21);
            this.comboBoxEmployee.TabIndex = 2;
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(183, 126);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 126);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormCard
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(310, 161);
            this.Controls.Add(this.labelNumberFull);
            this.Controls.Add(this.labelNumberFullValue);
            this.Controls.Add(this.labelVirtualNumber);
            this.Controls.Add(this.textBoxVirtualNumber);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.labelEmployee);
            this.Controls.Add(this.comboBoxEmployee);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Karta";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
