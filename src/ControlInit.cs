/*
 * Runs startup as a step machine driven by a Windows Forms timer. Each tick performs the step
 * stored in mInitType, and that step calls SetInitData to store the next step, update the label
 * and advance the progress bar. Init stores the first step and ShowModule starts the timer. The
 * Login step stops the timer and shows the password panel, and CheckLogin restarts it at Logged.
 * The welcome and licence screens pause the timer with Stop after the next step is already stored,
 * so Start or RunTrial resumes from that step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel {
    public class ControlInit : ControlModule {

        private Timer timer;
        private Button buttonLogin;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Panel panelPassword;
        private Panel panelInit;
        private ProgressBar progressBarInit;
        private Label labelInit;
        private Label labelTrialInfo;
        /// <summary>
        /// Holds the timer, so disposing this container also releases the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        Font mFont = new Font("Microsoft Sans Serif", 8.25f);
        SolidBrush mBrushActivating = new SolidBrush(Color.DarkGreen);
        SolidBrush mBrushActivated = new SolidBrush(Color.Black);

        public enum InitType {
            Base, Parameters, Modules, LicenceFind, Login, Logged, Scanners, AccessControl, TimeZone, Groups, Employees, Cards, EventsExportCheck, EventsExport, Cameras, End
        }

        /// <summary>
        /// The step the next tick will run. SetInitData, SetInitDataEnd and CheckLogin write it;
        /// timer_Tick only reads it.
        /// </summary>
        InitType mInitType = InitType.Base;
        /// <summary>
        /// Re-entry guard for timer_Tick. It stays true after any early return, so later ticks do
        /// nothing until CheckLogin clears it.
        /// </summary>
        bool mInitData = false;
        
        public ControlInit() {
            InitializeComponent();
            mTitle = "Inicjacja danych";            
        }

        /// <summary>
        /// Choosing Base also sets the progress bar maximum and moves the bar to its first unit,
        /// before ShowModule enables the timer.
        /// </summary>
        public override void Init() {
            FormMain.mInstance.SetModule(this);
            SetInitData("Łączenie z bazą...", ControlInit.InitType.Base);
        }

        public override void ShowModule() {
            base.ShowModule();
            timer.Enabled = true;
        }

        private void timer_Tick(object sender, System.EventArgs e) {
            // ShowDialog runs a modal message loop, and timer ticks still arrive on the UI thread
            // during it. This flag makes those nested ticks return instead of starting the same
            // step again.
            if (mInitData) return;
            mInitData = true;

            // The timer is disabled and the flag is left set, so this hand-off to the other
            // modules runs once.
            if (mInitType == InitType.End) {
                timer.Enabled = false;
                FormMain.mInstance.SetButtons();                
                Module.Hide();
                Module.Set();
                Module.Select("System");
                if (Settings.mRunSystem && !Service.mWorking) Module.mSystem.cSystem.SetSystem(true);
                EmployeeImport.Init();
                FormMain.mInstance.ToolStripModuleShow();
            } else {
                switch (mInitType) {
                    case InitType.Base:
                        // Keeps retrying the connection, showing FormBase after each failure.
                        // Cancelling returns with the flag still set, so the sequence halts here.
                        while (!SqlBase.Init()) {
                            using (FormBase form = new FormBase())
                                if (form.ShowDialog(FormMain.mInstance) != DialogResult.OK) return;
                        }
                        SqlBase.InitPhoto();
                        SetInitData("Wczytanie parametrów...", InitType.Parameters);
                        break;
                    case InitType.Parameters:
                        Parameter.Select();
                        if (!SqlBaseUtility.Check()) return;
                        Licence.Select();
                        Expert.CheckTrial();
                        // Modules is stored before the company check, so if the timer is started
                        // again after the welcome control, Modules runs next.
                        SetInitData("Wczytanie danych modułów...", InitType.Modules);
                        if (!Expert.CheckCompany()) {
                            Stop();
                            ControlWelcome controlWelcome = new ControlWelcome(this);
                            controlWelcome.Dock = DockStyle.Fill;
                            Controls.Add(controlWelcome);                            
                        }
                        break;
                    case InitType.Modules:
                        Module.InitModules();                        
                        if (Expert.Block() && Expert.mStatus[0]) return;                   
                        // A trial run skips the licence search and goes straight to login.
                        if(!Expert.mTrialRun) SetInitData("Wyszukanie licencji...", InitType.LicenceFind); else SetInitData("Logowanie...", InitType.Login);
                        break;
                    case InitType.LicenceFind:
                        // Login is stored first for the same reason: resuming after the licence
                        // control continues with login.
                        SetInitData("Logowanie...", InitType.Login);
                        if (!Licence.Corrected()) {
                            Stop();
                            ControlLicence controlLicence = new ControlLicence(this);
                            controlLicence.Dock = DockStyle.Fill;                            
                            Controls.Add(controlLicence);
                        }
                        break;
                    case InitType.Login:
                        // Stopping the timer and returning before the flag reset keeps the machine
                        // idle while the password panel is shown. Only CheckLogin clears the flag.
                        timer.Enabled = false;
                        FormMain.mInstance.SetModuleTitle("Logowanie...");                        
                        panelInit.Visible = false;
                        panelPassword.Visible = true;
                        textBoxPassword.Focus();
                        if (Expert.mTrial) {
                            labelTrialInfo.Visible = true;
                            Expert.SetTrialLabelInfo(labelTrialInfo);
                            Expert.SetTrialFormInfo(FormMain.mInstance);
                        }
                        return;
                    case InitType.Logged :
                        FormMain.mInstance.SetModuleTitle("Inicjowanie danych...");
                        panelInit.Visible = true;
                        panelPassword.Visible = false;
                        labelTrialInfo.Visible = false;
                        SetInitData("Wczytanie grup...", InitType.Groups);
                        break;
                    case InitType.Groups:
                        Group.Select();
                        SetInitData("Wczytanie pracowników...", InitType.Employees);                        
                        break;
                    case InitType.Employees:
                        Employee.Select();
                        // Equivalent to mTrial || mModuleFR. In those cases cameras are loaded
                        // before scanners; otherwise the camera step is skipped.
                        if (Expert.mTrial || (!Expert.mTrial && Expert.mModuleFR)) SetInitData("Wczytywanie kamer...", InitType.Cameras); else SetInitData("Wczytanie czytników...", InitType.Scanners);
                        break;
                    case InitType.Cameras:                        
                        SqlBase.CheckConnectionPhoto();
                        Camera.Select();
                        SetInitData("Wczytanie czytników...", InitType.Scanners);
                        break;
                    case InitType.Scanners:
                        Scanner.Select();
                        ScannerItem.Select();
                        SetInitData("Wczytanie kart...", InitType.Cards);
                        break;
                    case InitType.Cards:
                        Card.Select();
                        SetInitData("Wczytanie kontroli dostępu...", InitType.AccessControl);
                        break;
                    case InitType.AccessControl:
                        AccessControl.Select();
                        SetInitData("Wczytanie stref czasowych kart...", InitType.TimeZone);
                        break;
                    case InitType.TimeZone:
                        TimeZone.Select();
                        SetInitDataEnd();
                        break;
                }
                // Reached only by steps that did not return early, so the next tick can run the
                // newly stored step.
                mInitData = false;
            }
        }

        public void Stop() {
            timer.Enabled = false;
            FormMain.mInstance.SetModuleTitle("");
            panelInit.Visible = false;
        }

        public void Start() {
            timer.Enabled = true;
            FormMain.mInstance.SetModuleTitle("Inicjacja danych");
            panelInit.Visible = true;
        }

        public void RunTrial() {
            Start();
            Expert.mTrialRun = true;
            Expert.SetTrialFormInfo(FormMain.mInstance);
        }

        private void listView_SelectedIndexChanged(object sender, System.EventArgs e) {
            textBoxPassword.Text = "";
        }

        private void textBoxPassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // Character 13 is Enter, so pressing Enter in the password box submits it like the
            // button does.
            if (e.KeyChar == 13) CheckLogin();
        }

        private void buttonLogin_Click(object sender, System.EventArgs e) {
            CheckLogin();           
        }

        private void CheckLogin() {            
            // Either the stored settings password or the one accepted by Helper.CheckPassword lets
            // the user in. Logged is set directly without SetInitData, so the progress bar does
            // not move for it.
            if (textBoxPassword.Text == Settings.mPassword || Helper.CheckPassword(textBoxPassword.Text)) {                
                mInitType = InitType.Logged;
                timer.Enabled = true;
                mInitData = false;
            }            
            else {
                MessageBox.Show(this, "Nieprawidłowe hasło!", "Logowanie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxPassword.Text = "";
                textBoxPassword.Focus();
            }         
        }       

        public void SetInitData(string title, InitType initType) {
            SetInitData(title, initType, 0);
        }

        public void SetInitData(string title, InitType initType, int skip) {
            // Maximum is set only on Base, and Value is never reset; each call adds skip + 1.
            // Example on a licensed path with cameras: Base 1, Parameters 2, Modules 3,
            // LicenceFind 4, Login 5, Groups 6, Employees 7, Cameras 8, Scanners 9, Cards 10,
            // AccessControl 11, TimeZone 12. SetInitDataEnd then sets the bar to 15.
            if (initType == InitType.Base) progressBarInit.Maximum = 15;
            labelInit.Text = title;            
            mInitType = initType;          
            progressBarInit.Value += skip + 1;           
            // Invalidate requests a repaint so the new text and progress show between ticks.
            labelInit.Invalidate();
            progressBarInit.Invalidate();            
        }

        public void SetInitDataEnd() {
            // The final tick, which runs the End branch, comes 500 ms later instead of the 200 ms
            // set in InitializeComponent.
            timer.Interval = 500;
            mInitType = InitType.End;
            progressBarInit.Value = progressBarInit.Maximum;
            progressBarInit.Invalidate();
        }

        private void labelTrialInfo_DoubleClick(object sender, System.EventArgs e) {
            // ModifierKeys only reports Shift, Control and Alt, so this equality needs all three
            // held together.
            if (ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt)) {
                FormTextBox f = new FormTextBox();
                f.SetPassword();
                if (f.ShowDialog(this) == DialogResult.OK) {
                    // The trial length can be changed only after the password passes
                    // Helper.CheckPassword and FormTrial returns OK.
                    if (Helper.CheckPassword(f.GetText())) {
                        FormTrial formTrial = new FormTrial();                        
                        if (formTrial.ShowDialog(this) == DialogResult.OK) {
                            // The NumericUpDown value is a decimal, and casting it to int drops
                            // any fraction.
                            Expert.SetTrial((int)formTrial.numericUpDown.Value);
                            Expert.SetTrialLabelInfo(labelTrialInfo);
                        }
                    }
                    else MessageBox.Show(this, "Hasło nieprawidłowe!", "Serwis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
           }
        }        

        /// <summary>
        /// Frees the container (and with it the timer) and the font and brushes this control
        /// created, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing) {
                mFont.Dispose();
                mBrushActivating.Dispose();
                mBrushActivated.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls. The password panel starts hidden and the docked init panel
        /// fills the control, so the progress view shows first. The timer ticks every 200 ms once
        /// it is enabled.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            timer = new Timer(components);
            buttonLogin = new Button();
            labelPassword = new Label();
            textBoxPassword = new TextBox();
            panelPassword = new Panel();
            panelInit = new Panel();
            labelInit = new Label();
            progressBarInit = new ProgressBar();
            labelTrialInfo = new Label();
            panelPassword.SuspendLayout();
            panelInit.SuspendLayout();
            SuspendLayout();
            // 
            // timer
            // 
            timer.Interval = 200;
            timer.Tick += new System.EventHandler(timer_Tick);
            // 
            // buttonLogin
            // 
            buttonLogin.Location = new Point(64, 53);
            buttonLogin.Name = "buttonLogin";
            buttonLogin.Size = new Size(209, 56);
            buttonLogin.TabIndex = 2;
            buttonLogin.Text = "Zaloguj";
            buttonLogin.UseVisualStyleBackColor = true;
            buttonLogin.Click += new System.EventHandler(buttonLogin_Click);
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(22, 22);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new Size(36, 13);
            labelPassword.TabIndex = 4;
            labelPassword.Text = "Hasło";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new Point(64, 19);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(209, 20);
            textBoxPassword.TabIndex = 1;
            textBoxPassword.KeyPress += new KeyPressEventHandler(textBoxPassword_KeyPress);
            // 
            // panelPassword
            // 
            panelPassword.Anchor = AnchorStyles.None;
            panelPassword.Controls.Add(textBoxPassword);
            panelPassword.Controls.Add(labelPassword);
            panelPassword.Controls.Add(buttonLogin);
            panelPassword.Location = new Point(152, 97);
            panelPassword.Name = "panelPassword";
            panelPassword.Size = new Size(337, 126);
            panelPassword.TabIndex = 0;
            panelPassword.Visible = false;
            // 
            // panelInit
            // 
            panelInit.Controls.Add(labelInit);
            panelInit.Controls.Add(progressBarInit);
            panelInit.Dock = DockStyle.Fill;
            panelInit.Location = new Point(0, 0);
            panelInit.Name = "panelInit";
            panelInit.Size = new Size(640, 320);
            panelInit.TabIndex = 2;
            // 
            // labelInit
            // 
            labelInit.Anchor = AnchorStyles.None;
            labelInit.Location = new Point(120, 141);
            labelInit.Name = "labelInit";
            labelInit.Size = new Size(400, 13);
            labelInit.TabIndex = 0;
            labelInit.Text = "Wczytywanie parametrów...";
            // 
            // progressBarInit
            // 
            progressBarInit.Anchor = AnchorStyles.None;
            progressBarInit.Location = new Point(120, 157);
            progressBarInit.Name = "progressBarInit";
            progressBarInit.Size = new Size(400, 23);
            progressBarInit.TabIndex = 1;
            // 
            // labelTrialInfo
            // 
            labelTrialInfo.Anchor = AnchorStyles.None;
            labelTrialInfo.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            labelTrialInfo.Location = new Point(24, 259);
            labelTrialInfo.Name = "labelTrialInfo";
            labelTrialInfo.Size = new Size(590, 45);
            labelTrialInfo.TabIndex = 1;
            labelTrialInfo.TextAlign = ContentAlignment.MiddleCenter;
            labelTrialInfo.Visible = false;
            labelTrialInfo.DoubleClick += new System.EventHandler(labelTrialInfo_DoubleClick);
            // 
            // ControlInit
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelPassword);
            Controls.Add(labelTrialInfo);
            Controls.Add(panelInit);
            Name = "ControlInit";
            Size = new Size(640, 320);
            panelPassword.ResumeLayout(false);
            panelPassword.PerformLayout();
            panelInit.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
