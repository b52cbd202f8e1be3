/*
 * Lets the user build one day's list of time periods with two time pickers; the list box holds
 * them as strings and is their only store. The constructor parses the incoming zone into that list
 * and GetData joins it back, so the zone goes in and comes out in the same "HH:mm-HH:mm" form.
 * Periods stay in the order they were entered and are neither sorted nor merged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Edits the zone of one day: a list of periods "HH:mm-HH:mm", kept comma-separated the way
    /// TimeZone.Info splits them. A period must not end before it begins, and the zone needs at
    /// least one period (an empty zone is set with "Ustaw pustą").
    /// </summary>
    public class FormTimeZone : Form
    {
        private Label labelFrom;
        private DateTimePicker dateTimePickerFrom;
        private Label labelTo;
        private DateTimePicker dateTimePickerTo;
        private Button buttonAdd;
        private ListBox listBox;
        private Button buttonRemove;
        private Button buttonOk;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormTimeZone(string zone)
        {
            InitializeComponent();
            DateTime today = DateTime.Today;
            // The pickers start at 08:00 and 16:00; the date part is ignored everywhere.
            dateTimePickerFrom.Value = today.AddHours(8);
            dateTimePickerTo.Value = today.AddHours(16);
            // Null counts as empty, empty pieces between commas are dropped, and a piece that
            // ParsePeriod rejects is skipped without a message; e.g. "8:00-12:00,,bad" yields only
            // "08:00-12:00".
            foreach (string period in (zone ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DateTime from, to;
                if (ParsePeriod(period, out from, out to)) listBox.Items.Add(Period(from, to));
            }
        }

        /// <summary>
        /// The zone as the controllers take it, e.g. "08:00-12:00,13:00-16:00".
        /// </summary>
        public string GetData()
        {
            List<string> periods = new List<string>();
            foreach (object item in listBox.Items) periods.Add((string)item);
            // Joins in list order; an empty list gives an empty string.
            return string.Join(",", periods.ToArray());
        }

        private static string Period(DateTime from, DateTime to)
        {
            // The invariant culture keeps ':' as the separator whatever the system locale.
            return from.ToString("HH:mm", CultureInfo.InvariantCulture) + "-" + to.ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        private static bool ParsePeriod(string period, out DateTime from, out DateTime to)
        {
            from = to = DateTime.MinValue;
            // A piece needs exactly one '-'; "H:mm" takes one- or two-digit hours, e.g. " 9:05 -
            // 17:30 " parses after trimming.
            string[] times = period.Trim().Split('-');
            return times.Length == 2
                && DateTime.TryParseExact(times[0].Trim(), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out from)
                && DateTime.TryParseExact(times[1].Trim(), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out to);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Compared as minutes since midnight: 16:30 gives 990 and 08:00 gives 480, so
            // 16:30-08:00 is refused while 10:00-10:00 passes.
            DateTime from = dateTimePickerFrom.Value;
            DateTime to = dateTimePickerTo.Value;
            // Only the time of day counts.
            if (from.TimeOfDay.Hours * 60 + from.TimeOfDay.Minutes > to.TimeOfDay.Hours * 60 + to.TimeOfDay.Minutes)
            {
                MessageBox.Show(this, "Godzina początkowa nie może być późniejsza niż końcowa!", "Strefa czasowa", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dateTimePickerFrom.Focus();
                return;
            }
            string period = Period(from, to);
            // A period already listed with the same text is not added twice.
            if (listBox.Items.IndexOf(period) == -1) listBox.Items.Add(period);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected.
            if (listBox.SelectedIndex != -1) listBox.Items.RemoveAt(listBox.SelectedIndex);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // OK has no DialogResult of its own, so the dialog closes only when this check passes.
            if (listBox.Items.Count == 0)
            {
                MessageBox.Show(this, "Dodaj co najmniej jeden przedział czasu!", "Strefa czasowa", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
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
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listBox = new System.Windows.Forms.ListBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelFrom
            this.labelFrom.Location = new System.Drawing.Point(12, 16);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new System.Drawing.Size(25, 13);
            this.labelFrom.Text = "Od";
            // dateTimePickerFrom
            this.dateTimePickerFrom.CustomFormat = "HH:mm";
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(40, 12);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.ShowUpDown = true;
            this.dateTimePickerFrom.Size = new System.Drawing.Size(65, 20);
            this.dateTimePickerFrom.TabIndex = 0;
            // labelTo
            this.labelTo.Location = new System.Drawing.Point(112, 16);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(25, 13);
            this.labelTo.Text = "Do";
            // dateTimePickerTo
            this.dateTimePickerTo.CustomFormat = "HH:mm";
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTo.Location = new System.Drawing.Point(140, 12);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.ShowUpDown = true;
            this.dateTimePickerTo.Size = new System.Drawing.Size(65, 20);
            this.dateTimePickerTo.TabIndex = 1;
            // buttonAdd
            this.buttonAdd.Location = new System.Drawing.Point(215, 11);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Dodaj";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // listBox
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(12, 44);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(193, 95);
            this.listBox.TabIndex = 3;
            // buttonRemove
            this.buttonRemove.Location = new System.Drawing.Point(215, 44);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Usuń";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // buttonOk
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(175, 152);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 152);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(115, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormTimeZone
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(302, 187);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.dateTimePickerTo);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTimeZone";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Strefa czasowa";
            this.ResumeLayout(false);
        }
    }
}
