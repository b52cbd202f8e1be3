/*
 * Main window that starts the program's services on load, shows the active module's title and
 * toolbar, and stops the services on close. FormMain_Load stores the form in the static mInstance,
 * which the static helpers (Block, Unblock, SetCursor and the status-bar methods) read, so those
 * helpers need Load to have run first. SetButtons lines up the enabled module buttons, and
 * clicking one selects it and opens a module through Module.Show. Minimizing hides the window, and
 * double-clicking the tray icon restores it. Progress text comes from a static format string and
 * counters that callers update under a lock, and a half-second timer copies it to the status bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PelviRel;

namespace PelviRel
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Created in the constructor and disposed as the last step of FormClosing.
        /// </summary>
        private NotifyIcon mNotifyIcon;
        /// <summary>
        /// Selected module button; the mouse handlers leave its style alone so it stays
        /// highlighted.
        /// </summary>
        private Button mButtonSel;
        /// <summary>
        /// When true, FormClosing skips the confirmation question; only SetCloseSilent sets it.
        /// </summary>
        private bool mCloseSilent;
        /// <summary>
        /// Assigned in FormMain_Load, not in the constructor, so it stays null until the form
        /// loads.
        /// </summary>
        public static FormMain mInstance;
        /// <summary>
        /// Read by the print, help and BlockUnblock code without a null check, so SetModule must
        /// have been called before those run.
        /// </summary>
        public static ControlModule mModule;

        public FormMain()
        {
            //
            // Wymagane dla obsługi Projektanta Windows Forms
            //
            InitializeComponent();

            // Replaces the title set in InitializeComponent.
            this.Text = "Control Expert 3.0.48";
            labelDate.Text = DateTime.Now.ToLongDateString();
            labelTime.Text = DateTime.Now.ToLongTimeString();
            CreateNotifyIcon();
            // Custom renderer for the help and print toolbar.
            toolStripModule.Renderer = new ToolStripCustomRenderer();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Stored before the startup calls below, so the static helpers can be used from this
            // point on.
            mInstance = this;

            // Settings load first, and mMinimize is read at the end of this method to decide
            // whether to start minimized.
            Settings.Load();
            Expert.Init();

            Service.Init();

            Module.Init();
            Module.Show("Init");

            ViewServer.Start();

            // Paired with FormData.Set in FormClosing.
            FormData.Get(this);

            // Setting Minimized raises Resize, which hides the window so that only the tray icon
            // remains.
            if (Settings.mMinimize) WindowState = FormWindowState.Minimized;
        }

        private void FormMain_Resize(object sender, EventArgs e)
        {
            // The state is kept in Settings, so it is saved on close and used by the next Load.
            if (WindowState == FormWindowState.Minimized)
            {
                Settings.mMinimize = true;
                this.Hide();
            }
            else Settings.mMinimize = false;
        }

        protected void Show_Click(object sender, EventArgs e)
        {
            // The form is shown before its state is set back to Normal, because Resize hid it when
            // it was minimized.
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close and skips the whole shutdown.
            if (!mCloseSilent && MessageBox.Show(this, "Czy na pewno chcesz zamknąć program?", "Wyjście", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            // Shutdown order: set the static flag, save the window data and settings, then stop
            // the services.
            mClosing = true;
            FormData.Set(this);
            Settings.Save();
            Scanner.Stop();
            Door.Stop();
            ViewServer.Stop();
            Utility.Update();

            mNotifyIcon.Dispose();
        }

        public void SetCloseSilent()
        {
            mCloseSilent = true;
        }

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9) Helper.PrintScreen();
        }

        private void CreateNotifyIcon()
        {
            mNotifyIcon = new NotifyIcon();
            mNotifyIcon.Icon = Properties.Resources.AppSmall;
            mNotifyIcon.DoubleClick += new EventHandler(Show_Click);
            mNotifyIcon.Visible = true;
        }

        /// <summary>
        /// Runs every 1000 ms and refreshes both clock labels.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            DateTime now = DateTime.Now;

            labelDate.Text = DateTime.Now.ToLongDateString();
            labelTime.Text = DateTime.Now.ToLongTimeString();
        }

        /// <summary>
        /// Positions the enabled buttons 40 px apart, starting at x = 2. With the camera button
        /// hidden, eight buttons remain, so left ends at 2 + 8 × 40 = 322, and that becomes the
        /// panel width.
        /// </summary>
        public void SetButtons()
        {
            List<Button> buttons = new List<Button>();
            buttons.Add(buttonSystem);
            buttons.Add(buttonSettings);
            buttons.Add(buttonScanners);
            buttons.Add(buttonEmployees);
            buttons.Add(buttonCards);
            buttons.Add(buttonAccessControl);
            buttons.Add(buttonEvents);
            buttons.Add(buttonScannerLogs);
            buttons.Add(buttonCamera);

            // The camera button is removed unless the feature flag or trial mode is set.
            if (!Expert.mModuleFR && !Expert.mTrial)
            {
                buttonCamera.Enabled = buttonCamera.Visible = false;
            }

            int left = 2;

            foreach (Button button in buttons)
            {
                // Disabled buttons are skipped, so the buttons after them move left and no gap is
                // left.
                if (!button.Enabled) continue;

                SetButtonEvents(button);

                button.Left = left;
                left += 40;
            }

            panelToolBarButtons.Width = left;
            panelToolBarButtons.Visible = true;
        }

        private void SetButtonEvents(Button button)
        {
            button.Click += new EventHandler(buttonModule_Click);
            button.MouseLeave += new EventHandler(buttonModule_MouseLeave);
            button.MouseEnter += new EventHandler(buttonModule_MouseEnter);
        }

        private void buttonModule_MouseEnter(object sender, System.EventArgs e)
        {
            // The selected button keeps the Standard style that it got on hover.
            if (mButtonSel == (Button)sender) return;
            ((Button)sender).FlatStyle = FlatStyle.Standard;
        }

        private void buttonModule_MouseLeave(object sender, System.EventArgs e)
        {
            if (mButtonSel == (Button)sender) return;
            ((Button)sender).FlatStyle = FlatStyle.Flat;
        }

        private void buttonModule_Click(object sender, EventArgs e)
        {
            SelectButton((Button)sender);
            // Drops the six-letter "button" prefix, so buttonCards opens the module named "Cards".
            Module.Show(((Button)sender).Name.Substring(6));
        }

        public void SelectButton(Button button)
        {
            // The previous selection goes back to Flat; clicking the same button again leaves its
            // style as it is.
            if (mButtonSel != null && mButtonSel != button) mButtonSel.FlatStyle = FlatStyle.Flat;

            mButtonSel = button;
        }

        public void SetSystem(bool active)
        {
            buttonSystem.BackgroundImage = active ? Properties.Resources.SystemActive : Properties.Resources.SystemDeactive;
        }

        public void SetModule(ControlModule module)
        {
            mModule = module;

            SetModuleTitle(module.mTitle);
        }

        public void SetModuleTitle(string title)
        {
            labelModuleTitle.Text = title;
        }

        private void toolStripStatusLabelTeltalix_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.teltalix.example");
        }

        public void ToolStripModuleShow()
        {
            toolStripModule.Visible = true;
        }

        private void toolStripModulePrint_Click(object sender, EventArgs e)
        {
            Template.Print(mModule.GetTemplateActiveFullname(), false);
        }

        private void toolStripModulePrintPreview_Click(object sender, EventArgs e)
        {
            Template.PrintPreview(mModule.GetTemplateActiveFullname());
        }

        private void toolStripModuleHelp_Click(object sender, EventArgs e)
        {
            // The help file is expected in the program folder and opens at the active module's
            // topic id.
            Help.ShowHelp(this, "file://" + Settings.mProgramPath + "Instrukcja.chm", HelpNavigator.TopicId, mModule.mHelpTopicId);
        }

        private void timerInfo_Tick(object sender, EventArgs e)
        {
            // Formatting happens only when something changed. mInfo takes {0} as progress and {1}
            // as count.
            if (!mInfoUpdate) return;
            mInfoUpdate = false;
            lock (mInfoLock)
            {
                mInstance.toolStripStatusLabelInfo.Text = String.Format(mInfo, mInfoProgress, mInfoCount);
            }
        }

        static string mInfo = "";
        static int mInfoCount = 0;
        static int mInfoProgress = 0;
        static bool mInfoUpdate = false;
        static object mInfoLock = new object();

        public static void SetCursor(Cursor cursor)
        {
            mInstance.Cursor = cursor;
        }

        public static void Block()
        {
            BlockUnblock(false);
        }

        public static void Unblock()
        {
            BlockUnblock(true);
        }

        static void BlockUnblock(bool enabled)
        {
            mModule.Enabled = enabled;
            // When the module sits on a TabPage, the tab control that holds it is disabled as
            // well.
            if (mModule.Parent is TabPage) mModule.Parent.Parent.Enabled = enabled;
            mInstance.panelToolBarButtons.Enabled = enabled;

            mInstance.Cursor = enabled ? Cursors.Default : Cursors.WaitCursor;
            // Clears any progress text on both block and unblock.
            mInstance.toolStripStatusLabelInfo.Text = "";
        }

        public static void ToolStripInfo(string data)
        {
            // Calls from other threads go through Invoke to run on the UI thread.
            if (mInstance.InvokeRequired == true)
            {
                mInstance.Invoke(new EventCallbackString(ToolStripInfo), new object[] { data });
            }
            else
            {
                mInstance.toolStripStatusLabelInfo.Text = data;
                mInstance.toolStripStatusLabelInfo.Invalidate();
            }
        }

        /// <summary>
        /// Resets progress to zero and flags an update, so the next tick shows the starting text.
        /// </summary>
        public static void ToolStripInfoTimerEnable(string info, int count)
        {
            mInfo = info;
            mInfoCount = count;
            mInfoProgress = 0;
            mInfoUpdate = true;
            mInstance.timerInfo.Enabled = true;
        }

        public static void ToolStripInfoSetProgress(int progress)
        {
            lock (mInfoLock)
            {
                // Progress adds up: calls with 5 and then 3 show 8.
                mInfoProgress += progress;
                mInfoUpdate = true;
            }
        }

        public static void ToolStripInfoTimerDisable()
        {
            // Stops the timer before clearing the label, so a later tick does not write the text
            // back.
            mInstance.timerInfo.Enabled = false;
            mInstance.toolStripStatusLabelInfo.Text = "";
        }
    }
}
