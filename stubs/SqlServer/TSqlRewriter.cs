// Stand-in for Microsoft SQL Server: the T-SQL side of the server. Splits a batch into statements (IF/ELSE and
// BEGIN...END blocks included) and rewrites each statement into PostgreSQL, only as far as the program needs:
// [x] -> "x", N'..' -> '..', TOP -> LIMIT, INSERT without INTO, DELETE without FROM, CAST/CONVERT type names,
// CONVERT styles, COUNT as int, SUM through dbo.tsum, DATEADD-family date parts, table hints, CROSS/OUTER APPLY,
// EF's "@@ROWCOUNT ... scope_identity()" insert pattern -> RETURNING, @@ variables, bit literals against boolean
// columns, and @parameters -> $n. String "+" and the built-ins (isnull, len, getdate, ...) live in db/00_tsql.sql.
using System.Text;

namespace SqlServerStandIn;

enum K { Word, QIdent, Str, Num, Op }

sealed class Tok
{
    public K Kind; public string Text; public bool Sp; public bool BoolCtx;
    public Tok(K kind, string text, bool sp = true) { Kind = kind; Text = text; Sp = sp; }
    public string U => Kind == K.Word ? Text.ToUpperInvariant() : Text;
    public bool Is(string upper) => Kind == K.Word && string.Equals(Text, upper, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string s) => Kind == K.Op && Text == s;
    public bool IsIdent => Kind == K.QIdent || (Kind == K.Word && Text[0] != '@');
    public string Name => Kind == K.QIdent ? Text[1..^1].Replace("\"\"", "\"") : Text;
    public Tok Clone() => (Tok)MemberwiseClone();
    public override string ToString() => Text;
    public static Tok W(string s) => new(K.Word, s);
    public static Tok O(string s, bool sp = true) => new(K.Op, s, sp);
}

/// <summary>An error that goes back to the client as a SQL Server error with this number.</summary>
sealed class TsqlError(int number, string message) : Exception(message) { public int Number = number; }

abstract class Stmt { }
sealed class Simple(List<Tok> t, string verb) : Stmt { public List<Tok> T = t; public string Verb = verb; public override string ToString() => TSql.Join(T); }
sealed class IfStmt(List<Tok> cond, Stmt then, Stmt els) : Stmt { public List<Tok> Cond = cond; public Stmt Then = then, Else = els; }
sealed class Block(List<Stmt> body) : Stmt { public List<Stmt> Body = body; }

