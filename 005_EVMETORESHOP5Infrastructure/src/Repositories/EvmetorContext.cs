/*
 * Declares the EF6 entity sets of the EvmetorRepository context. Each public virtual DbSet<T>
 * property gives callers a LINQ-queryable, change-tracked set for one entity class from
 * EVMETOR.ESHOP5.Entity, and the property has the same name as that class. Callers read through a
 * property, for example repo.t_bd_item_info.Where(...), add or remove entities through it, and
 * then persist with SaveChanges on the same context instance. All the sets share that instance's
 * change tracker. That is the only state they have in common.
 */
#region NameSpace

using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Entity;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Infrastructure;
using System.Data.Common;
using System.Dynamic;
using System.Web;
#endregion NameSpace

namespace EVMETOR.ESHOP5.Infrastructure.Repositories
{
    #region class EvmetorContext

    public partial class EvmetorRepository : EvmetorDbContext
    {
        #region  自动生成数据库表对象

        /// <summary>
        /// These properties hold no logic of their own. The getter and setter are auto-implemented,
        /// so the value is whatever set was assigned, and code that replaces it through the public
        /// setter changes what later callers get.
        /// </summary>
        public virtual DbSet<t_ts_setup> t_ts_setup { get; set; }
        public virtual DbSet<t_ts_plan_info> t_ts_plan_info { get; set; }
        public virtual DbSet<t_ts_plan_template> t_ts_plan_template { get; set; }
        /// <summary>
        /// In a property typed DbSet&lt;X&gt; and named X, the name resolves to the property inside
        /// the class. The type argument in angle brackets resolves to the entity class imported
        /// from EVMETOR.ESHOP5.Entity.
        /// </summary>
        public virtual DbSet<t_bd_tv_show_item> t_bd_tv_show_item { get; set; }
        public virtual DbSet<t_bd_tv_show_group> t_bd_tv_show_group { get; set; }
        /// <summary>
        /// Each set is virtual, so a subclass or a mocking library can override the getter and
        /// return a test double built on DbSet's protected constructor.
        /// </summary>
        public virtual DbSet<t_bd_season_code> t_bd_season_code { get; set; }


        /// <summary>
        /// 消息系统
        /// </summary>
        public virtual DbSet<mess_t_sys_system> mess_t_sys_system { get; set; }
        /// <summary>
        /// Find, for example t_bd_item_info.Find(key), first returns an entity this context already
        /// tracks. It queries the database only when no such entity is tracked. Key values must be
        /// passed in the order the entity's key is configured.
        /// </summary>
        public virtual DbSet<t_im_barcode_stock> t_im_barcode_stock { get; set; }
        public virtual DbSet<t_bd_appitem_info> t_bd_appitem_info { get; set; }
        public virtual DbSet<t_bd_item_barcode_request> t_bd_item_barcode_request { get; set; }
        public virtual DbSet<t_bd_base_code> t_bd_base_code { get; set; }
        public virtual DbSet<t_bd_branch_area> t_bd_branch_area { get; set; }
        public virtual DbSet<t_bd_branch_info> t_bd_branch_info { get; set; }
        public virtual DbSet<t_bd_branch_info_his> t_bd_branch_info_his { get; set; }
        /// <summary>
        /// Queries on a set are deferred. t_bd_item_barcode.Where(...) sends no SQL until the
        /// result is enumerated, counted or materialised with ToList, so filters added before that
        /// point run in the database.
        /// </summary>
        public virtual DbSet<t_bd_item_barcode> t_bd_item_barcode { get; set; }
        public virtual DbSet<t_bd_item_brand> t_bd_item_brand { get; set; }
        public virtual DbSet<t_rm_vip_storedinfo> t_rm_vip_storedinfo { get; set; }
        public virtual DbSet<t_bd_item_cls> t_bd_item_cls { get; set; }
        public virtual DbSet<t_bd_item_combsplit> t_bd_item_combsplit { get; set; }
        public virtual DbSet<t_bd_item_info> t_bd_item_info { get; set; }
        public virtual DbSet<t_bd_payment_info> t_bd_payment_info { get; set; }
        public virtual DbSet<t_bd_supcust_cls> t_bd_supcust_cls { get; set; }
        public virtual DbSet<t_bd_supcust_info> t_bd_supcust_info { get; set; }
        public virtual DbSet<t_bd_supcust_item> t_bd_supcust_item { get; set; }


