/*
 * Lets the user start scanner and door communication in this process or hand it to a separate
 * service, and shows a table of scanners with their last registration, event count and version.
 * Scanner events only raise a shared dirty flag under a lock, and a 500 ms timer calls UpdateData,
 * which applies the flag to the rows on the UI thread. Init must run before ShowModule so the
 * columns exist and the Scanner handlers are attached. Stopping runs on a worker thread that polls
 * until scanners finish, then returns to the UI thread through StoppedSystem. Starting either mode
 * disables the other mode's button until it stops.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PelviRel
{
    public class ControlSystem : ControlModule
    {
        public static DataStreamGroup mData;
        public static int mScanners = 0;
        public static int mEventsControl = 0;
        public static int mEvents = 0;
        public static int mEventsBarcode = 0;

        public static List<Scanner> mConnected = new List<Scanner>();
        public static List<Scanner> mDisconnected = new List<Scanner>();

        Font mFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        SolidBrush mBrushBlack = new SolidBrush(Color.Black);
        SolidBrush mBrushRed = new SolidBrush(Color.Red);

        private Button buttonSystem;
        private Label labelSystem;
        private Button buttonService;
        private Label labelService;
        private ControlDataView cDataView;
        private System.Windows.Forms.Timer timer;
        private Button buttonEventTest;
        private System.ComponentModel.IContainer components = null;

        public ControlSystem()
        {
            InitializeComponent();

            mName = "System";
            mTitle = "Komunikacja";

        }

        /// <summary>
        /// Builds the four-column table and subscribes to the static Scanner events: OnAddScanner
        /// adds one row per scanner and OnSetEvent only marks the table for refresh.
        /// </summary>
        public override void Init()
        {
            mTemplateName = "System";

            SetButtonEvents(buttonSystem);
            SetButtonEvents(buttonService);

            cDataView.Clear();
            cDataView.mHeadSize = 29;
            cDataView.mRowSize = 27;
            cDataView.mSel = false;
            // Column order matters: UpdateData writes cells 1, 2 and 3 by index, so inserting a
            // column shifts which text lands where.
            cDataView.AddColumn("Kontroler", 200, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
            cDataView.AddColumn("Ostatnia rejestracja", 160, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
            cDataView.AddColumn("Ilość", 100, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
            cDataView.AddColumn("Wersja", 120, DataType.Text, SortType.None, 2, true, false, false, Align.Left);
            cDataView.UpdateData();

            Scanner.OnSetEvent += OnUpdate;
            Scanner.OnAddScanner += OnAddScanner;
        }
        private void SetButtonEvents(Button button)
        {
            button.MouseLeave += buttonModule_MouseLeave;
            button.MouseEnter += buttonModule_MouseEnter;

        }
        /// <summary>
        /// Together with MouseLeave this gives a hover effect: buttons are flat by default and
        /// standard only while the pointer is over them.
        /// </summary>
        void buttonModule_MouseEnter(object sender, EventArgs e)
        {
            (sender as Button).FlatStyle = FlatStyle.Standard;
        }
        void buttonModule_MouseLeave(object sender, EventArgs e)
        {
            (sender as Button).FlatStyle = FlatStyle.Flat;

        }
        /// <summary>
        /// If the service is already running when the module is shown, the buttons are set to
        /// match: system start disabled, service shown as active.
        /// </summary>
        public override void ShowModule()
        {
            base.ShowModule();
            mHelpTopicId = "14";
            FormMain.mInstance.SetModule(this);
            FormMain.mInstance.toolStripModulePrint.Enabled = false;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;

            timer.Enabled = true;

            if (Service.mWorking)
            {
                SetButtonSystem(false);
                buttonService.BackgroundImage = Properties.Resources.Active;

                labelService.Text = "Wyłącz usługę";
                UpdateData();
            }
        }
        /// <summary>
        /// While hidden the timer is off, so a pending refresh flag stays set and is applied on the
        /// first tick after the module is shown again.
        /// </summary>
        public override void HideModule()
        {
            base.HideModule();
            timer.Enabled = false;
        }

        /// <summary>
        /// The row is tagged with its scanner so UpdateData can read it back, and it starts light
        /// coral with empty cells until the first refresh.
        /// </summary>
        void OnAddScanner(Scanner scanner)
        {
            DataViewRow row = new DataViewRow(scanner);
            row.Add(scanner.Description);
            row.Add("");
            row.Add("");
            row.Add("");
            row.SetColor(Color.LightCoral);

            cDataView.AddRow(row);
        }

        /// <summary>
        /// The lock keeps OnUpdate and UpdateData from interleaving; UpdateData holds it for the
        /// whole refresh, so a flag raised meanwhile waits for the next tick.
        /// </summary>
        static object mLock = new object();
        static bool mUpdate = false;
        void OnUpdate()
        {
            lock (mLock)
            {
                mUpdate = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Several events within one 500 ms interval collapse into a single refresh, because the
        /// flag is cleared before the rows are read.
        /// </summary>
        void UpdateData()
        {
            lock (mLock)
            {
                if (mUpdate)
                {
                    mUpdate = false;

                    Boolean changed = false;

                    foreach (DataViewRow row in cDataView.mRows)
                    {
                        Scanner scanner = (Scanner)row.mTag;
                        // Rows of inactive scanners keep whatever text and color they last had.
                        if (scanner.mActive)
                        {
                            row.mCells[1].mText = scanner.mEventsDateTime;

                            // A count of zero shows as an empty cell rather than "0".
                            row.mCells[2].mText = scanner.mEventsCount > 0 ? scanner.mEventsCount.ToString() : "";

                            // The color check makes the version cell be written only on the change
                            // to green, not on every refresh while connected.
                            if (scanner.mEvents.mState == ScannerSocket.State.Connected && row.mColor != Color.LightGreen)
                            {
                                row.SetColor(Color.LightGreen);
                                row.mCells[3].mText = scanner.Info;
                            }
                            else if (scanner.mEvents.mState != ScannerSocket.State.Connected)
                            {
                                // When not connected, mConnectionPing chooses between powder blue
                                // and light coral.
                                if (scanner.mConnectionPing && row.mColor != Color.PeachPuff)
                                    row.SetColor(Color.PowderBlue);
                                else if (!scanner.mConnectionPing && row.mColor != Color.LightCoral)
                                    row.SetColor(Color.LightCoral);
                            }
                        }
                    }
                    if (changed)
                        cDataView.UpdateData();
                    else
                        cDataView.UpdateView();
                }
            }
        }

        private void buttonSystem_Click(object sender, EventArgs e)
        {
            // The label text doubles as the state: "Uruchom" means stopped, so a click starts, and
            // any other text stops.
            SetSystem(labelSystem.Text == "Uruchom" ? true : false);
        }
        private void SetButtonSystem(bool enabled)
        {
            buttonSystem.Enabled = enabled;
            labelSystem.Enabled = enabled;
        }
        /// <summary>
        /// Starting requires SqlBase.InitEvent to succeed; on failure only the message box appears
        /// and nothing else changes.
        /// </summary>
        public void SetSystem(bool active)
        {
            if (active)
            {
                if (SqlBase.InitEvent() == false)
                {
                    MessageBox.Show(this, "Brak połączenia z bazą SQL!", "Baza SQL", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    buttonSystem.BackgroundImage = Properties.Resources.Active;
                    labelSystem.Text = "Wyłącz";
                    labelSystem.Font = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
                    Module.mSystem.cMonitoring.Init();
                    FormMain.mInstance.SetSystem(true);

                    Scanner.Start();
                    Door.Start();
                    cDataView.UpdateData();
                    SetButtonService(false);
                }
            }
            else
            {
                // The button stays disabled for the whole shutdown so it cannot be clicked again;
                // StoppedSystem re-enables it.
                buttonSystem.Enabled = false;
                buttonSystem.BackgroundImage = Properties.Resources.Deactive;

                labelSystem.Text = "Trwa wyłączanie...";

                // Shutdown waits in a loop, so it runs off the UI thread to keep the form
                // responsive.
                Thread t = new Thread(new ThreadStart(StopSystem));
                t.Start();
            }
        }
        /// <summary>
        /// Both are told to stop, then this polls every 100 ms (sleeping at least once) until
        /// Scanner.StillWorking returns false; Door is not polled.
        /// </summary>
        public void StopSystem()
        {
            Scanner.Stop();
            Door.Stop();
            do
            {
                Thread.Sleep(100);
            } while (Scanner.StillWorking());

            StoppedSystem();
        }
        public void StoppedSystem()
        {
            // Reached from the worker thread, so the call is re-run on the UI thread through a
            // blocking Invoke before any control is touched.
            if (InvokeRequired)
            {
                Invoke(new EventCallback(StoppedSystem));
                return;
            }
            else
            {
                cDataView.ClearData();
                cDataView.UpdateData();
                SetButtonService(true);
                buttonSystem.Enabled = true;
                labelSystem.Text = "Uruchom";
                labelSystem.Font = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
                FormMain.mInstance.SetSystem(false);

            }
        }

        private void buttonService_Click(object sender, EventArgs e)
        {
            // As with the system button, the label text holds the state; if Service.Start returns
            // false the click changes nothing.
            if (labelService.Text == "Uruchom usługę")
            {
                if (Service.Start() == false)
                    return;
                buttonService.BackgroundImage = Properties.Resources.Active;

                labelService.Text = "Wyłącz usługę";
                SetButtonSystem(false);
                FormMain.mInstance.SetSystem(true);
            }
            else
            {
                buttonService.BackgroundImage = Properties.Resources.Deactive;

                labelService.Text = "Uruchom usługę";
                // The buttons are switched back before and after Service.Stop regardless of its
                // outcome.
                Service.Stop();
                SetButtonSystem(true);
                FormMain.mInstance.SetSystem(false);
            }
        }
        private void SetButtonService(bool enabled)
        {
            buttonService.Enabled = enabled;
            labelService.Enabled = enabled;
        }

        /// <summary>
        /// The designer hides this button; it sends one fixed event string to the third entry of
        /// Scanner.mList, so at least three scanners must exist.
        /// </summary>
        private void buttonEventTest_Click(object sender, EventArgs e)
        {
            SqlBase.InitEvent();
            Scanner.mList[2].AddEvent("20210629071727,c:754EB3,b:26,r:2,a:1");
        }
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonSystem = new System.Windows.Forms.Button();
            this.labelSystem = new System.Windows.Forms.Label();
            this.buttonService = new System.Windows.Forms.Button();
            this.labelService = new System.Windows.Forms.Label();
            this.cDataView = new PelviRel.ControlDataView();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.buttonEventTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonSystem
            // 
            this.buttonSystem.BackColor = System.Drawing.Color.Transparent;
            this.buttonSystem.BackgroundImage = global::PelviRel.Properties.Resources.Deactive;
            this.buttonSystem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSystem.FlatAppearance.BorderSize = 0;
            this.buttonSystem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSystem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(239)))), ((int)(((byte)(226)))));
            this.buttonSystem.Location = new System.Drawing.Point(9, 7);
            this.buttonSystem.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSystem.Name = "buttonSystem";
            this.buttonSystem.Size = new System.Drawing.Size(40, 40);
            this.buttonSystem.TabIndex = 9;
            this.buttonSystem.UseVisualStyleBackColor = false;
            this.buttonSystem.Click += new System.EventHandler(this.buttonSystem_Click);
            // 
            // labelSystem
            // 
            this.labelSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelSystem.Location = new System.Drawing.Point(49, 19);
            this.labelSystem.Margin = new System.Windows.Forms.Padding(0);
            this.labelSystem.Name = "labelSystem";
            this.labelSystem.Size = new System.Drawing.Size(230, 16);
            this.labelSystem.TabIndex = 8;
            this.labelSystem.Text = "Uruchom";
            // 
            // buttonService
            // 
            this.buttonService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonService.BackColor = System.Drawing.Color.Transparent;
            this.buttonService.BackgroundImage = global::PelviRel.Properties.Resources.Deactive;
            this.buttonService.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonService.FlatAppearance.BorderSize = 0;
            this.buttonService.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonService.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(239)))), ((int)(((byte)(226)))));
            this.buttonService.Location = new System.Drawing.Point(591, 7);
            this.buttonService.Margin = new System.Windows.Forms.Padding(0);
            this.buttonService.Name = "buttonService";
            this.buttonService.Size = new System.Drawing.Size(40, 40);
            this.buttonService.TabIndex = 13;
            this.buttonService.UseVisualStyleBackColor = false;
            this.buttonService.Click += new System.EventHandler(this.buttonService_Click);
            // 
            // labelService
            // 
            this.labelService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelService.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelService.Location = new System.Drawing.Point(631, 19);
            this.labelService.Margin = new System.Windows.Forms.Padding(0);
            this.labelService.Name = "labelService";
            this.labelService.Size = new System.Drawing.Size(125, 16);
            this.labelService.TabIndex = 12;
            this.labelService.Text = "Uruchom usługę";
            // 
            // cDataView
            // 
            this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cDataView.Location = new System.Drawing.Point(3, 50);
            this.cDataView.Name = "cDataView";
            this.cDataView.Size = new System.Drawing.Size(760, 385);
            this.cDataView.TabIndex = 0;
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // buttonEventTest
            // 
            this.buttonEventTest.Location = new System.Drawing.Point(230, 16);
            this.buttonEventTest.Name = "buttonEventTest";
            this.buttonEventTest.Size = new System.Drawing.Size(127, 23);
            this.buttonEventTest.TabIndex = 14;
            this.buttonEventTest.Text = "Testowa rejestracja";
            this.buttonEventTest.UseVisualStyleBackColor = true;
            this.buttonEventTest.Visible = false;
            this.buttonEventTest.Click += new System.EventHandler(this.buttonEventTest_Click);
            // 
            // ControlSystem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEventTest);
            this.Controls.Add(this.cDataView);
            this.Controls.Add(this.buttonService);
            this.Controls.Add(this.labelService);
            this.Controls.Add(this.buttonSystem);
            this.Controls.Add(this.labelSystem);
            this.Name = "ControlSystem";
            this.Size = new System.Drawing.Size(766, 438);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
