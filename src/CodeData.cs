namespace PelviRel
{
    /// <summary>
    /// A module code as the licence server hands it out: the licence blocks (version, company
    /// number, program) plus the code ("c:") and its value ("w:"), e.g. the employee limit.
    /// </summary>
    public class CodeData : LicenceData
    {
        public string mCode = "";
        public string mValue = "";

        public CodeData(string data) : base(data)
        {
            foreach (string block in data.Split('|'))
            {
                string[] fields = block.Split(':');
                if (fields.Length < 2) continue;
                switch (fields[0])
                {
                    case "c": mCode = fields[1]; break;
                    case "w": mValue = fields[1]; break;
                }
            }
        }

        /// <summary>
        /// A code is given to a company and a program, not to the machine's networks.
        /// </summary>
        public new bool Match()
        {
            return mVersion == "3" &&
                   mNumber.Length > 3 && mNumber == Expert.mCompanyNumber &&
                   mProgram == Settings.mCode &&
                   mCode != "";
        }
    }
}