        /// <summary>
        /// Sets read only for reporting can be queried with AsNoTracking(), which skips the change
        /// tracker. Entities read that way are not saved by SaveChanges unless they are attached
        /// again.
        /// </summary>
        public virtual DbSet<t_da_jxc_daysum> t_da_jxc_daysum { get; set; }
        public virtual DbSet<t_da_jxc_month> t_da_jxc_month { get; set; }
        public virtual DbSet<t_da_jxc_week> t_da_jxc_week { get; set; }
        public virtual DbSet<t_da_sell_aim> t_da_sell_aim { get; set; }
        /// <summary>
        /// When rows are added to several sets, such as master and detail entities, before one
        /// SaveChanges call, EF6 writes them in a single transaction. Either all the inserts
        /// succeed or none do.
        /// </summary>
        public virtual DbSet<t_fm_cash_detail> t_fm_cash_detail { get; set; }
        public virtual DbSet<t_fm_cash_master> t_fm_cash_master { get; set; }
        public virtual DbSet<t_fm_charge_detail> t_fm_charge_detail { get; set; }
        public virtual DbSet<t_fm_charge_master> t_fm_charge_master { get; set; }
        public virtual DbSet<t_fm_internal_flow> t_fm_internal_flow { get; set; }
        public virtual DbSet<t_fm_recpay_detail> t_fm_recpay_detail { get; set; }
        public virtual DbSet<t_fm_recpay_flow> t_fm_recpay_flow { get; set; }
        public virtual DbSet<t_fm_recpay_gx_master> t_fm_recpay_gx_master { get; set; }
        public virtual DbSet<t_fm_recpay_ly_detail> t_fm_recpay_ly_detail { get; set; }
        public virtual DbSet<t_fm_recpay_ly_master> t_fm_recpay_ly_master { get; set; }
        public virtual DbSet<t_fm_recpay_master> t_fm_recpay_master { get; set; }
        /// <summary>
        /// An entity loaded through t_im_branch_stock and then modified is updated on the next
        /// SaveChanges. This holds even if the caller never touches the set again, because the
        /// shared tracker records the change.
        /// </summary>
        public virtual DbSet<t_im_branch_stock> t_im_branch_stock { get; set; }
        public virtual DbSet<t_im_check_bak> t_im_check_bak { get; set; }
        public virtual DbSet<t_im_check_detail> t_im_check_detail { get; set; }
        public virtual DbSet<t_im_check_init> t_im_check_init { get; set; }
        public virtual DbSet<t_im_check_master> t_im_check_master { get; set; }
        public virtual DbSet<t_im_check_sum> t_im_check_sum { get; set; }
        public virtual DbSet<t_im_checkrecord_detail> t_im_checkrecord_detail { get; set; }
        public virtual DbSet<t_im_checkrecord_master> t_im_checkrecord_master { get; set; }
        public virtual DbSet<t_im_comb_split_detail> t_im_comb_split_detail { get; set; }
        public virtual DbSet<t_im_comb_split_master> t_im_comb_split_master { get; set; }
        public virtual DbSet<t_im_flow> t_im_flow { get; set; }
        public virtual DbSet<t_im_sheet_detail> t_im_sheet_detail { get; set; }
        public virtual DbSet<t_im_sheet_master> t_im_sheet_master { get; set; }
        public virtual DbSet<t_im_stock_target> t_im_stock_target { get; set; }
        /// <summary>
        /// Deleting a property does not drop a table. In EF6 the entity type leaves the model
        /// unless it is still reachable through navigation properties or explicit configuration,
        /// and Set&lt;T&gt;() for a type outside the model throws InvalidOperationException.
        /// </summary>
        public virtual DbSet<t_ms_mess_flow> t_ms_mess_flow { get; set; }
        public virtual DbSet<t_pc_branch_price> t_pc_branch_price { get; set; }
        public virtual DbSet<t_pc_price_flow_detail> t_pc_price_flow_detail { get; set; }
        public virtual DbSet<t_pc_price_flow_master> t_pc_price_flow_master { get; set; }
        /// <summary>
        /// Set&lt;T&gt;() on the context reaches the same entity set as the matching property. This
        /// lets generic code that takes the entity type as a parameter work with any of these sets
        /// without naming them.
        /// </summary>
        public virtual DbSet<t_pm_sheet_detail> t_pm_sheet_detail { get; set; }
        public virtual DbSet<t_pm_sheet_master> t_pm_sheet_master { get; set; }
        public virtual DbSet<t_rm_giftcert_baseinfo> t_rm_giftcert_baseinfo { get; set; }
        public virtual DbSet<t_rm_giftcert_genset> t_rm_giftcert_genset { get; set; }
        public virtual DbSet<t_rm_giftcert_usebranch> t_rm_giftcert_usebranch { get; set; }
        public virtual DbSet<t_rm_giftcert_sendbranch> t_rm_giftcert_sendbranch { get; set; }
        /// <summary>
        /// An EF6 context is not thread-safe. Running two queries on one instance from parallel
        /// threads is not supported, so one instance with these sets serves one unit of work.
        /// </summary>
        public virtual DbSet<t_rm_payflow> t_rm_payflow { get; set; }
        public virtual DbSet<t_rm_payin_detail> t_rm_payin_detail { get; set; }
        public virtual DbSet<t_rm_payin_master> t_rm_payin_master { get; set; }
        public virtual DbSet<t_rm_plan_branch> t_rm_plan_branch { get; set; }
        public virtual DbSet<t_rm_plan_master> t_rm_plan_master { get; set; }
        public virtual DbSet<t_rm_plan_rule> t_rm_plan_rule { get; set; }
        public virtual DbSet<t_rm_saleflow> t_rm_saleflow { get; set; }
        public virtual DbSet<t_rm_saleman> t_rm_saleman { get; set; }
        public virtual DbSet<t_rm_tend_vip_conver_detail> t_rm_tend_vip_conver_detail { get; set; }
        public virtual DbSet<t_rm_tend_vip_conver_master> t_rm_tend_vip_conver_master { get; set; }
        public virtual DbSet<t_rm_tend_vip_info> t_rm_tend_vip_info { get; set; }
        public virtual DbSet<t_rm_tend_vip_item_info> t_rm_tend_vip_item_info { get; set; }
        /// <summary>
        /// Add marks an entity Added without touching the database. A store-generated key appears
        /// on the entity only after SaveChanges succeeds.
        /// </summary>
        public virtual DbSet<t_rm_vip_acclist> t_rm_vip_acclist { get; set; }
        public virtual DbSet<t_rm_vip_info> t_rm_vip_info { get; set; }

