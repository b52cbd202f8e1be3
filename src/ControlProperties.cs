/*
 * A settings and service panel module. Init copies values from Settings and EmployeeImport into
 * the controls, and the event handlers write user changes back to those statics, saving most of
 * them with Parameter.Set under a fixed key. mUpdate is raised while Init fills the controls, so
 * handlers that check it ignore the changes Init itself causes. The service buttons run one-off
 * maintenance: a database backup, log views, reassigning employees to events, an event correction
 * dialog, and two passes that rewrite card numbers in Card.mList.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;

namespace PelviRel
{
    public partial class ControlProperties : ControlModule
    {
        private GroupBox groupBoxMain;
        private Label labelPassword;
        private Label labelPasswordRepeat;
        private TextBox textBoxPasswordRepeat;
        private TextBox textBoxPassword;
        private Button buttonChangePassword;
        private GroupBox groupBoxService;
        private Button buttonServiceBackupBase;
        private Button buttonLog;
        private CheckBox checkBoxPasswordSet;
        private CheckBox checkBoxRunSystem;
        private Button buttonAssignEmployeesToEvents;
        private Panel panelParameters;
        private GroupBox groupBoxParameters;
        private Button buttonEventsCorrect;
        private CheckBox checkBoxEventsAuthorizationCard;
        private PictureBox pictureBoxService;
        private Button buttonLogService;

        /// <summary>
        /// True only while Init is copying stored values into the controls. Guarded handlers return
        /// early then, so loading the screen does not re-save what was just read.
        /// </summary>
        private bool mUpdate = false;
        private Button buttonCardsRemoveOverride;
        private Button buttonCardsConvert32;
        private GroupBox groupBoxEmployeeImport;
        private TextBox textBoxEmployeeImportExemptGroup;
        private TextBox textBoxEmployeeImportNewGroup;
        private CheckBox checkBoxEmployeeImport;
        private TextBox textBoxEmployeeImportExemptFile;
        private TextBox textBoxEmployeeImportNewFile;
        private Label labelEmployeeImportNew;
        private Label labelEmployeeImportExempt;

        /// <summary>
        /// Moduł właściwości.
        /// </summary>
        public ControlProperties()
        {
            InitializeComponent();

            // Zmienne globalne.
            mTitle = "Parametry";
        }

        /// <summary>
        /// Inicjuj.
        /// </summary>
        public override void Init()
        {
            // Setting Checked below raises CheckedChanged, so the guard must be up before the
            // first assignment.
            mUpdate = true;

            checkBoxRunSystem.Checked = Settings.mRunSystem;
            checkBoxEventsAuthorizationCard.Checked = Settings.mEventsAuthorizationCard;
            checkBoxEmployeeImport.Checked = EmployeeImport.mActive;
            textBoxEmployeeImportNewFile.Text = EmployeeImport.mNewFile;
            textBoxEmployeeImportNewGroup.Text = EmployeeImport.mNewGroup;
            textBoxEmployeeImportExemptFile.Text = EmployeeImport.mExemptFile;
            textBoxEmployeeImportExemptGroup.Text = EmployeeImport.mExemptGroup;

            // Cleared so that later edits by the user are written back and saved.
            mUpdate = false;
        }

        /// <summary>
        /// Pokaż moduł.
        /// </summary>
        public override void ShowModule()
        {
            // Domyślne.
            base.ShowModule();

            // Opcja modułu.
            mHelpTopicId = "11";
            // Registers this control as the current module after the help topic id is set.
            FormMain.mInstance.SetModule(this);

            // Menu modułu.
            FormMain.mInstance.toolStripModulePrint.Enabled = false;
            FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;
        }

        /// <summary>
        /// Zmiana hasła.
        /// </summary>
        private void checkBoxPasswordSet_CheckedChanged(object sender, EventArgs e)
        {
            // The two password boxes and the button follow the checkbox. Unchecking it after a
            // successful change disables them again.
            textBoxPassword.Enabled = checkBoxPasswordSet.Checked;
            textBoxPasswordRepeat.Enabled = checkBoxPasswordSet.Checked;
            buttonChangePassword.Enabled = checkBoxPasswordSet.Checked;
        }

        /// <summary>
        /// Ustaw hasło. 
        /// </summary>
        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            // Sprawdź hasło.
            if (textBoxPassword.Text != textBoxPasswordRepeat.Text)
            {
                // On a mismatch only the repeat box is cleared and focused; the first entry is
                // kept for another try.
                MessageBox.Show(this, "Wpisane hasło nie jest identyczne!", "Hasło", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPasswordRepeat.Text = "";
                textBoxPasswordRepeat.Focus();
            }

            else
            {
                // Stores the result of Helper.Code on the text, not the text itself. Two empty
                // boxes also match, so an empty entry reaches this call too.
                Parameter.Set("ControlExpertPassword", Helper.Code(textBoxPassword.Text));
                MessageBox.Show(this, "Hasło zostało zmienione.", "Hasło", MessageBoxButtons.OK, MessageBoxIcon.Information);
                textBoxPassword.Text = "";
                textBoxPasswordRepeat.Text = "";
                checkBoxPasswordSet.Checked = false;
            }
        }

        /// <summary>
        /// Uruchom system i komunikację po starcie systemu.
        /// </summary>
        private void checkBoxRunSystem_CheckedChanged(object sender, EventArgs e)
        {
            // This handler has no mUpdate check. When Init sets the box, it writes back the value
            // it just read from Settings.mRunSystem.
            Settings.mRunSystem = checkBoxRunSystem.Checked;
        }

        private void pictureBoxService_Click(object sender, EventArgs e)
        {
            // HasFlag on the combined value is true only when Shift, Ctrl and Alt are all held.
            // For example, a click with Ctrl+Alt alone does nothing.
            if (Control.ModifierKeys.HasFlag((Keys.Shift | Keys.Control | Keys.Alt)))
                Expert.SetFitter();
        }

        private void buttonServiceBackupBase_Click(object sender, EventArgs e)
        {
            SqlBaseUtility.Backup();
        }

        private void buttonServiceInfo_Click(object sender, EventArgs e)
        {
            Log.Show();
        }

        private void buttonLogService_Click(object sender, EventArgs e)
        {
            // When Service.mWorking is false, a message is shown instead of the service log.
            if (!Service.mWorking)
                MessageBox.Show(FormMain.mInstance, "Usługa nie jest uruchomiona.", "Informacja usługi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                Log.ShowService();
        }

        /// <summary>
        /// Przypisz pracowników do danych źródłowych.
        /// </summary>
        private void buttonAssignEmployeesToEvents_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Czy na pewno chcesz przypisać pracowników do rejestracji?", "Serwis", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // Kursor z klepsydrą.
            Cursor = Cursors.WaitCursor;

            // Access control events and work time events are assigned in turn, and each count is
            // kept for the summary below.
            int accessControlEventCount = AccessControlEvent.AssignEmployeesToEvents();
            int eventCount = Event.AssignEmployeesToEvents();

            Cursor = Cursors.Default;

            // The summary reports the two counts on separate lines, so a zero in one kind of event
            // is visible.
            MessageBox.Show(FormMain.mInstance, 
                "Przypisanie pracowników do rejestracji zakończone." +
                "\n\nPrzypisanych pracowników:" +
                "\n - Kontrola dostępu: " + accessControlEventCount.ToString() +
                "\n - Rejestracja czasu pracy: " + eventCount.ToString(), "Serwis", MessageBoxButtons.OK, MessageBoxIcon.Information);            
        }

        private void buttonEventsCorrect_Click(object sender, EventArgs e)
        {
            new FormEventsCorrect().ShowDialog(this);
        }

        private void checkBoxEventsAuthorizationCard_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the echo of Init setting this box from Settings.
            if (mUpdate)
                return;

            Settings.mEventsAuthorizationCard = checkBoxEventsAuthorizationCard.Checked;
            // Saves the flag in the form produced by Helper.ToBool, matching the
            // EmployeeImportActive key below.
            Parameter.Set("EventsAuthorizationCard", Helper.ToBool(Settings.mEventsAuthorizationCard));
        }

        // Serwisowa metoda przerabiania númerów kart.
        private void buttonCardsConvert32_Click(object sender, EventArgs e)
        {
            int cardCount = 0;
            long newNumber = 0;

            if (MessageBox.Show(this, "Czy na pewno chcesz przekonwertować wszystkie numery kart na numer 32 bitowy?", "Serwis", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // Walks the in-memory card list. A card is counted and written back only when its
            // 32-bit form differs from its number, so running this twice changes nothing the
            // second time.
            foreach (Card card in Card.mList)
            {
                newNumber = Helper.GetNumber32Bits(card.mNumber);

                if (card.mNumber != newNumber)
                {
                    cardCount++;
                    card.mNumber = newNumber;
                    // Only the Number column of that card is passed to Update.
                    card.Update(Card.Base.Number);
                }
            }

            MessageBox.Show(this, "Przekonwertowano numery kart: " + cardCount, "Serwis", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Serwisowa metoda przerabiania númerów kart.
        private void buttonCardsRemoveOverride_Click(object sender, EventArgs e)
        {
            int cardCount = 0;
            string numberHex = "";

            if (MessageBox.Show(this, "Czy na pewno chcesz przekonwertować wszystkie numery kart?", "Serwis", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            foreach (Card card in Card.mList)
            {
                // The number is formatted as uppercase hex without padding. For example,
                // 0x1234567890 gives "1234567890".
                numberHex = card.mNumber.ToString("X");

                // More than 8 hex digits means the value is above 0xFFFFFFFF. Numbers at or below
                // that are left alone and not counted.
                if (numberHex.Length > 8)
                {
                    cardCount++;
                    // Keeps the last 8 hex digits. For example, "1234567890" becomes "34567890",
                    // so 0x34567890 is saved.
                    card.mNumber = Helper.ConvertHexToNumber(numberHex.Substring(numberHex.Length - 8));
                    card.Update(Card.Base.Number);
                }
            }

            MessageBox.Show(this, "Przekonwertowano numery kart: " + cardCount, "Serwis", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void checkBoxEmployeeImport_CheckedChanged(object sender, EventArgs e)
        {
            if (mUpdate)
                return;

            // Applies the flag through EmployeeImport.SetActive rather than assigning mActive
            // directly, then saves it.
            EmployeeImport.SetActive(checkBoxEmployeeImport.Checked);
            Parameter.Set("EmployeeImportActive", Helper.ToBool(checkBoxEmployeeImport.Checked));
        }

        private void textBoxEmployeeImportNewFile_Leave(object sender, EventArgs e)
        {
            if (mUpdate)
                return;

            // Runs when focus leaves the box, not on each keystroke. The text is stored as typed,
            // including an empty string.
            EmployeeImport.mNewFile = textBoxEmployeeImportNewFile.Text;
            Parameter.Set("EmployeeImportNewFile", EmployeeImport.mNewFile);
        }

        private void textBoxEmployeeImportNewGroup_Leave(object sender, EventArgs e)
        {
            if (mUpdate)
                return;

            // Same pattern as the new-employee file: the group text is stored and saved under its
            // own key.
            EmployeeImport.mNewGroup = textBoxEmployeeImportNewGroup.Text;
            Parameter.Set("EmployeeImportNewGroup", EmployeeImport.mNewGroup);
        }

        private void textBoxEmployeeImportExemptFile_Leave(object sender, EventArgs e)
        {
            if (mUpdate)
                return;

            // The file for released employees is stored and saved when the box loses focus.
            EmployeeImport.mExemptFile = textBoxEmployeeImportExemptFile.Text;
            Parameter.Set("EmployeeImportExemptFile", EmployeeImport.mExemptFile);
        }

        private void textBoxEmployeeImportExemptGroup_Leave(object sender, EventArgs e)
        {
            if (mUpdate)
                return;

            // The group for released employees is stored and saved the same way, under
            // EmployeeImportExemptGroup.
            EmployeeImport.mExemptGroup = textBoxEmployeeImportExemptGroup.Text;
            Parameter.Set("EmployeeImportExemptGroup", EmployeeImport.mExemptGroup);
        }
    }
}
