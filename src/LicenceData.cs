/*
 * Parses licence text of '|'-separated key:value blocks and checks it against this installation.
 * Match requires version "3", a company number longer than three characters that equals
 * Expert.mCompanyNumber, a program code equal to Settings.mCode, and at least one network address
 * shared with Expert.mNetworks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
    public class LicenceData
    {
        public string mVersion = "";
        public string mNumber = "";
        public string mProgram = "";
        public string mAction = "";
        public string mDate = "";

        public List<string> mNetworks = new List<string>();

        public LicenceData() { }

        public LicenceData(string data) { Set(data); }

        /// <summary>
        /// Unknown keys are ignored. Network entries are appended, so calling Set twice on one
        /// object collects both sets of networks.
        /// </summary>
        public void Set(string data)
        {
            string[] blocks = data.Split(new char[] { '|' });

            foreach (string block in blocks)
            {
                string[] fields = block.Split(new char[] { ':' });
                switch (fields[0])
                {
                    case "v": mVersion = fields[1]; break;
                    case "n": mNumber = fields[1]; break;
                    case "p": mProgram = fields[1]; break;
                    case "a": mAction = fields[1]; break;
                    case "d": mDate = fields[1]; break;
                    // Every part after the key is a network address, so "x:a:b" adds a and b.
                    case "x": for (int i = 1; i < fields.Length; i++) mNetworks.Add(fields[i]); break;
                }
            }
        }

        public bool Generated()
        {
            return mAction == "generated" ? true : false;
        }

        public bool Match()
        {
            return mVersion == "3" &&
                   mNumber.Length > 3 && mNumber == Expert.mCompanyNumber &&
                   mProgram == Settings.mCode &&
                   MatchNetworks() ? true : false;
        }

        /// <summary>
        /// One shared entry is enough. An empty list on either side gives false.
        /// </summary>
        public bool MatchNetworks()
        {
            foreach (string checkNetworks in Expert.mNetworks)
            {
                foreach (string licenceNetworks in mNetworks)
                {
                    if (checkNetworks == licenceNetworks)
                        return true;
                }
            }
            return false;
        }
    }
}
