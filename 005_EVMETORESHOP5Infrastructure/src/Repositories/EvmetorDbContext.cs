/*
 * Model setup runs in two layers: the base applies the table-name and decimal conventions, then
 * EvmetorRepository's override runs OnModelCreatingQuarerel after them. The repository also sets
 * its initializer once, in the static constructor.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Infrastructure.Repositories
{
    /// <summary>
    /// 数据库上下文基类：连接串由子类在构造后设置；不建库、不做迁移检查；表名即类名（不加复数）
    /// </summary>
    public class EvmetorDbContext : DbContext
    {
        /// <summary>
        /// Protected, so this context is only used through subclasses.
        /// </summary>
        protected EvmetorDbContext()
        {
        }

        /// <summary>
        /// decimal 属性按 [Precision] 设置精度和小数位
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Properties<decimal>()
                .Having(p => p.GetCustomAttribute<PrecisionAttribute>())
                .Configure((c, a) => c.HasPrecision(a.Precision, a.Scale));
            // decimal 主键是整数流水号（自增列只能是 0 位小数）
            modelBuilder.Properties<decimal>()
                .Where(p => p.IsDefined(typeof(KeyAttribute), true))
                .Configure(c => c.HasPrecision(18, 0));
        }
    }

    public partial class EvmetorRepository
    {
        static EvmetorRepository()
        {
            // Runs once per type before any instance is used, and the null initializer applies to
            // EvmetorRepository only, not to other contexts.
            Database.SetInitializer<EvmetorRepository>(null);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Called after the base conventions, so OnModelCreatingQuarerel runs with the
            // pluralization and precision rules already registered.
            OnModelCreatingQuarerel(modelBuilder);
        }
    }
}
