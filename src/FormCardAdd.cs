/*
 * Lets the user pick a scanner and one of its items, poll that item for card reads, and gather the
 * cards it reads in a list before saving the new ones. The two combo boxes set mScanner and
 * mScannerItem. The start button arms timerInit, which tests the connection and turns reading on.
 * timerReadCards then polls the manager every 250 ms and hands each reply to NewCard. Stopping
 * only clears mReading: the next poll tick turns reading off, disconnects, releases numbers,
 * restores the setup layout and, if mExit is set, closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    public class FormCardAdd : Form
    {
        /// <summary>
        /// Set from comboBoxScanner by list position; used by every connect, read and disconnect
        /// call.
        /// </summary>
        Scanner mScanner;
        /// <summary>
        /// Set from comboBoxScannerItem by position in mScanner.mItems and passed to ReadCardsOn
        /// when reading starts.
        /// </summary>
        ScannerItem mScannerItem;
        /// <summary>
        /// Virtual numbers already in use, loaded once in the constructor and passed to
        /// Card.GetFirstFreeCardNumber when the start-number option is off.
        /// </summary>
        List<int> mCardNumbers;
        /// <summary>
        /// Next sequential virtual number, copied from numericUpDownNumberStart on each start and
        /// increased after each new card when the option is checked.
        /// </summary>
        int mCardNumber = 0;
        /// <summary>
        /// Read on each poll tick: true keeps polling; false makes the next tick run the shutdown
        /// sequence.
        /// </summary>
        bool mReading = false;
        /// <summary>
        /// Set by Add and by Cancel during reading so that the shutdown in timerReadCards_Tick also
        /// closes the dialog.
        /// </summary>
        bool mExit = false;

        #region COMPONENTS

        System.ComponentModel.IContainer components = null;

        Button buttonAdd;
        ControlDataView cDataView;
        Button buttonCancel;
        Timer timerInit;
        Label labelConnecting;
        ComboBox comboBoxScanner;
        Label labelScanner;
        Label labelScannerItem;
        ComboBox comboBoxScannerItem;
        Button buttonReadCards;
        Timer timerReadCards;
        Button buttonRemove;
        Label labelInfo;
        CheckBox checkBoxNumberStart;
        NumericUpDown numericUpDownNumberStart;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCardAdd));
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.timerInit = new System.Windows.Forms.Timer(this.components);
            this.labelConnecting = new System.Windows.Forms.Label();
            this.comboBoxScanner = new System.Windows.Forms.ComboBox();
            this.labelScanner = new System.Windows.Forms.Label();
            this.labelScannerItem = new System.Windows.Forms.Label();
            this.comboBoxScannerItem = new System.Windows.Forms.ComboBox();
            this.buttonReadCards = new System.Windows.Forms.Button();
            this.timerReadCards = new System.Windows.Forms.Timer(this.components);
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.cDataView = new PelviRel.ControlDataView();
            this.checkBoxNumberStart = new System.Windows.Forms.CheckBox();
            this.numericUpDownNumberStart = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberStart)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonAdd.Location = new System.Drawing.Point(210, 386);
            this.buttonAdd.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(160, 30);
            this.buttonAdd.TabIndex = 6;
            this.buttonAdd.Text = "Dodaj";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonCancel.Location = new System.Drawing.Point(12, 386);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(160, 30);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // timerInit
            // 
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // labelConnecting
            // 
            this.labelConnecting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.labelConnecting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelConnecting.Location = new System.Drawing.Point(12, 222);
            this.labelConnecting.Name = "labelConnecting";
            this.labelConnecting.Size = new System.Drawing.Size(358, 30);
            this.labelConnecting.TabIndex = 7;
            this.labelConnecting.Text = "Trwa łączenie z czytnikiem...";
            this.labelConnecting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelConnecting.Visible = false;
            // 
            // comboBoxScanner
            // 
            this.comboBoxScanner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxScanner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScanner.FormattingEnabled = true;
            this.comboBoxScanner.Location = new System.Drawing.Point(67, 12);
            this.comboBoxScanner.Name = "comboBoxScanner";
            this.comboBoxScanner.Size = new System.Drawing.Size(303, 21);
            this.comboBoxScanner.TabIndex = 8;
            this.comboBoxScanner.SelectedIndexChanged += new System.EventHandler(this.comboBoxScanner_SelectedIndexChanged);
            // 
            // labelScanner
            // 
            this.labelScanner.AutoSize = true;
            this.labelScanner.Location = new System.Drawing.Point(12, 15);
            this.labelScanner.Name = "labelScanner";
            this.labelScanner.Size = new System.Drawing.Size(49, 13);
            this.labelScanner.TabIndex = 9;
            this.labelScanner.Text = "Kontroler";
            // 
            // labelScannerItem
            // 
            this.labelScannerItem.AutoSize = true;
            this.labelScannerItem.Location = new System.Drawing.Point(12, 42);
            this.labelScannerItem.Name = "labelScannerItem";
            this.labelScannerItem.Size = new System.Drawing.Size(49, 13);
            this.labelScannerItem.TabIndex = 11;
            this.labelScannerItem.Text = "Przejście";
            // 
            // comboBoxScannerItem
            // 
            this.comboBoxScannerItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxScannerItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScannerItem.FormattingEnabled = true;
            this.comboBoxScannerItem.Location = new System.Drawing.Point(67, 39);
            this.comboBoxScannerItem.Name = "comboBoxScannerItem";
            this.comboBoxScannerItem.Size = new System.Drawing.Size(303, 21);
            this.comboBoxScannerItem.TabIndex = 10;
            this.comboBoxScannerItem.SelectedIndexChanged += new System.EventHandler(this.comboBoxScannerItem_SelectedIndexChanged);
            // 
            // buttonReadCards
            // 
            this.buttonReadCards.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReadCards.Enabled = false;
            this.buttonReadCards.Location = new System.Drawing.Point(12, 92);
            this.buttonReadCards.Name = "buttonReadCards";
            this.buttonReadCards.Size = new System.Drawing.Size(358, 30);
            this.buttonReadCards.TabIndex = 12;
            this.buttonReadCards.Text = "Rozpocznij";
            this.buttonReadCards.UseVisualStyleBackColor = true;
            this.buttonReadCards.Click += new System.EventHandler(this.buttonReadCards_Click);
            // 
            // timerReadCards
            // 
            this.timerReadCards.Interval = 250;
            this.timerReadCards.Tick += new System.EventHandler(this.timerReadCards_Tick);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(12, 351);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(358, 23);
            this.buttonRemove.TabIndex = 13;
            this.buttonRemove.Text = "Usuń";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelInfo.Location = new System.Drawing.Point(12, 132);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(358, 30);
            this.labelInfo.TabIndex = 15;
            this.labelInfo.Text = "Karty można dodać tylko na czytniku 34 bitowym!";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cDataView
            // 
            this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cDataView.Location = new System.Drawing.Point(12, 132);
            this.cDataView.Name = "cDataView";
            this.cDataView.Size = new System.Drawing.Size(358, 213);
            this.cDataView.TabIndex = 4;
            this.cDataView.Visible = false;
            // 
            // checkBoxNumberStart
            // 
            this.checkBoxNumberStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxNumberStart.AutoSize = true;
            this.checkBoxNumberStart.Location = new System.Drawing.Point(215, 68);
            this.checkBoxNumberStart.Name = "checkBoxNumberStart";
            this.checkBoxNumberStart.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBoxNumberStart.Size = new System.Drawing.Size(78, 17);
            this.checkBoxNumberStart.TabIndex = 16;
            this.checkBoxNumberStart.Text = "Od numeru";
            this.checkBoxNumberStart.UseVisualStyleBackColor = true;
            this.checkBoxNumberStart.CheckedChanged += new System.EventHandler(this.checkBoxNumberStart_CheckedChanged);
            // 
            // numericUpDownNumberStart
            // 
            this.numericUpDownNumberStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownNumberStart.Enabled = false;
            this.numericUpDownNumberStart.Location = new System.Drawing.Point(299, 66);
            this.numericUpDownNumberStart.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownNumberStart.Name = "numericUpDownNumberStart";
            this.numericUpDownNumberStart.Size = new System.Drawing.Size(71, 20);
            this.numericUpDownNumberStart.TabIndex = 17;
            this.numericUpDownNumberStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // FormCardAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 428);
            this.ControlBox = false;
            this.Controls.Add(this.numericUpDownNumberStart);
            this.Controls.Add(this.checkBoxNumberStart);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonReadCards);
            this.Controls.Add(this.labelScannerItem);
            this.Controls.Add(this.comboBoxScannerItem);
            this.Controls.Add(this.labelScanner);
            this.Controls.Add(this.comboBoxScanner);
            this.Controls.Add(this.labelConnecting);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.cDataView);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCardAdd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dodaj nowe karty";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCardAddScanner_FormClosing);
            this.Load += new System.EventHandler(this.FormCardAddScanner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberStart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Background colour for rows of cards that are not stored yet; the Add button resets them
        /// to white.
        /// </summary>
        public static Color mColor = Color.FromArgb(180, 255, 180);

        public FormCardAdd()
        {
            InitializeComponent();

            // Combo entries follow the order of Scanner.mList, because
            // comboBoxScanner_SelectedIndexChanged indexes that list by the selected position.
            foreach (Scanner scanner in Scanner.mList)
                comboBoxScanner.Items.Add(scanner.Description);

            cDataView.mSelRows = true;
            // Column 0 holds the virtual number and column 1 the status or owner name;
            // buttonAdd_Click clears column 1 by index.
            cDataView.AddColumn("Numer", 100, DataType.Text, SortType.None, 0, true, false, false, Align.Left);
            cDataView.AddColumn("Status", 200, DataType.Text, SortType.None, 0, true, false, false, Align.Left);
            cDataView.EventSelection += new EventDataViewSelection(CardSelection);
            mCardNumbers = Card.GetNumbers();
            // Opens in the setup layout: list hidden, selectors enabled.
            SetState(false);
        }

        void CardSelection(object sender, DataViewItem item)
        {
            // Keeps Remove usable only while at least one row is selected.
            buttonRemove.Enabled = (cDataView.mSelection.Count > 0);
        }

        private void FormCardAddScanner_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                // F9 captures the screen through Helper.PrintScreen.
                case Keys.F9: // print
                    Helper.PrintScreen();
                    break;
            }
        }
        private void FormCardAddScanner_Load(object sender, EventArgs e)
        {
            // Pairs with FormData.Set in FormClosing, both passed the form itself.
            FormData.Get(this);
            cDataView.UpdateData();
        }

        private void FormCardAddScanner_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormData.Set(this);
        }

        private void timerInit_Tick(object sender, EventArgs e)
        {
            // Stopped first so the connection attempt runs once per start click.
            timerInit.Stop();

            // The selectors are locked while the connection test blocks; SetState(false) unlocks
            // them again if it fails.
            comboBoxScanner.Enabled = false;
            comboBoxScannerItem.Enabled = false;
            Cursor = Cursors.WaitCursor;

            if (!mScanner.TestConnection())
			{
                Cursor = Cursors.Default;
                MessageBox.Show(this, "Brak połączenia z czytnikiem", "Dodaj karty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetState(false);
                return;
            }

            Cursor = Cursors.Default;
            SetState(true);
            buttonRemove.Enabled = false;
            // The manager is connected only after the test passes, and reading is switched on for
            // the chosen item before polling starts.
            mScanner.ConnectManager();
            mScanner.ReadCardsOn(mScannerItem);
            mReading = true;
            timerReadCards.Start();
        }

        /// <summary>
        /// true gives the reading layout (list, Add and Remove shown, selectors locked); false
        /// gives the setup layout, where the start-number box follows the checkbox.
        /// </summary>
        public void SetState(bool state)
        {
            if(state) // Reading
            {
                buttonReadCards.Text = "Zakończ";
                comboBoxScanner.Enabled = false;
                comboBoxScannerItem.Enabled = false;
                labelConnecting.Visible = false;
                labelInfo.Visible = false;
                cDataView.Visible = true;
                buttonRemove.Visible = true;
                buttonAdd.Visible = true;
                checkBoxNumberStart.Enabled = false;
                numericUpDownNumberStart.Enabled = false;
            }
            else
            {
                buttonReadCards.Text = "Rozpocznij";
                comboBoxScanner.Enabled = true;
                comboBoxScannerItem.Enabled = true;
                labelConnecting.Visible = false;
                labelInfo.Visible = true;
                cDataView.Visible = false;
                buttonRemove.Visible = false;
                buttonAdd.Visible = false;
                checkBoxNumberStart.Enabled = true;
                numericUpDownNumberStart.Enabled = checkBoxNumberStart.Checked; 
            }
        }

        private void timerReadCards_Tick(object sender, EventArgs e)
        {
            if (mReading)
            {
                // Each tick sends one request; the reply "empty" means no card was read since the
                // last one.
                mScanner.mManager.SendAndWaitForData("readcards");

                if (mScanner.mManager.mReceived != "empty")
                    NewCard(mScanner.mManager.mReceived);
            }
            else
            {
                // Shutdown runs in the reverse order of timerInit_Tick: stop polling, switch
                // reading off, then disconnect the manager.
                timerReadCards.Stop();
                mScanner.ReadCardsOff();
                mScanner.DisconnectManager();
                // Frees the virtual numbers of the listed new cards so the next session can hand
                // them out again. The list is then cleared; stored cards keep their numbers.
                foreach(DataViewRow row in cDataView.mRows)
                    if (((Card)row.mTag).mId == 0)
                        mCardNumbers.Remove(int.Parse(((Card)row.mTag).mVirtualNumber));
                cDataView.ClearData();
                cDataView.UpdateData();
                SetState(false);
                if(mExit)
                    DialogResult = DialogResult.OK;
            }
        }

        private void comboBoxScanner_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards the -1 index that the combo reports when it has no selection.
            if (comboBoxScanner.SelectedIndex == -1)
                return;

            mScanner = Scanner.mList[comboBoxScanner.SelectedIndex];
            // The item list is rebuilt for the newly selected scanner, so an item index always
            // refers to mScanner.mItems.
            comboBoxScannerItem.Items.Clear();
            foreach (ScannerItem item in mScanner.mItems)
                comboBoxScannerItem.Items.Add(item.Description);
        }

        private void comboBoxScannerItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxScannerItem.SelectedIndex == -1)
                return;

            // Reading can start only after both a scanner and an item are chosen.
            buttonReadCards.Enabled = true;
            mScannerItem = mScanner.mItems[comboBoxScannerItem.SelectedIndex];
        }

        private void buttonReadCards_Click(object sender, EventArgs e)
        {
            // The button caption serves as the state, since SetState swaps it between the start
            // and finish texts.
            if (buttonReadCards.Text == "Rozpocznij")
            {
                labelConnecting.Visible = true;
                // The start number is captured whether or not the checkbox is on; NewCard uses it
                // only when it is checked.
                mCardNumber = (int)numericUpDownNumberStart.Value;
                timerInit.Start();
            }
            else
            {
                if (MessageBox.Show(this, "Czy na pewno chcesz zakończyć?", "Dodaj nowe karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // Only raises the flag; the actual stop happens on the next poll tick.
                mReading = false;
            }
        }

        public void NewCard(string data)
        {
            // Touches controls, so a call from another thread is re-run on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new EventCallbackString(NewCard), new object[] { data });
                return;
            }

            long number = 0;

            // The reply is read as hex, e.g. "1A2B" gives 6699; a reply that does not parse is
            // ignored.
            if (!long.TryParse(data, System.Globalization.NumberStyles.HexNumber, null, out number))
                return;

            if (number == 0)
                return;

            // The raw read is reduced with Helper.GetNumber32Bits before any comparison, so
            // duplicates and lookups use the reduced value.
            number = Helper.GetNumber32Bits(number);

            // A card read again in the same session is not added twice; Exist selects its row
            // instead.
            if (Exist(number))
                return;

            // A card found by Card.Get is shown with its owner name and gets no new number.
            Card card = Card.Get(number);

            if(card == null)
            {
                card = new Card();
                card.mNumber = number;
                card.mNumberShort = Helper.GetNumber26Bits(number);
                if(checkBoxNumberStart.Checked)
                {
                    // Sequential numbering pads to three digits: with mCardNumber 5 this gives
                    // "005" and the next new card gets "006"; 1234 stays "1234".
                    card.mVirtualNumber = mCardNumber.ToString("D3");
                    mCardNumber++;
                }
                else
                    card.mVirtualNumber = Card.GetFirstFreeCardNumber(mCardNumbers).ToString("D3");

                // Add becomes usable once at least one unsaved card is listed.
                buttonAdd.Enabled = true;
            }

            AddCard(card);
        }

        public bool Exist(long number)
        {
            foreach (DataViewRow row in cDataView.mRows)
            {
                if (((Card)row.mTag).mNumber == number)
                {
                    cDataView.Select(row);
                    return true;
                }
            }
            return false;
        }

        public void AddCard(Card card)
        {
            DataViewRow row = new DataViewRow(card);
            row.Add(card.mVirtualNumber);
            if(card.mId == 0)
            {
                row.Add("Nowa");
                row.SetColor(mColor);
            }
            else
                row.Add(card.EmployeeFullName);
            
            // Newest reads go on top and are selected, so the last scanned card is always visible.
            cDataView.InsertRow(0, row);
            cDataView.UpdateData();
            cDataView.Select(row);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Czy na pewno chcesz usunąć zaznaczone karty?", "Dodaj nowe karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // Rows leave both the list and, for new cards, the pool of used numbers.
            foreach (DataViewRow row in cDataView.mSelection)
            {
                // The virtual number must parse as an int; otherwise int.Parse throws, and this
                // path assumes every row number is numeric. A new card's number goes back to the
                // free pool; a stored card keeps its own.
                if (((Card)row.mTag).mId == 0)
                    mCardNumbers.Remove(int.Parse(((Card)row.mTag).mVirtualNumber));
                cDataView.RemoveRow(row);
            }
            cDataView.ClearSelections();
            cDataView.UpdateData();
            buttonRemove.Enabled = false;
            buttonAdd.Enabled = false;

            // After removal, Add stays enabled only if some row still holds an unsaved card.
            foreach (DataViewRow row in cDataView.mRows)
            {
                if (((Card)row.mTag).mId == 0)
                {
                    buttonAdd.Enabled = true;
                    break;
                }
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Czy na pewno chcesz dodać wszystkie nowe karty?", "Dodaj nowe karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            foreach (DataViewRow row in cDataView.mRows)
            {
                if (((Card)row.mTag).mId == 0)
                {
                    ((Card)row.mTag).Insert();
                    // Clears the "Nowa" status and the highlight to show the card has been saved.
                    row.mCells[1].mText = "";
                    row.SetColor(Color.White);
                }
            }

            cDataView.ClearSelections();
            cDataView.UpdateData();
            // After inserting, the card collection is sorted and Module.mCards is refilled.
            Card.Sort();

            Module.mCards.Fill();

            // Ends reading with the exit flag set, so the next poll tick shuts down and closes the
            // dialog.
            mReading = false;
            mExit = true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Confirmation is asked only while unsaved new cards exist (Add enabled).
            if (buttonAdd.Enabled && MessageBox.Show(this, "Czy na pewno chcesz dodać anulować?", "Dodaj nowe karty", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // While reading, closing is deferred to the poll tick so the scanner is switched off
            // and disconnected first; otherwise the dialog closes at once.
            if (mReading)
            {
                mReading = false;
                mExit = true;
            }
            else
                DialogResult = DialogResult.OK;
        }

        private void checkBoxNumberStart_CheckedChanged(object sender, EventArgs e)
        {
            // The start number is editable only while sequential numbering is chosen.
            numericUpDownNumberStart.Enabled = checkBoxNumberStart.Checked;
        }
    }
}
