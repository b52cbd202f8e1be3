/*
 * Dialog choosing the page orientation of the template in the owning FormTemplate; the choice is
 * applied through SetOrientation when OK is pressed.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
    public partial class FormTemplateSettings : Form
    {
        private FormTemplate mForm;

        public FormTemplateSettings(FormTemplate form)
        {
            InitializeComponent();
            mForm = form;
            // The designer checks the vertical option by default, so only the horizontal case is
            // set here; checking one radio button unchecks the other in its group box.
            if (mForm.mTemplate.mPageOrientation == PageOrientation.Horizontal)
                radioButtonPageHorizontal.Checked = true;
        }

        private void FormTemplateSettings_Load(object sender, EventArgs e)
        {
            FormData.Get(this);
        }

        private void FormTemplateSettings_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                    Helper.PrintScreen();
                    break;
            }
        }

        private void FormTemplateSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormData.Set(this);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            mForm.SetOrientation(radioButtonPageHorizontal.Checked ?
                PageOrientation.Horizontal : PageOrientation.Vertical);
            this.DialogResult = DialogResult.OK;
        }
    }
}