        public virtual DbSet<t_rm_vip_savelist> t_rm_vip_savelist { get; set; }
        public virtual DbSet<t_rm_vip_saveset> t_rm_vip_saveset { get; set; }
        public virtual DbSet<t_rm_vip_type> t_rm_vip_type { get; set; }
        /// <summary>
        /// Remove works only on an entity this context tracks. An entity loaded by another context
        /// instance must first be attached to this set, otherwise EF6 throws
        /// InvalidOperationException.
        /// </summary>
        public virtual DbSet<t_vip_ls_plan_master> t_vip_ls_plan_master { get; set; }
        public virtual DbSet<t_vip_ls_statistics_cert> t_vip_ls_statistics_cert { get; set; }
        public virtual DbSet<t_vip_ls_plan_branch> t_vip_ls_plan_branch { get; set; }
        public virtual DbSet<t_vip_ls_send_cert> t_vip_ls_send_cert { get; set; }
        public virtual DbSet<t_bd_vip_tag> t_bd_vip_tag { get; set; }
        public virtual DbSet<t_rm_vip_visit_master> t_rm_vip_visit_master { get; set; }

        /// <summary>
        /// Renaming a property changes the member every caller uses, for example
        /// repo.t_sys_operator. In EF6 the table mapping comes from the entity type and its
        /// configuration, not from the property name.
        /// </summary>
        public virtual DbSet<t_sys_columns> t_sys_columns { get; set; }
        public virtual DbSet<t_sys_connection> t_sys_connection { get; set; }
        public virtual DbSet<t_sys_customer> t_sys_customer { get; set; }
        public virtual DbSet<t_sys_mac> t_sys_mac { get; set; }
        public virtual DbSet<t_sys_mailmsg_info> t_sys_mailmsg_info { get; set; }
        public virtual DbSet<t_sys_menu> t_sys_menu { get; set; }
        public virtual DbSet<t_sys_menu_sub> t_sys_menu_sub { get; set; }
        public virtual DbSet<t_sys_oper_data_grant> t_sys_oper_data_grant { get; set; }
        public virtual DbSet<t_sys_oper_roles> t_sys_oper_roles { get; set; }
        public virtual DbSet<t_sys_operator> t_sys_operator { get; set; }
        public virtual DbSet<t_sys_operator_mac> t_sys_operator_mac { get; set; }
        public virtual DbSet<t_sys_posprint_info> t_sys_posprint_info { get; set; }
        public virtual DbSet<t_sys_role> t_sys_role { get; set; }
        public virtual DbSet<t_sys_role_grant> t_sys_role_grant { get; set; }
        public virtual DbSet<t_sys_saving_grant> t_sys_saving_grant { get; set; }
        public virtual DbSet<t_sys_sheet_master_info> t_sys_sheet_master_info { get; set; }
        public virtual DbSet<t_sys_sheet_no> t_sys_sheet_no { get; set; }
        public virtual DbSet<t_sys_sheetno_flow> t_sys_sheetno_flow { get; set; }
        public virtual DbSet<t_sys_system> t_sys_system { get; set; }
        /// <summary>
        /// Local on a set lists the entities of that type this context already tracks, including
        /// ones added but not yet saved, without querying the database.
        /// </summary>
        public virtual DbSet<t_wx_alipay_set> t_wx_alipay_set { get; set; }
        public virtual DbSet<t_sys_grid_column_setting> t_sys_grid_column_setting { get; set; }
        /// <summary>
        /// Include on a query, for example t_wm_sheet_master.Include(...), loads related entities
        /// in the same round trip.
        /// </summary>
        public virtual DbSet<t_wm_sheet_detail> t_wm_sheet_detail { get; set; }
        public virtual DbSet<t_wm_sheet_master> t_wm_sheet_master { get; set; }
        public virtual DbSet<t_im_item_sn> t_im_item_sn { get; set; }
        public virtual DbSet<t_sys_print_template> t_sys_print_template { get; set; }
        /// <summary>
        /// 桌面快捷配置表
        /// </summary>
        public virtual DbSet<t_sys_oper_desktop> t_sys_oper_desktop { get; set; }
        /// <summary>
        /// 打印机 列表头配置
        /// </summary>
        public virtual DbSet<t_sys_print_column_setting> t_sys_print_column_setting { get; set; }
        /// <summary>
        /// 打印纸样配置
        /// </summary>
        public virtual DbSet<t_sys_print_paper> t_sys_print_paper { get; set; }

