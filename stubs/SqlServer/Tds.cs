// Stand-in for Microsoft SQL Server: the TDS 7.4 wire protocol (no TLS, no MARS). Packet framing, the tokens the
// server sends (LOGINACK, ENVCHANGE, INFO/ERROR, COLMETADATA/ROW, DONE family, RETURNSTATUS/RETURNVALUE), the type
// codec for result columns (from PostgreSQL types) and for RPC parameters (to Npgsql parameters).
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServerStandIn;

/// <summary>
/// Builds column metadata from the PostgreSQL type name and the rows already fetched, so an
/// unconstrained numeric gets the largest scale found in the data and a string column becomes
/// nvarchar(max) when a value is longer than its declared length; SQL Server takes this metadata
/// from the declared types of the result alone.
/// </summary>
sealed record Msg(byte Type, byte Status, byte[] Data);

/// <summary>TDS packets: reads whole messages, writes a message as packets of the negotiated size.</summary>
sealed class TdsStream(Stream s)
{
    public int PacketSize = 4096, Spid;
    readonly byte[] hdr = new byte[8];

    public Msg Read()
    {
        var body = new MemoryStream(); byte type = 0, status = 0; bool first = true;
        while (true)
        {
            if (!ReadExact(hdr)) return null;
            int len = hdr[2] << 8 | hdr[3];
            var buf = new byte[Math.Max(0, len - 8)];
            if (!ReadExact(buf)) return null;
            if (first) { type = hdr[0]; status = hdr[1]; first = false; }
            body.Write(buf);
            if ((hdr[1] & 1) != 0) return new Msg(type, status, body.ToArray());
        }
    }

    bool ReadExact(byte[] b)
    {
        for (int o = 0; o < b.Length;) { int n = s.Read(b, o, b.Length - o); if (n <= 0) return false; o += n; }
        return true;
    }

    public void Write(byte type, byte[] data)
    {
        int max = PacketSize - 8, off = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[4] = (byte)(Spid >> 8); p[5] = (byte)Spid; p[6] = id++;
            Buffer.BlockCopy(data, off, p, 8, n);
            s.Write(p); off += n;
        } while (off < data.Length);
        s.Flush();
    }
}

/// <summary>Little-endian reader over a request message.</summary>
sealed class TdsReader(byte[] d, int pos = 0)
{
    public readonly byte[] D = d; public int P = pos;
    public bool More => P < D.Length;
    public byte U8() => D[P++];
    public ushort U16() { var v = BitConverter.ToUInt16(D, P); P += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(D, P); P += 4; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(D, P); P += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(D, P); P += 8; return v; }
    public byte[] Bytes(int n) { var b = D.AsSpan(P, n).ToArray(); P += n; return b; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
    public string BVar() => Ucs2(U8());
    public ulong ULong(int n) { ulong v = 0; for (int i = 0; i < n; i++) v |= (ulong)D[P + i] << (8 * i); P += n; return v; }
    /// <summary>Skips ALL_HEADERS (TDS 7.2+ requests start with them).</summary>
    public void SkipAllHeaders() { if (D.Length >= 4) P += Math.Max(4, BitConverter.ToInt32(D, 0)); }
    public byte[] Plp()
    {
        ulong total = (ulong)I64();
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        for (uint n; (n = U32()) != 0;) m.Write(Bytes((int)n));
        return m.ToArray();
    }
}

/// <summary>A result or parameter column: the TDS type it is sent as.</summary>
sealed class Col
{
    public string Name = ""; public byte Type; public int Size; public byte Prec, Scale; public bool Max, Void;
}

/// <summary>One parameter or T-SQL variable, with the Npgsql type it is sent as.</summary>
sealed class Param
{
    public string Name; public object Value; public NpgsqlDbType Type; public bool IsString, Output;
    public List<Tok> TsqlType;   // DECLAREd variables only
    /// <summary>Strings go as PostgreSQL "unknown" so that PG converts them like T-SQL would (to an int column,
    /// a date, ...); <paramref name="typed"/> sends them as text instead.</summary>
    public Npgsql.NpgsqlParameter ToNpgsql(bool typed) => IsString && !typed
        ? new Npgsql.NpgsqlParameter { Value = Value ?? DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown }
        : new Npgsql.NpgsqlParameter { Value = Value ?? DBNull.Value, NpgsqlDbType = Type };
}

static class TdsType
{
    public const byte INTN = 0x26, BITN = 0x68, DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
        DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B, GUID = 0x24, NVARCHAR = 0xE7, NCHAR = 0xEF,
        BIGVARCHAR = 0xA7, BIGCHAR = 0xAF, BIGVARBINARY = 0xA5, BIGBINARY = 0xAD, TEXT = 0x23, NTEXT = 0x63, IMAGE = 0x22,
        XML = 0xF1, INT1 = 0x30, BIT = 0x32, INT2 = 0x34, INT4 = 0x38, DATETIM4 = 0x3A, FLT4 = 0x3B, MONEY = 0x3C,
        DATETIME = 0x3D, FLT8 = 0x3E, MONEY4 = 0x7A, INT8 = 0x7F;

    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];   // SQL_Latin1_General_CP1_CI_AS
    static readonly DateTime Epoch1900 = new(1900, 1, 1);

