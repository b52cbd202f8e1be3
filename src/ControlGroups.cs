/*
 * Lists Group.mList in a list box and lets the user add, rename or remove the group named in the
 * text box. Each change is written through the group's Insert, Update or Delete, and the list is
 * then refilled from Group.mList with the touched group selected again. SetButtons enables each
 * action from the trimmed name and the current selection, and CheckName stops an empty or clashing
 * name before anything is written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Settings page of the employee groups: add, rename and remove. The other screens notice the
    /// change through Group.mUpdated.
    /// </summary>
    public class ControlGroups : ControlModule
    {
        private ListBox listBoxGroups;
        private Label labelName;
        private TextBox textBoxName;
        private Button buttonAdd;
        private Button buttonRename;
        private Button buttonRemove;

        /// <summary>
        /// Value of Group.mUpdated at the last Fill. It starts at -1, so unless Group.mUpdated is
        /// -1 the first ShowModule fills the list.
        /// </summary>
        private long mGroupUpdated = -1;

        public ControlGroups()
        {
            InitializeComponent();

            mName = "Groups";
            mTitle = "Grupy";
            mHelpTopicId = "20";
        }

        public override void ShowModule()
        {
            base.ShowModule();
            FormMain.mInstance.SetModule(this);
            FormMain.mInstance.toolStripModulePrint.Enabled = false;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;
            // An unchanged counter skips the refill, which keeps the user's selection and typed
            // name between visits.
            if (mGroupUpdated != Group.mUpdated) Fill(null);
        }

        private void Fill(Group select)
        {
            // Taken after this page's own Insert, Update or Delete, so its own change does not
            // force another refill on the next show.
            mGroupUpdated = Group.mUpdated;
            listBoxGroups.BeginUpdate();
            listBoxGroups.Items.Clear();
            foreach (Group group in Group.mList) listBoxGroups.Items.Add(group.mName);
            listBoxGroups.EndUpdate();
            // List positions match Group.mList because items are added in its order. A group that
            // is no longer listed gives IndexOf -1, which clears the selection. Selecting an entry
            // also copies its name into the text box through SelectedIndexChanged.
            listBoxGroups.SelectedIndex = select != null ? Group.mList.IndexOf(select) : -1;
            SetButtons();
        }

        private Group GetSelected()
        {
            int index = listBoxGroups.SelectedIndex;
            // The bounds check returns null when nothing is selected.
            return index >= 0 && index < Group.mList.Count ? Group.mList[index] : null;
        }

        private void SetButtons()
        {
            string name = textBoxName.Text.Trim();
            Group group = GetSelected();
            buttonAdd.Enabled = name != "";
            // The comparison is exact, so a change of case alone, e.g. "abc" to "Abc", enables
            // Rename, and CheckName lets it pass.
            buttonRename.Enabled = group != null && name != "" && name != group.mName;
            buttonRemove.Enabled = group != null;
        }

        /// <summary>
        /// A group name must be given and must not be taken, nor be one of the names of the
        /// all-employees and exempt entries.
        /// </summary>
        private bool CheckName(string name, Group group)
        {
            if (name == "")
            {
                MessageBox.Show(this, "Podaj nazwę grupy!", "Grupy", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The comparisons ignore case, so "ABC" clashes with "abc".
            bool taken = string.Compare(name, Group.mAny.mName, true) == 0 || string.Compare(name, Group.mExempt.mName, true) == 0;
            foreach (Group g in Group.mList)
                if (g != group && string.Compare(g.mName, name, true) == 0) taken = true;
            if (taken)
            {
                MessageBox.Show(this, "Grupa o nazwie \"" + name + "\" już istnieje!", "Grupy", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string name = textBoxName.Text.Trim();
            if (!CheckName(name, null)) return;
            Group group = new Group();
            group.mName = name;
            group.Insert();
            // Clearing the box runs SetButtons, and the Fill that follows selects the new group,
            // whose name the selection handler writes back into the box.
            textBoxName.Text = "";
            Fill(group);
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            Group group = GetSelected();
            string name = textBoxName.Text.Trim();
            if (group == null || !CheckName(name, group)) return;
            group.mName = name;
            group.Update();
            Fill(group);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            Group group = GetSelected();
            if (group == null) return;
            string question = "Czy na pewno chcesz usunąć grupę \"" + group.mName + "\"?";
            // The warning gives the number of employees still in the group.
            if (group.mEmployees.Count > 0) question += "\nPracownicy tej grupy (" + group.mEmployees.Count + ") nie będą przypisani do żadnej grupy.";
            if (MessageBox.Show(this, question, "Grupy", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            group.Delete();
            textBoxName.Text = "";
            // With no selection and an empty box, SetButtons disables all three buttons.
            Fill(null);
        }

        private void listBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            Group group = GetSelected();
            // With no selection, the typed text is kept.
            if (group != null) textBoxName.Text = group.mName;
            SetButtons();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// The list stretches with the page height, and names are capped at 50 characters by the
        /// text box.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxGroups = new ListBox();
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.buttonAdd = new Button();
            this.buttonRename = new Button();
            this.buttonRemove = new Button();
            this.SuspendLayout();
            // 
            // listBoxGroups
            // 
            this.listBoxGroups.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBoxGroups.IntegralHeight = false;
            this.listBoxGroups.Location = new Point(8, 8);
            this.listBoxGroups.Name = "listBoxGroups";
            this.listBoxGroups.Size = new Size(250, 258);
            this.listBoxGroups.TabIndex = 0;
            this.listBoxGroups.SelectedIndexChanged += new EventHandler(this.listBoxGroups_SelectedIndexChanged);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(270, 11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(40, 13);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Nazwa";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new Point(270, 28);
            this.textBoxName.MaxLength = 50;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(220, 20);
            this.textBoxName.TabIndex = 2;
            this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new Point(270, 58);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(220, 25);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Dodaj grupę";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Location = new Point(270, 89);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new Size(220, 25);
            this.buttonRename.TabIndex = 4;
            this.buttonRename.Text = "Zmień nazwę";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new EventHandler(this.buttonRename_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new Point(270, 120);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(220, 25);
            this.buttonRemove.TabIndex = 5;
            this.buttonRemove.Text = "Usuń grupę";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // ControlGroups
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listBoxGroups);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRename);
            this.Controls.Add(this.buttonRemove);
            this.Name = "ControlGroups";
            this.Size = new Size(626, 274);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
