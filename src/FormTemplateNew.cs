/*
 * Dialog creating a new template for the module held in the menu item's Tag, either empty or
 * copied from a template listed under that menu. On OK the result is left in mTemplate for the
 * caller to read.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
    public partial class FormTemplateNew : Form
    {
        public Template mTemplate = null;
        private ControlModule mModule;

        public FormTemplateNew(ToolStripMenuItem menuItemTemplate)
        {
            InitializeComponent();
            mModule = (ControlModule)menuItemTemplate.Tag;            
            // Entries from index 2 on are listed as templates to copy; each node keeps the entry's
            // Tag, which OK passes to Template.Load.
            for (int i = 2; i < menuItemTemplate.DropDownItems.Count; i++)
            {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)menuItemTemplate.DropDownItems[i];                
                TreeNode node = new TreeNode(menuItem.Text);
                node.Tag = menuItem.Tag;
                treeView.Nodes.Add(node);
            }
        }

        private void FormTemplateNew_Load(object sender, EventArgs e)
        {
            // With no templates the copy option is disabled; otherwise the first node is selected
            // so the copy path has a SelectedNode.
            if (treeView.Nodes.Count == 0)
                radioButtonCopyFromExist.Enabled = false;
            else
                treeView.SelectedNode = treeView.Nodes[0];
            FormData.Get(this);
        }

        private void FormTemplateNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormData.Set(this);
        }

        private void FormTemplateNew_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                    Helper.PrintScreen();
                    break;
            }
        }

        private void radioButtonCopyFromExist_CheckedChanged(object sender, EventArgs e)
        {
            treeView.Enabled = radioButtonCopyFromExist.Checked;
            if (radioButtonCopyFromExist.Checked)
                treeView.Focus();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            mTemplate = new Template(mModule);
            if (radioButtonCopyFromExist.Checked)
            {
                mTemplate.Load(treeView.SelectedNode.Tag.ToString());
                // The copied settings stay, but the new template gets no file name of its own yet.
                mTemplate.mFilename = "";
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