        /// <summary>
        /// These properties have public setters, which EF6 needs in order to assign a discovered
        /// set. A getter-only DbSet property would be left null.
        /// </summary>
        public virtual DbSet<t_ms_comm_used> t_ms_comm_used { get; set; }

        /// <summary>
        /// A new entity class needs its own property here before callers can query it by name. The
        /// class must also be in a namespace the usings above reach.
        /// </summary>
        public virtual DbSet<t_cl_beautician_type> t_cl_beautician_type { get; set; }
        public virtual DbSet<t_cl_beautician_info> t_cl_beautician_info { get; set; }

        /// <summary>
        /// 服务类别表
        /// </summary>
        public virtual DbSet<t_cl_service_type> t_cl_service_type { get; set; }
        /// <summary>
        /// 服务项目表
        /// </summary>
        public virtual DbSet<t_cl_service_info> t_cl_service_info { get; set; }


        /// <summary>
        /// Any and Count on a set translate to SQL. t_vip_rebate_plan_master.Any(predicate) checks
        /// existence without loading rows, while the same call on Local counts only tracked
        /// entities.
        /// </summary>
        public virtual DbSet<t_vip_rebate_plan_master> t_vip_rebate_plan_master { get; set; }
        public virtual DbSet<t_vip_rebate_plan_branch> t_vip_rebate_plan_branch { get; set; }
        public virtual DbSet<t_vip_rebate_plan_range> t_vip_rebate_plan_range { get; set; }
        public virtual DbSet<t_vip_rebate_plan_exclude> t_vip_rebate_plan_exclude { get; set; }
        public virtual DbSet<t_vip_rebate_sale_compute> t_vip_rebate_sale_compute { get; set; }
        public virtual DbSet<t_vip_rebate_system_set> t_vip_rebate_system_set { get; set; }
        /// <summary>
        /// Suppose an entity has a concurrency token and its row changed in the database after it
        /// was read. SaveChanges then throws DbUpdateConcurrencyException, and no row of that batch
        /// is kept.
        /// </summary>
        public virtual DbSet<t_au_project_master> t_au_project_master { get; set; }
        public virtual DbSet<t_au_project_detail> t_au_project_detail { get; set; }
        public virtual DbSet<t_au_project_operlist> t_au_project_operlist { get; set; }
        public virtual DbSet<t_au_sheet_auditflow> t_au_sheet_auditflow { get; set; }
        public virtual DbSet<t_au_sheet_master> t_au_sheet_master { get; set; }
        public virtual DbSet<t_bd_item_place> t_bd_item_place { get; set; }
        public virtual DbSet<t_bd_licence_type> t_bd_licence_type { get; set; }
        public virtual DbSet<t_bd_licence_info> t_bd_licence_info { get; set; }
        /// <summary>
        /// A query that matches no rows yields an empty sequence. FirstOrDefault then returns null,
        /// while First and Single throw InvalidOperationException.
        /// </summary>
        public virtual DbSet<t_order_bill_weixin> t_order_bill_weixin { get; set; }
        
