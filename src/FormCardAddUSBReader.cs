using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Adds cards read on a USB reader, which types each card number followed by Enter into the
    /// number box. Each new card gets the first free number on the list; cards already stored or
    /// already read are not added again. Add stores the new cards.
    /// </summary>
    public class FormCardAddUSBReader : Form
    {
        private List<int> mCardNumbers;
        private List<Card> mCards = new List<Card>();

        private Label labelNumber;
        private TextBox textBoxNumber;
        private CheckBox checkBoxHex;
        private Label labelInfo;
        private ListView listView;
        private ColumnHeader columnHeaderVirtualNumber;
        private ColumnHeader columnHeaderNumber;
        private Button buttonAdd;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormCardAddUSBReader()
        {
            InitializeComponent();
            mCardNumbers = Card.GetNumbers();
        }

        private void FormCardAddUSBReader_Shown(object sender, EventArgs e)
        {
            textBoxNumber.Focus();
        }

        private void textBoxNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            e.SuppressKeyPress = true;
            AddNumber(textBoxNumber.Text);
            textBoxNumber.Text = "";
        }

        /// <summary>
        /// Lists the card read as text; returns false, with the reason shown under the box, when
        /// the text is not a card number or the card is already stored or listed.
        /// </summary>
        public bool AddNumber(string text)
        {
            long number;
            text = text.Trim();
            bool parsed = checkBoxHex.Checked
                ? long.TryParse(text, NumberStyles.HexNumber, null, out number)
                : long.TryParse(text, out number);
            if (!parsed || number <= 0)
            {
                labelInfo.Text = "Nieprawidłowy numer karty: " + text;
                return false;
            }
            number = Helper.GetNumber32Bits(number);
            if (Card.Exist(number))
            {
                labelInfo.Text = "Karta " + text + " już istnieje.";
                return false;
            }
            foreach (Card listed in mCards)
                if (listed.mNumber == number)
                {
                    labelInfo.Text = "Karta " + text + " jest już na liście.";
                    return false;
                }

            Card card = new Card();
            card.mNumber = number;
            card.mNumberShort = Helper.GetNumber26Bits(number);
            int virtualNumber = Card.GetFirstFreeCardNumber(mCardNumbers);
            // GetFirstFreeCardNumber does not reserve the number, so it is added to the used ones.
            if (mCardNumbers.IndexOf(virtualNumber) == -1) mCardNumbers.Add(virtualNumber);
            card.mVirtualNumber = virtualNumber.ToString("D3");
            mCards.Add(card);

            ListViewItem item = new ListViewItem(card.mVirtualNumber);
            item.SubItems.Add(text);
            item.Tag = card;
            listView.Items.Insert(0, item);
            labelInfo.Text = "Odczytano kartę " + text + ".";
            buttonAdd.Enabled = true;
            return true;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (mCards.Count == 0)
            {
                MessageBox.Show(this, "Nie odczytano żadnej nowej karty!", "Dodaj karty", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxNumber.Focus();
                return;
            }
            foreach (Card card in mCards)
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
            this.labelInfo = new System.Windows.Forms.Label();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderVirtualNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderNumber = new System.Windows.Forms.ColumnHeader();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelNumber
            this.labelNumber.Location = new System.Drawing.Point(12, 15);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(80, 13);
            this.labelNumber.Text = "Numer karty";
            // textBoxNumber
            this.textBoxNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNumber.Location = new System.Drawing.Point(98, 12);
            this.textBoxNumber.MaxLength = 20;
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.Size = new System.Drawing.Size(272, 20);
            this.textBoxNumber.TabIndex = 0;
            this.textBoxNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxNumber_KeyDown);
            // checkBoxHex
            this.checkBoxHex.AutoSize = true;
            this.checkBoxHex.Location = new System.Drawing.Point(98, 38);
            this.checkBoxHex.Name = "checkBoxHex";
            this.checkBoxHex.Size = new System.Drawing.Size(150, 17);
            this.checkBoxHex.TabIndex = 1;
            this.checkBoxHex.Text = "Numer szesnastkowy (HEX)";
            this.checkBoxHex.UseVisualStyleBackColor = true;
            // labelInfo
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(12, 60);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(358, 18);
            this.labelInfo.Text = "Przyłóż kartę do czytnika USB.";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // listView
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderVirtualNumber,
            this.columnHeaderNumber});
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(12, 84);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(358, 250);
            this.listView.TabIndex = 2;
            this.listView.TabStop = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // columnHeaderVirtualNumber
            this.columnHeaderVirtualNumber.Text = "Numer";
            this.columnHeaderVirtualNumber.Width = 100;
            // columnHeaderNumber
            this.columnHeaderNumber.Text = "Odczytany numer";
            this.columnHeaderNumber.Width = 230;
            // buttonAdd
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonAdd.Location = new System.Drawing.Point(210, 346);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(160, 30);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Dodaj";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // buttonCancel
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 346);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(160, 30);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormCardAddUSBReader
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(382, 388);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.textBoxNumber);
            this.Controls.Add(this.checkBoxHex);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.Name = "FormCardAddUSBReader";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dodaj karty z czytnika USB";
            this.Shown += new System.EventHandler(this.FormCardAddUSBReader_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
