/*
 * Shows a newest-first list of timestamped text entries that other code appends through Add, from
 * any thread. Show and Hide replace the base methods and pass the form to FormData on each
 * visibility change. They toggle Visible instead of closing, so one instance can be reopened. The
 * checkbox forwards its state to Log.SetDebug, and F9 calls Helper.PrintScreen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public class FormLog : Form
    {
        private Button buttonClear;
        private Button buttonOk;
        private ListView listView;
        private ColumnHeader columnHeaderDateTime;
        private ColumnHeader columnHeaderInfo;
        private CheckBox checkBoxServiceDebug;
        private System.ComponentModel.IContainer components = null;

        public FormLog()
        {
            InitializeComponent();
        }

        private void FormLog_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                    Helper.PrintScreen();
                    break;
            }
        }

        /// <summary>
        /// Declared with new, so it runs only when called through a FormLog reference; the early
        /// return keeps FormData.Get from running when the form is already showing.
        /// </summary>
        public new void Show()
        {
            if (Visible == true) return;
            FormData.Get(this);
            Visible = true;
        }

        public new void Hide()
        {
            if (Visible == false) return;
            FormData.Set(this);
            Visible = false;
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Czy na pewno chcesz wyczyścić raport?",
                "Raport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                listView.Items.Clear();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Static, so all FormLog instances share one lock.
        /// </summary>
        private static object mLock = new object();

        public void Add(string info)
        {
            // When called off the UI thread, Add re-invokes itself synchronously on the form's
            // thread and returns, so the ListView is touched only there.
            if (InvokeRequired)
            {
                Invoke(new EventCallbackString(Add), info);
                return;
            }
            lock (mLock)
            {
                ListViewItem item = new ListViewItem(DateTime.Now.ToString());
                item.SubItems.Add(info);
                // Keeps at most 1001 rows: at 1000 rows nothing is removed and the insert makes
                // 1001; from then on each call drops the bottom (oldest) row before inserting the
                // new one at the top.
                if (listView.Items.Count > 1000) listView.Items.RemoveAt(listView.Items.Count - 1);
                listView.Items.Insert(0, item);
            }
        }

        private void checkBoxServiceDebug_CheckedChanged(object sender, EventArgs e)
        {
            Log.SetDebug(checkBoxServiceDebug.Checked);
        }

        /// <summary> Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLog));
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderInfo = new System.Windows.Forms.ColumnHeader();
            this.checkBoxServiceDebug = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // buttonClear
            this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClear.Location = new System.Drawing.Point(12, 323);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(100, 23);
            this.buttonClear.TabIndex = 5;
            this.buttonClear.Text = "Wyczyść";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // buttonOk
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(598, 323);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // listView
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.BackColor = System.Drawing.SystemColors.Control;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDateTime,
            this.columnHeaderInfo});
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(12, 12);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(701, 305);
            this.listView.TabIndex = 6;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // columnHeaderDateTime
            this.columnHeaderDateTime.Text = "Data";
            this.columnHeaderDateTime.Width = 121;
            // columnHeaderInfo
            this.columnHeaderInfo.Text = "Informacja";
            this.columnHeaderInfo.Width = 540;
            // checkBoxServiceDebug
            this.checkBoxServiceDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxServiceDebug.AutoSize = true;
            this.checkBoxServiceDebug.Location = new System.Drawing.Point(118, 327);
            this.checkBoxServiceDebug.Name = "checkBoxServiceDebug";
            this.checkBoxServiceDebug.Size = new System.Drawing.Size(128, 17);
            this.checkBoxServiceDebug.TabIndex = 7;
            this.checkBoxServiceDebug.Text = "Uruchom tryb testowy";
            this.checkBoxServiceDebug.UseVisualStyleBackColor = true;
            this.checkBoxServiceDebug.CheckedChanged += new System.EventHandler(this.checkBoxServiceDebug_CheckedChanged);
            // FormLog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 358);
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxServiceDebug);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonOk);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Informacja serwisowa";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormLog_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
