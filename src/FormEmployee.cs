/*
 * Edits one employee in a dialog; given null, it works on a fresh Employee instead. The
 * constructor fills the controls from the employee and from the shared group and office lists, and
 * loads the photo only for an existing employee. The photo buttons change only mPhoto and
 * mPhotoChanged in memory. buttonOk_Click checks the input, finds or creates the group, writes the
 * fields back, inserts or updates the employee, rebuilds its list membership through AddToGroup,
 * then saves its cards and, if it changed, its photo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Adds (null) or edits an employee: name, number, group (a new name makes a new group),
    /// office, notes, exempt flag, cards and photo. OK stores the employee, its cards and its
    /// photo; mEmployee is then the stored one.
    /// </summary>
    public class FormEmployee : Form
    {
        public Employee mEmployee;

        /// <summary>
        /// True when the dialog was opened with null. It chooses Insert or Update on OK and skips
        /// loading a photo.
        /// </summary>
        private bool mNew;
        /// <summary>
        /// Row i of comboBoxGroup shows mGroups[i], so a selected index maps directly back to its
        /// group.
        /// </summary>
        private List<Group> mGroups = new List<Group>();
        private Image mPhoto;
        /// <summary>
        /// Set by both photo buttons. OK writes the photo only when this is set, so an untouched
        /// photo is not written again.
        /// </summary>
        private bool mPhotoChanged = false;

        private Label labelSurname;
        private TextBox textBoxSurname;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelNumber;
        private TextBox textBoxNumber;
        private Label labelGroup;
        private ComboBox comboBoxGroup;
        private Label labelOffice;
        private ComboBox comboBoxOffice;
        private Label labelInfoMain;
        private TextBox textBoxInfoMain;
        private Label labelInfoAddon;
        private TextBox textBoxInfoAddon;
        private CheckBox checkBoxExempt;
        private Label labelCards;
        private ControlCard cCard;
        private PictureBox pictureBoxPhoto;
        private Button buttonPhotoLoad;
        private Button buttonPhotoRemove;
        private OpenFileDialog openFileDialogPhoto;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormEmployee(Employee employee)
        {
            InitializeComponent();
            mNew = employee == null;
            mEmployee = mNew ? new Employee() : employee;
            Text = mNew ? "Dodaj pracownika" : "Edytuj pracownika";

            // Group.mAny stands for "no group"; it heads the list when Group.mList leaves it out.
            if (Group.mAny != null && Group.mList.IndexOf(Group.mAny) == -1) mGroups.Add(Group.mAny);
            mGroups.AddRange(Group.mList);
            foreach (Group group in mGroups) comboBoxGroup.Items.Add(group.mName);
            foreach (string office in Employee.Office.mList) comboBoxOffice.Items.Add(office);

            textBoxSurname.Text = mEmployee.mSurname;
            textBoxName.Text = mEmployee.mName;
            textBoxNumber.Text = mEmployee.mNumber;
            // When the employee's group, or Group.mAny for none, is not in mGroups, IndexOf gives
            // -1 and the next line falls back to the first row.
            comboBoxGroup.SelectedIndex = mGroups.IndexOf(mEmployee.mGroup != null ? mEmployee.mGroup : Group.mAny);
            if (comboBoxGroup.SelectedIndex == -1 && mGroups.Count > 0) comboBoxGroup.SelectedIndex = 0;
            // The office is set through Text, so a value missing from the office list still shows
            // and can be kept.
            comboBoxOffice.Text = mEmployee.mOffice;
            textBoxInfoMain.Text = mEmployee.mInfoMain;
            textBoxInfoAddon.Text = mEmployee.mInfoAddon;
            checkBoxExempt.Checked = mEmployee.mExempt;
            cCard.SetEmployee(mEmployee);
            // The photo is read from the photo database only for a stored employee.
            if (!mNew) mPhoto = mEmployee.GetPhoto();
            pictureBoxPhoto.Image = mPhoto;
            buttonPhotoRemove.Enabled = mPhoto != null;
        }

        private void FormEmployee_Shown(object sender, EventArgs e)
        {
            textBoxSurname.Focus();
        }

        private void buttonPhotoLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialogPhoto.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // A copy is kept so that the file is not held open.
                using (Image image = Image.FromFile(openFileDialogPhoto.FileName))
                    mPhoto = new Bitmap(image);
            }
            catch
            {
                MessageBox.Show(this, "Nie można wczytać zdjęcia!", "Zdjęcie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // This is reached only after a successful load, so a file that cannot be read leaves
            // the previous photo and flag unchanged.
            mPhotoChanged = true;
            pictureBoxPhoto.Image = mPhoto;
            buttonPhotoRemove.Enabled = true;
        }

        private void buttonPhotoRemove_Click(object sender, EventArgs e)
        {
            mPhoto = null;
            mPhotoChanged = true;
            pictureBoxPhoto.Image = null;
            buttonPhotoRemove.Enabled = false;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Trimmed values are both checked and stored: "  X " is saved as "X". The two info
            // fields below are stored untrimmed.
            string surname = textBoxSurname.Text.Trim();
            string name = textBoxName.Text.Trim();
            string number = textBoxNumber.Text.Trim();

            // An employee without a name would show as an empty row.
            if (surname == "" && name == "")
            {
                MessageBox.Show(this, "Podaj nazwisko lub imię pracownika!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxSurname.Focus();
                return;
            }
            // The number identifies the employee in the import files, so it must be unique.
            if (number != "")
            {
                // The reference check skips the edited employee itself, so it may keep its own
                // number. An empty number skips the loop, so any number of employees may have
                // none.
                foreach (Employee employee in Employee.mList)
                    if (employee != mEmployee && employee.mNumber == number)
                    {
                        MessageBox.Show(this, "Pracownik o numerze " + number + " już istnieje (" + employee.FullName + ")!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxNumber.Focus();
                        return;
                    }
            }
            // The employee's group id is stored, so a group must be chosen or named.
            string groupName = comboBoxGroup.Text.Trim();
            if (groupName == "")
            {
                MessageBox.Show(this, "Wybierz grupę pracownika!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxGroup.Focus();
                return;
            }
            // The number of employees is limited by the licence.
            if (mNew && !checkBoxExempt.Checked && Employee.mList.Count >= Expert.mMaxEmployees)
            {
                MessageBox.Show(this, "Osiągnięto maksymalną liczbę pracowników (" + Expert.mMaxEmployees.ToString() + ") dozwoloną przez licencję programu!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A group name that is not on the list makes a new group.
            Group group = null;
            // Uses an exact, case-sensitive match on the trimmed text. If several groups share a
            // name, the last one wins. Typing "A" finds a group named "A", but "a" creates a new
            // group.
            foreach (Group g in mGroups)
                if (g.mName == groupName) group = g;
            if (group == null)
            {
                group = new Group();
                group.mName = groupName;
                // The group is inserted before the employee is inserted or updated, so the group
                // it refers to is already stored.
                group.Insert();
            }
            bool exempt = checkBoxExempt.Checked;

            mEmployee.mSurname = surname;
            mEmployee.mName = name;
            mEmployee.mNumber = number;
            mEmployee.mInfoMain = textBoxInfoMain.Text;
            mEmployee.mInfoAddon = textBoxInfoAddon.Text;
            mEmployee.SetOffice(comboBoxOffice.Text.Trim());

            if (mNew)
            {
                mEmployee.mGroup = group;
                mEmployee.mExempt = exempt;
                mEmployee.Insert();
                AddToGroup(exempt);
            }
            else
            {
                // Membership is rebuilt only when the group or the exempt flag changed. Otherwise
                // the employee already sits in the right lists and only Update runs.
                if (group != mEmployee.mGroup || exempt != mEmployee.mExempt)
                {
                    // RemoveEmployee finds the group through mGroup, so it runs before the change.
                    Group.RemoveEmployee(mEmployee);
                    mEmployee.mGroup = group;
                    mEmployee.mExempt = exempt;
                    AddToGroup(exempt);
                }
                mEmployee.Update();
            }
            // Sorting comes after the names and list membership are final, so a new or renamed
            // employee takes its place in order.
            Employee.Sort();

            // Cards need the employee's id, so they are set after the insert.
            cCard.Set();

            // Like the cards, the photo is written after Insert for a new employee. A photo that
            // was removed leaves mPhoto null here.
            if (mPhotoChanged)
            {
                mEmployee.mPhoto = mPhoto;
                mEmployee.UpdatePhoto();
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Exempt employees are kept only in their group's exempt list, the others also in
        /// Employee.mList, the way Employee.Select loads them.
        /// </summary>
        private void AddToGroup(bool exempt)
        {
            // Remove runs first, so an employee switched to exempt leaves Employee.mList. On the
            // other branch, the IndexOf check keeps an employee that is already listed from being
            // added twice.
            if (exempt)
            {
                Employee.mList.Remove(mEmployee);
                Group.AddExemptEmployee(mEmployee, true);
            }
            else
            {
                if (Employee.mList.IndexOf(mEmployee) == -1) Employee.mList.Add(mEmployee);
                Group.AddEmployee(mEmployee, true);
            }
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
        /// MaxLength 50 limits what can be typed for surname, name, number, group and office.
        /// AcceptButton and CancelButton make Enter run OK and Esc close with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSurname = new System.Windows.Forms.Label();
            this.textBoxSurname = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelNumber = new System.Windows.Forms.Label();
            this.textBoxNumber = new System.Windows.Forms.TextBox();
            this.labelGroup = new System.Windows.Forms.Label();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.labelOffice = new System.Windows.Forms.Label();
            this.comboBoxOffice = new System.Windows.Forms.ComboBox();
            this.labelInfoMain = new System.Windows.Forms.Label();
            this.textBoxInfoMain = new System.Windows.Forms.TextBox();
            this.labelInfoAddon = new System.Windows.Forms.Label();
            this.textBoxInfoAddon = new System.Windows.Forms.TextBox();
            this.checkBoxExempt = new System.Windows.Forms.CheckBox();
            this.labelCards = new System.Windows.Forms.Label();
            this.cCard = new PelviRel.ControlCard();
            this.pictureBoxPhoto = new System.Windows.Forms.PictureBox();
            this.buttonPhotoLoad = new System.Windows.Forms.Button();
            this.buttonPhotoRemove = new System.Windows.Forms.Button();
            this.openFileDialogPhoto = new System.Windows.Forms.OpenFileDialog();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhoto)).BeginInit();
            this.SuspendLayout();
            // labelSurname
            this.labelSurname.Location = new System.Drawing.Point(12, 15);
            this.labelSurname.Name = "labelSurname";
            this.labelSurname.Size = new System.Drawing.Size(80, 13);
            this.labelSurname.Text = "Nazwisko";
            // textBoxSurname
            this.textBoxSurname.Location = new System.Drawing.Point(98, 12);
            this.textBoxSurname.MaxLength = 50;
            this.textBoxSurname.Name = "textBoxSurname";
            this.textBoxSurname.Size = new System.Drawing.Size(235, 20);
            this.textBoxSurname.TabIndex = 0;
            // labelName
            this.labelName.Location = new System.Drawing.Point(12, 41);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(80, 13);
            this.labelName.Text = "Imię";
            // textBoxName
            this.textBoxName.Location = new System.Drawing.Point(98, 38);
            this.textBoxName.MaxLength = 50;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(235, 20);
            this.textBoxName.TabIndex = 1;
            // labelNumber
            this.labelNumber.Location = new System.Drawing.Point(12, 67);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(80, 13);
            this.labelNumber.Text = "Numer";
            // textBoxNumber
            this.textBoxNumber.Location = new System.Drawing.Point(98, 64);
            this.textBoxNumber.MaxLength = 50;
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.Size = new System.Drawing.Size(235, 20);
            this.textBoxNumber.TabIndex = 2;
            // labelGroup
            this.labelGroup.Location = new System.Drawing.Point(12, 94);
            this.labelGroup.Name = "labelGroup";
            this.labelGroup.Size = new System.Drawing.Size(80, 13);
            this.labelGroup.Text = "Grupa";
            // comboBoxGroup
            this.comboBoxGroup.MaxLength = 50;
            this.comboBoxGroup.FormattingEnabled = true;
            this.comboBoxGroup.Location = new System.Drawing.Point(98, 90);
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.Size = new System.Drawing.Size(235, 21);
            this.comboBoxGroup.TabIndex = 3;
            // labelOffice
            this.labelOffice.Location = new System.Drawing.Point(12, 121);
            this.labelOffice.Name = "labelOffice";
            this.labelOffice.Size = new System.Drawing.Size(80, 13);
            this.labelOffice.Text = "Stanowisko";
            // comboBoxOffice
            this.comboBoxOffice.FormattingEnabled = true;
            this.comboBoxOffice.Location = new System.Drawing.Point(98, 117);
            this.comboBoxOffice.MaxLength = 50;
            this.comboBoxOffice.Name = "comboBoxOffice";
            this.comboBoxOffice.Size = new System.Drawing.Size(235, 21);
            this.comboBoxOffice.TabIndex = 4;
            // labelInfoMain
            this.labelInfoMain.Location = new System.Drawing.Point(12, 148);
            this.labelInfoMain.Name = "labelInfoMain";
            this.labelInfoMain.Size = new System.Drawing.Size(80, 13);
            this.labelInfoMain.Text = "Informacje";
            // textBoxInfoMain
            this.textBoxInfoMain.Location = new System.Drawing.Point(98, 145);
            this.textBoxInfoMain.Name = "textBoxInfoMain";
            this.textBoxInfoMain.Size = new System.Drawing.Size(235, 20);
            this.textBoxInfoMain.TabIndex = 5;
            // labelInfoAddon
            this.labelInfoAddon.Location = new System.Drawing.Point(12, 174);
            this.labelInfoAddon.Name = "labelInfoAddon";
            this.labelInfoAddon.Size = new System.Drawing.Size(80, 13);
            this.labelInfoAddon.Text = "Dodatkowe";
            // textBoxInfoAddon
            this.textBoxInfoAddon.Location = new System.Drawing.Point(98, 171);
            this.textBoxInfoAddon.Name = "textBoxInfoAddon";
            this.textBoxInfoAddon.Size = new System.Drawing.Size(235, 20);
            this.textBoxInfoAddon.TabIndex = 6;
            // checkBoxExempt
            this.checkBoxExempt.AutoSize = true;
            this.checkBoxExempt.Location = new System.Drawing.Point(98, 197);
            this.checkBoxExempt.Name = "checkBoxExempt";
            this.checkBoxExempt.Size = new System.Drawing.Size(75, 17);
            this.checkBoxExempt.TabIndex = 7;
            this.checkBoxExempt.Text = "Zwolniony";
            this.checkBoxExempt.UseVisualStyleBackColor = true;
            // labelCards
            this.labelCards.Location = new System.Drawing.Point(12, 224);
            this.labelCards.Name = "labelCards";
            this.labelCards.Size = new System.Drawing.Size(80, 13);
            this.labelCards.Text = "Karty";
            // cCard
            this.cCard.Location = new System.Drawing.Point(98, 222);
            this.cCard.Name = "cCard";
            this.cCard.Size = new System.Drawing.Size(235, 56);
            this.cCard.TabIndex = 8;
            // pictureBoxPhoto
            this.pictureBoxPhoto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxPhoto.Location = new System.Drawing.Point(345, 12);
            this.pictureBoxPhoto.Name = "pictureBoxPhoto";
            this.pictureBoxPhoto.Size = new System.Drawing.Size(150, 180);
            this.pictureBoxPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxPhoto.TabStop = false;
            // buttonPhotoLoad
            this.buttonPhotoLoad.Location = new System.Drawing.Point(345, 197);
            this.buttonPhotoLoad.Name = "buttonPhotoLoad";
            this.buttonPhotoLoad.Size = new System.Drawing.Size(72, 23);
            this.buttonPhotoLoad.TabIndex = 9;
            this.buttonPhotoLoad.Text = "Zdjęcie...";
            this.buttonPhotoLoad.UseVisualStyleBackColor = true;
            this.buttonPhotoLoad.Click += new System.EventHandler(this.buttonPhotoLoad_Click);
            // buttonPhotoRemove
            this.buttonPhotoRemove.Location = new System.Drawing.Point(423, 197);
            this.buttonPhotoRemove.Name = "buttonPhotoRemove";
            this.buttonPhotoRemove.Size = new System.Drawing.Size(72, 23);
            this.buttonPhotoRemove.TabIndex = 10;
            this.buttonPhotoRemove.Text = "Usuń";
            this.buttonPhotoRemove.UseVisualStyleBackColor = true;
            this.buttonPhotoRemove.Click += new System.EventHandler(this.buttonPhotoRemove_Click);
            // openFileDialogPhoto
            this.openFileDialogPhoto.Filter = "Zdjęcia (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp";
            this.openFileDialogPhoto.Title = "Wybierz zdjęcie";
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(380, 290);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 11;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 290);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormEmployee
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(507, 325);
            this.Controls.Add(this.labelSurname);
            this.Controls.Add(this.textBoxSurname);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.textBoxNumber);
            this.Controls.Add(this.labelGroup);
            this.Controls.Add(this.comboBoxGroup);
            this.Controls.Add(this.labelOffice);
            this.Controls.Add(this.comboBoxOffice);
            this.Controls.Add(this.labelInfoMain);
            this.Controls.Add(this.textBoxInfoMain);
            this.Controls.Add(this.labelInfoAddon);
            this.Controls.Add(this.textBoxInfoAddon);
            this.Controls.Add(this.checkBoxExempt);
            this.Controls.Add(this.labelCards);
            this.Controls.Add(this.cCard);
            this.Controls.Add(this.pictureBoxPhoto);
            this.Controls.Add(this.buttonPhotoLoad);
            this.Controls.Add(this.buttonPhotoRemove);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEmployee";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.FormEmployee_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhoto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
