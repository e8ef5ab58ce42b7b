// Stand-in for Microsoft SQL Server: one client connection. PRELOGIN/LOGIN7, SQL batches, RPC (sp_executesql and
// stored procedures by name, which become PostgreSQL functions), transaction-manager requests, RESETCONNECTION and
// attention. Every statement runs on this connection's own PostgreSQL connection; inside a client transaction each
// statement is wrapped in a SAVEPOINT, so an error undoes that statement only, as on SQL Server.
using System.Collections.Concurrent;
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

/// <summary>
/// Carries one TDS connection from login to close. Run answers the login, then a reader thread
/// queues each request while the main loop answers them in order. On attention, the reader cancels
/// any running PostgreSQL command. Batch text and sp_executesql statements are parsed into
/// statements: SET, DECLARE, transaction, EXEC and RAISERROR statements are handled here, and the
/// rest are rewritten to PostgreSQL, with their rows or counts written back as tokens. Across
/// requests the session keeps the PostgreSQL connection, the open transaction and its nesting
/// count, NOCOUNT, the default isolation level and the last row count.
/// </summary>
sealed class ResultSet { public List<Col> Cols; public List<object[]> Rows = []; public int Affected = -1; }

/// <summary>State of one request: RPC or batch, its parameters and the batch's DECLAREd variables.</summary>
sealed class Ctx
{
    public bool Rpc, Failed;
    public Dictionary<string, Param> Params = new(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, Param> Vars = new(StringComparer.OrdinalIgnoreCase);
    public Param Lookup(string name) => Params.GetValueOrDefault(name) ?? Vars.GetValueOrDefault(name);
}

sealed class Session(TcpClient client, int spid)
{
    readonly TdsStream tds = new(client.GetStream()) { Spid = spid };
    readonly BlockingCollection<Msg> inbox = [];
    TokenWriter w;
    NpgsqlConnection pg;
    NpgsqlTransaction tx;
    int tranCount, txSeq;
    readonly HashSet<string> savepoints = new(StringComparer.OrdinalIgnoreCase);
    long txDesc, rowCount;
    bool nocount;
    IsolationLevel defaultIso = IsolationLevel.ReadCommitted;
    string database = "eshop5";
    volatile NpgsqlCommand current;
    volatile bool attention;   // set on ATTENTION; the rest of the batch is skipped until it is acknowledged

