/*
 * Provides an edit dialog for a single ScannerItem that copies the item's fields into controls,
 * lets the user change them and writes them back on OK. The constructor fills the port list and
 * parses the item's comma-separated "key:value" parameter string into the Parameters tab. The Load
 * handler fills the remaining controls, and the form is passed to FormData.Get on load and to
 * FormData.Set on closing. On OK the controls are copied back into the same item. The reader is
 * sent a "setreader" command only when the rebuilt parameter string differs, and the item is then
 * inserted or updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace PelviRel
{
    public class FormScannerItem : Form
    {
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelModeRCP1;
        private System.Windows.Forms.ComboBox comboBoxModeRCP1;
        /// <summary>
        /// A fixed en-US culture keeps '.' as the decimal separator for both parsing "t" and
        /// writing it with F1, whatever the machine locale is.
        /// </summary>
        private static CultureInfo mCultureInfo = new CultureInfo("en-US");
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelDoorExpert;
        private System.Windows.Forms.Label labelCamera;
        private System.Windows.Forms.CheckBox checkBoxDoorExpert;
        private System.Windows.Forms.ComboBox comboBoxCamera;
        private System.Windows.Forms.ComboBox comboBoxReader;
        private System.Windows.Forms.Label labelReader;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageParameters;
        private System.Windows.Forms.CheckBox checkBoxDoorOpen;
        private System.Windows.Forms.Label labelDoorOpen;
        private System.Windows.Forms.CheckBox checkBoxDoorControl;
        private System.Windows.Forms.CheckBox checkBoxAccessControl;
        private System.Windows.Forms.NumericUpDown numericUpDownDoorTime;
        private System.Windows.Forms.Label labelDoorTime;
        private System.Windows.Forms.Label labelDoorControl;
        private System.Windows.Forms.Label labelAccessControl;
        private System.Windows.Forms.TabPage tabPageModules;
        private System.Windows.Forms.Label labelDoorTimeSeconds;
        private System.Windows.Forms.ComboBox comboBoxModeKD;
        private System.Windows.Forms.Label labelModeKD;
        private System.Windows.Forms.ComboBox comboBoxModeRCP2;
        private System.Windows.Forms.Label labelModeRCP2;
        private System.Windows.Forms.CheckBox checkBoxModeOutside;

        /// <summary>
        /// The item being edited; buttonOk_Click changes this instance in place, so the caller sees
        /// the new values through it.
        /// </summary>
        public ScannerItem mItem = null;

        private System.ComponentModel.IContainer components = null;

        // *** Setup ***********************************************************

        public FormScannerItem(ScannerItem item)
        {
            InitializeComponent();
            mItem = item;
            // The item's own port is added first so it stays selectable even though the scanner
            // reports it as a used reader; the list is Sorted, so the order of adds does not
            // matter.
            if (mItem.mReader != 0) comboBoxReader.Items.Add(mItem.mReader);
            for (int i = 1; i <= 6; i++)
                if (!mItem.mScanner.IsReader(i))
                    comboBoxReader.Items.Add(i);
            // For a new item (port 0) the port comes from GetReader, and the Load handler then
            // selects it in the list.
            if (mItem.mReader == 0) mItem.mReader = mItem.mScanner.GetReader();
            // For example "t:4.0,a:1,c:0,o:1" gives a door time of 4.0 with access checked, door
            // control unchecked and door open checked; unknown keys are ignored, and keys that are
            // absent keep their designer defaults.
            string[] parameters = item.mParameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string parameter in parameters)
            {
                string[] pair = parameter.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                // With RemoveEmptyEntries an entry such as "a:" splits to one part and is skipped.
                if (pair.Length != 2)
                    continue;
                switch (pair[0])
                {
                    // decimal.Parse throws on a malformed number, and NumericUpDown.Value throws
                    // when the value lies outside Minimum/Maximum (by default 0–100).
                    case "t": numericUpDownDoorTime.Value = decimal.Parse(pair[1], mCultureInfo); break;
                    case "a": checkBoxAccessControl.Checked = (pair[1] == "1"); break;
                    case "c": checkBoxDoorControl.Checked = (pair[1] == "1"); break;
                    case "o": checkBoxDoorOpen.Checked = (pair[1] == "1"); break;
                }
            }
        }

        private void FormScannerItem_Load(object sender, EventArgs e)
        {
            textBoxDescription.Text = mItem.mDescription;
            comboBoxReader.SelectedItem = mItem.mReader;
            // Setting the type fires comboBoxType_SelectedIndexChanged, which rebuilds the KD list
            // and resets every mode to its first entry, so the three mode selections must come
            // after this line.
            comboBoxType.SelectedIndex = (int)mItem.mDevice;
            comboBoxModeKD.SelectedItem = mItem.GetModeKD(mItem.mModeKD);
            comboBoxModeRCP1.SelectedItem = mItem.GetModeRCP(mItem.mModeRCP1);
            comboBoxModeRCP2.SelectedItem = mItem.GetModeRCP(mItem.mModeRCP2);
            checkBoxModeOutside.Checked = mItem.mModeOutside;
            // The empty first entry means no camera, so list index i maps to Camera.mList[i - 1]
            // in buttonOk_Click.
            comboBoxCamera.Items.Add("");
            foreach (Camera camera in Camera.mList)
                comboBoxCamera.Items.Add(camera.Description);
            if (mItem.mCamera != null)
                comboBoxCamera.Text = mItem.mCamera.Description;
            checkBoxDoorExpert.Checked = mItem.mDoorExpert;
            FormData.Get(this);
        }

        private void FormScannerItem_Shown(object sender, EventArgs e)
        {
            // Focus goes to the description only when it is empty, which is typically the case for
            // a new item.
            if (textBoxDescription.Text.Length == 0)
                textBoxDescription.Focus();
        }

        private void FormScannerItem_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormData.Set(this);
        }

        /// <summary>
        /// Index 0 shows one RCP/KP list with simple KD directions; index 1 relabels the first list
        /// "(26b)", shows the second and offers paired KD directions.
        /// </summary>
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxType.SelectedIndex)
            {
                case 0:
                    comboBoxModeKD.Items.Clear();
                    comboBoxModeKD.Items.AddRange(new object[] { "Wejście", "Wyjście", "" });
                    labelModeRCP1.Text = "RCP/KP";
                    labelModeRCP2.Visible = false;
                    comboBoxModeRCP2.Visible = false;
                    break;
                case 1:
                    comboBoxModeKD.Items.Clear();
                    comboBoxModeKD.Items.AddRange(new object[] { "Wejście / Wyjście", "Wyjście / Wejście", "" });
                    labelModeRCP1.Text = "RCP/KP (26b)";
                    labelModeRCP2.Visible = true;
                    comboBoxModeRCP2.Visible = true;
                    break;
            }
            // Items.Clear drops the KD selection, so all three lists are reset to their first
            // entry after any type change.
            comboBoxModeKD.SelectedIndex = 0;
            comboBoxModeRCP1.SelectedIndex = 0;
            comboBoxModeRCP2.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            mItem.mDescription = textBoxDescription.Text;
            // An empty port selection gives empty text, and int.Parse then throws a
            // FormatException.
            mItem.mReader = int.Parse(comboBoxReader.Text);
            mItem.mDevice = (Device)comboBoxType.SelectedIndex;
            mItem.mModeKD = mItem.GetModeKD(comboBoxModeKD.Text);
            mItem.mModeRCP1 = mItem.GetModeRCP(comboBoxModeRCP1.Text);
            mItem.mModeRCP2 = mItem.GetModeRCP(comboBoxModeRCP2.Text);
            mItem.mModeOutside = checkBoxModeOutside.Checked;
            // Kamera
            mItem.mCamera = (comboBoxCamera.SelectedIndex > 0) ? Camera.mList[comboBoxCamera.SelectedIndex - 1] : null;
            // The photo database connection is checked only when a camera (list index above 0) is
            // chosen.
            if (mItem.mCamera != null)
                SqlBase.CheckConnectionPhoto();
            // Portier
            mItem.mDoorExpert = checkBoxDoorExpert.Checked;
            // Parametry czytnika
            string parameters = "";
            // With the defaults this builds "t:4.0,a:1,c:1,o:1", the same format the constructor
            // parses.
            parameters += "t:" + numericUpDownDoorTime.Value.ToString("F1", mCultureInfo);
            parameters += ",a:" + (checkBoxAccessControl.Checked ? "1" : "0");
            parameters += ",c:" + (checkBoxDoorControl.Checked ? "1" : "0");
            parameters += ",o:" + (checkBoxDoorOpen.Checked ? "1" : "0");
            // If the command fails, mParameters keeps its old value and an error is shown, but the
            // rest of the item is still saved and the dialog still closes with OK.
            if (mItem.mParameters != parameters)
            {
                // The command uses the port just read from the list, for example "setreader 2
                // t:4.0,a:1,c:1,o:1".
                if (mItem.mScanner.SendOneCommand("setreader " + mItem.mReader + " " + parameters))
                    mItem.mParameters = parameters;
                else
                    MessageBox.Show(this, "Nie można ustawić parametrów przejścia.", "Przejście", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // An mId of 0 marks an item that has not yet been stored, so it is inserted; any other
            // id is updated.
            if (mItem.mId == 0)
                mItem.Insert();
            else
                mItem.Update();
            // Setting DialogResult closes the modal dialog; Cancel closes it through
            // buttonCancel's own DialogResult.
            DialogResult = DialogResult.OK;
        }

        // Designer *************************************************************

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three door checkboxes start checked and the door time starts at 4 with one decimal
        /// place; these defaults remain for any parameter key missing from the item.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormScannerItem));
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelModeRCP1 = new System.Windows.Forms.Label();
            this.comboBoxModeRCP1 = new System.Windows.Forms.ComboBox();
            this.labelDoorExpert = new System.Windows.Forms.Label();
            this.labelCamera = new System.Windows.Forms.Label();
            this.checkBoxDoorExpert = new System.Windows.Forms.CheckBox();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.comboBoxCamera = new System.Windows.Forms.ComboBox();
            this.comboBoxReader = new System.Windows.Forms.ComboBox();
            this.labelReader = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.checkBoxModeOutside = new System.Windows.Forms.CheckBox();
            this.comboBoxModeRCP2 = new System.Windows.Forms.ComboBox();
            this.labelModeRCP2 = new System.Windows.Forms.Label();
            this.comboBoxModeKD = new System.Windows.Forms.ComboBox();
            this.labelModeKD = new System.Windows.Forms.Label();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.labelDoorTimeSeconds = new System.Windows.Forms.Label();
            this.checkBoxDoorOpen = new System.Windows.Forms.CheckBox();
            this.labelDoorOpen = new System.Windows.Forms.Label();
            this.checkBoxDoorControl = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessControl = new System.Windows.Forms.CheckBox();
            this.numericUpDownDoorTime = new System.Windows.Forms.NumericUpDown();
            this.labelDoorTime = new System.Windows.Forms.Label();
            this.labelDoorControl = new System.Windows.Forms.Label();
            this.labelAccessControl = new System.Windows.Forms.Label();
            this.tabPageModules = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDoorTime)).BeginInit();
            this.tabPageModules.SuspendLayout();
            this.SuspendLayout();
            // labelDescription
            this.labelDescription.Anchor = AnchorStyles.Top;
            this.labelDescription.Location = new System.Drawing.Point(79, 21);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(34, 13);
            this.labelDescription.TabIndex = 2;
            this.labelDescription.Text = "Opis";
            this.labelDescription.TextAlign = ContentAlignment.MiddleRight;
            // textBoxDescription
            this.textBoxDescription.Anchor = AnchorStyles.Top;
            this.textBoxDescription.Location = new System.Drawing.Point(119, 18);
            this.textBoxDescription.MaxLength = 64;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(175, 20);
            this.textBoxDescription.TabIndex = 3;
            // buttonCancel
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(13, 257);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // buttonOk
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(296, 257);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // labelModeRCP1
            this.labelModeRCP1.Anchor = AnchorStyles.Top;
            this.labelModeRCP1.Location = new System.Drawing.Point(24, 144);
            this.labelModeRCP1.Name = "labelModeRCP1";
            this.labelModeRCP1.Size = new System.Drawing.Size(89, 13);
            this.labelModeRCP1.TabIndex = 6;
            this.labelModeRCP1.Text = "RCP/KP";
            this.labelModeRCP1.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxModeRCP1
            this.comboBoxModeRCP1.Anchor = AnchorStyles.Top;
            this.comboBoxModeRCP1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxModeRCP1.FormattingEnabled = true;
            this.comboBoxModeRCP1.Items.AddRange(new object[] { "", "Wejście", "Wyjście", "Wyjście służbowe", "Kontrola produkcji" });
            this.comboBoxModeRCP1.Location = new System.Drawing.Point(119, 140);
            this.comboBoxModeRCP1.Name = "comboBoxModeRCP1";
            this.comboBoxModeRCP1.Size = new System.Drawing.Size(175, 21);
            this.comboBoxModeRCP1.TabIndex = 7;
            // labelDoorExpert
            this.labelDoorExpert.Anchor = AnchorStyles.Top;
            this.labelDoorExpert.Location = new System.Drawing.Point(50, 61);
            this.labelDoorExpert.Name = "labelDoorExpert";
            this.labelDoorExpert.Size = new System.Drawing.Size(81, 13);
            this.labelDoorExpert.TabIndex = 10;
            this.labelDoorExpert.Text = "Moduł portiera";
            this.labelDoorExpert.TextAlign = ContentAlignment.MiddleRight;
            // labelCamera
            this.labelCamera.Anchor = AnchorStyles.Top;
            this.labelCamera.Location = new System.Drawing.Point(79, 37);
            this.labelCamera.Name = "labelCamera";
            this.labelCamera.Size = new System.Drawing.Size(52, 13);
            this.labelCamera.TabIndex = 8;
            this.labelCamera.Text = "Kamera";
            this.labelCamera.TextAlign = ContentAlignment.MiddleRight;
            // checkBoxDoorExpert
            this.checkBoxDoorExpert.Anchor = AnchorStyles.Top;
            this.checkBoxDoorExpert.AutoSize = true;
            this.checkBoxDoorExpert.Location = new System.Drawing.Point(137, 61);
            this.checkBoxDoorExpert.Name = "checkBoxDoorExpert";
            this.checkBoxDoorExpert.RightToLeft = RightToLeft.Yes;
            this.checkBoxDoorExpert.Size = new System.Drawing.Size(15, 14);
            this.checkBoxDoorExpert.TabIndex = 11;
            this.checkBoxDoorExpert.UseVisualStyleBackColor = true;
            // labelType
            this.labelType.Anchor = AnchorStyles.Top;
            this.labelType.Location = new System.Drawing.Point(79, 89);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(34, 13);
            this.labelType.TabIndex = 4;
            this.labelType.Text = "Typ";
            this.labelType.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxType
            this.comboBoxType.Anchor = AnchorStyles.Top;
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] { "Pojedynczy", "Podwójny" });
            this.comboBoxType.Location = new System.Drawing.Point(119, 86);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(175, 21);
            this.comboBoxType.TabIndex = 5;
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.comboBoxType_SelectedIndexChanged);
            // comboBoxCamera
            this.comboBoxCamera.Anchor = AnchorStyles.Top;
            this.comboBoxCamera.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCamera.FormattingEnabled = true;
            this.comboBoxCamera.Location = new System.Drawing.Point(137, 34);
            this.comboBoxCamera.Name = "comboBoxCamera";
            this.comboBoxCamera.Size = new System.Drawing.Size(175, 21);
            this.comboBoxCamera.TabIndex = 12;
            // comboBoxReader
            this.comboBoxReader.Anchor = AnchorStyles.Top;
            this.comboBoxReader.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxReader.FormattingEnabled = true;
            this.comboBoxReader.Location = new System.Drawing.Point(119, 59);
            this.comboBoxReader.Name = "comboBoxReader";
            this.comboBoxReader.Size = new System.Drawing.Size(175, 21);
            this.comboBoxReader.Sorted = true;
            this.comboBoxReader.TabIndex = 14;
            // labelReader
            this.labelReader.Anchor = AnchorStyles.Top;
            this.labelReader.Location = new System.Drawing.Point(79, 62);
            this.labelReader.Name = "labelReader";
            this.labelReader.Size = new System.Drawing.Size(34, 13);
            this.labelReader.TabIndex = 13;
            this.labelReader.Text = "Port";
            this.labelReader.TextAlign = ContentAlignment.MiddleRight;
            // tabControl
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageParameters);
            this.tabControl.Controls.Add(this.tabPageModules);
            this.tabControl.ItemSize = new System.Drawing.Size(64, 24);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(399, 238);
            this.tabControl.TabIndex = 15;
            // tabPageMain
            this.tabPageMain.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageMain.Controls.Add(this.checkBoxModeOutside);
            this.tabPageMain.Controls.Add(this.comboBoxModeRCP2);
            this.tabPageMain.Controls.Add(this.labelModeRCP2);
            this.tabPageMain.Controls.Add(this.comboBoxModeKD);
            this.tabPageMain.Controls.Add(this.labelModeKD);
            this.tabPageMain.Controls.Add(this.textBoxDescription);
            this.tabPageMain.Controls.Add(this.comboBoxReader);
            this.tabPageMain.Controls.Add(this.comboBoxType);
            this.tabPageMain.Controls.Add(this.labelReader);
            this.tabPageMain.Controls.Add(this.labelType);
            this.tabPageMain.Controls.Add(this.labelDescription);
            this.tabPageMain.Controls.Add(this.comboBoxModeRCP1);
            this.tabPageMain.Controls.Add(this.labelModeRCP1);
            this.tabPageMain.Location = new System.Drawing.Point(4, 28);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new Padding(3);
            this.tabPageMain.Size = new System.Drawing.Size(391, 206);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Ustawienia";
            // checkBoxModeOutside
            this.checkBoxModeOutside.Anchor = AnchorStyles.Top;
            this.checkBoxModeOutside.AutoSize = true;
            this.checkBoxModeOutside.Location = new System.Drawing.Point(300, 117);
            this.checkBoxModeOutside.Name = "checkBoxModeOutside";
            this.checkBoxModeOutside.Size = new System.Drawing.Size(75, 17);
            this.checkBoxModeOutside.TabIndex = 19;
            this.checkBoxModeOutside.Text = "Obecność";
            this.checkBoxModeOutside.UseVisualStyleBackColor = true;
            // comboBoxModeRCP2
            this.comboBoxModeRCP2.Anchor = AnchorStyles.Top;
            this.comboBoxModeRCP2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxModeRCP2.FormattingEnabled = true;
            this.comboBoxModeRCP2.Items.AddRange(new object[] { "", "Wejście", "Wyjście", "Wyjście służbowe", "Kontrola produkcji" });
            this.comboBoxModeRCP2.Location = new System.Drawing.Point(119, 167);
            this.comboBoxModeRCP2.Name = "comboBoxModeRCP2";
            this.comboBoxModeRCP2.Size = new System.Drawing.Size(175, 21);
            this.comboBoxModeRCP2.TabIndex = 18;
            // labelModeRCP2
            this.labelModeRCP2.Anchor = AnchorStyles.Top;
            this.labelModeRCP2.Location = new System.Drawing.Point(24, 171);
            this.labelModeRCP2.Name = "labelModeRCP2";
            this.labelModeRCP2.Size = new System.Drawing.Size(89, 13);
            this.labelModeRCP2.TabIndex = 17;
            this.labelModeRCP2.Text = "RCP/KP (34b)";
            this.labelModeRCP2.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxModeKD
            this.comboBoxModeKD.Anchor = AnchorStyles.Top;
            this.comboBoxModeKD.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxModeKD.FormattingEnabled = true;
            this.comboBoxModeKD.Items.AddRange(new object[] { "Wejście / Wyjście", "Wejście", "Wyjście" });
            this.comboBoxModeKD.Location = new System.Drawing.Point(119, 113);
            this.comboBoxModeKD.Name = "comboBoxModeKD";
            this.comboBoxModeKD.Size = new System.Drawing.Size(175, 21);
            this.comboBoxModeKD.TabIndex = 16;
            // labelModeKD
            this.labelModeKD.Anchor = AnchorStyles.Top;
            this.labelModeKD.Location = new System.Drawing.Point(21, 117);
            this.labelModeKD.Name = "labelModeKD";
            this.labelModeKD.Size = new System.Drawing.Size(92, 13);
            this.labelModeKD.TabIndex = 15;
            this.labelModeKD.Text = "KD";
            this.labelModeKD.TextAlign = ContentAlignment.MiddleRight;
            // tabPageParameters
            this.tabPageParameters.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageParameters.Controls.Add(this.labelDoorTimeSeconds);
            this.tabPageParameters.Controls.Add(this.checkBoxDoorOpen);
            this.tabPageParameters.Controls.Add(this.labelDoorOpen);
            this.tabPageParameters.Controls.Add(this.checkBoxDoorControl);
            this.tabPageParameters.Controls.Add(this.checkBoxAccessControl);
            this.tabPageParameters.Controls.Add(this.numericUpDownDoorTime);
            this.tabPageParameters.Controls.Add(this.labelDoorTime);
            this.tabPageParameters.Controls.Add(this.labelDoorControl);
            this.tabPageParameters.Controls.Add(this.labelAccessControl);
            this.tabPageParameters.Location = new System.Drawing.Point(4, 28);
            this.tabPageParameters.Name = "tabPageParameters";
            this.tabPageParameters.Padding = new Padding(3);
            this.tabPageParameters.Size = new System.Drawing.Size(391, 206);
            this.tabPageParameters.TabIndex = 2;
            this.tabPageParameters.Text = "Parametry";
            // labelDoorTimeSeconds
            this.labelDoorTimeSeconds.Anchor = AnchorStyles.Top;
            this.labelDoorTimeSeconds.ImeMode = ImeMode.NoControl;
            this.labelDoorTimeSeconds.Location = new System.Drawing.Point(227, 34);
            this.labelDoorTimeSeconds.Name = "labelDoorTimeSeconds";
            this.labelDoorTimeSeconds.RightToLeft = RightToLeft.Yes;
            this.labelDoorTimeSeconds.Size = new System.Drawing.Size(24, 20);
            this.labelDoorTimeSeconds.TabIndex = 56;
            this.labelDoorTimeSeconds.Text = "(s)";
            this.labelDoorTimeSeconds.TextAlign = ContentAlignment.MiddleRight;
            // checkBoxDoorOpen
            this.checkBoxDoorOpen.Anchor = AnchorStyles.Top;
            this.checkBoxDoorOpen.AutoSize = true;
            this.checkBoxDoorOpen.Checked = true;
            this.checkBoxDoorOpen.CheckState = CheckState.Checked;
            this.checkBoxDoorOpen.ImeMode = ImeMode.NoControl;
            this.checkBoxDoorOpen.Location = new System.Drawing.Point(173, 104);
            this.checkBoxDoorOpen.Name = "checkBoxDoorOpen";
            this.checkBoxDoorOpen.RightToLeft = RightToLeft.Yes;
            this.checkBoxDoorOpen.Size = new System.Drawing.Size(15, 14);
            this.checkBoxDoorOpen.TabIndex = 55;
            this.checkBoxDoorOpen.UseVisualStyleBackColor = true;
            // labelDoorOpen
            this.labelDoorOpen.Anchor = AnchorStyles.Top;
            this.labelDoorOpen.ImeMode = ImeMode.NoControl;
            this.labelDoorOpen.Location = new System.Drawing.Point(27, 99);
            this.labelDoorOpen.Name = "labelDoorOpen";
            this.labelDoorOpen.Size = new System.Drawing.Size(140, 20);
            this.labelDoorOpen.TabIndex = 54;
            this.labelDoorOpen.Text = "Otwarcie drzwi";
            this.labelDoorOpen.TextAlign = ContentAlignment.MiddleRight;
            // checkBoxDoorControl
            this.checkBoxDoorControl.Anchor = AnchorStyles.Top;
            this.checkBoxDoorControl.AutoSize = true;
            this.checkBoxDoorControl.Checked = true;
            this.checkBoxDoorControl.CheckState = CheckState.Checked;
            this.checkBoxDoorControl.ImeMode = ImeMode.NoControl;
            this.checkBoxDoorControl.Location = new System.Drawing.Point(173, 84);
            this.checkBoxDoorControl.Name = "checkBoxDoorControl";
            this.checkBoxDoorControl.RightToLeft = RightToLeft.Yes;
            this.checkBoxDoorControl.Size = new System.Drawing.Size(15, 14);
            this.checkBoxDoorControl.TabIndex = 52;
            this.checkBoxDoorControl.UseVisualStyleBackColor = true;
            // checkBoxAccessControl
            this.checkBoxAccessControl.Anchor = AnchorStyles.Top;
            this.checkBoxAccessControl.AutoSize = true;
            this.checkBoxAccessControl.Checked = true;
            this.checkBoxAccessControl.CheckState = CheckState.Checked;
            this.checkBoxAccessControl.ImeMode = ImeMode.NoControl;
            this.checkBoxAccessControl.Location = new System.Drawing.Point(173, 63);
            this.checkBoxAccessControl.Name = "checkBoxAccessControl";
            this.checkBoxAccessControl.RightToLeft = RightToLeft.Yes;
            this.checkBoxAccessControl.Size = new System.Drawing.Size(15, 14);
            this.checkBoxAccessControl.TabIndex = 53;
            this.checkBoxAccessControl.UseVisualStyleBackColor = true;
            // numericUpDownDoorTime
            this.numericUpDownDoorTime.Anchor = AnchorStyles.Top;
            this.numericUpDownDoorTime.DecimalPlaces = 1;
            this.numericUpDownDoorTime.Location = new System.Drawing.Point(173, 34);
            this.numericUpDownDoorTime.Name = "numericUpDownDoorTime";
            this.numericUpDownDoorTime.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownDoorTime.TabIndex = 48;
            this.numericUpDownDoorTime.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // labelDoorTime
            this.labelDoorTime.Anchor = AnchorStyles.Top;
            this.labelDoorTime.ImeMode = ImeMode.NoControl;
            this.labelDoorTime.Location = new System.Drawing.Point(54, 34);
            this.labelDoorTime.Name = "labelDoorTime";
            this.labelDoorTime.Size = new System.Drawing.Size(113, 20);
            this.labelDoorTime.TabIndex = 49;
            this.labelDoorTime.Text = "Czas otwarcia rygla";
            this.labelDoorTime.TextAlign = ContentAlignment.MiddleRight;
            // labelDoorControl
            this.labelDoorControl.Anchor = AnchorStyles.Top;
            this.labelDoorControl.ImeMode = ImeMode.NoControl;
            this.labelDoorControl.Location = new System.Drawing.Point(27, 79);
            this.labelDoorControl.Name = "labelDoorControl";
            this.labelDoorControl.Size = new System.Drawing.Size(140, 20);
            this.labelDoorControl.TabIndex = 50;
            this.labelDoorControl.Text = "Kontrola zamknięcia drzwi";
            this.labelDoorControl.TextAlign = ContentAlignment.MiddleRight;
            // labelAccessControl
            this.labelAccessControl.Anchor = AnchorStyles.Top;
            this.labelAccessControl.ImeMode = ImeMode.NoControl;
            this.labelAccessControl.Location = new System.Drawing.Point(71, 58);
            this.labelAccessControl.Name = "labelAccessControl";
            this.labelAccessControl.Size = new System.Drawing.Size(96, 20);
            this.labelAccessControl.TabIndex = 51;
            this.labelAccessControl.Text = "Kontrola dostępu";
            this.labelAccessControl.TextAlign = ContentAlignment.MiddleRight;
            // tabPageModules
            this.tabPageModules.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageModules.Controls.Add(this.comboBoxCamera);
            this.tabPageModules.Controls.Add(this.checkBoxDoorExpert);
            this.tabPageModules.Controls.Add(this.labelCamera);
            this.tabPageModules.Controls.Add(this.labelDoorExpert);
            this.tabPageModules.Location = new System.Drawing.Point(4, 28);
            this.tabPageModules.Name = "tabPageModules";
            this.tabPageModules.Padding = new Padding(3);
            this.tabPageModules.Size = new System.Drawing.Size(391, 206);
            this.tabPageModules.TabIndex = 3;
            this.tabPageModules.Text = "Moduły";
            // FormScannerItem
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(423, 292);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormScannerItem";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Przejście";
            this.FormClosing += new FormClosingEventHandler(this.FormScannerItem_FormClosing);
            this.Load += new EventHandler(this.FormScannerItem_Load);
            this.Shown += new EventHandler(this.FormScannerItem_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabPageParameters.ResumeLayout(false);
            this.tabPageParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDoorTime)).EndInit();
            this.tabPageModules.ResumeLayout(false);
            this.tabPageModules.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