        //MO_20181111_01 奶配送
        public virtual DbSet<t_rm_vip_reserve_milk_plan> t_rm_vip_reserve_milk_plan { get; set; }
        /// <summary>
        /// Entities read with tracking stay tracked until the context is disposed, so a long-lived
        /// context grows with every row it reads.
        /// </summary>
        public virtual DbSet<t_rm_vip_notdelivery_week> t_rm_vip_notdelivery_week { get; set; }
        public virtual DbSet<t_rm_vip_delivery_time> t_rm_vip_delivery_time { get; set; }
        public virtual DbSet<t_rm_delivery_staff> t_rm_delivery_staff { get; set; }
        public virtual DbSet<t_bd_delivery_staff_area> t_bd_delivery_staff_area { get; set; }
        public virtual DbSet<t_wm_sheet_detail_extension> t_wm_sheet_detail_extension { get; set; }
        public virtual DbSet<t_rm_vip_area> t_rm_vip_area { get; set; }



        //会员营销 MO_20190424_01_临时会员活动管理赋值
        public virtual DbSet<t_vip_saleman_plan> t_vip_saleman_plan { get; set; }
        /// <summary>
        /// Entry(entity) on the context exposes the state EF6 holds for an object from these sets.
        /// Setting that state to Modified makes the next SaveChanges update every mapped column of
        /// the row.
        /// </summary>
        public virtual DbSet<t_vip_saleman_plan_result> t_vip_saleman_plan_result { get; set; }
        public virtual DbSet<t_vip_normal_marketingset> t_vip_normal_marketingset { get; set; }
        public virtual DbSet<t_vip_birthday_plan_master> t_vip_birthday_plan_master { get; set; }
        public virtual DbSet<t_vip_birthday_plan_detail> t_vip_birthday_plan_detail { get; set; }
        public virtual DbSet<t_vip_birthday_plan_branch> t_vip_birthday_plan_branch { get; set; }
        public virtual DbSet<t_vip_birthday_plan_flow> t_vip_birthday_plan_flow { get; set; }
        public virtual DbSet<t_rm_vip_info_tag> t_rm_vip_info_tag { get; set; }