    public void Run()
    {
        try
        {
            if (!Handshake()) return;
            new Thread(ReadLoop) { IsBackground = true }.Start();
            foreach (var msg in inbox.GetConsumingEnumerable())
            {
                w = new TokenWriter();
                if (msg.Type == 6) { attention = false; w.Done(TokenWriter.DONE, TokenWriter.ATTN, 0, 0); tds.Write(4, w.ToArray()); continue; }
                try
                {
                    if ((msg.Status & 0x18) != 0) Reset(keepTran: (msg.Status & 0x08) == 0);
                    switch (msg.Type)
                    {
                        case 1: Batch(msg.Data); break;
                        case 3: Rpc(msg.Data); break;
                        case 14: Tm(msg.Data); break;
                        default: throw new TsqlError(50000, $"TDS message type {msg.Type} is not supported by this server.");
                    }
                }
                catch (Exception e) { Error(e, null, null); w.Done(TokenWriter.DONE, TokenWriter.ERROR, 0, 0); }
                tds.Write(4, w.ToArray());
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Program.Log($"[{spid}] session failed: {e}"); }
        finally
        {
            try { tx?.Rollback(); } catch { }
            pg?.Dispose(); client.Dispose();
        }
    }

    void ReadLoop()
    {
        try
        {
            for (Msg m; (m = tds.Read()) != null;)
            {
                if (m.Type == 6)
                {
                    attention = true;
                    if (Program.Trace) Program.Log($"[{spid}] attention");
                    try { current?.Cancel(); } catch (Exception e) { Program.Log($"[{spid}] cancel failed: {e.Message}"); }
                }
                inbox.Add(m);
            }
        }
        catch { }
        inbox.CompleteAdding();
    }

    // ------------------------------------------------------------------ login
    bool Handshake()
    {
        var m = tds.Read();
        if (m == null) return false;
        if (m.Type == 0x12)
        {
            // PRELOGIN: VERSION 13.0.4001, ENCRYPTION = NOT_SUP (no TLS at all), INSTOPT, MARS = off.
            tds.Write(4, [0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                          13, 0, 0x0F, 0xA1, 0, 0, 0x02, 0x00, 0x00]);
            if ((m = tds.Read()) == null) return false;
        }
        if (m.Type != 0x10) throw new IOException("LOGIN7 expected");
        var d = m.Data;
        string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        int packet = BitConverter.ToInt32(d, 8);
        string user = Field(40), app = Field(48), db = Field(68);
        w = new TokenWriter();
        // Neither the user nor a password is checked, so any login succeeds whenever PostgreSQL
        // opens; SQL Server checks the credentials and refuses a bad login with error 18456.
        try { pg = Program.OpenPg(); }
        catch (Exception e)
        {
            w.Message(true, 4060, 1, 11, $"Cannot open database \"{db}\" requested by the login ({e.Message}).");
            w.Done(TokenWriter.DONE, TokenWriter.ERROR, 0, 0); tds.Write(4, w.ToArray());
            Program.Log($"[{spid}] login failed: {e.Message}");
            return false;
        }
        // Any database name is accepted and only reported back in the reply; SQL Server refuses a
        // login to a database that does not exist.
        if (db != "") database = db;
        packet = packet is >= 512 and <= 32767 ? packet : 4096;
        w.EnvChange(1, database, "master");
        w.Message(false, 5701, 2, 0, $"Changed database context to '{database}'.");
        w.EnvChange(7, TdsType.Collation, []);
        w.EnvChange(2, "us_english", "");
        w.Message(false, 5703, 1, 0, "Changed language setting to us_english.");
        w.LoginAck();
        w.EnvChange(4, packet.ToString(), "4096");
        w.Done(TokenWriter.DONE, 0, 0, 0);
        tds.Write(4, w.ToArray());
        tds.PacketSize = packet;
        Program.Log($"[{spid}] login user={user} app={app} db={database}");
        return true;
    }

    /// <summary>RESETCONNECTION: a pooled connection is reused. Roll back, forget session state, and let Npgsql
    /// reset the PostgreSQL session (DISCARD ALL) by returning the connection to its pool and taking one again.</summary>
    void Reset(bool keepTran)
    {
        nocount = false; rowCount = 0; defaultIso = IsolationLevel.ReadCommitted;
        if (keepTran) return;
        if (tx != null) { try { tx.Rollback(); } catch { } tx.Dispose(); tx = null; tranCount = 0; savepoints.Clear(); }
        pg.Close(); pg.Open();
    }

    void EnsurePg()
    {
        if (pg.FullState is ConnectionState.Open or (ConnectionState.Open | ConnectionState.Executing) or (ConnectionState.Open | ConnectionState.Fetching)) return;
        Program.Log($"[{spid}] PostgreSQL connection was {pg.FullState}; reconnecting");
        tx = null; tranCount = 0; savepoints.Clear();
        pg.Dispose(); pg = Program.OpenPg();
    }

    // ------------------------------------------------------------------ requests
    void Batch(byte[] data)
    {
        var r = new TdsReader(data); r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(data, r.P, data.Length - r.P);
        if (Program.Trace) Program.Log($"[{spid}] batch: {sql}");
        RunScript(sql, new Ctx());
        if (w.Empty) w.Done(TokenWriter.DONE, 0, 0, 0);
        w.ClearMore();
    }

    void Rpc(byte[] data)
    {
        var r = new TdsReader(data); r.SkipAllHeaders();
        while (r.More)
        {
            int nameLen = r.U16(), procId = 0;
            string name = null;
            if (nameLen == 0xFFFF) procId = r.U16(); else name = r.Ucs2(nameLen);
            r.U16();   // option flags
            var ps = new List<Param>();
            while (r.More && r.D[r.P] is not (0xFF or 0xFE))
            {
                string pn = r.BVar(); byte status = r.U8();
                var p = TdsType.ReadParam(r, pn, status);
                if ((status & 0x02) == 0) ps.Add(p);   // 0x02: "use the default value"
            }
            bool more = r.More;
            if (more) r.P++;
            var ctx = new Ctx { Rpc = true };
            var outs = new List<(int Ordinal, string Name, Col Col, object Value)>();
            if (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                if (ps.Count == 0 || ps[0].Value is not string stmt) throw new TsqlError(8144, "sp_executesql needs a statement.");
                foreach (var p in ps.Skip(2)) ctx.Params[p.Name] = p;
                if (Program.Trace) Program.Log($"[{spid}] sp_executesql: {stmt} [{string.Join(", ", ps.Skip(2).Select(p => p.Name + "=" + p.Value))}]");
                RunScript(stmt, ctx);
                for (int i = 2; i < ps.Count; i++)
                    if (ps[i].Output) outs.Add((i, ps[i].Name, TdsType.FromPg("", PgTypeName(ps[i].Type), [[ps[i].Value]], 0), ps[i].Value));
            }
            else if (name != null)
            {
                var args = new List<(string, List<Tok>)>();
                for (int i = 0; i < ps.Count; i++)
                {
                    var p = ps[i];
                    if (p.Name == "") p.Name = "@__p" + i;
                    ctx.Params[p.Name] = p;
                    if (!(p.Output && p.Value == null)) args.Add((p.Name.StartsWith("@__p") ? null : p.Name.TrimStart('@'), [Tok.W(p.Name)]));
                }
                var rs = ExecProc(TSql.Tokenize(name), args, ctx, "EXEC " + name);
                // OUTPUT parameters of a procedure are filled only from a one-row result whose
                // column names match them; SQL Server sends the values the procedure itself
                // assigns.
                if (rs != null && rs.Cols != null && rs.Rows.Count == 1 && ps.Any(p => p.Output))
                {
                    for (int i = 0; i < ps.Count; i++)
                    {
                        if (!ps[i].Output) continue;
                        int c = rs.Cols.FindIndex(x => x.Name.Equals(ps[i].Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                        if (c >= 0) outs.Add((i, ps[i].Name, rs.Cols[c], rs.Rows[0][c]));
                    }
                }
            }
            else
            {
                // Of the numbered RPC procedures only sp_executesql (10) is served here; SQL
                // Server also answers the others, such as sp_prepare, sp_execute and sp_prepexec.
                Error(new TsqlError(2812, $"RPC procedure id {procId} is not supported by this server."), null, null);
                ctx.Failed = true;
            }
            // The return status is always 0 here, where SQL Server sends the value the procedure
            // RETURNs.
            if (!ctx.Failed) w.ReturnStatus(0);
            foreach (var o in outs) w.ReturnValue(o.Ordinal, o.Name, o.Col, o.Value);
            w.Done(TokenWriter.DONEPROC, (more ? TokenWriter.MORE : 0) | (ctx.Failed ? TokenWriter.ERROR : 0), 0, 0);
        }
    }

    void Tm(byte[] data)
    {
        var r = new TdsReader(data); r.SkipAllHeaders();
        if (Program.Trace) Program.Log($"[{spid}] TM {Convert.ToHexString(data, r.P, data.Length - r.P)}");
        int req = r.U16();
        switch (req)
        {
            case 5: Begin(IsoOf(r.U8())); break;
            case 7 or 8:
                {
                    string name = r.More ? TmName(r) : "";
                    byte flags = r.More ? r.U8() : (byte)0;
                    if (req == 8 && name != "" && tx != null) tx.Rollback(name);
                    else if (req == 7) Commit(all: true);
                    else Rollback();
                    if ((flags & 1) != 0) Begin(IsoOf(r.More ? r.U8() : (byte)0));
                    break;
                }
            case 9: Save(TmName(r)); break;
            default: throw new TsqlError(50000, $"Transaction manager request {req} is not supported by this server.");
        }
        w.Done(TokenWriter.DONE, 0, 0, 0);
    }

    static string TmName(TdsReader r) => r.Ucs2(r.U8() / 2);   // the length byte counts bytes here

    static IsolationLevel IsoOf(byte b) => b switch
    {
        1 => IsolationLevel.ReadUncommitted, 2 => IsolationLevel.ReadCommitted, 3 => IsolationLevel.RepeatableRead,
        4 => IsolationLevel.Serializable, 5 => IsolationLevel.Snapshot, _ => IsolationLevel.Unspecified,
    };

    // ------------------------------------------------------------------ transactions
    NpgsqlTransaction NeedTx() => tx ?? throw new TsqlError(3902, "No transaction is active.");

    void Begin(IsolationLevel iso)
    {
        EnsurePg();
        if (tx != null) { tranCount++; return; }
        tx = pg.BeginTransaction(iso == IsolationLevel.Unspecified ? defaultIso : iso);
        tranCount = 1;
        txDesc = ((long)spid << 32) | (uint)++txSeq;
        w.EnvChange(8, BitConverter.GetBytes(txDesc), []);
    }

    void Save(string name) { NeedTx().Save(name); savepoints.Add(name); }

    void Commit(bool all)
    {
        if (tx == null) throw new TsqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        if (!all && tranCount > 1) { tranCount--; return; }
        try { tx.Commit(); EndTx(9); }
        catch { EndTx(10); throw; }
    }

    void Rollback()
    {
        if (tx == null) throw new TsqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        try { tx.Rollback(); } finally { EndTx(10); }
    }

    void EndTx(byte envType)
    {
        tx.Dispose(); tx = null; tranCount = 0; savepoints.Clear();
        w.EnvChange(envType, [], BitConverter.GetBytes(txDesc));
    }

    // ------------------------------------------------------------------ statements
    void RunScript(string sql, Ctx ctx)
    {
        List<Stmt> stmts;
        try { stmts = TSql.Parse(sql); }
        catch (Exception e) { Error(e, sql, null); Done(ctx, 0, 0, false, true); return; }
        // Any error ends the batch here. On SQL Server many statement errors, such as a key or
        // constraint violation, end only that statement, and the batch goes on.
        foreach (var s in stmts) if (attention || !Run(s, ctx)) break;
    }

    /// <summary>Runs one statement; false stops the batch (an error, or RETURN).</summary>
    bool Run(Stmt s, Ctx ctx)
    {
        switch (s)
        {
            case Block b: return b.Body.All(x => !attention && Run(x, ctx));
            case IfStmt f:
                {
                    bool cond;
                    string pgSql = null;
                    try
                    {
                        var rw = NewRewriter(ctx);
                        pgSql = rw.Rewrite([Tok.W("SELECT"), Tok.W("COALESCE"), Tok.O("(", false), Tok.O("(", false), .. f.Cond, Tok.O(")"), Tok.O(","), Tok.W("FALSE"), Tok.O(")")]);
                        cond = Query(pgSql, rw.Bound).Rows[0][0] is true;
                    }
                    catch (Exception e) { Error(e, "IF " + TSql.Join(f.Cond), pgSql); Done(ctx, 0, 0, false, true); return false; }
                    return cond ? Run(f.Then, ctx) : f.Else == null || Run(f.Else, ctx);
                }
            case Simple x: return Exec(x, ctx);
            default: return true;
        }
    }

    bool Exec(Simple s, Ctx ctx)
    {
        string pgSql = null;
        var t = s.T;
        try
        {
            switch (t[0].U)
            {
                case "SET": SetStmt(t, ctx); Done(ctx, 0, 0, false); return true;
                case "DECLARE": Declare(t, ctx); Done(ctx, 0, 0, false); return true;
                case "BEGIN": Begin(IsolationLevel.Unspecified); Done(ctx, 0, 0, false); return true;
                case "COMMIT": Commit(all: false); Done(ctx, 0, 0, false); return true;
                case "ROLLBACK":   // ROLLBACK TRAN name: to a savepoint of that name, else the whole transaction
                    if (t.Count > 2 && t[2].IsIdent && savepoints.Contains(t[2].Name)) NeedTx().Rollback(t[2].Name); else Rollback();
                    Done(ctx, 0, 0, false); return true;
                case "SAVE": Save(t[^1].Name); Done(ctx, 0, 0, false); return true;
                // USE only changes the name reported to the client and keeps the same PostgreSQL
                // connection; SQL Server switches database and refuses a name that does not exist.
                case "USE": w.EnvChange(1, t[1].Name, database); database = t[1].Name; Done(ctx, 0, 0, false); return true;
                // PRINT sends no text here, where SQL Server returns it to the client as an
                // informational message.
                case "PRINT": Done(ctx, 0, 0, false); return true;
                case "RETURN": return false;
                case "RAISERROR" or "THROW": return Raise(t, ctx);
                // SQL Server runs these control-of-flow statements; here they are errors that end
                // the batch.
                case "WHILE" or "GOTO" or "WAITFOR": throw new TsqlError(156, $"{t[0].U} is not supported by this server.");
                case "EXEC" or "EXECUTE": return ExecText(t, ctx) != null;
            }
            var rw = NewRewriter(ctx);
            pgSql = rw.Rewrite(t);
            Emit(Query(pgSql, rw.Bound), ctx, s.Verb);
            return true;
        }
        catch (Exception e) { Error(e, s.ToString(), pgSql); Done(ctx, 0, 0, false, true); return false; }
    }

    /// <summary>EXEC name [@p =] value [OUTPUT], ... in T-SQL text.</summary>
    ResultSet ExecText(List<Tok> t, Ctx ctx)
    {
        int i = 1;
        if (i + 1 < t.Count && t[i].Text.StartsWith('@') && t[i + 1].IsOp("=")) i += 2;   // EXEC @rc = proc: status ignored
        var name = new List<Tok>();
        while (i < t.Count && (t[i].IsIdent || t[i].IsOp("."))) { if (name.Count > 0 && t[i].IsIdent && !t[i - 1].IsOp(".")) break; name.Add(t[i++]); }
        if (name.Count == 0) throw new TsqlError(102, "EXEC of a string or variable is not supported by this server.");
        var args = new List<(string, List<Tok>)>();
        if (i < t.Count)
            foreach (var a in TSql.SplitCommas(t, i, t.Count))
            {
                if (a.Count > 0 && (a[^1].Is("OUTPUT") || a[^1].Is("OUT"))) a.RemoveAt(a.Count - 1);
                if (a.Count > 2 && a[0].Text.StartsWith('@') && a[1].IsOp("=")) args.Add((a[0].Text[1..], a.GetRange(2, a.Count - 2)));
                else if (a.Count > 0) args.Add((null, a));
            }
        return ExecProc(name, args, ctx, TSql.Join(t));
    }

    /// <summary>A stored procedure is a PostgreSQL function: SELECT * FROM name(arg => value, ...); a PostgreSQL
    /// procedure is CALLed instead.</summary>
    ResultSet ExecProc(List<Tok> name, List<(string Name, List<Tok> Expr)> args, Ctx ctx, string tsql)
    {
        var t = new List<Tok> { Tok.W("SELECT"), Tok.O("*"), Tok.W("FROM") };
        t.AddRange(name.Select((x, i) => { var c = x.Clone(); if (i == 0) c.Sp = true; return c; }));
        t.Add(Tok.O("(", false));
        for (int i = 0; i < args.Count; i++)
        {
            if (i > 0) t.Add(Tok.O(",", false));
            if (args[i].Name != null) { t.Add(Tok.W(args[i].Name)); t.Add(Tok.O("=>")); }
            t.AddRange(args[i].Expr);
        }
        t.Add(Tok.O(")", false));
        string pgSql = null;
        try
        {
            var rw = NewRewriter(ctx);
            pgSql = rw.Rewrite(t);
            ResultSet rs;
            try { rs = Query(pgSql, rw.Bound); }
            catch (PostgresException e) when (e.SqlState == "42809")
            {
                pgSql = "CALL" + pgSql["SELECT * FROM".Length..];
                rs = Query(pgSql, rw.Bound);
            }
            Emit(rs, ctx, "EXEC");
            return rs;
        }
        catch (Exception e) { Error(e, tsql, pgSql); Done(ctx, 0, 0, false, true); return null; }
    }

    void SetStmt(List<Tok> t, Ctx ctx)
    {
        if (t.Count >= 3 && t[1].Text.StartsWith('@') && !t[1].Text.StartsWith("@@"))
        {
            var p = ctx.Lookup(t[1].Text) ?? throw new TsqlError(137, $"Must declare the scalar variable \"{t[1].Text}\".");
            var expr = t.GetRange(3, t.Count - 3);
            if (t[2].Text is "+=" or "-=" or "*=" or "/=") expr = [Tok.W(p.Name), Tok.O(t[2].Text[..1]), Tok.O("("), .. expr, Tok.O(")")];
            else if (!t[2].IsOp("=")) throw new TsqlError(102, $"Incorrect syntax near '{t[2].Text}'.");
            Assign(p, expr, ctx);
            return;
        }
        string opt = t.Count > 1 ? t[1].U : "";
        if (opt == "NOCOUNT") nocount = t.Count > 2 && t[2].Is("ON");
        else if (opt == "TRANSACTION")
            defaultIso = string.Join(" ", t.Skip(4).Select(x => x.U)) switch
            {
                "REPEATABLE READ" => IsolationLevel.RepeatableRead, "SERIALIZABLE" => IsolationLevel.Serializable,
                "SNAPSHOT" => IsolationLevel.Snapshot, _ => IsolationLevel.ReadCommitted,   // READ UNCOMMITTED reads committed on PG
            };
        // Other SET options (ANSI_NULLS, QUOTED_IDENTIFIER, XACT_ABORT, DATEFORMAT, LOCK_TIMEOUT, ...) are accepted and ignored.
    }

    void Declare(List<Tok> t, Ctx ctx)
    {
        foreach (var part in TSql.SplitCommas(t, 1, t.Count))
        {
            if (part.Count < 2 || !part[0].Text.StartsWith('@')) throw new TsqlError(102, "Incorrect syntax near 'DECLARE'.");
            int eq = part.FindIndex(x => x.IsOp("="));
            var type = part.GetRange(1, (eq < 0 ? part.Count : eq) - 1);
            if (type.Count > 0 && type[0].Is("AS")) type.RemoveAt(0);
            if (type.Count == 0 || type[0].Is("TABLE") || type[0].Is("CURSOR"))
                throw new TsqlError(50000, "Table and cursor variables are not supported by this server.");
            var p = new Param { Name = part[0].Text, TsqlType = type };
            string tn = type[0].Name.ToLowerInvariant();
            p.IsString = TSql.StringTypes.Contains(tn);
            p.Type = tn switch
            {
                "int" or "integer" => NpgsqlDbType.Integer, "bigint" => NpgsqlDbType.Bigint, "smallint" or "tinyint" => NpgsqlDbType.Smallint,
                "bit" => NpgsqlDbType.Boolean, "float" => NpgsqlDbType.Double, "real" => NpgsqlDbType.Real, "date" => NpgsqlDbType.Date,
                "datetime" or "datetime2" or "smalldatetime" => NpgsqlDbType.Timestamp, "datetimeoffset" => NpgsqlDbType.TimestampTz,
                "time" => NpgsqlDbType.Time, "uniqueidentifier" => NpgsqlDbType.Uuid, "varbinary" or "binary" or "image" => NpgsqlDbType.Bytea,
                "decimal" or "numeric" or "money" or "smallmoney" => NpgsqlDbType.Numeric, _ => NpgsqlDbType.Text,
            };
            ctx.Vars[p.Name] = p;
            if (eq >= 0) Assign(p, part.GetRange(eq + 1, part.Count - eq - 1), ctx);
        }
    }

    void Assign(Param p, List<Tok> expr, Ctx ctx)
    {
        var rw = NewRewriter(ctx);
        var sql = rw.Rewrite([Tok.W("SELECT"), Tok.W("CAST"), Tok.O("(", false), Tok.O("(", false), .. expr, Tok.O(")"), Tok.W("AS"),
                              .. p.TsqlType ?? [Tok.W(PgTypeName(p.Type))], Tok.O(")")]);
        var rs = Query(sql, rw.Bound);
        p.Value = rs.Rows.Count > 0 ? rs.Rows[0][0] : null;
        if (p.IsString && p.Value != null) p.Value = TdsType.Text(p.Value);
    }

    bool Raise(List<Tok> t, Ctx ctx)
    {
        var str = t.FirstOrDefault(x => x.Kind == K.Str);
        // The message is the string literal as written. RAISERROR's printf-style arguments are not
        // substituted and a message number is not looked up in the catalog, as SQL Server does.
        string msg = str == null ? "" : str.Text[1..^1].Replace("''", "'");
        var nums = t.Where(x => x.Kind == K.Num).Select(x => int.TryParse(x.Text, out var n) ? n : 0).ToList();
        bool thr = t[0].Is("THROW");
        int number = thr && nums.Count > 0 ? nums[0] : 50000, severity = thr ? 16 : nums.Count > 0 ? nums[0] : 16;
        // Above severity 10, RAISERROR becomes an error that stops the batch here; SQL Server
        // sends the error and goes on with the batch, while THROW ends the batch on both.
        if (severity > 10) throw new TsqlError(number, msg);
        w.Message(false, number, 1, (byte)severity, msg);
        Done(ctx, 0, 0, false);
        return true;
    }

    /// <summary>PostgreSQL's name for a parameter type (as the reader's GetDataTypeName spells it).</summary>
    static string PgTypeName(NpgsqlDbType t) => t switch
    {
        NpgsqlDbType.Integer => "integer", NpgsqlDbType.Bigint => "bigint", NpgsqlDbType.Smallint => "smallint",
        NpgsqlDbType.Boolean => "boolean", NpgsqlDbType.Numeric => "numeric", NpgsqlDbType.Double => "double precision",
        NpgsqlDbType.Real => "real", NpgsqlDbType.Timestamp => "timestamp without time zone", NpgsqlDbType.TimestampTz => "timestamp with time zone",
        NpgsqlDbType.Date => "date", NpgsqlDbType.Time => "time without time zone", NpgsqlDbType.Uuid => "uuid", NpgsqlDbType.Bytea => "bytea",
        _ => "text",
    };

    Rewriter NewRewriter(Ctx ctx) => new(ctx.Lookup, rowCount, tranCount, BoolCols());

    // ------------------------------------------------------------------ PostgreSQL
    ResultSet Query(string sql, List<Param> ps)
    {
        EnsurePg();
        if (Program.Trace) Program.Log($"[{spid}]   PG: {sql}");
        bool sp = tx != null;
        if (sp) tx.Save("tds_stmt");
        try
        {
            ResultSet rs;
            try { rs = RunCmd(sql, ps, typed: false); }
            catch (PostgresException e) when (ps.Any(p => p.IsString) && e.SqlState is "42P18" or "42P08" or "42725" or "42883" or "42804")
            {
                // Strings went as "unknown"; where PostgreSQL cannot place them, send them as text.
                if (sp) tx.Rollback("tds_stmt");
                rs = RunCmd(sql, ps, typed: true);
            }
            if (sp) tx.Release("tds_stmt");
            return rs;
        }
        catch when (sp && tx != null && pg.FullState == ConnectionState.Open)
        {
            try { tx.Rollback("tds_stmt"); tx.Release("tds_stmt"); } catch { }
            throw;
        }
    }

    ResultSet RunCmd(string sql, List<Param> ps, bool typed)
    {
        using var cmd = new NpgsqlCommand(sql, pg, tx);
        foreach (var p in ps) cmd.Parameters.Add(p.ToNpgsql(typed));
        current = cmd;
        try
        {
            using var rd = cmd.ExecuteReader();
            var rs = new ResultSet();
            int n = rd.FieldCount;
            if (n > 0)
            {
                var types = Enumerable.Range(0, n).Select(rd.GetDataTypeName).ToArray();
                while (rd.Read())
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++) row[i] = types[i] == "void" || rd.IsDBNull(i) ? null : rd.GetValue(i);
                    rs.Rows.Add(row);
                }
                rs.Cols = Enumerable.Range(0, n).Select(i => TdsType.FromPg(rd.GetName(i), types[i], rs.Rows, i)).ToList();
            }
            while (rd.NextResult()) { }
            rs.Affected = rd.RecordsAffected;
            return rs;
        }
        finally { current = null; }
    }

    void Emit(ResultSet rs, Ctx ctx, string verb)
    {
        int cur = verb switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
        if (rs.Cols != null && !(rs.Cols.Count == 1 && rs.Cols[0].Void))
        {
            w.ColMetadata(rs.Cols);
            foreach (var r in rs.Rows) w.Row(rs.Cols, r);
            rowCount = rs.Rows.Count;
            Done(ctx, cur == 0 ? 0xC1 : cur, rowCount, true);
        }
        else
        {
            rowCount = Math.Max(0, rs.Affected);
            Done(ctx, cur, rowCount, rs.Affected >= 0 && cur != 0);
        }
    }

    void Done(Ctx ctx, int curCmd, long count, bool hasCount, bool error = false)
    {
        if (error) ctx.Failed = true;
        w.Done(ctx.Rpc ? TokenWriter.DONEINPROC : TokenWriter.DONE,
            TokenWriter.MORE | (hasCount && !nocount ? TokenWriter.COUNT : 0) | (error ? TokenWriter.ERROR : 0), curCmd, count);
    }

    void Error(Exception e, string tsql, string pgSql)
    {
        var (number, cls, msg) = e switch
        {
            TsqlError t => (t.Number, (byte)16, t.Message),
            OperationCanceledException => (3617, (byte)11, "The statement was cancelled."),
            PostgresException p => (SqlNumber(p.SqlState), (byte)(p.SqlState is "40001" or "40P01" ? 13 : 16),
                                    p.MessageText + (p.Detail is { Length: > 0 } d ? " " + d : "") + $" (PostgreSQL {p.SqlState})"),
            _ => (50000, (byte)16, e.GetType().Name + ": " + e.Message),
        };
        w.Message(true, number, 1, cls, msg);
        Program.Log($"[{spid}] error {number}: {msg}" + (tsql != null ? $"\n    T-SQL: {tsql}" : "") + (pgSql != null ? $"\n    PG:    {pgSql}" : ""));
    }

    static int SqlNumber(string state) => state switch
    {
        "23505" => 2627, "23503" or "23514" => 547, "23502" => 515, "42P01" => 208, "42703" => 207, "42883" => 2812,
        "42601" => 102, "22001" => 8152, "22003" => 8115, "22012" => 8134, "22P02" or "22007" or "22008" => 245,
        "40001" or "40P01" => 1205, "57014" => 3617, _ => 50000,
    };

    // ------------------------------------------------------------------ boolean columns (bit vs boolean)
    static Dictionary<string, HashSet<string>> boolCols = new(StringComparer.OrdinalIgnoreCase);
    static DateTime boolAt;
    static readonly object boolLock = new();

    /// <summary>Boolean columns per table or view name, read from the catalog and refreshed every few seconds.</summary>
    static Dictionary<string, HashSet<string>> BoolCols()
    {
        lock (boolLock)
        {
            if (DateTime.UtcNow - boolAt < TimeSpan.FromSeconds(5)) return boolCols;
            try
            {
                using var c = Program.OpenPg();
                using var cmd = new NpgsqlCommand(
                    @"select c.relname::text, a.attname::text from pg_attribute a join pg_class c on c.oid = a.attrelid
                      join pg_namespace n on n.oid = c.relnamespace
                      where a.atttypid = 'bool'::regtype and a.attnum > 0 and not a.attisdropped
                        and c.relkind in ('r','v','m','p','f') and n.nspname not in ('pg_catalog', 'information_schema')", c);
                var map = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        if (!map.TryGetValue(rd.GetString(0), out var set)) map[rd.GetString(0)] = set = new(StringComparer.OrdinalIgnoreCase);
                        set.Add(rd.GetString(1));
                    }
                boolCols = map;
            }
            catch (Exception e) { Program.Log("boolean columns not read: " + e.Message); }
            boolAt = DateTime.UtcNow;
            return boolCols;
        }
    }
}
