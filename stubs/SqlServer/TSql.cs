// Stand-in for SQL Server: reads T-SQL text into tokens and statements, and turns the
// T-SQL forms the program sends into SQLite's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    enum TokKind { Space, Comment, Word, Bracket, Quoted, String, Number, Symbol, Variable }

    class Tok
    {
        public TokKind mKind;
        public string mText;     // the text as written (changed by translation)
        public string mValue;    // name without brackets or quotes, string without quotes
        public bool mNational;   // N'...'

        public bool Is(string word)
        {
            return mKind == TokKind.Word && string.Equals(mText, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSymbol(string symbol)
        {
            return mKind == TokKind.Symbol && mText == symbol;
        }

        public bool IsName { get { return mKind == TokKind.Word || mKind == TokKind.Bracket || mKind == TokKind.Quoted; } }
        public bool IsSignificant { get { return mKind != TokKind.Space && mKind != TokKind.Comment; } }

        public override string ToString() { return mText; }
    }

    /// <summary>
    /// One statement of a batch: its significant tokens (spaces and comments dropped) and
    /// the lower-case word it starts with.
    /// </summary>
    class Statement
    {
        public List<Tok> mToks = new List<Tok>();
        public string mVerb = "";

        public Tok this[int i] { get { return i < mToks.Count ? mToks[i] : null; } }
        public int Count { get { return mToks.Count; } }

        public bool WordAt(int i, string word) { return i < mToks.Count && mToks[i].Is(word); }

        public override string ToString() { return TSql.Join(mToks, 0, mToks.Count); }
    }

    static class TSql
    {
        public static List<Tok> Tokenize(string sql)
        {
            List<Tok> toks = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                int start = i;
                Tok t = new Tok();
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(sql[i])) i++;
                    t.mKind = TokKind.Space;
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    t.mKind = TokKind.Comment;
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int depth = 0;
                    while (i < n)
                    {
                        if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                        else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                        else i++;
                    }
                    t.mKind = TokKind.Comment;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    t.mNational = c != '\'';
                    if (t.mNational) i++;
                    i++;
                    StringBuilder value = new StringBuilder();
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + value + "'.", 15);
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < n && sql[i + 1] == '\'') { value.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        value.Append(sql[i++]);
                    }
                    t.mKind = TokKind.String;
                    t.mValue = value.ToString();
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    StringBuilder value = new StringBuilder();
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + value + "'.", 15);
                        if (sql[i] == close)
                        {
                            if (i + 1 < n && sql[i + 1] == close) { value.Append(close); i += 2; continue; }
                            i++;
                            break;
                        }
                        value.Append(sql[i++]);
                    }
                    // Double-quoted text always becomes a name in this stub, whatever SET
                    // QUOTED_IDENTIFIER says; SQL Server reads "..." as a string literal when that
                    // setting is OFF.
                    t.mKind = c == '[' ? TokKind.Bracket : TokKind.Quoted;
                    t.mValue = value.ToString();
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                    {
                        i += 2;
                        while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    }
                    else
                    {
                        while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                        if (i < n && (sql[i] == 'e' || sql[i] == 'E'))
                        {
                            i++;
                            if (i < n && (sql[i] == '+' || sql[i] == '-')) i++;
                            while (i < n && char.IsDigit(sql[i])) i++;
                        }
                    }
                    t.mKind = TokKind.Number;
                }
                else if (c == '@')
                {
                    i++;
                    if (i < n && sql[i] == '@') i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '#' || sql[i] == '@')) i++;
                    t.mKind = TokKind.Variable;
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '#' || sql[i] == '@')) i++;
                    t.mKind = TokKind.Word;
                }
                else
                {
                    string two = i + 1 < n ? sql.Substring(i, 2) : "";
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "::" || two == "||")
                        i += 2;
                    else
                        i++;
                    t.mKind = TokKind.Symbol;
                }
                t.mText = sql.Substring(start, i - start);
                if (t.mValue == null) t.mValue = t.mText;
                toks.Add(t);
            }
            return toks;
        }

        // Words that start a new statement at the top level of a batch when no ';' comes
        // before them (T-SQL needs no separator, e.g. "insert ... select ident_current(...)").
        private static readonly HashSet<string> mStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "insert", "update", "delete", "create", "drop", "alter", "use", "backup",
            "exec", "execute", "set", "declare", "truncate", "grant", "revoke", "deny", "print",
        };

        /// <summary>Splits a batch into statements, at ';' and at words that start a statement.</summary>
        public static List<Statement> Split(List<Tok> toks)
        {
            List<Statement> list = new List<Statement>();
            Statement current = new Statement();
            int depth = 0;
            bool valuesSeen = false;
            foreach (Tok t in toks)
            {
                if (!t.IsSignificant) continue;
                if (depth == 0 && t.IsSymbol(";"))
                {
                    if (current.Count > 0) list.Add(current);
                    current = new Statement();
                    valuesSeen = false;
                    continue;
                }
                if (depth == 0 && t.mKind == TokKind.Word && current.Count > 0 && mStarts.Contains(t.mText) && StartsNew(current, t, valuesSeen))
                {
                    list.Add(current);
                    current = new Statement();
                    valuesSeen = false;
                }
                if (t.IsSymbol("(")) depth++;
                if (t.IsSymbol(")") && depth > 0) depth--;
                if (depth == 0 && t.Is("values")) valuesSeen = true;
                if (current.Count == 0) current.mVerb = t.mKind == TokKind.Word ? t.mText.ToLowerInvariant() : "";
                current.mToks.Add(t);
            }
            if (current.Count > 0) list.Add(current);
            return list;
        }

        private static bool StartsNew(Statement current, Tok word, bool valuesSeen)
        {
            string verb = current.mVerb;
            string w = word.mText.ToLowerInvariant();
            Tok prev = current[current.Count - 1];
            if (verb == "grant" || verb == "revoke" || verb == "deny") return false;
            if (w == "select")
            {
                if (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.Is("as")) return false;
                if (verb == "insert" && !valuesSeen) return false;
                if (verb == "create" && (current.WordAt(1, "view") || current.WordAt(1, "procedure") || current.WordAt(1, "proc"))) return false;
                return true;
            }
            if (w == "set") return verb != "update" && verb != "alter";
            if (verb == "alter" && (w == "drop" || w == "add")) return false;
            if (verb == "create" && current.WordAt(1, "trigger")) return false;
            if ((w == "delete" || w == "update") && prev.Is("on")) return false;
            return true;
        }

        public static string Join(List<Tok> toks, int from, int to)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = from; i < to && i < toks.Count; i++)
            {
                Tok t = toks[i];
                if (sb.Length > 0 && NeedsSpace(toks[i - 1], t)) sb.Append(' ');
                sb.Append(t.mText);
            }
            return sb.ToString();
        }

        private static bool NeedsSpace(Tok a, Tok b)
        {
            if (a.IsSymbol(".") || b.IsSymbol(".") || b.IsSymbol(",") || b.IsSymbol(")") || a.IsSymbol("(")) return false;
            if (b.IsSymbol("(") && a.mKind == TokKind.Word) return false;
            return true;
        }

        /// <summary>The name a token stands for: word, [bracketed] or "quoted".</summary>
        public static string Name(Tok t)
        {
            return t == null ? null : t.mValue;
        }

        /// <summary>Reads a possibly qualified name (db.schema.name) at i; returns its last part.</summary>
        public static string ReadName(Statement s, ref int i)
        {
            string name = null;
            while (i < s.Count && s[i].IsName)
            {
                name = s[i].mValue;
                i++;
                if (i < s.Count && s[i].IsSymbol(".")) i++;
                else break;
            }
            return name;
        }

        /// <summary>Quotes a name for SQLite.</summary>
        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public static string Literal(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        public static Tok MakeTok(TokKind kind, string text)
        {
            return new Tok { mKind = kind, mText = text, mValue = text };
        }
    }

    /// <summary>What the translator needs to know about a table's columns.</summary>
    class ColumnInfo
    {
        public string mName;
        public string mDeclared;
        public bool mIdentity;

        /// <summary>
        /// Whether a value put in this column goes through sqlconvert: the columns of every type
        /// SQL Server converts to or checks the length of (all but the max-sized ones).
        /// </summary>
        public bool Converts
        {
            get
            {
                SqlColumnType type = SqlColumnType.FromDeclared(mDeclared);
                return type != null && !((type.mTds == Tds.TypeNVarChar || type.mTds == Tds.TypeBigVarBinary) && type.mSize < 0);
            }
        }
    }

    /// <summary>
    /// Turns one T-SQL statement into SQLite text. The catalogue callback gives a table's
    /// columns (null if there is no such table).
    /// </summary>
    class Translator
    {
        private Func<string, List<ColumnInfo>> mCatalogue;

        public Translator(Func<string, List<ColumnInfo>> catalogue)
        {
            mCatalogue = catalogue;
        }

        /// <summary>Forms shared by every statement: N'' strings, dbo. prefixes, identity functions.</summary>
        private List<Tok> Common(List<Tok> input)
        {
            List<Tok> toks = new List<Tok>();
            for (int i = 0; i < input.Count; i++)
            {
                Tok t = input[i];
                if (t.mKind == TokKind.String)
                {
                    toks.Add(TSql.MakeTok(TokKind.String, TSql.Literal(t.mValue)));
                    toks[toks.Count - 1].mValue = t.mValue;
                    continue;
                }
                if (t.IsName && string.Equals(t.mValue, "dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < input.Count && input[i + 1].IsSymbol(".")
                    && !(i > 0 && input[i - 1].IsSymbol(".")))
                {
                    i++;
                    continue;
                }
                // SQL Server keeps @@IDENTITY and SCOPE_IDENTITY apart: @@IDENTITY also reports
                // identity values made by triggers the statement fires, SCOPE_IDENTITY only those
                // of the current scope. Here both become the same last_insert_rowid call, so that
                // difference is not kept.
                if (t.mKind == TokKind.Variable && string.Equals(t.mText, "@@identity", StringComparison.OrdinalIgnoreCase))
                {
                    toks.Add(TSql.MakeTok(TokKind.Word, "last_insert_rowid"));
                    toks.Add(TSql.MakeTok(TokKind.Symbol, "("));
                    toks.Add(TSql.MakeTok(TokKind.Symbol, ")"));
                    continue;
                }
                if (t.Is("scope_identity"))
                {
                    toks.Add(TSql.MakeTok(TokKind.Word, "last_insert_rowid"));
                    continue;
                }
                if (t.mKind == TokKind.Bracket)
                {
                    toks.Add(new Tok { mKind = TokKind.Bracket, mText = TSql.Quote(t.mValue), mValue = t.mValue });
                    continue;
                }
                toks.Add(t);
            }
            return toks;
        }

        /// <summary>select/insert/update/delete and anything else SQLite runs as it is.</summary>
        public string Dml(Statement s)
        {
            List<Tok> toks = Common(s.mToks);
            Top(toks);
            if (s.mVerb == "insert") Insert(toks);
            else if (s.mVerb == "update") Update(toks);
            return TSql.Join(toks, 0, toks.Count);
        }

        /// <summary>"select top N ..." becomes "select ... limit N" at the end of that select.</summary>
        private void Top(List<Tok> toks)
        {
            for (int i = 0; i < toks.Count; i++)
            {
                if (!toks[i].Is("select")) continue;
                int j = i + 1;
                if (j < toks.Count && (toks[j].Is("distinct") || toks[j].Is("all"))) j++;
                if (j >= toks.Count || !toks[j].Is("top")) continue;
                int from = j;
                string count;
                if (j + 1 < toks.Count && toks[j + 1].mKind == TokKind.Number) { count = toks[j + 1].mText; j += 2; }
                else if (j + 3 < toks.Count && toks[j + 1].IsSymbol("(") && toks[j + 3].IsSymbol(")")) { count = toks[j + 2].mText; j += 4; }
                else continue;
                toks.RemoveRange(from, j - from);
                // The end of this select: the parenthesis that closes its level, or the end.
                int depth = 0, end = toks.Count;
                for (int k = i + 1; k < toks.Count; k++)
                {
                    if (toks[k].IsSymbol("(")) depth++;
                    else if (toks[k].IsSymbol(")")) { if (depth == 0) { end = k; break; } depth--; }
                }
                toks.Insert(end, TSql.MakeTok(TokKind.Word, "limit " + count));
            }
        }

        private static int SkipName(List<Tok> toks, int i, out string name)
        {
            name = null;
            while (i < toks.Count && toks[i].IsName)
            {
                name = toks[i].mValue;
                i++;
                if (i < toks.Count && toks[i].IsSymbol(".")) i++;
                else break;
            }
            return i;
        }

        private static ColumnInfo Find(List<ColumnInfo> columns, string name)
        {
            foreach (ColumnInfo c in columns)
                if (string.Equals(c.mName, name, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        /// <summary>Where an expression that starts at i ends: ',' or ')' at its level, or a word in stops.</summary>
        private static int ExpressionEnd(List<Tok> toks, int i, params string[] stops)
        {
            int depth = 0;
            for (; i < toks.Count; i++)
            {
                Tok t = toks[i];
                if (t.IsSymbol("(")) depth++;
                else if (t.IsSymbol(")")) { if (depth == 0) return i; depth--; }
                else if (depth == 0 && t.IsSymbol(",")) return i;
                else if (depth == 0 && t.mKind == TokKind.Word)
                    foreach (string stop in stops) if (t.Is(stop)) return i;
            }
            return i;
        }

        /// <summary>
        /// Wraps toks[from..to) in sqlconvert('type', ...), which converts the value to the
        /// column's type as SQL Server does (a datetime to the one sortable stored form).
        /// </summary>
        private static int Wrap(List<Tok> toks, int from, int to, ColumnInfo column)
        {
            toks.Insert(to, TSql.MakeTok(TokKind.Symbol, ")"));
            toks.Insert(from, TSql.MakeTok(TokKind.Symbol, ","));
            toks.Insert(from, TSql.MakeTok(TokKind.String, TSql.Literal(column.mDeclared)));
            toks.Insert(from, TSql.MakeTok(TokKind.Symbol, "("));
            toks.Insert(from, TSql.MakeTok(TokKind.Word, "sqlconvert"));
            return to + 5;
        }

        /// <summary>
        /// insert into T [(cols)] values (...): the column list is filled in when missing (the
        /// identity column left out, as SQL Server does), and values going to number, bit and
        /// datetime columns are converted as SQL Server converts them.
        /// </summary>
        private void Insert(List<Tok> toks)
        {
            int i = 1;
            if (i < toks.Count && toks[i].Is("into")) i++;
            string table;
            i = SkipName(toks, i, out table);
            if (table == null) return;
            List<ColumnInfo> columns = mCatalogue(table);
            if (columns == null) return;
            List<ColumnInfo> targets = new List<ColumnInfo>();
            if (i < toks.Count && toks[i].IsSymbol("("))
            {
                i++;
                while (i < toks.Count && !toks[i].IsSymbol(")"))
                {
                    if (toks[i].IsName)
                    {
                        ColumnInfo c = Find(columns, toks[i].mValue);
                        targets.Add(c);
                    }
                    i++;
                }
                i++;
            }
            else
            {
                List<Tok> list = new List<Tok>();
                list.Add(TSql.MakeTok(TokKind.Symbol, "("));
                foreach (ColumnInfo c in columns)
                {
                    if (c.mIdentity) continue;
                    if (targets.Count > 0) list.Add(TSql.MakeTok(TokKind.Symbol, ","));
                    list.Add(TSql.MakeTok(TokKind.Quoted, TSql.Quote(c.mName)));
                    targets.Add(c);
                }
                list.Add(TSql.MakeTok(TokKind.Symbol, ")"));
                toks.InsertRange(i, list);
                i += list.Count;
            }
            if (i >= toks.Count || !toks[i].Is("values")) return;
            i++;
            while (i < toks.Count && toks[i].IsSymbol("("))
            {
                i++;
                int index = 0;
                while (i < toks.Count)
                {
                    int end = ExpressionEnd(toks, i);
                    if (index < targets.Count && targets[index] != null && targets[index].Converts && end > i)
                        end = Wrap(toks, i, end, targets[index]);
                    index++;
                    i = end;
                    if (i < toks.Count && toks[i].IsSymbol(",")) { i++; continue; }
                    break;
                }
                i++;
                if (i < toks.Count && toks[i].IsSymbol(",")) i++;
                else break;
            }
        }

        /// <summary>update T set c = expr, ...: values going to number, bit and datetime columns are converted.</summary>
        private void Update(List<Tok> toks)
        {
            int i = 1;
            if (i < toks.Count && toks[i].Is("top")) return;
            string table;
            i = SkipName(toks, i, out table);
            if (table == null) return;
            List<ColumnInfo> columns = mCatalogue(table);
            if (columns == null || i >= toks.Count || !toks[i].Is("set")) return;
            i++;
            while (i < toks.Count)
            {
                string column;
                int j = SkipName(toks, i, out column);
                if (column == null || j >= toks.Count || !toks[j].IsSymbol("=")) return;
                j++;
                int end = ExpressionEnd(toks, j, "where", "from");
                ColumnInfo c = Find(columns, column);
                if (c != null && c.Converts && end > j) end = Wrap(toks, j, end, c);
                i = end;
                if (i < toks.Count && toks[i].IsSymbol(",")) { i++; continue; }
                break;
            }
        }

        /// <summary>
        /// create table T (...): the identity column becomes SQLite's autoincrement key, text and
        /// datetime columns get the collations that compare as SQL Server does, and storage
        /// clauses SQLite has no use for (clustered, ON [PRIMARY], WITH (...)) are left out.
        /// The declared types stay, so the catalogue reads them back.
        /// </summary>
        public string CreateTable(Statement s)
        {
            List<Tok> toks = Common(s.mToks);
            int i = 2;
            string table;
            int nameStart = i;
            i = SkipName(toks, i, out table);
            if (table == null || i >= toks.Count || !toks[i].IsSymbol("(")) throw new SqlError(102, "Incorrect syntax near 'table'.", 15);
            // The parts inside the parentheses, split at top-level commas.
            List<List<Tok>> parts = new List<List<Tok>>();
            List<Tok> part = new List<Tok>();
            int depth = 0;
            int k = i + 1;
            for (; k < toks.Count; k++)
            {
                Tok t = toks[k];
                if (t.IsSymbol("(")) depth++;
                if (t.IsSymbol(")"))
                {
                    if (depth == 0) break;
                    depth--;
                }
                if (depth == 0 && t.IsSymbol(",")) { parts.Add(part); part = new List<Tok>(); continue; }
                part.Add(t);
            }
            if (part.Count > 0) parts.Add(part);
            string identity = null;
            List<string> defs = new List<string>();
            foreach (List<Tok> p in parts)
            {
                if (p.Count == 0) continue;
                bool constraint = p[0].Is("constraint") || p[0].Is("primary") || p[0].Is("unique") || p[0].Is("foreign") || p[0].Is("check");
                defs.Add(constraint ? TableConstraint(p, ref identity) : ColumnDef(p, ref identity));
            }
            defs.RemoveAll(d => d == null);
            return "CREATE TABLE " + TSql.Quote(table) + " (" + string.Join(", ", defs) + ")";
        }

        private static List<Tok> StripStorage(List<Tok> p)
        {
            List<Tok> r = new List<Tok>();
            for (int i = 0; i < p.Count; i++)
            {
                Tok t = p[i];
                if (t.Is("clustered") || t.Is("nonclustered")) continue;
                if ((t.Is("on") || t.Is("textimage_on")) && i + 1 < p.Count && p[i + 1].IsName
                    && p[i + 1].mValue.Equals("primary", StringComparison.OrdinalIgnoreCase))
                {
                    i++;
                    continue;
                }
                // A WITH (...) option list is dropped whole, so options that change behaviour in
                // SQL Server have no effect here. For example, IGNORE_DUP_KEY = ON makes SQL
                // Server skip a duplicate key with a warning, whereas this table raises an error
                // instead.
                if (t.Is("with") && i + 1 < p.Count && p[i + 1].IsSymbol("("))
                {
                    int depth = 0;
                    for (i = i + 1; i < p.Count; i++)
                    {
                        if (p[i].IsSymbol("(")) depth++;
                        if (p[i].IsSymbol(")") && --depth == 0) break;
                    }
                    continue;
                }
                r.Add(t);
            }
            return r;
        }

        private string ColumnDef(List<Tok> p, ref string identity)
        {
            p = StripStorage(p);
            string name = p[0].mValue;
            // The type: a name, maybe with (size) or (precision, scale).
            int i = 1;
            StringBuilder type = new StringBuilder();
            if (i < p.Count && p[i].IsName)
            {
                type.Append(p[i].mValue);
                i++;
                if (i < p.Count && p[i].IsSymbol("("))
                {
                    while (i < p.Count)
                    {
                        type.Append(p[i].mText);
                        if (p[i++].IsSymbol(")")) break;
                    }
                }
            }
            List<Tok> rest = p.GetRange(i, p.Count - i);
            bool isIdentity = false;
            for (int j = 0; j < rest.Count; j++)
            {
                if (rest[j].Is("identity"))
                {
                    isIdentity = true;
                    int end = j + 1;
                    if (end < rest.Count && rest[end].IsSymbol("("))
                        while (end < rest.Count && !rest[end++].IsSymbol(")")) { }
                    // The seed and increment in IDENTITY(seed, increment) are thrown away. SQL
                    // Server numbers rows from the seed by the increment, for example 100, 105,
                    // 110 for IDENTITY(100, 5), while this column takes whatever SQLite's
                    // AUTOINCREMENT key gives.
                    rest.RemoveRange(j, end - j);
                    j--;
                }
                else if (rest[j].Is("collate") && j + 1 < rest.Count)
                {
                    // A column's own COLLATE clause is dropped, so the named collation is ignored.
                    // SQL Server compares by that collation, while here text columns get SQLTEXT
                    // and datetime columns SQLDATETIME, as set further down, whatever collation
                    // was declared.
                    rest.RemoveRange(j, 2);
                    j--;
                }
                else if (rest[j].Is("default") && j + 1 < rest.Count && !rest[j + 1].IsSymbol("(") && j + 2 < rest.Count && rest[j + 2].IsSymbol("("))
                {
                    // A function default such as "default getdate()" needs parentheses in SQLite.
                    int end = j + 3, depth = 1;
                    while (end < rest.Count && depth > 0) { if (rest[end].IsSymbol("(")) depth++; if (rest[end].IsSymbol(")")) depth--; end++; }
                    rest.Insert(end, TSql.MakeTok(TokKind.Symbol, ")"));
                    rest.Insert(j + 1, TSql.MakeTok(TokKind.Symbol, "("));
                }
            }
            string constraints = TSql.Join(rest, 0, rest.Count);
            if (isIdentity)
            {
                identity = name;
                // SQLite's autoincrement key must be spelt INTEGER PRIMARY KEY; the catalogue
                // reads INTEGER as int.
                constraints = RemovePrimaryKey(rest);
                return TSql.Quote(name) + " INTEGER PRIMARY KEY AUTOINCREMENT" + (constraints != "" ? " " + constraints : "");
            }
            SqlColumnType sqlType = SqlColumnType.FromDeclared(type.ToString());
            string collate = "";
            if (sqlType != null && sqlType.mTds == Tds.TypeNVarChar) collate = " COLLATE SQLTEXT";
            string declared = type.ToString();
            if (sqlType != null && sqlType.mTds == Tds.TypeDateTimeN)
            {
                // "text" in the declared type gives the column text affinity, so that a literal
                // such as '20240131' is compared as text (by the collation) and not as a number.
                collate = " COLLATE SQLDATETIME";
                int paren = declared.IndexOf('(');
                declared = paren < 0 ? declared + " text" : declared.Substring(0, paren) + " text" + declared.Substring(paren);
            }
            return TSql.Quote(name) + " " + declared + collate + (constraints != "" ? " " + constraints : "");
        }

        private static string RemovePrimaryKey(List<Tok> rest)
        {
            for (int j = 0; j + 1 < rest.Count; j++)
                if (rest[j].Is("primary") && rest[j + 1].Is("key")) { rest.RemoveRange(j, 2); break; }
            return TSql.Join(rest, 0, rest.Count);
        }

        private string TableConstraint(List<Tok> p, ref string identity)
        {
            p = StripStorage(p);
            // A primary key on the identity column is already the autoincrement key.
            int i = 0;
            if (p[0].Is("constraint")) i = 2;
            if (i + 1 < p.Count && p[i].Is("primary") && p[i + 1].Is("key") && identity != null)
            {
                List<string> names = new List<string>();
                for (int j = i + 2; j < p.Count; j++)
                    if (p[j].IsName && !p[j].Is("asc") && !p[j].Is("desc")) names.Add(p[j].mValue);
                if (names.Count == 1 && string.Equals(names[0], identity, StringComparison.OrdinalIgnoreCase)) return null;
            }
            return TSql.Join(p, 0, p.Count);
        }
    }
}
