using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public delegate void EventGroupSelect(object sender, Group group);

    /// <summary>
    /// Group chooser of the employee, access and event screens: the screen's group button opens
    /// this list under it; picking a group puts its name on the button and raises EventSelect, on
    /// which the screen fills its table. The first entry (Group.mAny) stands for all employees;
    /// the exempt ones (Group.mExempt) are listed only where Init asks for them.
    /// </summary>
    public class ControlGroup : UserControl
    {
        private ListBox listBox;

        /// <summary>
        /// Group shown by the screen; null until one is picked (Select then picks the first).
        /// </summary>
        public Group mSelected = null;
        public EventGroupSelect EventSelect = null;

        private Control mParent = null;
        private Button mButton = null;
        private bool mExempt = false;
        private List<Group> mGroups = new List<Group>();
        /// <summary>
        /// When the list last closed on losing the focus; a click on the group button closes the
        /// list that way first, and that click must not open it again.
        /// </summary>
        private DateTime mClosed = DateTime.MinValue;

        public ControlGroup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.listBox = new ListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Dock = DockStyle.Fill;
            this.listBox.IntegralHeight = false;
            this.listBox.Name = "listBox";
            this.listBox.TabIndex = 0;
            this.listBox.MouseClick += new MouseEventHandler(this.listBox_MouseClick);
            this.listBox.KeyDown += new KeyEventHandler(this.listBox_KeyDown);
            this.listBox.Leave += new EventHandler(this.listBox_Leave);
            // 
            // ControlGroup
            // 
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.listBox);
            this.Name = "ControlGroup";
            this.Size = new Size(180, 200);
            this.Visible = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Ties the list to the screen and its group button; exempt adds the exempt employees'
        /// entry.
        /// </summary>
        public void Init(Control parent, Button button, bool exempt = false)
        {
            mParent = parent;
            mButton = button;
            mExempt = exempt;
            Visible = false;
            mParent.Controls.Add(this);
            mButton.Click += new EventHandler(buttonGroup_Click);
            mButton.Text = "";
        }

        /// <summary>
        /// Fills the list with the groups as they are now, keeping the selected group while it is
        /// still there.
        /// </summary>
        public void Fill()
        {
            mGroups.Clear();
            mGroups.Add(Group.mAny);
            foreach (Group group in Group.mList) mGroups.Add(group);
            if (mExempt) mGroups.Add(Group.mExempt);

            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (Group group in mGroups) listBox.Items.Add(group.mName);
            listBox.EndUpdate();

            if (mSelected != null && !mGroups.Contains(mSelected)) mSelected = null;
            ShowSelected();
        }

        /// <summary>
        /// Takes in changed groups (added, renamed, removed); a screen whose group was removed is
        /// moved to the first entry.
        /// </summary>
        public void UpdateData()
        {
            Group selected = mSelected;
            Fill();
            if (selected != null && mSelected == null) Select(Group.mAny);
        }

        /// <summary>
        /// Leaves no group selected, until Select or the user picks one.
        /// </summary>
        public void ClearSelecion()
        {
            mSelected = null;
            ShowSelected();
        }

        /// <summary>
        /// With no group selected, selects the first entry (all employees) and raises EventSelect;
        /// otherwise only shows the selected one.
        /// </summary>
        public new void Select()
        {
            if (mSelected == null) Select(Group.mAny);
            else ShowSelected();
        }

        /// <summary>
        /// Selects the group (the first entry when it is not listed) and raises EventSelect.
        /// </summary>
        public void Select(Group group)
        {
            if (mGroups.Count == 0) Fill();
            if (group == null || !mGroups.Contains(group)) group = mGroups[0];
            mSelected = group;
            ShowSelected();
            if (EventSelect != null) EventSelect(this, group);
        }

        private void ShowSelected()
        {
            int index = mSelected != null ? mGroups.IndexOf(mSelected) : -1;
            listBox.SelectedIndex = index;
            if (mButton != null) mButton.Text = mSelected != null ? mSelected.mName : "";
        }

        private void buttonGroup_Click(object sender, EventArgs e)
        {
            if (Visible)
            {
                Visible = false;
                return;
            }
            if ((DateTime.Now - mClosed).TotalMilliseconds < 300) return;
            if (mGroups.Count == 0) Fill();
            // Opens under the button, as wide as it, as tall as the entries need and the screen
            // allows.
            int height = Math.Max(listBox.ItemHeight, mGroups.Count * listBox.ItemHeight) + 4;
            int top = mButton.Bottom;
            height = Math.Max(listBox.ItemHeight * 3, Math.Min(height, mParent.ClientSize.Height - top - 4));
            Bounds = new Rectangle(mButton.Left, top, Math.Max(mButton.Width, 180), height);
            ShowSelected();
            BringToFront();
            Visible = true;
            listBox.Focus();
        }

        private void Pick()
        {
            int index = listBox.SelectedIndex;
            Visible = false;
            if (index >= 0 && index < mGroups.Count) Select(mGroups[index]);
        }

        private void listBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (listBox.IndexFromPoint(e.Location) != ListBox.NoMatches) Pick();
        }

        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                Pick();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Visible = false;
                ShowSelected();
            }
        }

        private void listBox_Leave(object sender, EventArgs e)
        {
            if (!Visible) return;
            Visible = false;
            mClosed = DateTime.Now;
        }
    }
}
