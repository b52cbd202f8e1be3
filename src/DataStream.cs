using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PelviRel
{
    public delegate void EventCallback();
    public delegate void EventCallbackString(string data);

    /// <summary>
    /// Named list of text values, e.g. "Margin" 60 60 60 60. Values are kept as text and read
    /// back by index.
    /// </summary>
    public class DataStreamItem
    {
        public string mName = "";
        public List<string> mValues = new List<string>();

        public DataStreamItem() { }

        public DataStreamItem(string name)
        {
            mName = name ?? "";
        }

        public void AddValue(object value)
        {
            mValues.Add(DataStream.ToText(value));
        }

        public string GetString(int index = 0)
        {
            return index >= 0 && index < mValues.Count ? mValues[index] : "";
        }

        /// <summary>
        /// Value as a whole number; 0 when it is missing or not a number.
        /// </summary>
        public int GetInt(int index)
        {
            return Helper.ParseInt(GetString(index), 0);
        }

        /// <summary>
        /// The Get overloads fill the given variables from the first values in order and leave a
        /// variable unchanged when its value is missing.
        /// </summary>
        public void Get(ref string value)
        {
            if (mValues.Count > 0) value = mValues[0];
        }

        public void Get(ref int value)
        {
            if (mValues.Count > 0) value = GetInt(0);
        }

        public void Get(ref int value0, ref int value1, ref int value2, ref int value3)
        {
            if (mValues.Count > 0) value0 = GetInt(0);
            if (mValues.Count > 1) value1 = GetInt(1);
            if (mValues.Count > 2) value2 = GetInt(2);
            if (mValues.Count > 3) value3 = GetInt(3);
        }
    }

    /// <summary>
    /// Named item holding other items and groups. Its own values are unused.
    /// </summary>
    public class DataStreamGroup : DataStreamItem
    {
        public List<DataStreamItem> mItems = new List<DataStreamItem>();

        public DataStreamGroup() { }

        public DataStreamGroup(string name) : base(name) { }
    }

    /// <summary>
    /// Tree of groups and data items written to and read from a plain text file.
    /// AddGroup opens a group inside the current one and EndGroup closes it; AddData starts an
    /// item in the current group and AddValue appends to the item started last.
    ///
    /// File: UTF-8 lines whose fields are separated by tabs. The first line is the header
    /// "DataStream", the root's name; then "G", name opens a group, "D", name, values... is a data
    /// item and "E" ends the group. In every field a backslash, tab, line break or other control
    /// character is escaped (\\ \t \n \r \uXXXX), so any text comes back unchanged.
    /// </summary>
    public class DataStream
    {
        const string mHeader = "DataStream";

        public DataStreamGroup mRoot = new DataStreamGroup();

        private List<DataStreamGroup> mGroups = new List<DataStreamGroup>();
        private DataStreamItem mData = null;

        public DataStream()
        {
        }

        /// <summary>
        /// Reads the file written by Save. Throws FormatException when the file is not one.
        /// </summary>
        public DataStream(string filename)
        {
            Load(File.ReadAllText(filename, Encoding.UTF8));
        }

        #region WRITE

        DataStreamGroup Current
        {
            get { return mGroups.Count > 0 ? mGroups[mGroups.Count - 1] : mRoot; }
        }

        public void AddGroup(string name)
        {
            DataStreamGroup group = new DataStreamGroup(name);
            Current.mItems.Add(group);
            mGroups.Add(group);
            mData = null;
        }

        /// <summary>
        /// Adds a group that is already complete, e.g. one read earlier, into the current group.
        /// It is not opened, so no EndGroup follows.
        /// </summary>
        public void AddGroup(DataStreamGroup group)
        {
            Current.mItems.Add(group);
            mData = null;
        }

        public void EndGroup()
        {
            if (mGroups.Count > 0) mGroups.RemoveAt(mGroups.Count - 1);
            mData = null;
        }

        public void AddData(string name, params object[] values)
        {
            mData = new DataStreamItem(name);
            if (values != null)
                foreach (object value in values) mData.AddValue(value);
            Current.mItems.Add(mData);
        }

        public void AddValue(object value)
        {
            if (mData == null)
                throw new InvalidOperationException("AddValue before AddData");
            mData.AddValue(value);
        }

        /// <summary>
        /// Writes the whole tree to the file under the given name, replacing the file only once
        /// the new content is complete.
        /// </summary>
        public void Save(string filename, string name)
        {
            mRoot.mName = name ?? "";
            StringBuilder text = new StringBuilder();
            Line(text, mHeader, mRoot.mName);
            SaveItems(text, mRoot);

            string temporary = filename + ".tmp";
            File.WriteAllText(temporary, text.ToString(), new UTF8Encoding(false));
            if (File.Exists(filename)) File.Delete(filename);
            File.Move(temporary, filename);
        }

        void SaveItems(StringBuilder text, DataStreamGroup group)
        {
            foreach (DataStreamItem item in group.mItems)
            {
                if (item is DataStreamGroup)
                {
                    Line(text, "G", item.mName);
                    SaveItems(text, (DataStreamGroup)item);
                    Line(text, "E");
                }
                else
                {
                    string[] fields = new string[item.mValues.Count + 2];
                    fields[0] = "D";
                    fields[1] = item.mName;
                    item.mValues.CopyTo(fields, 2);
                    Line(text, fields);
                }
            }
        }

        static void Line(StringBuilder text, params string[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) text.Append('\t');
                Escape(text, fields[i]);
            }
            text.Append('\n');
        }

        internal static string ToText(object value)
        {
            if (value == null) return "";
            if (value is string) return (string)value;
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        static void Escape(StringBuilder text, string value)
        {
            if (value == null) return;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                switch (c)
                {
                    case '\\': text.Append("\\\\"); continue;
                    case '\t': text.Append("\\t"); continue;
                    case '\n': text.Append("\\n"); continue;
                    case '\r': text.Append("\\r"); continue;
                }
                // Control characters and surrogates without their pair would not survive UTF-8.
                bool pair = char.IsHighSurrogate(c) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]);
                if (char.IsControl(c) || (char.IsSurrogate(c) && !pair))
                {
                    text.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                    continue;
                }
                text.Append(c);
                if (pair) text.Append(value[++i]);
            }
        }

        #endregion

        #region READ

        void Load(string text)
        {
            string[] lines = text.Split('\n');
            // The text ends with a line break, which leaves one empty piece at the end.
            int count = lines.Length;
            if (count > 0 && lines[count - 1] == "") count--;
            if (count == 0)
                throw new FormatException("Empty data file");

            string[] header = Fields(lines[0]);
            if (header.Length != 2 || header[0] != mHeader)
                throw new FormatException("Not a data file");
            mRoot.mName = header[1];

            List<DataStreamGroup> groups = new List<DataStreamGroup>();
            groups.Add(mRoot);
            for (int i = 1; i < count; i++)
            {
                string[] fields = Fields(lines[i]);
                DataStreamGroup current = groups[groups.Count - 1];
                switch (fields[0])
                {
                    case "G":
                        if (fields.Length != 2) throw new FormatException("Bad group at line " + (i + 1));
                        DataStreamGroup group = new DataStreamGroup(fields[1]);
                        current.mItems.Add(group);
                        groups.Add(group);
                        break;
                    case "E":
                        if (fields.Length != 1 || groups.Count == 1) throw new FormatException("Bad group end at line " + (i + 1));
                        groups.RemoveAt(groups.Count - 1);
                        break;
                    case "D":
                        if (fields.Length < 2) throw new FormatException("Bad item at line " + (i + 1));
                        DataStreamItem item = new DataStreamItem(fields[1]);
                        for (int v = 2; v < fields.Length; v++) item.mValues.Add(fields[v]);
                        current.mItems.Add(item);
                        break;
                    default:
                        throw new FormatException("Unknown line " + (i + 1));
                }
            }
            if (groups.Count != 1)
                throw new FormatException("Group not ended");
        }

        static string[] Fields(string line)
        {
            string[] fields = line.Split('\t');
            for (int i = 0; i < fields.Length; i++) fields[i] = Unescape(fields[i]);
            return fields;
        }

        static string Unescape(string value)
        {
            if (value.IndexOf('\\') == -1) return value;
            StringBuilder text = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c != '\\')
                {
                    text.Append(c);
                    continue;
                }
                if (++i >= value.Length) throw new FormatException("Bad escape");
                switch (value[i])
                {
                    case '\\': text.Append('\\'); break;
                    case 't': text.Append('\t'); break;
                    case 'n': text.Append('\n'); break;
                    case 'r': text.Append('\r'); break;
                    case 'u':
                        if (i + 4 >= value.Length) throw new FormatException("Bad escape");
                        text.Append((char)int.Parse(value.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        i += 4;
                        break;
                    default: throw new FormatException("Bad escape");
                }
            }
            return text.ToString();
        }

        #endregion
    }
}
