/*
 * Integration tests against the shared database: the Database collection runs them one at a time,
 * Db writes and deletes rows through raw parameterized SQL, ConfigManagerTests checks typed and
 * cached reads of t_sys_system, and EvmetorRepositoryTests checks adding, updating, removing,
 * paging, rollback and that every mapped table can be read. Keys come from Db.Unique so tests and
 * runs do not collide, and cleanup sits in finally blocks so a failed assertion still removes what
 * the test wrote.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Database tests run one after another: they share the database started by db/start-db.sh and the
    /// process-wide settings cache.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    /// <summary>Writes the rows a test needs, with values as parameters ({0}, {1}, ... as EF takes them).</summary>
    internal static class Db
    {
        /// <summary>
        /// One generator for all tests; Random is not thread-safe, so Unique locks on it.
        /// </summary>
        private static readonly Random Rnd = new Random();

        /// <summary>A key part no other run or test uses: letters and digits, n characters.</summary>
        public static string Unique(int n)
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ0123456789";
            lock (Rnd)
            {
                return new string(Enumerable.Range(0, n).Select(_ => chars[Rnd.Next(chars.Length)]).ToArray());
            }
        }

        /// <summary>
        /// Each call opens and disposes its own repository, so the statement runs apart from any
        /// context a test holds; it returns the number of rows affected.
        /// </summary>
        public static int Exec(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.ExecuteSqlCommand(sql, args);
            }
        }
    }

    [Collection("Database")]
    public class ConfigManagerTests
    {
        [Fact]
        public void Reads_seeded_system_values_with_their_types()
        {
            // GetDBConfig<T> hands back the value converted to T, GetConfig the whole row with its
            // text value, and a missing key yields the default passed in.
            Assert.Equal("yyyy/MM/dd", ConfigManager.GetDBConfig<string>("DateMask"));
            Assert.Equal(200, ConfigManager.GetDBConfig<int>("pop_pagesize_set"));
            Assert.Equal("7", ConfigManager.GetConfig("DO_STOP_DAYS").sys_var_value);
            Assert.Equal("none", ConfigManager.GetDBConfig("no_such_value", "none"));
        }

        [Fact]
        public void Serves_the_cache_until_it_is_cleared()
        {
            string key = "dbtest_" + Db.Unique(8);
            // The row is inserted after this clear and the next read still misses it; only the
            // second clear makes it visible, which shows reads are served from the cache, not the
            // table.
            ConfigManager.ClearDBConfigCache();
            Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ({0}, {1})", key, "first");
            try
            {
                Assert.Equal("none", ConfigManager.GetDBConfig(key, "none"));
                ConfigManager.ClearDBConfigCache();
                Assert.Equal("first", ConfigManager.GetDBConfig(key, "none"));
                Assert.Equal("first", ConfigManager.GetConfig(key).sys_var_value);
            }
            finally
            {
                // Clearing again keeps the deleted key out of the process-wide cache that later
                // tests read.
                Db.Exec("delete from t_sys_system where sys_var_id = {0}", key);
                ConfigManager.ClearDBConfigCache();
            }
        }
    }

    [Collection("Database")]
    public class EvmetorRepositoryTests
    {
        private static t_bd_age_group Group(string id, string name)
        {
            // Operator and date are filled as well, since these rows are actually saved.
            return new t_bd_age_group { age_id = id, age_name = name, memo = "", oper_id = "1001", oper_date = DateTime.Now };
        }

        [Fact]
        public void Adds_updates_and_removes_an_entity()
        {
            string id = "R" + Db.Unique(7);
            try
            {
                // Every step uses a fresh repository, so each read goes to the database instead of
                // reusing an entity tracked earlier; the update passes a new object with the same
                // key.
                using (var rep = new EvmetorRepository())
                {
                    rep.Add(Group(id, "少年"));
                    Assert.Equal(1, rep.Save());
                }
                using (var rep = new EvmetorRepository())
                {
                    rep.Update(Group(id, "青年"));
                    Assert.Equal(1, rep.Save());
                }
                using (var rep = new EvmetorRepository())
                {
                    Assert.Equal("青年", rep.QueryById<t_bd_age_group>(id).age_name);
                }
                using (var rep = new EvmetorRepository())
                {
                    // Read through a raw query with a SqlParameter; the row found is then removed
                    // through the same repository.
                    var rows = rep.QueryReadUncommitted<t_bd_age_group>("select * from t_bd_age_group where age_id = @age_id",
                        new SqlParameter("@age_id", id));
                    Assert.Equal("青年", Assert.Single(rows).age_name);
                    rep.Remove(rows[0]);
                    Assert.Equal(1, rep.Save());
                }
                using (var rep = new EvmetorRepository())
                {
                    Assert.Null(rep.QueryById<t_bd_age_group>(id));
                }
            }
            finally
            {
                // Deletes nothing when the test got through; it only matters if an assertion
                // stopped it before the Remove.
                Db.Exec("delete from t_bd_age_group where age_id = {0}", id);
            }
        }

        [Fact]
        public void Pages_a_filtered_sorted_query_and_counts_all_matches()
        {
            string prefix = "P" + Db.Unique(5);
            var ids = Enumerable.Range(1, 5).Select(i => prefix + i).ToList();
            try
            {
                using (var rep = new EvmetorRepository())
                {
                    rep.Add(ids.Select(i => Group(i, "组" + i)).ToList());
                    Assert.Equal(5, rep.Save());
                }
                using (var rep = new EvmetorRepository())
                {
                    int total;
                    // Sorted by age_id with false giving descending order, 5, 4, 3, 2, 1 in pages
                    // of 2: one-based page 2 holds ids 3 and 2, while total counts all 5 matches.
                    // Ids are trimmed before comparing.
                    var page = rep.Query<t_bd_age_group, string>(g => g.age_id.StartsWith(prefix), g => g.age_id, false, 2, 2, out total).ToList();
                    Assert.Equal(5, total);
                    Assert.Equal(new[] { ids[2], ids[1] }, page.Select(g => g.age_id.Trim()).ToArray());
                }
            }
            finally
            {
                Db.Exec("delete from t_bd_age_group where age_id like {0}", prefix + "%");
            }
        }

        [Fact]
        public void Rolled_back_transaction_leaves_no_row()
        {
            string id = "T" + Db.Unique(7);
            using (var rep = new EvmetorRepository())
            using (var tran = rep.Database.BeginTransaction())
            {
                rep.Add(Group(id, "少年"));
                rep.Save();
                // AsNoTracking reads the table inside the open transaction instead of returning
                // the tracked entity, so the row really was written.
                Assert.NotNull(rep.t_bd_age_group.AsNoTracking().FirstOrDefault(g => g.age_id == id));
                tran.Rollback();
            }
            using (var rep = new EvmetorRepository())
            {
                // A new repository outside the rolled-back transaction must not find the row.
                Assert.False(rep.t_bd_age_group.Any(g => g.age_id == id));
            }
        }

        [Fact]
        public void Every_table_of_the_model_can_be_read()
        {
            var failures = new List<string>();
            using (var rep = new EvmetorRepository())
            {
                // Every DbSet<> property of the context; Take(1) makes EF build and run a query
                // for each, so a mapping that does not fit its table throws. The cast to
                // IQueryable<object> works because IQueryable<T> is covariant for entity classes.
                var sets = rep.GetType().GetProperties()
                    .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>));
                foreach (var set in sets)
                {
                    try
                    {
                        ((IQueryable<object>)set.GetValue(rep)).Take(1).ToList();
                    }
                    catch (Exception e)
                    {
                        // Uses the message two levels down if there is one, else one level down,
                        // else the exception's own.
                        failures.Add(set.Name + ": " + (e.InnerException?.InnerException ?? e.InnerException ?? e).Message);
                    }
                }
                // Guards against the reflection finding no sets, in which case an empty failure
                // list would prove nothing.
                Assert.True(sets.Count() > 200);
            }
            Assert.Empty(failures);
        }
    }
}
