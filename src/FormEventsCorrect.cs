/*
 * Loads the registrations of a date range into a list and overwrites the type of the selected
 * ones. Show passes the range to Event.Select and builds one row per entry of Event.mList, keeping
 * each Event in its row's Tag. Correct reads those Tags back, changes each Event, calls its Update
 * and refreshes only the type cell. A Show must therefore come before any correction, and the
 * combo box index is used directly as the type number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Service correction of work-time registrations: shows the registrations of a period and sets
    /// the type (entry, exit, business exit) of the selected ones. The first correction keeps the
    /// registered type in CorType and marks the registration corrected in Status.
    /// </summary>
    public class FormEventsCorrect : Form
    {
        private Label labelFrom;
        private DateTimePicker dateTimePickerFrom;
        private Label labelTo;
        private DateTimePicker dateTimePickerTo;
        private Button buttonShow;
        private ListView listView;
        private ColumnHeader columnHeaderDateTime;
        private ColumnHeader columnHeaderCard;
        private ColumnHeader columnHeaderEmployee;
        private ColumnHeader columnHeaderType;
        private Label labelType;
        private ComboBox comboBoxType;
        private Button buttonCorrect;
        private Button buttonClose;
        private System.ComponentModel.IContainer components = null;

        public FormEventsCorrect()
        {
            InitializeComponent();
            dateTimePickerFrom.Value = DateTime.Today;
            dateTimePickerTo.Value = DateTime.Today;
            // Items are added for types 0, 1 and 2 in that order, so a selected index equals the
            // type code written in buttonCorrect_Click.
            for (int type = 0; type < 3; type++)
                comboBoxType.Items.Add(Event.GetName(type));
        }

        private void buttonShow_Click(object sender, EventArgs e)
        {
            // Date drops the time part, so the check and the query work on whole days; equal dates
            // give a one-day period.
            DateTime from = dateTimePickerFrom.Value.Date;
            DateTime to = dateTimePickerTo.Value.Date;
            if (from > to)
            {
                MessageBox.Show(this, "Data początkowa nie może być późniejsza niż końcowa!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Cursor = Cursors.WaitCursor;
            // The whole last day is included.
            Event.Select(from, to.AddDays(1).AddSeconds(-1));
            // Rows come from Event.mList as Select left it; BeginUpdate and EndUpdate stop the
            // control from redrawing after every added row.
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (Event evt in Event.mList)
            {
                ListViewItem item = new ListViewItem(evt.mDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // The card number is shown as unpadded uppercase hex, e.g. 255 becomes FF.
                item.SubItems.Add(evt.mCardNumber.ToString("X"));
                item.SubItems.Add(Employee.GetFullName(evt.mEmployee));
                item.SubItems.Add(Event.GetName(evt.mType));
                // The Event itself rides in Tag, so buttonCorrect_Click can change and save it
                // without searching for it.
                item.Tag = evt;
                listView.Items.Add(item);
            }
            listView.EndUpdate();
            Cursor = Cursors.Default;
        }

        private void buttonCorrect_Click(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Zaznacz rejestracje do poprawienia!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (comboBoxType.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Wybierz rodzaj rejestracji!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBoxType.Focus();
                return;
            }
            int type = comboBoxType.SelectedIndex;
            foreach (ListViewItem item in listView.SelectedItems)
            {
                Event evt = (Event)item.Tag;
                // Rows that already have the chosen type are skipped, so their Status and CorType
                // stay as they are.
                if (evt.mType == type) continue;
                // CorType is filled only while Status is 0, so it keeps the registered type: type
                // 0 corrected to 1 and then to 2 still has 0 in CorType.
                if (evt.mStatus == 0) evt.mCorType = evt.mType;
                evt.mType = type;
                evt.mStatus = 1;
                evt.Update();
                // Index 3 is the type cell, the fourth value added to the row in buttonShow_Click.
                item.SubItems[3].Text = Event.GetName(evt.mType);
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

        private void InitializeComponent()
        {
            this.labelFrom = new System.Windows.Forms.Label();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.labelTo = new System.Windows.Forms.Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.buttonShow = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCard = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEmployee = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.labelType = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonCorrect = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelFrom
            this.labelFrom.Location = new System.Drawing.Point(12, 16);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(25, 13);
            this.labelFrom.Text = "Od";
            // dateTimePickerFrom
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(40, 12);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(100, 20);
            this.dateTimePickerFrom.TabIndex = 0;
            // labelTo
            this.labelTo.Location = new System.Drawing.Point(150, 16);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(25, 13);
            this.labelTo.Text = "Do";
            // dateTimePickerTo
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerTo.Location = new System.Drawing.Point(178, 12);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(100, 20);
            this.dateTimePickerTo.TabIndex = 1;
            // buttonShow
            this.buttonShow.Location = new System.Drawing.Point(290, 11);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(100, 23);
            this.buttonShow.TabIndex = 2;
            this.buttonShow.Text = "Pokaż";
            this.buttonShow.UseVisualStyleBackColor = true;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // listView
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDateTime,
            this.columnHeaderCard,
            this.columnHeaderEmployee,
            this.columnHeaderType});
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(12, 44);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(560, 300);
            this.listView.TabIndex = 3;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // columnHeaderDateTime
            this.columnHeaderDateTime.Text = "Data";
            this.columnHeaderDateTime.Width = 130;
            // columnHeaderCard
            this.columnHeaderCard.Text = "Karta";
            this.columnHeaderCard.Width = 100;
            // columnHeaderEmployee
            this.columnHeaderEmployee.Text = "Pracownik";
            this.columnHeaderEmployee.Width = 180;
            // columnHeaderType
            this.columnHeaderType.Text = "Rodzaj";
            this.columnHeaderType.Width = 120;
            // labelType
            this.labelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelType.Location = new System.Drawing.Point(12, 359);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(50, 13);
            this.labelType.Text = "Rodzaj";
            // comboBoxType
            this.comboBoxType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Location = new System.Drawing.Point(68, 355);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(150, 21);
            this.comboBoxType.TabIndex = 4;
            // buttonCorrect
            this.buttonCorrect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCorrect.Location = new System.Drawing.Point(228, 354);
            this.buttonCorrect.Name = "buttonCorrect";
            this.buttonCorrect.Size = new System.Drawing.Size(115, 23);
            this.buttonCorrect.TabIndex = 5;
            this.buttonCorrect.Text = "Popraw";
            this.buttonCorrect.UseVisualStyleBackColor = true;
            this.buttonCorrect.Click += new System.EventHandler(this.buttonCorrect_Click);
            // buttonClose
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonClose.Location = new System.Drawing.Point(457, 354);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(115, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Zamknij";
            this.buttonClose.UseVisualStyleBackColor = true;
            // FormEventsCorrect
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(584, 389);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.dateTimePickerTo);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.buttonCorrect);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "FormEventsCorrect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Korekta rejestracji";
            this.ResumeLayout(false);
        }
    }
}
