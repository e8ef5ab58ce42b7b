// Stand-in for Microsoft SQL Server: entry point. A TDS 7.4 listener on 127.0.0.1 (port 1433, or the first
// argument / --port N / SQLSTANDIN_PORT) that hands every statement on to a local PostgreSQL (SQLSTANDIN_PG).
// SQLSTANDIN_TRACE=1 logs every T-SQL statement and the PostgreSQL it became.
using System.Net;
using System.Net.Sockets;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    public static NpgsqlDataSource Pg;
    public static bool Trace;
    static readonly object logLock = new();

    public static NpgsqlConnection OpenPg() => Pg.OpenConnection();

    public static void Log(string s)
    {
        lock (logLock) Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {s}");
    }

    static int Main(string[] args)
    {
        // The stand-in splits batches itself and binds $n parameters: Npgsql must send the SQL as it is.
        AppContext.SetSwitch("Npgsql.EnableSqlRewriting", false);
        int port = int.TryParse(Environment.GetEnvironmentVariable("SQLSTANDIN_PORT"), out var envPort) ? envPort : 1433;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] is "--port" or "-p" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (int.TryParse(args[i], out var p)) port = p;
            else { Console.Error.WriteLine("usage: SqlServerStandIn [--port N]"); return 2; }
        }
        string cs = Environment.GetEnvironmentVariable("SQLSTANDIN_PG") is { Length: > 0 } e
            ? e : "Host=127.0.0.1;Port=5432;Database=eshop5;Username=eshop5;Password=eshop5";
        Trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") == "1";
        var csb = new NpgsqlConnectionStringBuilder(cs) { IncludeErrorDetail = true };
        Pg = NpgsqlDataSource.Create(csb);

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Log($"SQL Server stand-in (TDS 7.4) listening on 127.0.0.1:{port}, PostgreSQL {csb.Host}:{csb.Port}/{csb.Database}");
        int spid = 50;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            int id = Interlocked.Increment(ref spid);
            new Thread(() => new Session(client, id).Run()) { IsBackground = true, Name = "tds-" + id }.Start();
        }
    }
}
