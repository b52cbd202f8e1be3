using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Base of every screen shown in the main window's module panel (and of the pages inside the
    /// tabbed screens). A screen fills itself in Init, which runs once, on its first ShowModule;
    /// it keeps its layout in the settings data file through SaveData and answers the print
    /// templates through the Template members.
    /// </summary>
    public class ControlModule : UserControl
    {
        /// <summary>
        /// Name of the screen's group in the settings data file.
        /// </summary>
        public string mName = "";
        /// <summary>
        /// Title shown above the screen in the main window.
        /// </summary>
        public string mTitle = "";
        /// <summary>
        /// Topic of the help file opened by the main window's help button.
        /// </summary>
        public string mHelpTopicId = "";
        /// <summary>
        /// Prefix of the screen's template files: "name - template.dat" in the templates folder.
        /// </summary>
        public string mTemplateName = "";
        /// <summary>
        /// Template chosen in the templates menu, or "" when none is.
        /// </summary>
        public string mTemplateActive = "";
        /// <summary>
        /// Set once Init has run, so the first ShowModule runs it and later ones do not.
        /// </summary>
        protected bool mInit = false;

        public ControlModule()
        {
        }

        /// <summary>
        /// File name of the active template, as Template.Open takes it, or "" when no template is
        /// active (Template then says so).
        /// </summary>
        public string GetTemplateActiveFullname()
        {
            if (mTemplateActive == "") return "";
            return mTemplateName + " - " + mTemplateActive + ".dat";
        }

        /// <summary>
        /// Fills the screen; runs once, before the screen is first shown.
        /// </summary>
        public virtual void Init()
        {
        }

        public virtual void ShowModule()
        {
            // Init runs before mInit is set, so a screen whose Init guards itself with mInit
            // (ControlMonitoring) still runs it the first time.
            if (!mInit)
            {
                Init();
                mInit = true;
            }
            Visible = true;
        }

        public virtual void HideModule()
        {
            Visible = false;
        }

        /// <summary>
        /// Writes the screen's layout (active template, column widths) into the settings data
        /// file.
        /// </summary>
        public virtual void SaveData(DataStream stream)
        {
        }

        #region Templates

        /// <summary>
        /// Value of a template field outside the table, e.g. "[#grupa]".
        /// </summary>
        public virtual string GetTemplateData(string data)
        {
            return "";
        }

        /// <summary>
        /// Value of a table field in the given row of the screen's table.
        /// </summary>
        public virtual string GetTemplateTableData(string table, string data, int row)
        {
            return "";
        }

        /// <summary>
        /// Value of a table field in the table's summary row.
        /// </summary>
        public virtual string GetTemplateTableSummary(string table, string data)
        {
            return "";
        }

        /// <summary>
        /// True while the row index is within the screen's table.
        /// </summary>
        public virtual bool CheckTemplateTableRow(string table, int index)
        {
            return false;
        }

        /// <summary>
        /// True when the table field can be filled with the screen's current columns.
        /// </summary>
        public virtual bool CheckTemplateTableData(string table, string data)
        {
            return true;
        }

        /// <summary>
        /// The fields outside the table that the screen offers to its templates.
        /// </summary>
        public virtual string[] GetTemplateData()
        {
            return new string[] { };
        }

        /// <summary>
        /// The table fields that the screen offers to its templates.
        /// </summary>
        public virtual string[] GetTableTemplateData(string table)
        {
            return new string[] { };
        }

        public virtual bool HaveTemplateTableSummary()
        {
            return false;
        }

        #endregion
    }
}
