/*
 * A modal dialog copies a controller's active flag, address and description into its fields and,
 * on OK, validates the trimmed address before writing the fields back and calling Update on the
 * controller. Address validation has three parts: a silent format check, a silent duplicate check
 * against Scanner.mList, and a wrapper that runs both in that order and shows a warning for the
 * first failure. The other dialogs reuse these static methods. The add-passage button opens a
 * nested FormScannerItem dialog for a new item bound to the same controller.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Edits a controller: active flag, address and description, and adds its passages. The
    /// address is an IPv4 address, optionally with ":port", and no other controller may have it.
    /// OK stores the controller.
    /// </summary>
    public class FormScanner : Form
    {
        /// <summary>
        /// The controller being edited. Its fields are written back only by an OK that passes
        /// validation, so Cancel leaves them as they were.
        /// </summary>
        private Scanner mScanner;

        private CheckBox checkBoxActive;
        private Label labelIp;
        private TextBox textBoxIp;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private Button buttonAddItem;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormScanner(Scanner scanner)
        {
            InitializeComponent();
            mScanner = scanner;
            checkBoxActive.Checked = mScanner.mActive;
            textBoxIp.Text = mScanner.mIp;
            textBoxDescription.Text = mScanner.mDescription;
        }

        /// <summary>
        /// An IPv4 address such as "192.168.1.20", optionally followed by ":port".
        /// </summary>
        public static bool CheckAddress(string address)
        {
            string host = address;
            int index = address.LastIndexOf(':');
            if (index != -1)
            {
                int port;
                if (!int.TryParse(address.Substring(index + 1), out port) || port < 1 || port > 65535) return false;
                host = address.Substring(0, index);
            }
            IPAddress ip;
            // Requiring exactly four dot-separated parts rejects short forms such as "10.1", which
            // IPAddress.TryParse would accept as an IPv4 address. The address family test rejects
            // IPv6 text.
            return host.Split('.').Length == 4 && IPAddress.TryParse(host, out ip) && ip.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>
        /// True when a controller other than the given one already has the address.
        /// </summary>
        public static bool IsUsed(string address, Scanner scanner)
        {
            // The stored address is trimmed but the given one is compared as is, ignoring case.
            // The comparison is textual, so the same host with and without an explicit port counts
            // as two addresses. Passing null as the scanner checks against every stored
            // controller.
            foreach (Scanner s in Scanner.mList)
                if (s != scanner && string.Compare(s.mIp.Trim(), address, StringComparison.OrdinalIgnoreCase) == 0) return true;
            return false;
        }

        /// <summary>
        /// Shows why the address cannot be used; true when it can.
        /// </summary>
        public static bool CheckAddress(IWin32Window owner, string address, Scanner scanner, string caption)
        {
            // Format is checked before duplicates, so an invalid address never reaches the
            // duplicate test.
            if (!CheckAddress(address))
            {
                MessageBox.Show(owner, "Nieprawidłowy adres IP kontrolera!\nPrzykład: 192.168.1.20", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (IsUsed(address, scanner))
            {
                MessageBox.Show(owner, "Kontroler o adresie " + address + " już istnieje!", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Trimming first keeps surrounding spaces from failing the format check or defeating
            // the duplicate comparison.
            string address = textBoxIp.Text.Trim();
            if (!CheckAddress(this, address, mScanner, "Kontroler"))
            {
                textBoxIp.Focus();
                return;
            }
            mScanner.mActive = checkBoxActive.Checked;
            mScanner.mIp = address;
            mScanner.mDescription = textBoxDescription.Text.Trim();
            mScanner.Update();
            // Setting DialogResult closes the modal dialog; on a validation failure it stays open
            // with the address box focused.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A new passage on the first free port of this controller, set up and stored by
        /// FormScannerItem.
        /// </summary>
        private void buttonAddItem_Click(object sender, EventArgs e)
        {
            // A result of 0 from GetReader is treated as "no free port", and no item dialog opens.
            if (mScanner.GetReader() == 0)
            {
                MessageBox.Show(this, "Wszystkie porty kontrolera są zajęte.", "Przejście", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ScannerItem item = new ScannerItem();
            // The item is bound to this controller before its dialog opens; the dialog's result is
            // not used here.
            item.mScanner = mScanner;
            new FormScannerItem(item).ShowDialog(this);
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
        /// textBoxIp's MaxLength of 21 fits the longest accepted address: 15 characters of IPv4,
        /// the colon and five port digits.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxActive = new System.Windows.Forms.CheckBox();
            this.labelIp = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.buttonAddItem = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // checkBoxActive
            this.checkBoxActive.AutoSize = true;
            this.checkBoxActive.Location = new System.Drawing.Point(78, 12);
            this.checkBoxActive.Name = "checkBoxActive";
            this.checkBoxActive.Size = new System.Drawing.Size(65, 17);
            this.checkBoxActive.TabIndex = 0;
            this.checkBoxActive.Text = "Aktywny";
            this.checkBoxActive.UseVisualStyleBackColor = true;
            // labelIp
            this.labelIp.Location = new System.Drawing.Point(12, 41);
            this.labelIp.Name = "labelIp";
            this.labelIp.Size = new System.Drawing.Size(60, 13);
            this.labelIp.Text = "Adres IP";
            // textBoxIp
            this.textBoxIp.Location = new System.Drawing.Point(78, 38);
            this.textBoxIp.MaxLength = 21;
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(212, 20);
            this.textBoxIp.TabIndex = 1;
            // labelDescription
            this.labelDescription.Location = new System.Drawing.Point(12, 67);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(60, 13);
            this.labelDescription.Text = "Opis";
            // textBoxDescription
            this.textBoxDescription.Location = new System.Drawing.Point(78, 64);
            this.textBoxDescription.MaxLength = 50;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(212, 20);
            this.textBoxDescription.TabIndex = 2;
            // buttonAddItem
            this.buttonAddItem.Location = new System.Drawing.Point(78, 94);
            this.buttonAddItem.Name = "buttonAddItem";
            this.buttonAddItem.Size = new System.Drawing.Size(212, 23);
            this.buttonAddItem.TabIndex = 5;
            this.buttonAddItem.Text = "Dodaj przejście";
            this.buttonAddItem.UseVisualStyleBackColor = true;
            this.buttonAddItem.Click += new System.EventHandler(this.buttonAddItem_Click);
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(175, 128);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 128);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormScanner
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(302, 163);
            this.Controls.Add(this.checkBoxActive);
            this.Controls.Add(this.labelIp);
            this.Controls.Add(this.textBoxIp);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.buttonAddItem);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormScanner";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kontroler";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