    // ------------------------------------------------------------ PostgreSQL column -> TDS column
    public static Col FromPg(string name, string pgType, List<object[]> rows, int idx)
    {
        var c = new Col { Name = name == "?column?" ? "" : name };
        int lp = pgType.IndexOf('('), rp = pgType.IndexOf(')');
        string bn = lp < 0 ? pgType : (pgType[..lp] + pgType[(rp + 1)..]).Trim();
        int[] args = lp < 0 ? [] : pgType[(lp + 1)..rp].Split(',').Select(a => int.Parse(a.Trim())).ToArray();
        switch (bn)
        {
            case "smallint": c.Type = INTN; c.Size = 2; break;
            case "integer": c.Type = INTN; c.Size = 4; break;
            case "bigint" or "oid" or "xid": c.Type = INTN; c.Size = 8; break;
            case "boolean": c.Type = BITN; c.Size = 1; break;
            case "real": c.Type = FLTN; c.Size = 4; break;
            case "double precision": c.Type = FLTN; c.Size = 8; break;
            case "money": c.Type = MONEYN; c.Size = 8; break;
            case "date": c.Type = DATEN; break;
            case "timestamp without time zone": c.Type = DATETIME2N; c.Scale = 7; break;
            case "timestamp with time zone": c.Type = DATETIMEOFFSETN; c.Scale = 7; break;
            case "time without time zone": c.Type = TIMEN; c.Scale = 7; break;
            case "uuid": c.Type = GUID; c.Size = 16; break;
            case "bytea": c.Type = BIGVARBINARY; c.Max = true; break;
            case "void": c.Void = true; break;
            case "numeric":
                c.Type = DECIMALN;
                if (args.Length > 0) { c.Prec = (byte)Math.Min(38, args[0]); c.Scale = (byte)(args.Length > 1 ? args[1] : 0); }
                else
                {
                    c.Prec = 38;
                    c.Scale = (byte)rows.Select(r => r[idx] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max();
                }
                c.Size = c.Prec <= 9 ? 5 : c.Prec <= 19 ? 9 : c.Prec <= 28 ? 13 : 17;
                break;
            default:   // character varying(n), character(n), text, name, json, ... as nvarchar
                c.Type = NVARCHAR;
                c.Size = bn is "character varying" or "character" && args.Length == 1 ? args[0] : bn == "name" ? 128 : 0;
                int longest = rows.Select(r => r[idx] == null ? 0 : Text(r[idx]).Length).DefaultIfEmpty(0).Max();
                c.Max = c.Size == 0 || c.Size > 4000 || longest > c.Size;
                break;
        }
        return c;
    }

    public static string Text(object v) => v switch
    {
        string s => s,
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        System.Collections.IEnumerable e and not string => "{" + string.Join(",", e.Cast<object>().Select(Text)) + "}",
        _ => v.ToString(),
    };

    public static void WriteTypeInfo(TokenWriter w, Col c)
    {
        w.B(c.Type);
        switch (c.Type)
        {
            case INTN or FLTN or MONEYN or BITN or GUID: w.B((byte)c.Size); break;
            case DECIMALN: w.B((byte)c.Size); w.B(c.Prec); w.B(c.Scale); break;
            case TIMEN or DATETIME2N or DATETIMEOFFSETN: w.B(c.Scale); break;
            case NVARCHAR: w.U16(c.Max ? 0xFFFF : c.Size * 2); w.Bytes(Collation); break;
            case BIGVARBINARY: w.U16(c.Max ? 0xFFFF : c.Size); break;
        }
    }

    public static void WriteValue(TokenWriter w, Col c, object v)
    {
        if (v == null)
        {
            if (c.Type == NVARCHAR || c.Type == BIGVARBINARY) { if (c.Max) w.I64(-1); else w.U16(0xFFFF); }
            else w.B(0);
            return;
        }
        switch (c.Type)
        {
            case INTN:
                long l = Convert.ToInt64(v); w.B((byte)c.Size);
                for (int i = 0; i < c.Size; i++) w.B((byte)(l >> (8 * i)));
                break;
            case BITN: w.B(1); w.B((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
            case FLTN:
                w.B((byte)c.Size);
                w.Bytes(c.Size == 4 ? BitConverter.GetBytes(Convert.ToSingle(v)) : BitConverter.GetBytes(Convert.ToDouble(v)));
                break;
            case MONEYN:
                long m = (long)decimal.Round(Convert.ToDecimal(v) * 10000m);
                w.B(8); w.I32((int)(m >> 32)); w.I32((int)m);
                break;
            case DECIMALN:
                {
                    decimal d = Convert.ToDecimal(v); bool neg = d < 0; d = Math.Abs(d);
                    var bits = decimal.GetBits(d);
                    var mant = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
                    int sc = d.Scale;
                    if (c.Scale > sc) mant *= BigInteger.Pow(10, c.Scale - sc);
                    else if (c.Scale < sc) { var div = BigInteger.Pow(10, sc - c.Scale); mant = (mant + div / 2) / div; }
                    var mb = mant.ToByteArray(isUnsigned: true);
                    if (mb.Length > c.Size - 1) throw new TsqlError(8115, "Arithmetic overflow error converting numeric to data type numeric.");
                    w.B((byte)c.Size); w.B((byte)(neg ? 0 : 1)); w.Bytes(mb); w.Zeros(c.Size - 1 - mb.Length);
                    break;
                }
            case DATEN: w.B(3); w.Int(DateOf(v).DayNumber, 3); break;
            case TIMEN: w.B(5); w.Int(TimeOf(v).Ticks, 5); break;
            case DATETIME2N:
                {
                    var dt = v is DateTime x ? x : DateOf(v).ToDateTime(TimeOnly.MinValue);
                    w.B(8); w.Int(dt.TimeOfDay.Ticks, 5); w.Int(DateOnly.FromDateTime(dt).DayNumber, 3);
                    break;
                }
            case DATETIMEOFFSETN:
                {
                    var dt = v is DateTimeOffset o ? o.UtcDateTime : ((DateTime)v).ToUniversalTime();
                    // The time and date are written in UTC with an offset of 0, so a client sees
                    // every value at +00:00, whereas SQL Server sends each value's own offset in
                    // minutes.
                    w.B(10); w.Int(dt.TimeOfDay.Ticks, 5); w.Int(DateOnly.FromDateTime(dt).DayNumber, 3); w.U16(0);
                    break;
                }
            case GUID: w.B(16); w.Bytes(((Guid)v).ToByteArray()); break;
            case NVARCHAR or BIGVARBINARY:
                {
                    var b = c.Type == NVARCHAR ? Encoding.Unicode.GetBytes(Text(v)) : (byte[])v;
                    if (!c.Max) { w.U16(b.Length); w.Bytes(b); break; }
                    w.I64(b.Length);
                    if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
                    w.I32(0);
                    break;
                }
        }
    }

    static DateOnly DateOf(object v) => v switch { DateOnly d => d, DateTime dt => DateOnly.FromDateTime(dt), _ => DateOnly.Parse(v.ToString()) };
    static TimeSpan TimeOf(object v) => v switch { TimeSpan t => t, TimeOnly t => t.ToTimeSpan(), DateTime dt => dt.TimeOfDay, _ => TimeSpan.Parse(v.ToString()) };

    // ------------------------------------------------------------ RPC parameter (TYPE_INFO + value) -> Param
    public static Param ReadParam(TdsReader r, string name, byte status)
    {
        var p = new Param { Name = name, Output = (status & 1) != 0 };
        byte t = r.U8();
        switch (t)
        {
            case INT1: Set(p, NpgsqlDbType.Smallint, (short)r.U8()); break;
            case INT2: Set(p, NpgsqlDbType.Smallint, (short)r.U16()); break;
            case INT4: Set(p, NpgsqlDbType.Integer, r.I32()); break;
            case INT8: Set(p, NpgsqlDbType.Bigint, r.I64()); break;
            case BIT: Set(p, NpgsqlDbType.Boolean, r.U8() != 0); break;
            case FLT4: Set(p, NpgsqlDbType.Real, BitConverter.ToSingle(r.Bytes(4))); break;
            case FLT8: Set(p, NpgsqlDbType.Double, BitConverter.ToDouble(r.Bytes(8))); break;
            case MONEY: Set(p, NpgsqlDbType.Numeric, Money(r, 8)); break;
            case MONEY4: Set(p, NpgsqlDbType.Numeric, Money(r, 4)); break;
            case DATETIME: Set(p, NpgsqlDbType.Timestamp, DateTimeLegacy(r, 8)); break;
            case DATETIM4: Set(p, NpgsqlDbType.Timestamp, DateTimeLegacy(r, 4)); break;
            case INTN:
                {
                    r.U8(); int n = r.U8();
                    p.Type = n <= 2 ? NpgsqlDbType.Smallint : n == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Bigint;
                    p.Value = n switch { 0 => null, 1 => (short)r.U8(), 2 => (short)r.U16(), 4 => r.I32(), _ => r.I64() };
                    break;
                }
            case BITN: r.U8(); p.Type = NpgsqlDbType.Boolean; p.Value = r.U8() == 0 ? null : r.U8() != 0; break;
            case FLTN:
                {
                    r.U8(); int n = r.U8();
                    p.Type = n == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double;
                    p.Value = n switch { 0 => null, 4 => BitConverter.ToSingle(r.Bytes(4)), _ => BitConverter.ToDouble(r.Bytes(8)) };
                    break;
                }
            case MONEYN: { r.U8(); int n = r.U8(); p.Type = NpgsqlDbType.Numeric; p.Value = n == 0 ? null : Money(r, n); break; }
            case DATETIMN: { r.U8(); int n = r.U8(); p.Type = NpgsqlDbType.Timestamp; p.Value = n == 0 ? null : DateTimeLegacy(r, n); break; }
            case DECIMALN or NUMERICN:
                {
                    r.U8(); r.U8(); byte scale = r.U8(); int n = r.U8();
                    p.Type = NpgsqlDbType.Numeric;
                    if (n == 0) break;
                    bool pos = r.U8() == 1; var mag = r.Bytes(n - 1);
                    var big = new BigInteger(mag, isUnsigned: true);
                    // SQL Server accepts decimal parameters up to precision 38, a magnitude of up
                    // to 16 bytes; here any value needing more than 96 bits, the range of a .NET
                    // decimal, is refused with error 8114.
                    if (big.GetBitLength() > 96) throw new TsqlError(8114, "Decimal parameter out of range for this server.");
                    var b = new byte[12]; mag.AsSpan(0, Math.Min(12, mag.Length)).CopyTo(b);
                    p.Value = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), !pos, scale);
                    break;
                }
            case DATEN: { int n = r.U8(); p.Type = NpgsqlDbType.Date; p.Value = n == 0 ? null : DateOnly.FromDayNumber((int)r.ULong(3)).ToDateTime(TimeOnly.MinValue); break; }
            case TIMEN:
                {
                    byte sc = r.U8(); int n = r.U8(); p.Type = NpgsqlDbType.Time;
                    p.Value = n == 0 ? null : new TimeSpan((long)r.ULong(n) * Pow10(7 - sc));
                    break;
                }
            case DATETIME2N or DATETIMEOFFSETN:
                {
                    byte sc = r.U8(); int n = r.U8(); bool off = t == DATETIMEOFFSETN;
                    p.Type = off ? NpgsqlDbType.TimestampTz : NpgsqlDbType.Timestamp;
                    if (n == 0) break;
                    long ticks = (long)r.ULong(n - (off ? 5 : 3)) * Pow10(7 - sc);
                    var dt = DateOnly.FromDayNumber((int)r.ULong(3)).ToDateTime(TimeOnly.MinValue).AddTicks(ticks);
                    // The offset in minutes is read and dropped and only the UTC instant is kept,
                    // whereas SQL Server keeps the offset with a datetimeoffset value.
                    if (off) { r.U16(); dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc); }
                    p.Value = dt;
                    break;
                }
            case GUID: { r.U8(); int n = r.U8(); p.Type = NpgsqlDbType.Uuid; p.Value = n == 0 ? null : new Guid(r.Bytes(16)); break; }
            case NVARCHAR or NCHAR or BIGVARCHAR or BIGCHAR:
                {
                    int max = r.U16(); r.Bytes(5);
                    // The 5-byte collation skipped above is ignored, and varchar and char data is
                    // always decoded as Latin-1, while SQL Server decodes it with the code page of
                    // that collation.
                    var enc = t is NVARCHAR or NCHAR ? Encoding.Unicode : Encoding.Latin1;
                    byte[] b;
                    if (max == 0xFFFF) b = r.Plp();
                    else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                    p.Type = NpgsqlDbType.Text; p.IsString = true; p.Value = b == null ? null : enc.GetString(b);
                    break;
                }
            case BIGVARBINARY or BIGBINARY:
                {
                    int max = r.U16(); byte[] b;
                    if (max == 0xFFFF) b = r.Plp();
                    else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                    p.Type = NpgsqlDbType.Bytea; p.Value = b;
                    break;
                }
            case TEXT or NTEXT or IMAGE:
                {
                    r.I32(); if (t != IMAGE) r.Bytes(5);
                    int n = r.I32(); var b = n == -1 ? null : r.Bytes(n);
                    if (t == IMAGE) { p.Type = NpgsqlDbType.Bytea; p.Value = b; break; }
                    p.Type = NpgsqlDbType.Text; p.IsString = true;
                    p.Value = b == null ? null : (t == NTEXT ? Encoding.Unicode : Encoding.Latin1).GetString(b);
                    break;
                }
            case XML:
                {
                    if (r.U8() != 0) { r.BVar(); r.BVar(); r.Ucs2(r.U16()); }
                    var b = r.Plp(); p.Type = NpgsqlDbType.Text; p.IsString = true;
                    p.Value = b == null ? null : Encoding.Unicode.GetString(b);
                    break;
                }
            // Types not handled above, such as sql_variant or table-valued parameters, which SQL
            // Server accepts, end the call here with error 8016.
            default: throw new TsqlError(8016, $"Parameter {name}: TDS type 0x{t:X2} is not supported by this server.");
        }
        return p;
    }