static class TSql
{
    // ---------------------------------------------------------------- tokenizer
    public static List<Tok> Tokenize(string s)
    {
        var r = new List<Tok>(); int i = 0; bool sp = false;
        while (i < s.Length)
        {
            char c = s[i], n = i + 1 < s.Length ? s[i + 1] : '\0';
            if (char.IsWhiteSpace(c)) { sp = true; i++; continue; }
            if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; sp = true; continue; }
            if (c == '/' && n == '*')
            {
                int depth = 0;
                do
                {
                    if (s[i] == '/' && i + 1 < s.Length && s[i + 1] == '*') { depth++; i += 2; }
                    else if (s[i] == '*' && i + 1 < s.Length && s[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (depth > 0 && i < s.Length);
                sp = true; continue;
            }
            int st = i; Tok t;
            if ((c == 'N' || c == 'n') && n == '\'') { i++; t = new Tok(K.Str, Quoted(s, ref i, '\'')); }
            else if (c == '\'') t = new Tok(K.Str, Quoted(s, ref i, '\''));
            else if (c == '"') t = new Tok(K.QIdent, Quoted(s, ref i, '"'));
            else if (c == '[')
            {
                var sb = new StringBuilder(); i++;
                // An opening [ with no closing ] runs to the end of the batch and still yields an
                // identifier, with no error; SQL Server rejects such a batch.
                while (i < s.Length) { if (s[i] == ']') { if (i + 1 < s.Length && s[i + 1] == ']') { sb.Append(']'); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                t = new Tok(K.QIdent, "\"" + sb.ToString().Replace("\"", "\"\"") + "\"");
            }
            else if (c == '0' && (n == 'x' || n == 'X'))
            {
                i += 2; while (i < s.Length && Uri.IsHexDigit(s[i])) i++;
                t = new Tok(K.Str, "'\\x" + s[(st + 2)..i] + "'::bytea");
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < s.Length && (s[i] == 'e' || s[i] == 'E') && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                { i += 2; while (i < s.Length && char.IsDigit(s[i])) i++; }
                t = new Tok(K.Num, s[st..i]);
            }
            else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '@' or '#' or '$')) i++;
                t = new Tok(K.Word, s[st..i]);
            }
            else
            {
                string two = s.Substring(i, Math.Min(2, s.Length - i));
                i += two is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "::" or "||" or "=>" or "+=" or "-=" or "*=" or "/=" ? 2 : 1;
                t = new Tok(K.Op, s[st..i]);
            }
            t.Sp = sp; sp = false; r.Add(t);
        }
        return r;
    }

    static string Quoted(string s, ref int i, char q)
    {
        int st = i++;
        while (i < s.Length) { if (s[i] == q) { if (i + 1 < s.Length && s[i + 1] == q) { i += 2; continue; } i++; return s[st..i]; } i++; }
        throw new TsqlError(105, "Unclosed quotation mark after the character string '" + s[st..] + "'.");
    }

    public static string Join(IEnumerable<Tok> ts)
    {
        var sb = new StringBuilder();
        foreach (var t in ts) { if (t.Sp && sb.Length > 0) sb.Append(' '); sb.Append(t.Text); }
        return sb.ToString();
    }

    public static int Match(List<Tok> t, int open)
    {
        for (int d = 0, i = open; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")") && --d == 0) return i;
        }
        throw new TsqlError(102, "Incorrect syntax: missing ')'.");
    }