        //MO_20190506_01 出差领用
        public virtual DbSet<t_pf_sheet_master> t_pf_sheet_master { get; set; }
        /// <summary>
        /// SqlQuery on a set runs raw SQL but still materialises and tracks instances of the set's
        /// entity type. The result columns must therefore match that type's mapped properties.
        /// </summary>
        public virtual DbSet<t_pf_sheet_detail> t_pf_sheet_detail { get; set; }

        //专柜管理 MO_20190509_01 初始会员类别
        public virtual DbSet<t_vip_init_member_type> t_vip_init_member_type { get; set; }

        //快闭方案 MO_20181218_02 快闭申请
        public virtual DbSet<t_kb_sheet_master> t_kb_sheet_master { get; set; }
        /// <summary>
        /// AddRange adds many entities with one change-detection pass. For long detail lists this
        /// is cheaper than calling Add in a loop.
        /// </summary>
        public virtual DbSet<t_kb_sheet_detail> t_kb_sheet_detail { get; set; }

        //会员管理 MO_20190513_01 会员特价
        public virtual DbSet<t_rm_vip_speprice_master> t_rm_vip_speprice_master { get; set; }
        /// <summary>
        /// When validation on save is enabled, an invalid added or modified entity makes
        /// SaveChanges throw DbEntityValidationException before any SQL runs.
        /// </summary>
        public virtual DbSet<t_rm_vip_speprice_detail> t_rm_vip_speprice_detail { get; set; }
        public virtual DbSet<t_rm_vip_speprice_branch> t_rm_vip_speprice_branch { get; set; }
        public virtual DbSet<t_rm_vip_speprice_saleflow> t_rm_vip_speprice_saleflow { get; set; }

        //自购管理 MO_20190514_01自购申请
        public virtual DbSet<t_bd_selfpurchase_master> t_bd_selfpurchase_master { get; set; }
        public virtual DbSet<t_bd_selfpurchase_detail> t_bd_selfpurchase_detail { get; set; }
        public virtual DbSet<t_bd_item_self> t_bd_item_self { get; set; }

        //客服附件表
        public virtual DbSet<t_cus_info_ff> t_cus_info_ff { get; set; }

        //MO_20191212_01 颜色组 尺码组
        public virtual DbSet<t_bd_color_group> t_bd_color_group { get; set; }
        /// <summary>
        /// Attach marks an entity Unchanged. Attaching a second instance with the same key as an
        /// entity already tracked throws InvalidOperationException.
        /// </summary>
        public virtual DbSet<t_bd_color_group_detail> t_bd_color_group_detail { get; set; }
        public virtual DbSet<t_bd_color_code> t_bd_color_code { get; set; }
        public virtual DbSet<t_bd_size_group> t_bd_size_group { get; set; }
        public virtual DbSet<t_bd_size_group_detail> t_bd_size_group_detail { get; set; }
        public virtual DbSet<t_bd_size_code> t_bd_size_code { get; set; }

