/*
 * Keeps a combo box of named periods and two date pickers in step. Choosing a period runs
 * SetPeriod, which works out both dates from today and writes them while mSetting is set, so the
 * pickers' ValueChanged handler ignores those writes. A date changed by hand goes through
 * dateTimePicker_ValueChanged, which moves the other date so that From never passes To, and then
 * selects the last period. SetPeriod returns for that index without touching the dates. The
 * constructor fills the list before selecting index 0, and that selection fills both dates with
 * today.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Period chooser of the event and log screens: a named period (today, this week, …) sets the
    /// two dates; changing a date by hand makes the period "Dowolny". From and To are whole days;
    /// the screens extend To to its last second themselves.
    /// </summary>
    public class ControlPeriod : UserControl
    {
        private ComboBox comboBoxPeriod;
        private Label labelFrom;
        private DateTimePicker dateTimePickerFrom;
        private Label labelTo;
        private DateTimePicker dateTimePickerTo;

        private static string[] mPeriods = new string[]
        {
            "Dzisiaj", "Wczoraj", "Bieżący tydzień", "Poprzedni tydzień", "Bieżący miesiąc", "Poprzedni miesiąc", "Bieżący rok", "Dowolny"
        };
        /// <summary>
        /// True while the control itself writes the pickers or the combo box, so the handlers those
        /// writes raise do nothing.
        /// </summary>
        private bool mSetting = false;

        public ControlPeriod()
        {
            InitializeComponent();
            comboBoxPeriod.Items.AddRange(mPeriods);
            comboBoxPeriod.SelectedIndex = 0;
        }

        /// <summary>
        /// Name of the chosen period, e.g. "Bieżący miesiąc".
        /// </summary>
        public string Period
        {
            get { return comboBoxPeriod.Text; }
        }

        public DateTime From
        {
            get { return dateTimePickerFrom.Value.Date; }
        }

        public DateTime To
        {
            get { return dateTimePickerTo.Value.Date; }
        }

        public string FromText
        {
            get { return From.ToString("dd.MM.yyyy"); }
        }

        public string ToText
        {
            get { return To.ToString("dd.MM.yyyy"); }
        }

        private void SetPeriod(int index)
        {
            // DayOfWeek counts from Sunday = 0, so (DayOfWeek + 6) % 7 is the number of days since
            // Monday: Wednesday gives (3 + 6) % 7 = 2, and Sunday gives 6.
            DateTime today = DateTime.Today;
            // Weeks start on Monday.
            DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            DateTime month = new DateTime(today.Year, today.Month, 1);
            DateTime from, to;
            switch (index)
            {
                case 0: from = to = today; break;
                case 1: from = to = today.AddDays(-1); break;
                case 2: from = monday; to = monday.AddDays(6); break;
                case 3: from = monday.AddDays(-7); to = monday.AddDays(-1); break;
                case 4: from = month; to = month.AddMonths(1).AddDays(-1); break;
                // The previous month ends the day before the first of this one, so its length (28
                // to 31 days) comes out right without a lookup.
                case 5: from = month.AddMonths(-1); to = month.AddDays(-1); break;
                case 6: from = new DateTime(today.Year, 1, 1); to = new DateTime(today.Year, 12, 31); break;
                // The last entry is the hand-chosen period, so the dates stay as they are.
                default: return;
            }
            // Without the flag, writing a From later than the old To would make the handler move
            // To and select the last entry.
            mSetting = true;
            dateTimePickerFrom.Value = from;
            dateTimePickerTo.Value = to;
            mSetting = false;
        }

        private void comboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetPeriod(comboBoxPeriod.SelectedIndex);
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (mSetting) return;
            // The write to the other picker below raises this handler again, and that call returns
            // at once.
            mSetting = true;
            // The other date follows, so From never comes after To.
            if (sender == dateTimePickerFrom && dateTimePickerTo.Value.Date < dateTimePickerFrom.Value.Date) dateTimePickerTo.Value = dateTimePickerFrom.Value;
            if (sender == dateTimePickerTo && dateTimePickerFrom.Value.Date > dateTimePickerTo.Value.Date) dateTimePickerFrom.Value = dateTimePickerTo.Value;
            // This raises SelectedIndexChanged, and SetPeriod then returns at its default case, so
            // the hand-set dates stay.
            comboBoxPeriod.SelectedIndex = mPeriods.Length - 1;
            mSetting = false;
        }

        private void InitializeComponent()
        {
            this.comboBoxPeriod = new ComboBox();
            this.labelFrom = new Label();
            this.dateTimePickerFrom = new DateTimePicker();
            this.labelTo = new Label();
            this.dateTimePickerTo = new DateTimePicker();
            this.SuspendLayout();
            // 
            // comboBoxPeriod
            // 
            this.comboBoxPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPeriod.Location = new Point(30, 1);
            this.comboBoxPeriod.Name = "comboBoxPeriod";
            this.comboBoxPeriod.Size = new Size(226, 21);
            this.comboBoxPeriod.TabIndex = 0;
            this.comboBoxPeriod.SelectedIndexChanged += new EventHandler(this.comboBoxPeriod_SelectedIndexChanged);
            // 
            // labelFrom
            // 
            this.labelFrom.Location = new Point(0, 27);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new Size(28, 20);
            this.labelFrom.TabIndex = 1;
            this.labelFrom.Text = "od";
            this.labelFrom.TextAlign = ContentAlignment.MiddleRight;
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.Format = DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Location = new Point(30, 27);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new Size(100, 20);
            this.dateTimePickerFrom.TabIndex = 2;
            this.dateTimePickerFrom.ValueChanged += new EventHandler(this.dateTimePicker_ValueChanged);
            // 
            // labelTo
            // 
            this.labelTo.Location = new Point(128, 27);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new Size(26, 20);
            this.labelTo.TabIndex = 3;
            this.labelTo.Text = "do";
            this.labelTo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Format = DateTimePickerFormat.Short;
            this.dateTimePickerTo.Location = new Point(156, 27);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new Size(100, 20);
            this.dateTimePickerTo.TabIndex = 4;
            this.dateTimePickerTo.ValueChanged += new EventHandler(this.dateTimePicker_ValueChanged);
            // 
            // ControlPeriod
            // 
            this.Controls.Add(this.comboBoxPeriod);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.dateTimePickerTo);
            this.Name = "ControlPeriod";
            this.Size = new Size(260, 50);
            this.ResumeLayout(false);
        }
    }
}