    static void Set(Param p, NpgsqlDbType t, object v) { p.Type = t; p.Value = v; }
    static long Pow10(int n) { long v = 1; while (n-- > 0) v *= 10; return v; }
    static decimal Money(TdsReader r, int n) => n == 4 ? r.I32() / 10000m : (((long)r.I32() << 32) | r.U32()) / 10000m;
    static DateTime DateTimeLegacy(TdsReader r, int n) => n == 4
        ? Epoch1900.AddDays(r.U16()).AddMinutes(r.U16())
        : Epoch1900.AddDays(r.I32()).AddTicks((long)Math.Round(r.U32() * (10_000_000.0 / 300)));
}

/// <summary>Builds the token stream of one response.</summary>
sealed class TokenWriter
{
    readonly MemoryStream m = new();
    int lastDone = -1;
    public void B(byte v) => m.WriteByte(v);
    public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
    public void I32(int v) => m.Write(BitConverter.GetBytes(v));
    public void I64(long v) => m.Write(BitConverter.GetBytes(v));
    public void Int(long v, int n) { for (int i = 0; i < n; i++) B((byte)(v >> (8 * i))); }
    public void Zeros(int n) { for (int i = 0; i < n; i++) B(0); }
    public void Bytes(ReadOnlySpan<byte> b) => m.Write(b);
    public void BVar(string s) { B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => m.ToArray();
    public bool Empty => m.Length == 0;

    int Begin(byte token) { B(token); int p = (int)m.Position; U16(0); return p; }
    void End(int p) { var buf = m.GetBuffer(); int len = (int)m.Length - p - 2; buf[p] = (byte)len; buf[p + 1] = (byte)(len >> 8); }

    public void EnvChange(byte type, string nv, string ov) { int p = Begin(0xE3); B(type); BVar(nv); BVar(ov); End(p); }
    public void EnvChange(byte type, byte[] nv, byte[] ov) { int p = Begin(0xE3); B(type); B((byte)nv.Length); Bytes(nv); B((byte)ov.Length); Bytes(ov); End(p); }

    public void Message(bool error, int number, byte state, byte cls, string text, string proc = "")
    {
        if (text.Length > 4000) text = text[..4000];
        int p = Begin(error ? (byte)0xAA : (byte)0xAB);
        // The server name is fixed and the line number is always 1, while SQL Server reports its
        // instance name and the line within the batch or procedure where the message arose.
        I32(number); B(state); B(cls); UsVar(text); BVar("SQLSTANDIN"); BVar(proc.Length > 120 ? proc[..120] : proc); I32(1);
        End(p);
    }

    public void LoginAck()
    {
        int p = Begin(0xAD);
        B(1); Bytes([0x74, 0x00, 0x00, 0x04]); BVar("Microsoft SQL Server"); Bytes([13, 0, 0x0F, 0xA1]);   // 13.0.4001
        End(p);
    }

    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public const int MORE = 0x01, ERROR = 0x02, COUNT = 0x10, ATTN = 0x20;
    public void Done(byte token, int status, int curCmd, long count)
    {
        lastDone = (int)m.Length; B(token); U16(status); U16(curCmd); I64(count);
    }
    /// <summary>The last DONE of a batch carries no MORE bit.</summary>
    public void ClearMore() { if (lastDone >= 0) m.GetBuffer()[lastDone + 1] &= 0xFE; }
    public void ReturnStatus(int v) { B(0x79); I32(v); }

    public void ColMetadata(List<Col> cols)
    {
        B(0x81); U16(cols.Count);
        // User type 0 and the flags word 0x0009 are the same for every column, so nullability is
        // never taken from the source column as SQL Server does.
        foreach (var c in cols) { I32(0); U16(0x0009); TdsType.WriteTypeInfo(this, c); BVar(c.Name.Length > 128 ? c.Name[..128] : c.Name); }
    }

    public void Row(List<Col> cols, object[] row)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++) TdsType.WriteValue(this, cols[i], row[i]);
    }

    public void ReturnValue(int ordinal, string name, Col c, object v)
    {
        B(0xAC); U16(ordinal); BVar(name); B(0x01); I32(0); U16(0x0009);
        TdsType.WriteTypeInfo(this, c); TdsType.WriteValue(this, c, v);
    }
}
