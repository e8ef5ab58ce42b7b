/*
 * Extends the repository's database context with entity sets for VIP plan, marketing-group,
 * report, deduction-plan, API-function and price-feature tables, and adds shared static settings.
 * OnModelCreatingQuarerel adds one key mapping, which takes effect only if it is called while the
 * model is being built. The static fields are read from the config file when the type is first
 * used. The issESHOP5 connection string is stored Base64-encoded and is decoded to ASCII text, so
 * a missing entry throws from the type initializer.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.Data.Entity;
using System.Configuration;
using System.Data.Common;

using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Cache;


namespace EVMETOR.ESHOP5.Infrastructure.Repositories
{
    public partial class EvmetorRepository : EvmetorDbContext
    {

        /// <summary>
        /// DbContext finds public settable DbSet properties and fills them when the context is
        /// constructed. Each property exposes one entity type for querying and saving.
        /// </summary>
        public virtual DbSet<t_vip_ws_plan_vip> t_vip_ws_plan_vip { get; set; }

        public virtual DbSet<t_vip_ws_plan_items> t_vip_ws_plan_items { get; set; }

        public virtual DbSet<t_vip_fa_plan_master> t_vip_fa_plan_master { get; set; }

        public virtual DbSet<t_vip_fa_plan_detail> t_vip_fa_plan_detail { get; set; }

        public virtual DbSet<t_vip_bd_plan_master> t_vip_bd_plan_master { get; set; }

        public virtual DbSet<t_vip_bd_plan_cert> t_vip_bd_plan_cert { get; set; }

        public virtual DbSet<t_vip_pj_plan_master> t_vip_pj_plan_master { get; set; }

        public virtual DbSet<t_vip_pj_plan_cert> t_vip_pj_plan_cert { get; set; }

        public virtual DbSet<t_rm_vip_plusmaster> t_rm_vip_plusmaster { get; set; }

        public virtual DbSet<t_rm_vip_plusdetail> t_rm_vip_plusdetail { get; set; }

        public virtual DbSet<t_vip_repurchase_plan_cert> t_vip_repurchase_plan_cert { get; set; }

        public virtual DbSet<t_vip_repurchase_plan_master> t_vip_repurchase_plan_master { get; set; }

        public virtual DbSet<t_rm_giftgoods> t_rm_giftgoods { get; set; }

        public virtual DbSet<t_vip_fa_plan_result> t_vip_fa_plan_result { get; set; }

        public virtual DbSet<t_vip_marketing_group_items> t_vip_marketing_group_items { get; set; }

        public virtual DbSet<t_vip_marketing_group_detail> t_vip_marketing_group_detail { get; set; }

        public virtual DbSet<t_vip_marketing_group_master> t_vip_marketing_group_master { get; set; }

        public virtual DbSet<t_vip_marketing_group_vip> t_vip_marketing_group_vip { get; set; }

        public virtual DbSet<t_yun_report> t_yun_report { get; set; }

        public virtual DbSet<t_yun_report_param> t_yun_report_param { get; set; }

        public virtual DbSet<t_bd_age_group> t_bd_age_group { get; set; }

        public virtual DbSet<t_deduct_plan_master> t_deduct_plan_master { get; set; }

        public virtual DbSet<t_deduct_plan_detail> t_deduct_plan_detail { get; set; }

        public virtual DbSet<t_deduct_plan_branch> t_deduct_plan_branch { get; set; }

        public virtual DbSet<t_deduct_plan_saleman> t_deduct_plan_saleman { get; set; }

        public virtual DbSet<t_api_func> t_api_func { get; set; }

        public virtual DbSet<t_bd_price_feature_code> t_bd_price_feature_code { get; set; }

        private void OnModelCreatingQuarerel(DbModelBuilder modelBuilder) {
            // EF conventions only pick up a key named Id or the type name plus Id. Without this
            // explicit key, price_feature_id would not be recognized and model validation would
            // fail with no key defined.
            modelBuilder.Entity<t_bd_price_feature_code>().HasKey(e => e.price_feature_id);
        }

        /// <summary>
        /// Returns true only for a non-null predicate. TProperty is not used, so it cannot be
        /// inferred, and callers must give both type arguments.
        /// </summary>
        private static bool HasCondition<TEntity, TProperty>(Expression<Func<TEntity, bool>> where) where TEntity : BaseEntity { return where != null; }

        //默认使用配置的数据库连接
        private static string _defaultConnectString = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private static string _abConnectString = string.Empty;
        /// <summary>
        /// AppSettings returns null for a missing ConnectTimeOut key before TryStr is applied. The
        /// value is kept as a string and is not parsed here.
        /// </summary>
        private static string _defaultConnetTimeout = ConfigurationManager.AppSettings["ConnectTimeOut"].TryStr();
    }
}
