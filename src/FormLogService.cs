/*
 * Lists entries of the Application event log whose source equals Service.mName, walking backwards
 * from the last entry. SetShow refills the list on every call, but restores the saved form data
 * and shows the window modeless over the main form only when it is hidden. Ok stores the form data
 * and hides the window, so the same instance is reused.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Service information: the entries the program's service wrote to the system event log
    /// (log "Application", source Service.mName), newest first.
    /// </summary>
    public class FormLogService : Form
    {
        private Button buttonRefresh;
        private Button buttonOk;
        private ListView listView;
        private ColumnHeader columnHeaderDateTime;
        private ColumnHeader columnHeaderInfo;

        public FormLogService()
        {
            InitializeComponent();
        }

        public void SetShow()
        {
            Fill();
            // An already visible window is only refilled.
            if (Visible == true) return;
            FormData.Get(this);
            Show(FormMain.mInstance);
        }

        private void Fill()
        {
            listView.Items.Clear();
            try
            {
                using (EventLog log = new EventLog("Application"))
                    for (int i = log.Entries.Count - 1; i >= 0 && listView.Items.Count < 1000; i--)
                    {
                        EventLogEntry entry = log.Entries[i];
                        if (entry.Source != Service.mName) continue;
                        ListViewItem item = new ListViewItem(entry.TimeGenerated.ToString());
                        item.SubItems.Add(entry.Message);
                        listView.Items.Add(item);
                    }
            }
            catch (Exception e)
            {
                // A read failure becomes a single row with the exception text instead of an empty
                // list.
                listView.Items.Add(new ListViewItem(new string[] { DateTime.Now.ToString(), "Nie można odczytać dziennika usługi: " + e.Message }));
            }
            // Covers a log with no entries from the service; after a failure the error row already
            // fills the list.
            if (listView.Items.Count == 0)
                listView.Items.Add(new ListViewItem(new string[] { DateTime.Now.ToString(), "Brak informacji z usługi." }));
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            Fill();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            FormData.Set(this);
            Hide();
        }

        private void InitializeComponent()
        {
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderInfo = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // buttonRefresh
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRefresh.Location = new System.Drawing.Point(12, 323);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(100, 23);
            this.buttonRefresh.TabIndex = 5;
            this.buttonRefresh.Text = "Odśwież";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // buttonOk
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
            // FormLogService
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 358);
            this.ControlBox = false;
            this.Controls.Add(this.listView);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonOk);
            this.Name = "FormLogService";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Informacja usługi";
            this.ResumeLayout(false);
        }
    }
}