    /// <summary>Splits t[from..to) at commas outside parentheses.</summary>
    public static List<List<Tok>> SplitCommas(List<Tok> t, int from, int to)
    {
        var r = new List<List<Tok>> { new() }; int d = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            if (d == 0 && t[i].IsOp(",")) { r.Add(new()); continue; }
            r[^1].Add(t[i]);
        }
        return r;
    }

    // ---------------------------------------------------------------- batch parser
    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase) {
        "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "EXEC", "EXECUTE", "IF", "BEGIN", "COMMIT", "ROLLBACK",
        "SAVE", "PRINT", "RETURN", "WHILE", "TRUNCATE", "USE", "RAISERROR", "THROW", "MERGE", "CREATE", "DROP", "ALTER",
        "GRANT", "WAITFOR", "WITH" };

    public static List<Stmt> Parse(string sql)
    {
        var t = Tokenize(sql); int i = 0;
        var list = new List<Stmt>();
        while (true) { SkipSemis(t, ref i); if (i >= t.Count) break; list.Add(ParseStmt(t, ref i)); }
        MergeInsertReturning(list);
        return list;
    }

    static void SkipSemis(List<Tok> t, ref int i) { while (i < t.Count && t[i].IsOp(";")) i++; }

    static Stmt ParseStmt(List<Tok> t, ref int i)
    {
        SkipSemis(t, ref i);
        if (i >= t.Count) throw new TsqlError(102, "Incorrect syntax near the end of the batch.");
        var x = t[i];
        if (x.Is("IF"))
        {
            var cond = new List<Tok>(); i++;
            for (int d = 0; i < t.Count; i++)
            {
                if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
                else if (d == 0 && t[i].Kind == K.Word && Starters.Contains(t[i].Text) && !t[i].Is("WITH")) break;
                cond.Add(t[i]);
            }
            var then = ParseStmt(t, ref i);
            int save = i; SkipSemis(t, ref i);
            Stmt els = null;
            if (i < t.Count && t[i].Is("ELSE")) { i++; els = ParseStmt(t, ref i); } else i = save;
            return new IfStmt(cond, then, els);
        }
        if (x.Is("BEGIN") && !(i + 1 < t.Count && (t[i + 1].Is("TRAN") || t[i + 1].Is("TRANSACTION") || t[i + 1].Is("DISTRIBUTED"))))
        {
            // SQL Server accepts BEGIN TRY ... END TRY BEGIN CATCH ... END CATCH, but here either
            // keyword stops Parse with error 156 before the block is read, so the whole batch
            // fails.
            if (i + 1 < t.Count && (t[i + 1].Is("TRY") || t[i + 1].Is("CATCH"))) throw new TsqlError(156, "BEGIN TRY/CATCH is not supported by this server.");
            i++; var body = new List<Stmt>();
            while (true)
            {
                SkipSemis(t, ref i);
                if (i >= t.Count) throw new TsqlError(102, "Incorrect syntax: BEGIN without END.");
                if (t[i].Is("END")) { i++; break; }
                body.Add(ParseStmt(t, ref i));
            }
            return new Block(body);
        }
        return ReadSimple(t, ref i);
    }

    static Simple ReadSimple(List<Tok> t, ref int i)
    {
        var toks = new List<Tok> { t[i] };
        string first = t[i].U, verb = first == "WITH" ? null : first;
        bool seenSet = false, seenValues = false, seenSelect = first == "SELECT", ddl = first is "CREATE" or "ALTER";
        int d = 0, cases = 0;
        for (i++; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsOp("(")) d++;
            else if (x.IsOp(")")) d--;
            else if (d == 0 && x.IsOp(";")) { i++; break; }
            else if (d == 0 && !ddl && x.Kind == K.Word)
            {
                string u = x.U, prev = t[i - 1].U;
                if (u == "CASE") cases++;
                else if (u == "END") { if (cases > 0) cases--; else break; }
                else if (cases > 0) { }
                else if (u == "ELSE") break;
                else if (verb == null && u is "SELECT" or "INSERT" or "UPDATE" or "DELETE" or "MERGE") { verb = u; seenSelect = u == "SELECT"; }
                else if (u == "VALUES") seenValues = true;
                else if (u == "SELECT")
                {
                    if (prev is "UNION" or "ALL" or "EXCEPT" or "INTERSECT") { }
                    else if (verb == "INSERT" && !seenValues && !seenSelect) seenSelect = true;
                    else break;
                }
                else if (u == "SET") { if (verb == "UPDATE" && !seenSet) seenSet = true; else if (verb != "MERGE" && prev != "DELETE" && prev != "UPDATE") break; }
                else if (u is "EXEC" or "EXECUTE") { if (!(verb == "INSERT" && !seenValues && !seenSelect)) break; }
                else if (u == "WITH")
                {
                    if (i + 2 < t.Count && t[i + 1].IsIdent && !t[i + 1].Is("TIES") && !t[i + 1].Is("ROLLUP") && !t[i + 1].Is("CUBE") && !t[i + 1].Is("CHECK")
                        && (t[i + 2].Is("AS") || t[i + 2].IsOp("("))) break;
                }
                else if (Starters.Contains(u) && verb != "MERGE" && prev is not ("ON" or "FOR" or "THEN")) break;
            }
            toks.Add(x);
        }
        return new Simple(toks, verb ?? first);
    }

    /// <summary>EF6: INSERT ... VALUES (...) SELECT [id] FROM t WHERE @@ROWCOUNT > 0 AND [id] = scope_identity()
    /// becomes INSERT ... RETURNING "id".</summary>
    static void MergeInsertReturning(List<Stmt> list)
    {
        for (int k = 0; k + 1 < list.Count; k++)
        {
            if (list[k] is not Simple a || list[k + 1] is not Simple b || a.Verb != "INSERT" || b.Verb != "SELECT") continue;
            if (!b.T.Any(x => x.Is("@@ROWCOUNT")) || !b.T.Any(x => x.Is("scope_identity"))) continue;
            int from = b.T.FindIndex(x => x.Is("FROM"));
            if (from < 0) continue;
            var cols = new List<Tok> { Tok.W("RETURNING") };
            for (int j = 1; j < from; j++)
            {
                if (j + 1 < from && b.T[j + 1].IsOp(".")) { j++; continue; }   // drop the table alias
                var c = b.T[j].Clone(); c.Sp = true; cols.Add(c);
            }
            list[k] = new Simple([.. a.T, .. cols], "INSERT");
            list.RemoveAt(k + 1);
        }
    }

    // ---------------------------------------------------------------- type names
    public static readonly HashSet<string> StringTypes = new(StringComparer.OrdinalIgnoreCase) { "varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname" };

    /// <summary>Maps a T-SQL type (name plus optional arguments) to a PostgreSQL type name.</summary>
    public static string MapType(List<Tok> ty)
    {
        if (ty.Count == 0) throw new TsqlError(102, "Incorrect syntax: type name expected.");
        string name = ty[0].Name.ToLowerInvariant();
        var args = ty.Count > 2 && ty[1].IsOp("(") ? Join(ty.Skip(2).Take(ty.Count - 3)).Replace(" ", "") : null;
        bool max = args != null && args.Equals("max", StringComparison.OrdinalIgnoreCase);
        // Some mappings keep less than SQL Server does. datetime2 loses SQL Server's seventh
        // fractional digit, since both datetime2 and datetime2(7) become timestamp or
        // timestamp(6). tinyint becomes smallint, so the column no longer limits values to 0..255.
        // sql_variant becomes text, dropping the base type SQL Server stores with each value.
        return name switch
        {
            "bit" => "boolean",
            "tinyint" => "smallint",
            "int" or "integer" or "bigint" or "smallint" or "date" or "xml" => name,
            "decimal" or "numeric" or "time" => args == null ? name : $"{name}({args})",
            "datetime" => "timestamp(3)",
            "smalldatetime" => "timestamp(0)",
            "datetime2" => args == null ? "timestamp" : $"timestamp({Math.Min(6, int.Parse(args))})",
            "datetimeoffset" => "timestamptz",
            "varchar" or "nvarchar" => max ? "text" : args == null ? "varchar" : $"varchar({args})",
            "char" or "nchar" => args == null ? "char" : $"char({args})",
            "text" or "ntext" or "sql_variant" => "text",
            "sysname" => "varchar(128)",
            "money" => "numeric(19,4)",
            "smallmoney" => "numeric(10,4)",
            "uniqueidentifier" => "uuid",
            "varbinary" or "binary" or "image" => "bytea",
            "float" => args != null && int.TryParse(args, out var p) && p <= 24 ? "real" : "double precision",
            "real" => "real",
            _ => Join(ty),
        };
    }
}

