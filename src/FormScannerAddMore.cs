/*
 * A dialog scans one network for controllers on a chosen port, probing hosts 1 to 254 under a
 * three-number prefix. Find starts 32 background threads that share an atomic counter for the next
 * host number. Each thread skips addresses that are already stored, probes the others with
 * TestConnection, and posts every result to the UI thread through BeginInvoke. The last thread to
 * finish posts a final call that re-enables the controls and shows the count. Add inserts the
 * checked controllers whose addresses are still unused, and closing the form sets a flag that
 * workers read before taking another host.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Finds controllers on a local network: every address 1..254 of the chosen network (its first
    /// three numbers) is asked for its version, several at a time. The controllers that answer are
    /// listed, checked, with the items tagged by their Scanner; Add stores the checked ones and
    /// the caller sends them the time zones.
    /// </summary>
    public class FormScannerAddMore : Form
    {
        /// <summary>
        /// Addresses asked at the same time.
        /// </summary>
        private const int mWorkers = 32;

        /// <summary>
        /// Set when the form closes. It is volatile so workers see it without locking, though a
        /// probe already in progress still runs to its end.
        /// </summary>
        private volatile bool mStop = false;
        /// <summary>
        /// The last host number handed out. Workers increment it atomically, so the first draw gets
        /// 1, and any draw above 254 ends that worker's loop.
        /// </summary>
        private int mNext = 0;
        /// <summary>
        /// Count of hosts finished, incremented by workers and read on the UI thread for the
        /// progress bar.
        /// </summary>
        private int mDone = 0;
        /// <summary>
        /// Workers still running; the worker that brings it to zero posts the finishing call.
        /// </summary>
        private int mRunning = 0;
        /// <summary>
        /// The prefix and port are copied from the controls when a search starts, so workers never
        /// read controls from their own threads.
        /// </summary>
        private string mNetwork = "";
        private int mPort = 0;

        private Label labelNetwork;
        private ComboBox comboBoxNetwork;
        private Label labelPort;
        private NumericUpDown numericUpDownPort;
        private Button buttonFind;
        private ProgressBar progressBar;
        public ListView listView;
        private ColumnHeader columnHeaderIp;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderVersion;
        private Label labelInfo;
        private Button buttonAdd;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormScannerAddMore()
        {
            InitializeComponent();
            numericUpDownPort.Value = Scanner.mPort;
            foreach (string network in GetLocalNetworks())
                comboBoxNetwork.Items.Add(network);
            if (comboBoxNetwork.Items.Count > 0) comboBoxNetwork.SelectedIndex = 0;
        }

        /// <summary>
        /// The first three numbers of every IPv4 address of this computer, e.g. "192.168.1".
        /// </summary>
        public static List<string> GetLocalNetworks()
        {
            List<string> networks = new List<string>();
            try
            {
                foreach (NetworkInterface network in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Interfaces that are not up are skipped, but loopback interfaces are kept
                    // whatever their status.
                    if (network.OperationalStatus != OperationalStatus.Up && network.NetworkInterfaceType != NetworkInterfaceType.Loopback) continue;
                    foreach (UnicastIPAddressInformation address in network.GetIPProperties().UnicastAddresses)
                    {
                        if (address.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                        byte[] bytes = address.Address.GetAddressBytes();
                        string prefix = bytes[0] + "." + bytes[1] + "." + bytes[2];
                        if (networks.IndexOf(prefix) == -1) networks.Add(prefix);
                    }
                }
            }
            catch
            {
            }
            // Networks of other interfaces come before the loopback one.
            if (networks.Remove("127.0.0")) networks.Add("127.0.0");
            return networks;
        }

        /// <summary>
        /// A network is given by the first three numbers of its addresses, e.g. "192.168.1".
        /// </summary>
        public static bool CheckNetwork(string network)
        {
            string[] parts = network.Split('.');
            if (parts.Length != 3) return false;
            foreach (string part in parts)
            {
                int value;
                if (!int.TryParse(part, out value) || value < 0 || value > 255 || part.Trim() != part || part == "") return false;
            }
            return true;
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            string network = comboBoxNetwork.Text.Trim();
            if (!CheckNetwork(network))
            {
                MessageBox.Show(this, "Nieprawidłowa sieć!\nPodaj pierwsze trzy liczby adresu, np. 192.168.1", "Szukaj kontrolerów", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxNetwork.Focus();
                return;
            }
            mNetwork = network;
            mPort = (int)numericUpDownPort.Value;
            mStop = false;
            mNext = 0;
            mDone = 0;
            // The full worker count is set before any thread starts, so an early finisher cannot
            // bring it to zero while later threads are still being created.
            mRunning = mWorkers;
            listView.Items.Clear();
            progressBar.Value = 0;
            progressBar.Maximum = 254;
            SetFinding(true);
            for (int i = 0; i < mWorkers; i++)
            {
                Thread thread = new Thread(Find);
                // Background threads do not keep the process alive once the application's windows
                // are gone.
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Runs on a worker thread: takes the next address until all are asked.
        /// </summary>
        private void Find()
        {
            int host;
            // Each increment hands out a distinct host. A worker that draws 255 or more stops, and
            // the others stop on their next draw.
            while (!mStop && (host = Interlocked.Increment(ref mNext)) <= 254)
            {
                string address = mNetwork + "." + host + (mPort != Scanner.mPort ? ":" + mPort : "");
                Scanner scanner = null;
                // Addresses that are already stored are not probed and are posted as null, like
                // hosts that gave no answer.
                if (!FormScanner.IsUsed(address, null))
                {
                    Scanner test = new Scanner();
                    test.mIp = address;
                    if (test.TestConnection()) scanner = test;
                }
                // Counting before posting means each posted call sees a progress value that
                // includes its own host.
                Interlocked.Increment(ref mDone);
                // Misses are posted too, so the progress bar advances for every host.
                Post(scanner);
            }
            if (Interlocked.Decrement(ref mRunning) == 0) Post(null, true);
        }

        private void Post(Scanner scanner, bool finished = false)
        {
            try
            {
                // BeginInvoke needs a window handle, so posting stops once the form is disposed.
                // The catch covers a handle destroyed between the check and the call.
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new Action<Scanner, bool>(Found), scanner, finished);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Found(Scanner scanner, bool finished)
        {
            // Calls queued by workers can still run after the form has been disposed.
            if (IsDisposed) return;
            // Math.Min keeps the value within the bar's 254 maximum.
            progressBar.Value = Math.Min(progressBar.Maximum, mDone);
            if (scanner != null)
            {
                scanner.mDescription = "";
                ListViewItem item = new ListViewItem(scanner.mIp);
                item.SubItems.Add(scanner.mType.ToString());
                item.SubItems.Add(scanner.Version);
                item.Tag = scanner;
                item.Checked = true;
                listView.Items.Add(item);
            }
            if (finished)
            {
                SetFinding(false);
                labelInfo.Text = "Znaleziono kontrolerów: " + listView.Items.Count;
            }
        }

        private void SetFinding(bool finding)
        {
            buttonFind.Enabled = !finding;
            comboBoxNetwork.Enabled = !finding;
            numericUpDownPort.Enabled = !finding;
            // Add is disabled while a search runs, so the list is never read while results are
            // still arriving.
            buttonAdd.Enabled = !finding;
            labelInfo.Text = finding ? "Trwa wyszukiwanie kontrolerów w sieci " + mNetwork + ".0..." : "";
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            List<Scanner> scanners = new List<Scanner>();
            foreach (ListViewItem item in listView.Items)
                if (item.Checked) scanners.Add((Scanner)item.Tag);
            if (scanners.Count == 0)
            {
                MessageBox.Show(this, "Zaznacz kontrolery do dodania!", "Dodaj kontrolery", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (Scanner scanner in scanners)
            {
                // A controller added meanwhile is not stored twice.
                if (FormScanner.IsUsed(scanner.mIp, scanner))
                {
                    // Unchecking leaves only the controllers actually stored checked in the public
                    // listView.
                    foreach (ListViewItem item in listView.Items)
                        if (item.Tag == scanner) item.Checked = false;
                    continue;
                }
                scanner.Insert();
            }
            DialogResult = DialogResult.OK;
        }

        private void FormScannerAddMore_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Workers take no new hosts after this, and Post stops once the form is disposed.
            mStop = true;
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
            this.labelNetwork = new System.Windows.Forms.Label();
            this.comboBoxNetwork = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.buttonFind = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderIp = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.SuspendLayout();
            // labelNetwork
            this.labelNetwork.Location = new System.Drawing.Point(12, 16);
            this.labelNetwork.Name = "labelNetwork";
            this.labelNetwork.Size = new System.Drawing.Size(40, 13);
            this.labelNetwork.Text = "Sieć";
            // comboBoxNetwork
            this.comboBoxNetwork.FormattingEnabled = true;
            this.comboBoxNetwork.Location = new System.Drawing.Point(55, 12);
            this.comboBoxNetwork.MaxLength = 11;
            this.comboBoxNetwork.Name = "comboBoxNetwork";
            this.comboBoxNetwork.Size = new System.Drawing.Size(110, 21);
            this.comboBoxNetwork.TabIndex = 0;
            // labelPort
            this.labelPort.Location = new System.Drawing.Point(175, 16);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(30, 13);
            this.labelPort.Text = "Port";
            // numericUpDownPort
            this.numericUpDownPort.Location = new System.Drawing.Point(208, 13);
            this.numericUpDownPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDownPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(65, 20);
            this.numericUpDownPort.TabIndex = 1;
            this.numericUpDownPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // buttonFind
            this.buttonFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFind.Location = new System.Drawing.Point(285, 11);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(85, 23);
            this.buttonFind.TabIndex = 2;
            this.buttonFind.Text = "Szukaj";
            this.buttonFind.UseVisualStyleBackColor = true;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // progressBar
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 42);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(358, 12);
            this.progressBar.TabIndex = 3;
            // listView
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIp,
            this.columnHeaderType,
            this.columnHeaderVersion});
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(12, 62);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(358, 240);
            this.listView.TabIndex = 4;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // columnHeaderIp
            this.columnHeaderIp.Text = "Adres IP";
            this.columnHeaderIp.Width = 140;
            // columnHeaderType
            this.columnHeaderType.Text = "Typ";
            this.columnHeaderType.Width = 90;
            // columnHeaderVersion
            this.columnHeaderVersion.Text = "Wersja";
            this.columnHeaderVersion.Width = 100;
            // labelInfo
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(12, 306);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(358, 18);
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // buttonAdd
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonAdd.Location = new System.Drawing.Point(210, 330);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(160, 30);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "Dodaj";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // buttonCancel
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 330);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(160, 30);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormScannerAddMore
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(382, 372);
            this.Controls.Add(this.labelNetwork);
            this.Controls.Add(this.comboBoxNetwork);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.numericUpDownPort);
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.Name = "FormScannerAddMore";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Znajdź i dodaj kontrolery";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormScannerAddMore_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
