using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Adds one card from its typed number, the way FormCardAdd adds a card read on a scanner.
    /// The card number and the number shown on the list must both be new.
    /// </summary>
    public class FormCardAddManually : Form
    {
        private Label labelNumber;
        private TextBox textBoxNumber;
        private CheckBox checkBoxHex;
        private Label labelVirtualNumber;
        private TextBox textBoxVirtualNumber;
        private Button buttonAdd;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormCardAddManually()
        {
            InitializeComponent();
            textBoxVirtualNumber.Text = Card.GetFirstFreeCardNumber(Card.GetNumbers()).ToString("D3");
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            long number;
            int virtualNumber;
            string text = textBoxNumber.Text.Trim();
            bool parsed = checkBoxHex.Checked
                ? long.TryParse(text, NumberStyles.HexNumber, null, out number)
                : long.TryParse(text, out number);

            // A zero or unreadable number never becomes a card.
            if (!parsed || number <= 0)
            {
                MessageBox.Show(this, "Podaj prawidłowy numer karty!", "Dodaj kartę", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxNumber.Focus();
                return;
            }
            number = Helper.GetNumber32Bits(number);
            if (Card.Exist(number))
            {
                MessageBox.Show(this, "Karta o tym numerze już istnieje!", "Dodaj kartę", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxNumber.Focus();
                return;
            }
            if (!int.TryParse(textBoxVirtualNumber.Text.Trim(), out virtualNumber) || virtualNumber < 0)
            {
                MessageBox.Show(this, "Podaj prawidłowy numer karty na liście!", "Dodaj kartę", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxVirtualNumber.Focus();
                return;
            }
            if (Card.GetNumbers().IndexOf(virtualNumber) != -1)
            {
                MessageBox.Show(this, "Karta o numerze " + virtualNumber.ToString("D3") + " już istnieje!", "Dodaj kartę", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxVirtualNumber.Focus();
                return;
            }

            Card card = new Card();
            card.mNumber = number;
            card.mNumberShort = Helper.GetNumber26Bits(number);
            card.mVirtualNumber = virtualNumber.ToString("D3");
            card.Insert();
            Card.Sort();
            if (Module.mCards != null) Module.mCards.Fill();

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
            this.textBoxNumber = new System.Windows.Forms.TextBox();
            this.checkBoxHex = new System.Windows.Forms.CheckBox();
            this.labelVirtualNumber = new System.Windows.Forms.Label();
            this.textBoxVirtualNumber = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelNumber
            this.labelNumber.Location = new System.Drawing.Point(12, 15);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(90, 13);
            this.labelNumber.Text = "Numer karty";
            // textBoxNumber
            this.textBoxNumber.Location = new System.Drawing.Point(108, 12);
            this.textBoxNumber.MaxLength = 16;
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.Size = new System.Drawing.Size(190, 20);
            this.textBoxNumber.TabIndex = 0;
            // checkBoxHex
            this.checkBoxHex.AutoSize = true;
            this.checkBoxHex.Checked = true;
            this.checkBoxHex.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxHex.Location = new System.Drawing.Point(108, 38);
            this.checkBoxHex.Name = "checkBoxHex";
            this.checkBoxHex.Size = new System.Drawing.Size(150, 17);
            this.checkBoxHex.TabIndex = 1;
            this.checkBoxHex.Text = "Numer szesnastkowy (HEX)";
            this.checkBoxHex.UseVisualStyleBackColor = true;
            // labelVirtualNumber
            this.labelVirtualNumber.Location = new System.Drawing.Point(12, 67);
            this.labelVirtualNumber.Name = "labelVirtualNumber";
            this.labelVirtualNumber.Size = new System.Drawing.Size(90, 13);
            this.labelVirtualNumber.Text = "Numer na liście";
            // textBoxVirtualNumber
            this.textBoxVirtualNumber.Location = new System.Drawing.Point(108, 64);
            this.textBoxVirtualNumber.MaxLength = 9;
            this.textBoxVirtualNumber.Name = "textBoxVirtualNumber";
            this.textBoxVirtualNumber.Size = new System.Drawing.Size(190, 20);
            this.textBoxVirtualNumber.TabIndex = 2;
            // buttonAdd
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonAdd.Location = new System.Drawing.Point(183, 100);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(115, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Dodaj";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 100);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormCardAddManually
            this.AcceptButton = this.buttonAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(310, 135);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.textBoxNumber);
            this.Controls.Add(this.checkBoxHex);
            this.Controls.Add(this.labelVirtualNumber);
            this.Controls.Add(this.textBoxVirtualNumber);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCardAddManually";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dodaj kartę ręcznie";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