        //MO_20191213_01 实盘单未做货号颜色码尺码单据时从条码表单获取对应的数量显示在实盘单
        public virtual DbSet<t_im_sheet_barcode_qty> t_im_sheet_barcode_qty { get; set; }

        //MO_20191213_02 条码信息页面 简短条码 左、右缩进 面料代码 里料代码 估价 采购商品可退 码单不打印 前台可查 金条规格 是否为新品
        public virtual DbSet<t_bd_fabric_code> t_bd_fabric_code { get; set; }
        /// <summary>
        /// With tracking, one row read twice returns the same object. Without tracking it returns
        /// two separate objects, so results read both ways can only be compared by key.
        /// </summary>
        public virtual DbSet<t_bd_lining_code> t_bd_lining_code { get; set; }
        public virtual DbSet<t_rm_counter> t_rm_counter { get; set; }
        public virtual DbSet<t_rm_as_info> t_rm_as_info { get; set; }
        public virtual DbSet<t_rm_as_flow> t_rm_as_flow { get; set; }
        public virtual DbSet<t_vip_saleman_deduct_detail> t_vip_saleman_deduct_detail { get; set; }
        public virtual DbSet<t_vip_saleman_deduct_set> t_vip_saleman_deduct_set { get; set; }
        public virtual DbSet<t_vip_saleman_deduct_type> t_vip_saleman_deduct_type { get; set; }

        //MO_20191225_01
        public virtual DbSet<t_vip_normal_cert> t_vip_normal_cert { get; set; }

		//MO_20191227_01会员保亲
		public virtual DbSet<t_rm_vip_plus> t_rm_vip_plus { get; set; }
		/// <summary>
		/// Property names are case-sensitive C# members. Reflection or other lookups by set name
		/// must use the exact names declared here.
		/// </summary>
		public virtual DbSet<t_rm_vip_plus_gift_set> t_rm_vip_plus_gift_set { get; set; }

        /// <summary>
        /// 查询模式表
        /// </summary>
        public virtual DbSet<t_sys_grid_pattern> t_sys_grid_pattern { get; set; }
        //人像数据
        public virtual DbSet<t_bd_phone_pitures> t_bd_phone_pitures { get; set; }

        //LM_20200111_01 微信抽奖明细表、微信关联表
        public virtual DbSet<t_wx_lottery_draw_info> t_wx_lottery_draw_info { get; set; }
        /// <summary>
        /// A _temp suffix means nothing to EF6. This declaration is an ordinary entity set like the
        /// others.
        /// </summary>
        public virtual DbSet<t_wx_relevance_info> t_wx_relevance_info { get; set; }
        public virtual DbSet<t_wx_lottery_draw_info_temp> t_wx_lottery_draw_info_temp { get; set; }

        //LM_20200122_01礼袋管理
        public virtual DbSet<t_vip_certbags_set> t_vip_certbags_set { get; set; }
        public virtual DbSet<t_vip_certbags_set_detail> t_vip_certbags_set_detail { get; set; }
        public virtual DbSet<t_vip_certbags_flow> t_vip_certbags_flow { get; set; }

        //LM_20200122_02控价方案
        public virtual DbSet<t_vip_ws_plan_master> t_vip_ws_plan_master { get; set; }
        /// <summary>
        /// Removing an entity whose row is still referenced by another table fails at SaveChanges
        /// with DbUpdateException unless cascading is configured. The whole batch is then rolled
        /// back.
        /// </summary>
        public virtual DbSet<t_vip_ws_plan_project> t_vip_ws_plan_project { get; set; }
        public virtual DbSet<t_vip_ws_plan_cert> t_vip_ws_plan_cert { get; set; }

        #endregion
    }
    #endregion
}
