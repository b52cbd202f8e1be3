namespace PelviRel {
    partial class FormTemplateNew {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować
        /// zawartość tej metody z edytorem kodu.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTemplateNew));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.radioButtonEmpty = new System.Windows.Forms.RadioButton();
            this.radioButtonCopyFromExist = new System.Windows.Forms.RadioButton();
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(12, 155);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Anuluj";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonOk.Location = new System.Drawing.Point(109, 155);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(115, 23);
            this.buttonOk.TabIndex = 11;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // radioButtonEmpty
            // 
            this.radioButtonEmpty.AutoSize = true;
            this.radioButtonEmpty.Checked = true;
            this.radioButtonEmpty.Location = new System.Drawing.Point(12, 12);
            this.radioButtonEmpty.Name = "radioButtonEmpty";
            this.radioButtonEmpty.Size = new System.Drawing.Size(86, 17);
            this.radioButtonEmpty.TabIndex = 13;
            this.radioButtonEmpty.TabStop = true;
            this.radioButtonEmpty.Text = "Utwórz pusty";
            this.radioButtonEmpty.UseVisualStyleBackColor = true;
            // 
            // radioButtonCopyFromExist
            // 
            this.radioButtonCopyFromExist.AutoSize = true;
            this.radioButtonCopyFromExist.Location = new System.Drawing.Point(12, 35);
            this.radioButtonCopyFromExist.Name = "radioButtonCopyFromExist";
            this.radioButtonCopyFromExist.Size = new System.Drawing.Size(180, 17);
            this.radioButtonCopyFromExist.TabIndex = 14;
            this.radioButtonCopyFromExist.Text = "Skopiuj ustawienia z istniejącego";
            this.radioButtonCopyFromExist.UseVisualStyleBackColor = true;
            this.radioButtonCopyFromExist.CheckedChanged += new System.EventHandler(this.radioButtonCopyFromExist_CheckedChanged);
            // 
            // treeView
            // 
            this.treeView.Enabled = false;
            this.treeView.FullRowSelect = true;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(12, 58);
            this.treeView.Name = "treeView";
            this.treeView.ShowLines = false;
            this.treeView.ShowPlusMinus = false;
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new System.Drawing.Size(212, 91);
            this.treeView.TabIndex = 16;
            // 
            // FormTemplateNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(236, 190);
            this.ControlBox = false;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.radioButtonCopyFromExist);
            this.Controls.Add(this.radioButtonEmpty);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormTemplateNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nowy szablon";
            this.Load += new System.EventHandler(this.FormTemplateNew_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTemplateNew_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTemplateNew_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.RadioButton radioButtonEmpty;
        private System.Windows.Forms.RadioButton radioButtonCopyFromExist;
        private System.Windows.Forms.TreeView treeView;
    }
}
