using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

// Writes the T-SQL CREATE TABLE script of the EF model; no database is contacted.
class OfflineToken : IManifestTokenResolver
{
    /// <summary>
    /// A fixed token means EF never opens a connection to ask the server version. The script is
    /// generated for the SQL Server 2008 provider manifest.
    /// </summary>
    public string ResolveManifestToken(DbConnection connection) { return "2008"; }
}

class OfflineConfiguration : DbConfiguration
{
    public OfflineConfiguration()
    {
        SetManifestTokenResolver(new OfflineToken());
        SetProviderServices("System.Data.SqlClient", System.Data.Entity.SqlServer.SqlProviderServices.Instance);
    }
}

static class Program
{
    static void Main()
    {
        // This must be set before the first context is created, because EF reads its configuration
        // once.
        DbConfiguration.SetConfiguration(new OfflineConfiguration());
        using (var repository = new EvmetorRepository())
        {
            Console.WriteLine(((IObjectContextAdapter)repository).ObjectContext.CreateDatabaseScript());
        }
    }
}