/// <summary>Rewrites one T-SQL statement to PostgreSQL and binds its @parameters to $n.</summary>
sealed class Rewriter(Func<string, Param> lookup, long rowCount, int tranCount, Dictionary<string, HashSet<string>> boolTables)
{
    HashSet<string> boolCols = [];   // boolean columns of the tables this statement names
    public readonly List<Param> Bound = [];
    readonly Dictionary<string, int> index = new(StringComparer.OrdinalIgnoreCase);

    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase) {
        "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "NOWAIT",
        "XLOCK", "READCOMMITTED", "READCOMMITTEDLOCK", "REPEATABLEREAD", "SERIALIZABLE", "FORCESEEK", "INDEX", "NOEXPAND", "SNAPSHOT" };

    public string Rewrite(List<Tok> src)
    {
        var t = src.Select(x => x.Clone()).ToList();
        boolCols = new(t.Where(x => x.IsIdent && boolTables.ContainsKey(x.Name)).SelectMany(x => boolTables[x.Name]), StringComparer.OrdinalIgnoreCase);
        RemoveHints(t);
        FixVerbs(t);
        Apply(t);
        Tops(t);
        Functions(t);
        MarkBooleans(t);
        return Emit(t);
    }

    /// <summary>
    /// Table hints and OPTION (...) query hints are deleted, not honoured. Unlike SQL Server,
    /// NOLOCK does not read uncommitted rows, UPDLOCK and HOLDLOCK take no extra locks, and INDEX
    /// and FORCESEEK do not steer the plan.
    /// </summary>
    void RemoveHints(List<Tok> t)
    {
        for (int i = 0; i + 1 < t.Count; i++)
        {
            if (t[i].Is("OPTION") && t[i + 1].IsOp("(") && i > 0) { t.RemoveRange(i, TSql.Match(t, i + 1) - i + 1); i--; continue; }
            if (!t[i].IsOp("(") || !(t[i + 1].Kind == K.Word && Hints.Contains(t[i + 1].Text))) continue;
            int start = i > 0 && t[i - 1].Is("WITH") ? i - 1 : i, close = TSql.Match(t, i);
            if (start == i && !(i > 0 && t[i - 1].IsIdent)) continue;
            if (!TSql.SplitCommas(t, i + 1, close).All(h => h.Count > 0 && h[0].Kind == K.Word && Hints.Contains(h[0].Text))) continue;
            t.RemoveRange(start, close - start + 1);
            i = start - 1;
        }
    }

    static int MainVerb(List<Tok> t)
    {
        for (int i = 0, d = 0; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && (t[i].Is("SELECT") || t[i].Is("INSERT") || t[i].Is("UPDATE") || t[i].Is("DELETE"))) return i;
        }
        return -1;
    }

    void FixVerbs(List<Tok> t)
    {
        int v = MainVerb(t);
        if (v < 0 || v + 1 >= t.Count) return;
        if (t[v].Is("INSERT") && !t[v + 1].Is("INTO")) t.Insert(v + 1, Tok.W("INTO"));
        if (t[v].Is("DELETE") && !t[v + 1].Is("FROM")) t.Insert(v + 1, Tok.W("FROM"));
    }

    void Apply(List<Tok> t)
    {
        for (int i = 0; i + 1 < t.Count; i++)
        {
            if (!t[i + 1].Is("APPLY")) continue;
            if (t[i].Is("CROSS")) { t[i + 1] = Tok.W("JOIN"); t.Insert(i + 2, Tok.W("LATERAL")); continue; }
            if (!t[i].Is("OUTER")) continue;
            t[i] = Tok.W("LEFT"); t[i + 1] = Tok.W("JOIN"); t.Insert(i + 2, Tok.W("LATERAL"));
            int p = i + 3;
            if (p < t.Count && t[p].IsOp("(")) p = TSql.Match(t, p) + 1;
            else
            {
                while (p < t.Count && (t[p].IsIdent || t[p].IsOp("."))) p++;
                if (p < t.Count && t[p].IsOp("(")) p = TSql.Match(t, p) + 1;
            }
            if (p < t.Count && t[p].Is("AS")) p++;
            if (p < t.Count && t[p].IsIdent && !IsClauseWord(t[p])) p++;
            if (p < t.Count && t[p].IsOp("(")) p = TSql.Match(t, p) + 1;
            t.InsertRange(p, [Tok.W("ON"), Tok.W("TRUE")]);
        }
    }

    static bool IsClauseWord(Tok x) => x.Kind == K.Word && x.U is "WHERE" or "ORDER" or "GROUP" or "HAVING" or "CROSS" or "OUTER"
        or "LEFT" or "RIGHT" or "INNER" or "JOIN" or "FULL" or "UNION" or "EXCEPT" or "INTERSECT" or "ON";

    void Tops(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].Is("SELECT")) continue;
            int j = i + 1;
            if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) j++;
            if (j + 1 >= t.Count || !t[j].Is("TOP")) continue;
            List<Tok> n; int end;
            if (t[j + 1].IsOp("(")) { int c = TSql.Match(t, j + 1); n = t.GetRange(j + 2, c - j - 2); end = c + 1; }
            else { n = [t[j + 1]]; end = j + 2; }
            if (end < t.Count && (t[end].Is("PERCENT") || (t[end].Is("WITH") && end + 1 < t.Count && t[end + 1].Is("TIES"))))
                throw new TsqlError(102, "TOP ... PERCENT / WITH TIES is not supported by this server.");
            t.RemoveRange(j, end - j);
            int k = i + 1;
            for (int d = 0; k < t.Count; k++)
            {
                if (t[k].IsOp("(")) d++;
                else if (t[k].IsOp(")")) { if (d == 0) break; d--; }
                else if (d == 0 && (t[k].IsOp(";") || t[k].Is("UNION") || t[k].Is("EXCEPT") || t[k].Is("INTERSECT"))) break;
            }
            bool setOp = k < t.Count && t[k].Kind == K.Word;
            var lim = new List<Tok> { Tok.W("LIMIT"), Tok.O("(") };
            lim.AddRange(n); lim.Add(Tok.O(")"));
            if (setOp) lim.Add(Tok.O(")"));
            t.InsertRange(k, lim);
            if (setOp) t.Insert(i, Tok.O("("));
        }
    }

    void Functions(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.Is("CURRENT_TIMESTAMP")) { t[i] = Tok.W("dbo.getdate()"); t[i].Sp = x.Sp; continue; }
            if (x.Kind != K.Word || i + 1 >= t.Count || !t[i + 1].IsOp("(") || (i > 0 && t[i - 1].IsOp("."))) continue;
            switch (x.U)
            {
                case "COUNT_BIG": x.Text = "COUNT"; break;
                case "COUNT":
                    {
                        int c = TSql.Match(t, i + 1);
                        if (c + 2 < t.Count && t[c + 1].Is("OVER") && t[c + 2].IsOp("(")) c = TSql.Match(t, c + 2);
                        t.InsertRange(c + 1, [Tok.W("AS"), Tok.W("int"), Tok.O(")", false)]);
                        t.InsertRange(i, [new Tok(K.Word, "CAST", x.Sp), Tok.O("(", false)]);
                        x.Sp = false; i += 2;
                        break;
                    }
                case "SUM": x.Text = "dbo.tsum"; break;
                case "DATEADD" or "DATEDIFF" or "DATEPART" or "DATENAME" or "DATETRUNC" or "DATEDIFF_BIG":
                    if (i + 3 < t.Count && t[i + 2].Kind == K.Word && t[i + 3].IsOp(","))
                        t[i + 2] = new Tok(K.Str, "'" + t[i + 2].Text.ToLowerInvariant() + "'", t[i + 2].Sp);
                    break;
                // TRY_CAST becomes plain CAST, so a value that cannot be converted raises an error
                // when run, where SQL Server's TRY_CAST gives NULL. TRY_CONVERT in the next case
                // is rewritten to CAST the same way.
                case "CAST" or "TRY_CAST":
                    {
                        x.Text = "CAST";
                        int c = TSql.Match(t, i + 1), a = -1;
                        for (int k = i + 2, d = 0; k < c; k++)
                        {
                            if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")")) d--;
                            else if (d == 0 && t[k].Is("AS")) a = k;
                        }
                        if (a < 0) break;
                        var mapped = TSql.MapType(t.GetRange(a + 1, c - a - 1));
                        t.RemoveRange(a + 1, c - a - 1); t.Insert(a + 1, Tok.W(mapped));
                        break;
                    }
                case "CONVERT" or "TRY_CONVERT":
                    {
                        int c = TSql.Match(t, i + 1);
                        var parts = TSql.SplitCommas(t, i + 2, c);
                        if (parts.Count < 2) throw new TsqlError(102, "Incorrect syntax near 'CONVERT'.");
                        string type = TSql.MapType(parts[0]);
                        bool str = TSql.StringTypes.Contains(parts[0][0].Name);
                        var rep = new List<Tok> { new(K.Word, "CAST", x.Sp), Tok.O("(", false) };
                        // A style argument is used only when the target is a string type. For any
                        // other target it is dropped, whereas SQL Server also reads the style when
                        // it parses a string into a date or time type.
                        if (str && parts.Count > 2)
                        {
                            rep.Add(Tok.W("dbo.tsql_format")); rep.Add(Tok.O("(", false)); rep.AddRange(parts[1]);
                            rep.Add(Tok.O(",", false)); rep.AddRange(parts[2]); rep.Add(Tok.O(")", false));
                        }
                        else { rep.Add(Tok.O("(", false)); rep.AddRange(parts[1]); rep.Add(Tok.O(")", false)); }
                        rep.Add(Tok.W("AS")); rep.Add(Tok.W(type)); rep.Add(Tok.O(")", false));
                        t.RemoveRange(i, c - i + 1); t.InsertRange(i, rep);
                        break;
                    }
            }
        }
    }

    // bit vs boolean: a 0/1 literal or an int parameter compared with, assigned to or inserted into a boolean column
    // of one of the tables the statement names.
    bool IsBoolCol(List<Tok> t, int i) => i >= 0 && i < t.Count && t[i].IsIdent && boolCols.Contains(t[i].Name);
    static bool IsBitValue(Tok x) => (x.Kind == K.Num && x.Text is "0" or "1") || (x.Kind == K.Word && x.Text.StartsWith('@') && !x.Text.StartsWith("@@"));

    void MarkBooleans(List<Tok> t)
    {
        if (boolCols.Count == 0) return;
        for (int i = 1; i + 1 < t.Count; i++)
        {
            if (!(t[i].IsOp("=") || t[i].IsOp("<>") || t[i].IsOp("!="))) continue;
            if (IsBoolCol(t, i - 1) && IsBitValue(t[i + 1]) && !(i + 2 < t.Count && t[i + 2].IsOp("."))) t[i + 1].BoolCtx = true;
            int r = i + 1;
            while (r + 2 < t.Count && t[r + 1].IsOp(".") && t[r].IsIdent) r += 2;
            if (IsBoolCol(t, r) && IsBitValue(t[i - 1]) && !(i >= 2 && t[i - 2].IsOp("."))) t[i - 1].BoolCtx = true;
        }
        int ins = t.FindIndex(x => x.Is("INSERT"));
        if (ins < 0) return;
        int open = t.FindIndex(ins, x => x.IsOp("(")), values = t.FindIndex(ins, x => x.Is("VALUES"));
        if (open < 0 || values < 0 || open > values) return;
        var cols = TSql.SplitCommas(t, open + 1, TSql.Match(t, open));
        var isBool = cols.Select(c => c.Count == 1 && boolCols.Contains(c[0].Name)).ToList();
        if (!isBool.Contains(true)) return;
        for (int p = values + 1; p < t.Count && t[p].IsOp("(");)
        {
            int close = TSql.Match(t, p);
            var vals = TSql.SplitCommas(t, p + 1, close);
            for (int k = 0; k < vals.Count && k < isBool.Count; k++)
                if (isBool[k] && vals[k].Count == 1 && IsBitValue(vals[k][0])) vals[k][0].BoolCtx = true;
            p = close + 1;
            if (p < t.Count && t[p].IsOp(",")) p++;
        }
    }

    string Emit(List<Tok> t)
    {
        var sb = new StringBuilder();
        foreach (var x in t)
        {
            string s = x.Text;
            if (x.Kind == K.Word && s.StartsWith("@@")) s = Global(s.ToUpperInvariant());
            else if (x.Kind == K.Word && s.StartsWith('@'))
            {
                s = Bind(s);
                if (x.BoolCtx && Bound[index[x.Text] - 1].Type != NpgsqlTypes.NpgsqlDbType.Boolean) s = $"CAST({s} AS boolean)";
            }
            else if (x.BoolCtx && x.Kind == K.Num) s = s == "1" ? "TRUE" : "FALSE";
            if (x.Sp && sb.Length > 0) sb.Append(' ');
            sb.Append(s);
        }
        return sb.ToString();
    }

    string Bind(string name)
    {
        if (!index.TryGetValue(name, out int n))
        {
            var p = lookup(name) ?? throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".");
            Bound.Add(p); n = index[name] = Bound.Count;
        }
        return "$" + n;
    }

    string Global(string name) => name switch
    {
        "@@ROWCOUNT" => rowCount.ToString(),
        "@@IDENTITY" => "dbo.scope_identity()",
        "@@TRANCOUNT" => tranCount.ToString(),
        "@@ERROR" => "0",
        "@@SPID" => "pg_backend_pid()",
        "@@VERSION" => "('Microsoft SQL Server 2016 (13.0.4001.0) stand-in on ' || version())",
        "@@SERVERNAME" => "'localhost'",
        "@@LANGUAGE" => "'us_english'",
        "@@DATEFIRST" => "7",
        "@@MAX_PRECISION" => "38",
        "@@LOCK_TIMEOUT" => "-1",
        "@@OPTIONS" => "0",
        _ => throw new TsqlError(137, $"Must declare the scalar variable \"{name}\"."),
    };
}
