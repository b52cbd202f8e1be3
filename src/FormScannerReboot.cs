/*
 * Restarts a controller without blocking the dialog. Shown starts a background thread that sends
 * the command and polls TestConnection. Every status reaches the window only through Post, which
 * hands SetInfo to the form's own thread. The worker and the form share mStop, which is set when a
 * close goes ahead so that the loop ends and reports nothing more. The close button stays
 * disabled, and user closes are refused, until SetInfo receives a finished status.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Restarts a controller: sends it "reboot", then asks it for its version until it answers
    /// again or mWait seconds have passed, and shows the outcome.
    /// </summary>
    public class FormScannerReboot : Form
    {
        /// <summary>
        /// Seconds to wait for the controller to answer after the restart.
        /// </summary>
        private const int mWait = 120;

        private Scanner mScanner;
        /// <summary>
        /// Written on the UI thread in FormClosing and read by the worker on each loop pass;
        /// volatile so the worker sees the change rather than a cached value.
        /// </summary>
        private volatile bool mStop = false;

        private Label labelInfo;
        private ProgressBar progressBar;
        private Button buttonClose;
        private System.ComponentModel.IContainer components = null;

        public FormScannerReboot(Scanner scanner)
        {
            InitializeComponent();
            mScanner = scanner;
            Text = "Restart kontrolera " + mScanner.Description;
        }

        private void FormScannerReboot_Shown(object sender, EventArgs e)
        {
            labelInfo.Text = "Wysyłanie polecenia restartu...";
            // Started in Shown rather than the constructor, so the window handle already exists
            // when the first Post checks IsHandleCreated; IsBackground lets the process exit while
            // polling is still going on.
            Thread thread = new Thread(Reboot);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on a worker thread, so the dialog stays responsive while the controller restarts.
        /// </summary>
        private void Reboot()
        {
            if (!mScanner.SendOneCommand("reboot"))
            {
                Post("Nie można zrestartować kontrolera. Brak połączenia z kontrolerem.", true);
                return;
            }
            Post("Trwa restart kontrolera...", false);
            // The deadline is taken before the first pause, so the 3 s wait counts toward the
            // mWait seconds rather than being added to them.
            DateTime end = DateTime.Now.AddSeconds(mWait);
            // The controller needs a moment to go down before it is asked again.
            Thread.Sleep(3000);
            while (!mStop && DateTime.Now < end)
            {
                if (mScanner.TestConnection())
                {
                    Post("Kontroler został zrestartowany.", true);
                    return;
                }
                Thread.Sleep(2000);
            }
            // Skipped after a close has gone ahead, so no message is posted to a form that is
            // going away.
            if (!mStop) Post("Kontroler nie odpowiada po restarcie.", true);
        }

        private void Post(string info, bool finished)
        {
            try
            {
                // The catch covers a handle destroyed between this check and BeginInvoke, which
                // then throws InvalidOperationException; the status is simply dropped.
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new Action<string, bool>(SetInfo), info, finished);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void SetInfo(string info, bool finished)
        {
            if (IsDisposed) return;
            labelInfo.Text = info;
            if (finished)
            {
                // Switching from Marquee to Blocks and filling the bar marks the wait as over,
                // whether the restart worked or not.
                progressBar.Style = ProgressBarStyle.Blocks;
                progressBar.Value = progressBar.Maximum;
                buttonClose.Enabled = true;
                buttonClose.Focus();
            }
        }

        private void FormScannerReboot_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is allowed only once the outcome is known.
            if (!buttonClose.Enabled && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                return;
            }
            // Any close that goes ahead, including closes with a reason other than the user, stops
            // the worker's polling loop.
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
            this.labelInfo = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelInfo
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(328, 30);
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // progressBar
            this.progressBar.Location = new System.Drawing.Point(12, 48);
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(328, 18);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // buttonClose
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Enabled = false;
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonClose.Location = new System.Drawing.Point(118, 78);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(115, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Zamknij";
            this.buttonClose.UseVisualStyleBackColor = true;
            // FormScannerReboot
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 113);
            this.ControlBox = false;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormScannerReboot";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormScannerReboot_FormClosing);
            this.Shown += new System.EventHandler(this.FormScannerReboot_Shown);
            this.ResumeLayout(false);
        }
    }
}
