/*
 * Collects SQL Server connection settings in a dialog, either to log in to existing databases or
 * to create a login and its databases first. The constructor splits the saved Settings.mBaseSource
 * back into the IP, instance name and port boxes, and shows the question panel when nothing is
 * saved. Three overlapping panels share one Connect button, and the visible panel plus mCreate
 * decide what Connect does. In create mode TestServerConnection must succeed first, because it
 * fills mCsb and mLogins, which the create step reads. A successful step writes the values to
 * Settings, saves them and sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PelviRel {
  public class FormBase : Form {
    /// <summary>
    /// Set by buttonCreate_Click; makes Connect test the server account and then show the create
    /// panel instead of logging in.
    /// </summary>
    private bool mCreate = false;
    /// <summary>
    /// Server account built by TestServerConnection and handed to SqlBaseUtility.Create by
    /// CreateBase.
    /// </summary>
    private SqlConnectionStringBuilder mCsb = new SqlConnectionStringBuilder();
    /// <summary>
    /// Login names read from sys.sql_logins, used to tell a new login from an existing one.
    /// </summary>
    private List<string> mLogins = new List<string>();
    private System.ComponentModel.IContainer components = null;
    private Button buttonExit;
    private OpenFileDialog openFileDialog;
    private Button buttonConnect;
    private Panel panelCreateLogin;
    private Label labelCreateLoginTitle;
    private TextBox textBoxCreateLogin;
    private Label labelCreatePassword;
    private TextBox textBoxCreatePassword;
    private Label labelCreateLogin;
    private Label labelLogin;
    private Label labelLoginName;
    private TextBox textBoxLoginPassword;
    private Label labelLoginPassword;
    private Label labelLoginIp;
    private TextBox textBoxLoginSqlName;
    private Label labelLoginSqlName;
    private Label labelLoginPort;
    private TextBox textBoxLoginPort;
    private TextBox textBoxLoginIp;
    private TextBox textBoxLoginName;
    private Panel panelLogin;
    private Panel panelQuestion;
    private Button buttonLogin;
    private Button buttonCreate;
    private Label label1;
    private Label labelCreateInfo;
    private Label labelLoginInfo;
    private TextBox textBoxLoginBaseExpert;
    private Label labelLoginBaseExpertPhoto;
    private TextBox textBoxLoginBaseExpertPhoto;
    private Label labelLoginBaseExpert;
    private TextBox textBoxBaseExpert;
    private Label labelBaseExpertPhoto;
    private TextBox textBoxBaseExpertPhoto;
    private Label labelBaseExpert;

    public FormBase() {
      InitializeComponent();
      if (Settings.mBaseSource != "") {
        // Example: ".\SQLExpress,1433" gives f = 1, f2 = 12, name Substring(2, 10) = "SQLExpress"
        // and port "1433". Without a backslash f is -1, the IP box keeps its text and the name
        // starts at index 0.
        int f = Settings.mBaseSource.IndexOf('\\');
        if (f != -1)
          textBoxLoginIp.Text = Settings.mBaseSource.Substring(0, f);
        // CreateBaseSource writes "." for an empty IP box, so it is turned back into an empty box
        // here.
        if (textBoxLoginIp.Text == ".")
          textBoxLoginIp.Text = "";
        int f2 = Settings.mBaseSource.IndexOf(',');
        if (f2 != -1) {
          textBoxLoginSqlName.Text = Settings.mBaseSource.Substring(f + 1, f2 - f - 1);
          textBoxLoginPort.Text = Settings.mBaseSource.Substring(f2 + 1);
        }
        else
          textBoxLoginSqlName.Text = Settings.mBaseSource.Substring(f + 1);
      }
      textBoxLoginName.Text = Settings.mBaseUser;
      textBoxLoginPassword.Text = Settings.mBasePassword;
      // With nothing saved, the user must first choose between creating and logging in.
      if (Settings.mBaseSource == "" && Settings.mBaseUser == "" && Settings.mBasePassword == "") {
        panelLogin.Visible = false;
        panelQuestion.Visible = true;
        buttonConnect.Visible = false;
      }
    }

    private void FormBase_Load(object sender, EventArgs e) {
      FormData.Get(this);
    }

    /// <summary>
    /// KeyPreview lets the form see F9 even when a child control has focus.
    /// </summary>
    private void FormBase_KeyDown(object sender, KeyEventArgs e) {
      switch (e.KeyCode) {
        case Keys.F9:
          Helper.PrintScreen();
          break;
      }
    }

    private void FormBase_FormClosing(object sender, FormClosingEventArgs e) {
      FormData.Set(this);
    }

    /// <summary>
    /// Closes the main form, not only this dialog.
    /// </summary>
    private void buttonExit_Click(object sender, EventArgs e) {
      FormMain.mInstance.Close();
    }

    private void buttonConnect_Click(object sender, EventArgs e) {
      if (panelLogin.Visible) {
        // First stage of creation: only the server account is checked, and on success the create
        // panel replaces the login panel.
        if (mCreate) {
          if (TestServerConnection()) {
            panelLogin.Visible = false;
            panelCreateLogin.Visible = true;
            buttonConnect.Text = "Utwórz";
          }
        }
        else {
          if (TestConnection(textBoxLoginName.Text, textBoxLoginPassword.Text, textBoxLoginBaseExpert.Text))
            SaveConnecionAndClose(textBoxLoginName.Text, textBoxLoginPassword.Text, textBoxLoginBaseExpert.Text, textBoxLoginBaseExpertPhoto.Text);
        }
      }
      else if (panelCreateLogin.Visible) {
        // The login already exists on the server, so it can be used instead of being created
        // again.
        if (mLogins.IndexOf(textBoxCreateLogin.Text) != -1) {
          if (MessageBox.Show(this, "Login \"" + textBoxCreateLogin.Text + "\" jest już utworzony!\r\n Czy zalogować się do niego?", "Serwer SQL",
            MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
          {
            if (TestConnection(textBoxCreateLogin.Text, textBoxCreatePassword.Text, textBoxBaseExpert.Text))
              SaveConnecionAndClose(textBoxCreateLogin.Text, textBoxCreatePassword.Text, textBoxBaseExpert.Text, textBoxBaseExpertPhoto.Text);
          }
        }
        else if (CreateBase())
          SaveConnecionAndClose(textBoxCreateLogin.Text, textBoxCreatePassword.Text, textBoxBaseExpert.Text, textBoxBaseExpertPhoto.Text);
      }
    }

    /// <summary>
    /// Opens and closes a connection to baseExpert with SQL authentication. Any exception is shown
    /// in a message box and gives false.
    /// </summary>
    private bool TestConnection(string login, string password, string baseExpert) {
      Cursor = Cursors.WaitCursor;
      try {
        // A builder of its own: mCsb keeps the server account of TestServerConnection, which
        // CreateBase still needs when this test fails.
        SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
        csb.IntegratedSecurity = false;
        csb.DataSource = CreateBaseSource();
        csb.InitialCatalog = baseExpert;
        csb.UserID = login;
        csb.Password = password;
        using (SqlConnection connection = new SqlConnection(csb.ToString())) {
          connection.Open();
          connection.Close();
        }
        Cursor = Cursors.Default;
        return true;
      }
      catch (Exception exc) {
        MessageBox.Show(this, exc.Message, "Serwer SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Reached only after an exception; restores the cursor the success path resets before
      // returning.
      Cursor = Cursors.Default;
      return false;
    }

    /// <summary>
    /// Connects to the server itself, with no catalog, and reads the SQL logins. It returns true on
    /// success; any exception is shown and gives false.
    /// </summary>
    private bool TestServerConnection() {
      Cursor = Cursors.WaitCursor;
      mCsb.DataSource = CreateBaseSource();
      mCsb.IntegratedSecurity = true;
      // An empty login box means Windows authentication; otherwise the login and password boxes
      // are used.
      if (textBoxLoginName.Text != "") {
        mCsb.IntegratedSecurity = false;
        mCsb.UserID = textBoxLoginName.Text;
        mCsb.Password = textBoxLoginPassword.Text;
      }
      try {
        Cursor = Cursors.WaitCursor;
        using (SqlConnection connection = new SqlConnection(mCsb.ToString())) {
          connection.Open();
          using (SqlCommand command = new SqlCommand("select name from sys.sql_logins", connection))
          using (SqlDataReader reader = command.ExecuteReader()) {
            while (reader.Read())
              mLogins.Add(reader.GetString(0));
            reader.Close();
          }
          connection.Close();
        }
        Cursor = Cursors.Default;
        return true;
      }
      catch (Exception exc) {
        Cursor = Cursors.Default;
        MessageBox.Show(this, exc.Message, "Serwer SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      Cursor = Cursors.Default;
      return false;
    }

    /// <summary>
    /// Relies on mCsb from an earlier successful TestServerConnection; the cursor is reset whatever
    /// Create returns.
    /// </summary>
    private bool CreateBase() {
      Cursor = Cursors.WaitCursor;
      bool ok = SqlBaseUtility.Create(mCsb, textBoxCreateLogin.Text, textBoxCreatePassword.Text, textBoxBaseExpert.Text, textBoxBaseExpertPhoto.Text);
      Cursor = Cursors.Default;
      return ok;
    }

    /// <summary>
    /// Example: IP "srv", name "SQLExpress", port "1433" gives "srv\SQLExpress,1433"; an empty IP
    /// and port give ".\SQLExpress".
    /// </summary>
    private string CreateBaseSource() {
      return (textBoxLoginIp.Text == "" ? ".\\" : textBoxLoginIp.Text + "\\") + textBoxLoginSqlName.Text + (textBoxLoginPort.Text != "" ? "," + textBoxLoginPort.Text : "");
    }

    private void SaveConnecionAndClose(string login, string password, string baseExpert, string baseExpertPhoto) {
      // The server part always comes from the login panel boxes, even when the login and databases
      // come from the create panel.
      Settings.mBaseSource = CreateBaseSource();
      Settings.mBaseExpert = baseExpert;
      Settings.mBaseExpertPhoto = baseExpertPhoto;
      Settings.mBaseUser = login;
      Settings.mBasePassword = password;
      Settings.Save();
      // Setting DialogResult on a form shown modally closes it.
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Hides the database boxes, since this stage only tests the server account. mCreate makes
    /// Connect go on to the create panel.
    /// </summary>
    private void buttonCreate_Click(object sender, EventArgs e) {
      mCreate = true;
      panelQuestion.Visible = false;
      panelLogin.Visible = true;
      buttonConnect.Visible = true;
      labelLogin.Text = "Logowanie do SQL Server";
      labelLoginBaseExpert.Visible = false;
      textBoxLoginBaseExpert.Visible = false;
      textBoxLoginBaseExpertPhoto.Visible = false;
      labelLoginBaseExpertPhoto.Visible = false;
    }

    /// <summary>
    /// Leaves mCreate false, so Connect tests and saves the login and database typed on the login
    /// panel.
    /// </summary>
    private void buttonLogin_Click(object sender, EventArgs e) {
      panelQuestion.Visible = false;
      panelLogin.Visible = true;
      buttonConnect.Visible = true;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBase));
      this.buttonExit = new System.Windows.Forms.Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.buttonConnect = new System.Windows.Forms.Button();
      this.panelCreateLogin = new System.Windows.Forms.Panel();
      this.textBoxBaseExpert = new System.Windows.Forms.TextBox();
      this.labelBaseExpertPhoto = new System.Windows.Forms.Label();
      this.textBoxBaseExpertPhoto = new System.Windows.Forms.TextBox();
      this.labelBaseExpert = new System.Windows.Forms.Label();
      this.textBoxCreateLogin = new System.Windows.Forms.TextBox();
      this.labelCreatePassword = new System.Windows.Forms.Label();
      this.textBoxCreatePassword = new System.Windows.Forms.TextBox();
      this.labelCreateLogin = new System.Windows.Forms.Label();
      this.labelCreateLoginTitle = new System.Windows.Forms.Label();
      this.labelLogin = new System.Windows.Forms.Label();
      this.labelLoginName = new System.Windows.Forms.Label();
      this.textBoxLoginPassword = new System.Windows.Forms.TextBox();
      this.labelLoginPassword = new System.Windows.Forms.Label();
      this.labelLoginIp = new System.Windows.Forms.Label();
      this.textBoxLoginSqlName = new System.Windows.Forms.TextBox();
      this.labelLoginSqlName = new System.Windows.Forms.Label();
      this.labelLoginPort = new System.Windows.Forms.Label();
      this.textBoxLoginPort = new System.Windows.Forms.TextBox();
      this.textBoxLoginIp = new System.Windows.Forms.TextBox();
      this.textBoxLoginName = new System.Windows.Forms.TextBox();
      this.panelLogin = new System.Windows.Forms.Panel();
      this.textBoxLoginBaseExpert = new System.Windows.Forms.TextBox();
      this.labelLoginBaseExpertPhoto = new System.Windows.Forms.Label();
      this.textBoxLoginBaseExpertPhoto = new System.Windows.Forms.TextBox();
      this.labelLoginBaseExpert = new System.Windows.Forms.Label();
      this.panelQuestion = new System.Windows.Forms.Panel();
      this.labelLoginInfo = new System.Windows.Forms.Label();
      this.labelCreateInfo = new System.Windows.Forms.Label();
      this.buttonLogin = new System.Windows.Forms.Button();
      this.buttonCreate = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.panelCreateLogin.SuspendLayout();
      this.panelLogin.SuspendLayout();
      this.panelQuestion.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonExit
      // 
      this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.buttonExit.Location = new System.Drawing.Point(9, 244);
      this.buttonExit.Name = "buttonExit";
      this.buttonExit.Size = new System.Drawing.Size(115, 26);
      this.buttonExit.TabIndex = 2;
      this.buttonExit.Text = "Zamknij program";
      this.buttonExit.UseVisualStyleBackColor = true;
      this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "Baza";
      this.openFileDialog.Filter = "Baza|*.mdf|Wszystkie pliki|*.*";
      // 
      // buttonConnect
      // 
      this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.buttonConnect.Location = new System.Drawing.Point(214, 243);
      this.buttonConnect.Name = "buttonConnect";
      this.buttonConnect.Size = new System.Drawing.Size(136, 26);
      this.buttonConnect.TabIndex = 1;
      this.buttonConnect.Text = "Połącz";
      this.buttonConnect.UseVisualStyleBackColor = true;
      this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
      // 
      // panelCreateLogin
      // 
      this.panelCreateLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelCreateLogin.Controls.Add(this.textBoxBaseExpert);
      this.panelCreateLogin.Controls.Add(this.labelBaseExpertPhoto);
      this.panelCreateLogin.Controls.Add(this.textBoxBaseExpertPhoto);
      this.panelCreateLogin.Controls.Add(this.labelBaseExpert);
      this.panelCreateLogin.Controls.Add(this.textBoxCreateLogin);
      this.panelCreateLogin.Controls.Add(this.labelCreatePassword);
      this.panelCreateLogin.Controls.Add(this.textBoxCreatePassword);
      this.panelCreateLogin.Controls.Add(this.labelCreateLogin);
      this.panelCreateLogin.Controls.Add(this.labelCreateLoginTitle);
      this.panelCreateLogin.Location = new System.Drawing.Point(12, 12);
      this.panelCreateLogin.Name = "panelCreateLogin";
      this.panelCreateLogin.Size = new System.Drawing.Size(338, 225);
      this.panelCreateLogin.TabIndex = 0;
      this.panelCreateLogin.Visible = false;
      // 
      // textBoxBaseExpert
      // 
      this.textBoxBaseExpert.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxBaseExpert.Location = new System.Drawing.Point(118, 128);
      this.textBoxBaseExpert.Name = "textBoxBaseExpert";
      this.textBoxBaseExpert.Size = new System.Drawing.Size(169, 20);
      this.textBoxBaseExpert.TabIndex = 10;
      this.textBoxBaseExpert.Text = "Expert";
      // 
      // labelBaseExpertPhoto
      // 
      this.labelBaseExpertPhoto.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelBaseExpertPhoto.Location = new System.Drawing.Point(9, 152);
      this.labelBaseExpertPhoto.Name = "labelBaseExpertPhoto";
      this.labelBaseExpertPhoto.Size = new System.Drawing.Size(103, 20);
      this.labelBaseExpertPhoto.TabIndex = 13;
      this.labelBaseExpertPhoto.Text = "Baza fotorejestracji";
      this.labelBaseExpertPhoto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxBaseExpertPhoto
      // 
      this.textBoxBaseExpertPhoto.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxBaseExpertPhoto.Location = new System.Drawing.Point(118, 153);
      this.textBoxBaseExpertPhoto.Name = "textBoxBaseExpertPhoto";
      this.textBoxBaseExpertPhoto.Size = new System.Drawing.Size(169, 20);
      this.textBoxBaseExpertPhoto.TabIndex = 11;
      this.textBoxBaseExpertPhoto.Text = "ExpertPhoto";
      // 
      // labelBaseExpert
      // 
      this.labelBaseExpert.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelBaseExpert.Location = new System.Drawing.Point(6, 127);
      this.labelBaseExpert.Name = "labelBaseExpert";
      this.labelBaseExpert.Size = new System.Drawing.Size(106, 20);
      this.labelBaseExpert.TabIndex = 12;
      this.labelBaseExpert.Text = "Baza";
      this.labelBaseExpert.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxCreateLogin
      // 
      this.textBoxCreateLogin.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxCreateLogin.Location = new System.Drawing.Point(118, 77);
      this.textBoxCreateLogin.Name = "textBoxCreateLogin";
      this.textBoxCreateLogin.Size = new System.Drawing.Size(169, 20);
      this.textBoxCreateLogin.TabIndex = 0;
      this.textBoxCreateLogin.Text = "Expert";
      // 
      // labelCreatePassword
      // 
      this.labelCreatePassword.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelCreatePassword.Location = new System.Drawing.Point(45, 101);
      this.labelCreatePassword.Name = "labelCreatePassword";
      this.labelCreatePassword.Size = new System.Drawing.Size(67, 20);
      this.labelCreatePassword.TabIndex = 3;
      this.labelCreatePassword.Text = "Hasło";
      this.labelCreatePassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxCreatePassword
      // 
      this.textBoxCreatePassword.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxCreatePassword.Location = new System.Drawing.Point(118, 102);
      this.textBoxCreatePassword.Name = "textBoxCreatePassword";
      this.textBoxCreatePassword.Size = new System.Drawing.Size(169, 20);
      this.textBoxCreatePassword.TabIndex = 1;
      this.textBoxCreatePassword.Text = "PelviRel";
      // 
      // labelCreateLogin
      // 
      this.labelCreateLogin.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelCreateLogin.Location = new System.Drawing.Point(45, 76);
      this.labelCreateLogin.Name = "labelCreateLogin";
      this.labelCreateLogin.Size = new System.Drawing.Size(67, 20);
      this.labelCreateLogin.TabIndex = 2;
      this.labelCreateLogin.Text = "Nazwa";
      this.labelCreateLogin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // labelCreateLoginTitle
      // 
      this.labelCreateLoginTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelCreateLoginTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.labelCreateLoginTitle.Location = new System.Drawing.Point(3, 52);
      this.labelCreateLoginTitle.Name = "labelCreateLoginTitle";
      this.labelCreateLoginTitle.Size = new System.Drawing.Size(332, 16);
      this.labelCreateLoginTitle.TabIndex = 4;
      this.labelCreateLoginTitle.Text = "Tworzenie loginu";
      this.labelCreateLoginTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // labelLogin
      // 
      this.labelLogin.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.labelLogin.Location = new System.Drawing.Point(3, 11);
      this.labelLogin.Name = "labelLogin";
      this.labelLogin.Size = new System.Drawing.Size(332, 16);
      this.labelLogin.TabIndex = 0;
      this.labelLogin.Text = "Logowanie";
      this.labelLogin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // labelLoginName
      // 
      this.labelLoginName.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginName.Location = new System.Drawing.Point(45, 111);
      this.labelLoginName.Name = "labelLoginName";
      this.labelLoginName.Size = new System.Drawing.Size(67, 20);
      this.labelLoginName.TabIndex = 7;
      this.labelLoginName.Text = "Login";
      this.labelLoginName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxLoginPassword
      // 
      this.textBoxLoginPassword.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxLoginPassword.Location = new System.Drawing.Point(118, 139);
      this.textBoxLoginPassword.Name = "textBoxLoginPassword";
      this.textBoxLoginPassword.PasswordChar = '*';
      this.textBoxLoginPassword.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginPassword.TabIndex = 5;
      // 
      // labelLoginPassword
      // 
      this.labelLoginPassword.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginPassword.Location = new System.Drawing.Point(45, 138);
      this.labelLoginPassword.Name = "labelLoginPassword";
      this.labelLoginPassword.Size = new System.Drawing.Size(67, 20);
      this.labelLoginPassword.TabIndex = 6;
      this.labelLoginPassword.Text = "Hasło";
      this.labelLoginPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // labelLoginIp
      // 
      this.labelLoginIp.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginIp.Location = new System.Drawing.Point(45, 34);
      this.labelLoginIp.Name = "labelLoginIp";
      this.labelLoginIp.Size = new System.Drawing.Size(67, 20);
      this.labelLoginIp.TabIndex = 10;
      this.labelLoginIp.Text = "IP";
      this.labelLoginIp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxLoginSqlName
      // 
      this.textBoxLoginSqlName.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxLoginSqlName.Location = new System.Drawing.Point(118, 60);
      this.textBoxLoginSqlName.Name = "textBoxLoginSqlName";
      this.textBoxLoginSqlName.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginSqlName.TabIndex = 2;
      this.textBoxLoginSqlName.Text = "SQLExpress";
      // 
      // labelLoginSqlName
      // 
      this.labelLoginSqlName.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginSqlName.Location = new System.Drawing.Point(45, 59);
      this.labelLoginSqlName.Name = "labelLoginSqlName";
      this.labelLoginSqlName.Size = new System.Drawing.Size(67, 20);
      this.labelLoginSqlName.TabIndex = 9;
      this.labelLoginSqlName.Text = "Nazwa";
      this.labelLoginSqlName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // labelLoginPort
      // 
      this.labelLoginPort.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginPort.Location = new System.Drawing.Point(45, 85);
      this.labelLoginPort.Name = "labelLoginPort";
      this.labelLoginPort.Size = new System.Drawing.Size(67, 20);
      this.labelLoginPort.TabIndex = 8;
      this.labelLoginPort.Text = "Port";
      this.labelLoginPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxLoginPort
      // 
      this.textBoxLoginPort.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxLoginPort.Location = new System.Drawing.Point(118, 86);
      this.textBoxLoginPort.Name = "textBoxLoginPort";
      this.textBoxLoginPort.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginPort.TabIndex = 3;
      // 
      // textBoxLoginIp
      // 
      this.textBoxLoginIp.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxLoginIp.Location = new System.Drawing.Point(118, 35);
      this.textBoxLoginIp.Name = "textBoxLoginIp";
      this.textBoxLoginIp.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginIp.TabIndex = 1;
      // 
      // textBoxLoginName
      // 
      this.textBoxLoginName.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.textBoxLoginName.Location = new System.Drawing.Point(118, 112);
      this.textBoxLoginName.Name = "textBoxLoginName";
      this.textBoxLoginName.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginName.TabIndex = 4;
      // 
      // panelLogin
      // 
      this.panelLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelLogin.Controls.Add(this.textBoxLoginBaseExpert);
      this.panelLogin.Controls.Add(this.labelLoginBaseExpertPhoto);
      this.panelLogin.Controls.Add(this.textBoxLoginBaseExpertPhoto);
      this.panelLogin.Controls.Add(this.labelLoginBaseExpert);
      this.panelLogin.Controls.Add(this.textBoxLoginName);
      this.panelLogin.Controls.Add(this.textBoxLoginIp);
      this.panelLogin.Controls.Add(this.textBoxLoginPort);
      this.panelLogin.Controls.Add(this.labelLoginPort);
      this.panelLogin.Controls.Add(this.labelLoginSqlName);
      this.panelLogin.Controls.Add(this.textBoxLoginSqlName);
      this.panelLogin.Controls.Add(this.labelLoginIp);
      this.panelLogin.Controls.Add(this.labelLoginPassword);
      this.panelLogin.Controls.Add(this.textBoxLoginPassword);
      this.panelLogin.Controls.Add(this.labelLoginName);
      this.panelLogin.Controls.Add(this.labelLogin);
      this.panelLogin.Location = new System.Drawing.Point(12, 12);
      this.panelLogin.Name = "panelLogin";
      this.panelLogin.Size = new System.Drawing.Size(338, 225);
      this.panelLogin.TabIndex = 0;
      // 
      // textBoxLoginBaseExpert
      // 
      this.textBoxLoginBaseExpert.Location = new System.Drawing.Point(118, 165);
      this.textBoxLoginBaseExpert.Name = "textBoxLoginBaseExpert";
      this.textBoxLoginBaseExpert.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginBaseExpert.TabIndex = 15;
      this.textBoxLoginBaseExpert.Text = "Expert";
      // 
      // labelLoginBaseExpertPhoto
      // 
      this.labelLoginBaseExpertPhoto.Location = new System.Drawing.Point(9, 189);
      this.labelLoginBaseExpertPhoto.Name = "labelLoginBaseExpertPhoto";
      this.labelLoginBaseExpertPhoto.Size = new System.Drawing.Size(103, 20);
      this.labelLoginBaseExpertPhoto.TabIndex = 18;
      this.labelLoginBaseExpertPhoto.Text = "Baza fotorejestracji";
      this.labelLoginBaseExpertPhoto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxLoginBaseExpertPhoto
      // 
      this.textBoxLoginBaseExpertPhoto.Location = new System.Drawing.Point(118, 190);
      this.textBoxLoginBaseExpertPhoto.Name = "textBoxLoginBaseExpertPhoto";
      this.textBoxLoginBaseExpertPhoto.Size = new System.Drawing.Size(169, 20);
      this.textBoxLoginBaseExpertPhoto.TabIndex = 16;
      this.textBoxLoginBaseExpertPhoto.Text = "ExpertPhoto";
      // 
      // labelLoginBaseExpert
      // 
      this.labelLoginBaseExpert.Location = new System.Drawing.Point(6, 164);
      this.labelLoginBaseExpert.Name = "labelLoginBaseExpert";
      this.labelLoginBaseExpert.Size = new System.Drawing.Size(106, 20);
      this.labelLoginBaseExpert.TabIndex = 17;
      this.labelLoginBaseExpert.Text = "Baza";
      this.labelLoginBaseExpert.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // panelQuestion
      // 
      this.panelQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelQuestion.Controls.Add(this.labelLoginInfo);
      this.panelQuestion.Controls.Add(this.labelCreateInfo);
      this.panelQuestion.Controls.Add(this.buttonLogin);
      this.panelQuestion.Controls.Add(this.buttonCreate);
      this.panelQuestion.Controls.Add(this.label1);
      this.panelQuestion.Location = new System.Drawing.Point(12, 12);
      this.panelQuestion.Name = "panelQuestion";
      this.panelQuestion.Size = new System.Drawing.Size(338, 225);
      this.panelQuestion.TabIndex = 11;
      this.panelQuestion.Visible = false;
      // 
      // labelLoginInfo
      // 
      this.labelLoginInfo.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelLoginInfo.Location = new System.Drawing.Point(199, 146);
      this.labelLoginInfo.Name = "labelLoginInfo";
      this.labelLoginInfo.Size = new System.Drawing.Size(108, 31);
      this.labelLoginInfo.TabIndex = 15;
      this.labelLoginInfo.Text = "Zaloguj";
      this.labelLoginInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // labelCreateInfo
      // 
      this.labelCreateInfo.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.labelCreateInfo.Location = new System.Drawing.Point(29, 146);
      this.labelCreateInfo.Name = "labelCreateInfo";
      this.labelCreateInfo.Size = new System.Drawing.Size(108, 31);
      this.labelCreateInfo.TabIndex = 14;
      this.labelCreateInfo.Text = "Utwórz baze danych oraz konto";
      this.labelCreateInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // buttonLogin
      // 
      this.buttonLogin.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.buttonLogin.Image = global::PelviRel.Properties.Resources.BaseLogin;
      this.buttonLogin.Location = new System.Drawing.Point(211, 81);
      this.buttonLogin.Name = "buttonLogin";
      this.buttonLogin.Size = new System.Drawing.Size(87, 58);
      this.buttonLogin.TabIndex = 13;
      this.buttonLogin.UseVisualStyleBackColor = true;
      this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
      // 
      // buttonCreate
      // 
      this.buttonCreate.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.buttonCreate.Image = global::PelviRel.Properties.Resources.BaseCreate;
      this.buttonCreate.Location = new System.Drawing.Point(40, 81);
      this.buttonCreate.Name = "buttonCreate";
      this.buttonCreate.Size = new System.Drawing.Size(87, 58);
      this.buttonCreate.TabIndex = 12;
      this.buttonCreate.UseVisualStyleBackColor = true;
      this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
      // 
      // label1
      // 
      this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label1.Location = new System.Drawing.Point(3, 48);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(332, 16);
      this.label1.TabIndex = 11;
      this.label1.Text = "Logowanie";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // FormBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(362, 281);
      this.ControlBox = false;
      this.Controls.Add(this.buttonExit);
      this.Controls.Add(this.buttonConnect);
      this.Controls.Add(this.panelLogin);
      this.Controls.Add(this.panelCreateLogin);
      this.Controls.Add(this.panelQuestion);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "FormBase";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Serwer SQL";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBase_FormClosing);
      this.Load += new System.EventHandler(this.FormBase_Load);
      this.Shown += new System.EventHandler(this.FormBase_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormBase_KeyDown);
      this.panelCreateLogin.ResumeLayout(false);
      this.panelCreateLogin.PerformLayout();
      this.panelLogin.ResumeLayout(false);
      this.panelLogin.PerformLayout();
      this.panelQuestion.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Shows any error text left in SqlBase.mError once the dialog is visible.
    /// </summary>
    private void FormBase_Shown(object sender, EventArgs e) {
      if (SqlBase.mError != "")
        MessageBox.Show(this, SqlBase.mError, "Serwer SQL", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }
}
