/*
 * Works out what an operator may see and do. It covers menu rights read from a stored procedure,
 * data and price rights, which branch rows are visible, and stock and special-grant flags, and the
 * operator id "1001" short-circuits to full access wherever a method checks it. Menu lists are
 * ordered and then passed through MenuFilter, which either drops the WeChat-related entries or
 * rewrites their URLs. The rewrite uses micro-shop settings and a token that GetWxdToken fetches
 * from the micro-shop API and caches on a GlobalVar. Branch queries start from t_bd_branch_info
 * with some trade types excluded, then narrow by login branch, area routing and an optional store
 * type. The remaining members read micro-shop domains and shop ids from system settings and copy
 * QR-code images from the database into files under the site's Photo folder.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.IO;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.PublicComponent.Http;

namespace EVMETOR.ESHOP5.Domain.Admin.Implement
{
    /// <summary>
    /// Stateless apart from the two services built in the constructor, so every call re-reads the
    /// database or settings; nothing is cached here except the token stored on GlobalVar.
    /// </summary>
    public class OperGrantService : IOperGrantService
    {
        #region 变量
        /// <summary>
        /// Repository behind every entity query and the menu stored procedure in this instance.
        /// </summary>
        private EvmetorRepository _rep;
        /// <summary>
        /// Settings service read by IsWx3, IsTest and the domain and shop-id getters;
        /// SuperGrant_flag and SupGrantFlag create their own local instance instead of using this
        /// one.
        /// </summary>
        private ISysSettingService _sysSetting;
        #endregion

        #region 构造函数
        /// <summary>
        /// Builds concrete instances directly, so each OperGrantService owns its own repository and
        /// settings service rather than receiving them from outside.
        /// </summary>
        public OperGrantService()
        {
            _rep = new EvmetorRepository();
            _sysSetting = new SysSettingService();
        }
        #endregion

        #region 按操作员权限筛选菜单
        /// <summary>
        /// 按操作员权限筛选菜单
        /// </summary>
        /// <param name="menuIds">指定筛选菜单范围</param>
        /// <param name="operId">操作员权限</param>
        /// <param name="tradeType">业务类别</param>
        /// <returns></returns>
        public List<OperationRights> GetOperationRights(List<string> menuIds, string operId, string tradeType)
        {
            // Only operId reaches the stored procedure; tradeType is accepted but not used
            // anywhere in this method.
            List<t_OperationRights> rightsEntityList = _rep.Database.SqlQuery<t_OperationRights>("exec pr_getOperationRights @oper_id",
                   new SqlParameter("@oper_id", operId)).ToList();
            // Each grant flag becomes true only when the column is exactly "1"; "0", null or any
            // other text gives false. Select is lazy, so this projection and the Where below run
            // only at the ToList that follows.
            IEnumerable<OperationRights> rightsList = rightsEntityList.Select(e => new OperationRights()
            {
                moduleId = e.moduleId,
                moduleName = e.moduleName,
                funcId = e.funcId,
                funcName = e.funcName,
                menuId = e.menuId,
                menuName = e.menuName,
                menuType = e.menuType,
                menuUrl = e.menuUrl,
                menuParameter = e.menuParameter,
                net_flag = e.net_flag,  //'0-eshop菜单,1-WebAPI菜单,2-微店菜单,3-wxdshop菜单'
                net_open_parameter = e.net_open_parameter,    //menu_type = '1'时net_open_parameter有效 WebAPI菜单或wxdshop菜单
                openGrant = e.openGrant == "1",
                editGrant = e.editGrant == "1",
                deleteGrant = e.deleteGrant == "1",
                approveGrant = e.approveGrant == "1",
                settingGrant = e.settingGrant == "1",
                printGrant = e.printGrant == "1",
                exportGrant = e.exportGrant == "1",
                changePriceGrant = e.changePriceGrant == "1",
                printSetGrant = e.printSetGrant == "1",
                stopSheet=e.stopSheet == "1",
            });
            // A null or empty menuIds means no filtering, so every row the procedure returned is
            // kept.
            if (menuIds != null && menuIds.Count > 0)
            {
                rightsList = rightsList.Where(btn => menuIds.Contains(btn.menuId));
            }
            //菜单排序
            List<OperationRights> list = rightsList.ToList();
            if (list != null && list.Count > 0)
            {
                list.ForEach(x =>
                {
                    // The sort key comes from the first character of menuId, so menuId must be
                    // non-empty. For example, "3208" gives order 3, while "E406" or "W101" are not
                    // numeric and get 1000.
                    string moduleId = x.menuId.Substring(0, 1);
                    x.order = moduleId.IsDecimal(false) ? Convert.ToDecimal(moduleId) : 1000;
                });
                // max is the highest order below 1000 when any exists, otherwise the overall
                // maximum (1000). For example, with orders 2, 3, 5, 1000 and 1000, max is 5.
                decimal max = list.Where(x => x.order < 1000).Count() > 0 ? list.Where(x => x.order < 1000).Max(x => x.order) : list.Max(x => x.order);
                //存在一级菜单<1000,让模块1000菜单往下
                if (max < 1000)
                {
                    // Continuing that example, the two 1000 entries become 6 and 7 in their
                    // procedure order, so letter-prefixed menus follow the numeric ones. When
                    // every entry is 1000, max stays 1000 and nothing is renumbered.
                    list.Where(x => x.order >= 1000).ToList().ForEach(x => x.order = ++max);
                }
                // Giving M000 entries the key 1.1 places them before every menu whose first digit
                // is 2 or higher, but after any with order 0 or 1.
                if (list.Any(c => string.Equals(c.moduleId, "M000")))
                {
                    //常用功能菜单排在第一个
                    list.Where(x => x.moduleId.Equals("M000")).ToList().ForEach(x => x.order = 1.1m);
                }
                // OrderBy is a stable sort, so entries with equal keys keep the order the stored
                // procedure returned.
                list = list.OrderBy(x => x.order).ToList();
            }

            // MenuFilter runs on every result, including single-menu lookups, and may remove
            // entries or rewrite their menuUrl.
            MenuFilter(ref list);     //eShop菜单按功能执行筛选
            return list;
        }

        /// <summary>
        /// 查询单个菜单权限
        /// </summary>
        /// <param name="menuId"></param>
        /// <param name="operId"></param>
        /// <param name="tradeType">0-正常,1-连锁门店</param>
        /// <returns></returns>
        public OperationRights GetOperationRight(string menuId, string operId, string tradeType)
        {
            // Reuses the full pipeline restricted to one menuId, so ordering and MenuFilter apply
            // here too.
            List<OperationRights> list = GetOperationRights(new List<string>() { menuId }, operId, tradeType);
            if (list != null && list.Any())
            {
                // The result is null when the operator lacks the menu or MenuFilter removed it.
                return list.FirstOrDefault();
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 查询操作员菜单权限
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public List<OperationRights> GetOperationRights(string operId, string tradeType)
        {
            // A null menuIds means the full menu list for the operator.
            List<OperationRights> list = GetOperationRights(null, operId, tradeType);

            // Z000 entries are collected so they can be moved to the front.
            List<OperationRights> BusInfoMenu = list.FindAll(u => u.moduleId == "Z000");

            if (BusInfoMenu != null && BusInfoMenu.Count > 0)
            {
                list.RemoveAll(u => u.moduleId == "Z000");
                // Only the first Z000 entry is put back, at index 0; any further Z000 entries are
                // dropped by the RemoveAll above.
                list.Insert(0, BusInfoMenu[0]);
            }
            // Module 7000 survives only when the list holds at least one module 6000 entry.
            List<OperationRights> list_Other = list.FindAll(u => u.moduleId == "6000");

            if (list_Other == null || list_Other.Count <= 0)
            {
                list.RemoveAll(u => u.moduleId == "7000");
            }

            //检查是否是派优账套
            if (ConfigManager.GetDBConfig<string>("syz_yzf") != "1")
            {
                // Menu 4206 is kept only when the database config value syz_yzf is exactly "1".
                list.RemoveAll(u => u.menuId == "4206");
            }

            if (operId != "1001")
            {
                // Menu E406 is kept only for operator "1001".
                list.RemoveAll(u => u.menuId == "E406");
            }

            return list;
        }
        #endregion

        #region 按操作员权限筛选数据
        /// <summary>
        /// 按操作员权限筛选数据
        /// </summary>
        /// <param name="operId">操作员权限</param>
        /// <returns>数据权限</returns>
        public List<DataRight> GetDataRights(string operId)
        {
            // Stays empty when the operator is not "1001", has no full data grant and has no rows
            // in t_sys_oper_data_grant.
            List<DataRight> dataRightList = new List<DataRight>();
            t_sys_operator t = _rep.t_sys_operator.Where(i => i.oper_id == operId).FirstOrDefault();
            // An operator id with no t_sys_operator row is treated as data_grant "0", so it falls
            // through to the per-row grants.
            string data_grant = "0";
            if (t != null)
            { data_grant = t.data_grant; }
            // Either id "1001" or data_grant "1" produces a single entry of type All, and typeList
            // is left untouched.
            if (operId == "1001" || data_grant.Equals("1"))
            {
                DataRight dataRight = new DataRight();
                dataRight.dataRightType = DataRightType.All;
                dataRightList.Add(dataRight);
            }
            else
            {
                List<t_sys_oper_data_grant> dataRights = _rep.t_sys_oper_data_grant.Where(i => i.oper_id == operId).ToList();
                if (dataRights != null && dataRights.Count > 0)
                {
                    // One DataRight gathers every grant row, so the result holds at most one
                    // entry.
                    DataRight dataRight = new DataRight();
                    foreach (t_sys_oper_data_grant c in dataRights)
                    {
                        // Each data_no is trimmed before being added, so padded values such as "01
                        // " are stored as "01".
                        dataRight.typeList.Add(c.data_no.Trim());
                        // The type is overwritten on each row, so the last row returned decides
                        // it: data_type "0" gives the value 0 and anything else gives 1.
                        dataRight.dataRightType = (DataRightType)(c.data_type == "0" ? 0 : 1);
                    }
                    // dataRight was assigned just above, so it is always added here once grant
                    // rows exist.
                    if (dataRight != null)
                    {
                        dataRightList.Add(dataRight);
                    }
                }
            }
            return dataRightList;
        }
        #endregion

        #region 获取操作员价格权限数据权限
        /// <summary>
        /// 获取操作员价格权限数据权限
        /// </summary>
        /// <param name="operId">操作员权限</param>
        /// <returns>数据权限</returns>
        public List<PriceGrantType> GetPriceRights(string operId)
        {
            // An empty list means no price column is visible; callers receive this when the
            // operator has no price_grant value.
            List<PriceGrantType> dataRightList = new List<PriceGrantType>();
            if (operId == "1001")
            {
                // Operator "1001" gets ALL without reading any settings.
                dataRightList.Add(PriceGrantType.ALL);
            }
            else
            {
                t_sys_system t = ConfigManager.GetConfig("price_data_grant", false);
                // When the price_data_grant setting is missing or "0", price rights are not
                // enforced and every operator gets ALL.
                if (t == null || t.sys_var_value == "0")
                {
                    //未启用价格数据授权,返回所有权限
                    dataRightList.Add(PriceGrantType.ALL);
                    return dataRightList;
                }

                t_sys_operator oper = _rep.t_sys_operator.Where(i => i.oper_id == operId).FirstOrDefault();

                // A missing operator row or an empty price_grant leaves the list empty.
                if (oper != null && !string.IsNullOrEmpty(oper.price_grant))
                {
                    // Only the exact string "111111" becomes the single ALL value; otherwise each
                    // position is checked on its own.
                    if (oper.price_grant.Equals("111111"))
                    {
                        dataRightList.Add(PriceGrantType.ALL);
                    }
                    else
                    {
                        // Positions 0 to 5 map in order to InPrice, CostPrice, SalePrice, WsPrice,
                        // VipPrice and DcPrice, so price_grant needs at least six characters. For
                        // example, "101000" yields InPrice and SalePrice.
                        if (oper.price_grant.Substring(0, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.InPrice);
                        }
                        if (oper.price_grant.Substring(1, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.CostPrice);
                        }
                        if (oper.price_grant.Substring(2, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.SalePrice);
                        }
                        if (oper.price_grant.Substring(3, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.WsPrice);
                        }
                        if (oper.price_grant.Substring(4, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.VipPrice);
                        }
                        if (oper.price_grant.Substring(5, 1).Equals("1"))
                        {
                            dataRightList.Add(PriceGrantType.DcPrice);
                        }
                    }
                }
            }

            return dataRightList;
        }
        #endregion

        #region 获取操作员营业点权限
        /// <summary>
        /// 获取操作员营业点权限
        /// </summary>
        /// <param name="operId">操作员权限</param>
        /// <returns>数据权限</returns>
        public GrantBranch GetGrantBranch(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo)
        {
            GrantBranch br = new GrantBranch();

            // Branches with trade type "5" or "6" are excluded from every result of this method.
            string[] tradeTypeArr = new string[] { "5", "6" };



            // This stays an IQueryable, so each later Where is added to the same database query,
            // which runs once at ToList.
            IQueryable<t_bd_branch_info> queryBranch = _rep.t_bd_branch_info.Where(t => !tradeTypeArr.Contains(t.trade_type));

            // Operator "1001" only sets IsAllBranch; the list still contains every branch outside
            // the excluded trade types.
            if (operId == "1001")
            {
                //超级权限
                br.IsAllBranch = true;
            }
            else
            {
                br.IsAllBranch = false;

                //***地区路由和连锁多级
                if (isAreaOper && !string.IsNullOrEmpty(branchAreaNo))
                {
                    //地区路由营业点登录(地区路由不包含自己)

                    if (loginBranchNo == "0000")
                    {
                        // An area operator logged in at "0000" sees branches whose branch_clsno
                        // starts with the trimmed area number, whose header is "0000" and whose
                        // trade type is not "1".
                        queryBranch = queryBranch.Where(t => t.branch_clsno.StartsWith(branchAreaNo.Trim()) && (t.branch_header == "0000" && t.trade_type != "1"));//根据顶级类型查询
                    }
                    else
                    {
                        // An area operator logged in at a specific branch sees only that branch.
                        queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                    }

                }
                else
                {
                    //非地区路由营业点登录(包括自己)
                    if (loginBranchNo != "0000")
                    {
                        // This lookup is itself filtered by the trade-type exclusion, so a login
                        // branch of type "5" or "6" is not found and falls to the else branch.
                        t_bd_branch_info current = queryBranch.Where(e => e.branch_no == loginBranchNo).FirstOrDefault();
                        if (current != null && current.trade_type == "1")
                        {
                            // A trade type "1" login branch sees itself plus every branch whose
                            // branch_header is its number. For example, login "0102" returns 0102
                            // and any branches headed by 0102.
                            queryBranch = queryBranch.Where(t => t.branch_no == current.branch_no || t.branch_header == current.branch_no);
                        }
                        else
                        {
                            queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                        }

                    }
                    else
                    {
                        // A non-area login at "0000" sees the branches whose header is "0000".
                        queryBranch = queryBranch.Where(t => t.branch_header == loginBranchNo);
                    }



                }
            }

            br.GrantBranchList = queryBranch.ToList();
            return br;
        }

        /// <summary>
        /// 获取操作员可看营业点(单据查询专用)
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="loginBranchNo"></param>
        /// <param name="isAreaOper"></param>
        /// <param name="branchAreaNo"></param>
        /// <returns></returns>
        public GrantBranch GetGrantBranchForSheet(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo)
        {
            GrantBranch br = new GrantBranch();

            // Only trade type "5" is excluded here, so unlike GetGrantBranch, type "6" branches
            // are visible in sheet queries.
            string[] tradeTypeArr = new string[] { "5" };



            IQueryable<t_bd_branch_info> queryBranch = _rep.t_bd_branch_info.Where(t => !tradeTypeArr.Contains(t.trade_type));

            if (operId == "1001")
            {
                //超级权限
                br.IsAllBranch = true;
            }
            else
            {
                br.IsAllBranch = false;

                //***地区路由和连锁多级
                if (isAreaOper && !string.IsNullOrEmpty(branchAreaNo))
                {
                    //地区路由营业点登录(地区路由不包含自己)

                    if (loginBranchNo == "0000")
                    {
                        // For sheets the area prefix is the only condition; header and trade type
                        // are not checked.
                        queryBranch = queryBranch.Where(t => t.branch_clsno.StartsWith(branchAreaNo.Trim()));
                    }
                    else
                    {
                        queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                    }

                }
                else
                {
                    //非地区路由营业点登录(包括自己)
                    if (loginBranchNo != "0000")
                    {
                        // A non-area login at a specific branch sees only that branch. At "0000`,
                        // no further filter applies, so every non-"5" branch is returned.
                        queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                    }
                }
            }

            br.GrantBranchList = queryBranch.ToList();
            return br;
        }

        /// <summary>
        /// 获取交易代号索引
        /// </summary>
        /// <param name="tradeType"></param>
        /// <returns></returns>
        private int GetTradeIndex(string tradeType)
        {
            // Maps trade codes to positions 1 to 6; "99" and any unlisted code both give 1.
            int index = 1;
            switch (tradeType)
            {
                case "99":
                    index = 1;
                    break;
                case "0":
                    index = 2;
                    break;
                case "2":
                    index = 3;
                    break;
                case "3":
                    index = 4;
                    break;
                case "8":
                    index = 5;
                    break;
                case "9":
                    index = 6;
                    break;
                default:
                    break;
            }

            return index;
        }

        #endregion
        #region 判断操作员是否有库存权限
        /// <summary>
        /// 判断操作员是否有库存权限
        /// </summary>
        /// <param name="operId">操作员编号</param>
        /// <returns>true:有库存权限</returns>
        public bool HasStockRight(string operId)
        {
            // Operator "1001" always has stock rights; everyone else needs stock_flag exactly "1"
            // on an existing operator row.
            if (operId == "1001")
            {
                return true;
            }
            else
            {
                t_sys_operator oper = _rep.t_sys_operator.Where(i => i.oper_id == operId).FirstOrDefault();
                return oper != null && oper.stock_flag == "1";
            }
        }
        #endregion

        #region 判断操作员是否有其他库存权限
        /// <summary>
        /// 判断操作员是否有其他库存权限
        /// </summary>
        /// <param name="operId">操作员编号</param>
        /// <returns>true:有库存权限</returns>
        public bool HasOtherStockRight(string operId)
        {
            // Same rule as HasStockRight, but reads other_stock_flag.
            if (operId == "1001")
            {
                return true;
            }
            else
            {
                t_sys_operator oper = _rep.t_sys_operator.Where(i => i.oper_id == operId).FirstOrDefault();
                return oper != null && oper.other_stock_flag == "1";
            }
        }
        #endregion

        #region 获取操作员可看营业点1(单据查询使用)
        /// <summary>
        /// 获取操作员可看营业点1
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="loginBranchNo"></param>
        /// <param name="loginTradeType"></param>
        /// <param name="isAreaOper"></param>
        /// <param name="branchAreaNo"></param>
        /// <param name="type">type: -1：未选,0：非电豆分销门店,1：电豆分销门店</param>
        /// <returns></returns>
        public GrantBranch GetGrantBranchForSheet1(string operId, string loginBranchNo, string loginTradeType, bool isAreaOper, string branchAreaNo, string type = "-1")
        {
            GrantBranch br = new GrantBranch();

            string[] tradeTypeArr = new string[] { "5" };



            // Trade type "5" is excluded before any other filter, so it can never be chosen
            // through this method.
            IQueryable<t_bd_branch_info> queryBranch = _rep.t_bd_branch_info.Where(t => !tradeTypeArr.Contains(t.trade_type));//微分销的一直都不能选


            if (operId == "1001")
            {
                //超级权限
                br.IsAllBranch = true;
            }
            else
            {
                br.IsAllBranch = false;

                //***地区路由和连锁多级
                if (isAreaOper && !string.IsNullOrEmpty(branchAreaNo))
                {
                    //地区路由营业点登录(地区路由不包含自己)

                    if (loginBranchNo == "0000")
                    {
                        // The area prefix is applied first, and the type switch below narrows that
                        // prefix set further.
                        queryBranch = queryBranch.Where(t => t.branch_clsno.StartsWith(branchAreaNo.Trim()));


                        switch (type)
                        {
                            // Type "0" keeps branches headed by "0000" that are not themselves
                            // trade type "1".
                            case "0": // type:0,非电豆分销门店
                                queryBranch = queryBranch.Where(t => t.branch_header == "0000" && t.trade_type != "1");
                                break;
                            case "1":// type:1,电豆分销门店
                                // The numbers of trade type "1" branches are loaded into memory,
                                // then used to drop any branch whose header is one of them; all
                                // other branches, including those headed by "0000", remain.
                                List<string> chainStoreBranch = _rep.t_bd_branch_info.Where(e => e.trade_type == "1").Select(e => e.branch_no).ToList();
                                queryBranch = queryBranch.Where(t => !chainStoreBranch.Contains(t.branch_header));
                                break;
                            // "-1" or any other type value adds no filter.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                    }

                }
                else
                {
                    //非地区路由营业点登录(包括自己)
                    if (loginBranchNo != "0000")
                    {
                        t_bd_branch_info current = queryBranch.Where(e => e.branch_no == loginBranchNo).FirstOrDefault();
                        // The branch choice uses the caller-supplied loginTradeType, not the
                        // trade_type of the row loaded just above.
                        if (loginTradeType == "1")
                        {
                            // The login branch is included only when its own header is not "0000",
                            // and every branch it heads is included as well.
                            queryBranch = queryBranch.Where(t => (t.branch_header != "0000" && t.branch_no == current.branch_no) || t.branch_header == current.branch_no);
                        }
                        else
                        {
                            queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                        }

                    }
                    else
                    {
                        // A non-area login at "0000" gets the same type filter as the area case,
                        // but without the area prefix.
                        switch (type)
                        {
                            case "0": // type:0,非电豆分销门店
                                queryBranch = queryBranch.Where(t => t.branch_header == "0000" && t.trade_type != "1");
                                break;
                            case "1":// type:1,电豆分销门店
                                List<string> chainStoreBranch = _rep.t_bd_branch_info.Where(e => e.trade_type == "1").Select(e => e.branch_no).ToList();
                                queryBranch = queryBranch.Where(t => !chainStoreBranch.Contains(t.branch_header));
                                break;
                            default:
                                break;
                        }
                    }



                }
            }

            br.GrantBranchList = queryBranch.ToList();
            return br;
        }
        #endregion
        /// <summary>
        /// 获取操作员营业点权限(单据查询时联动使用)
        /// </summary>
        /// <param name="operId">操作员权限</param>
        /// <returns>营业点权限</returns>
        public GrantBranch GetGrantBranch1(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo, string type = "-1")
        {
            GrantBranch br = new GrantBranch();

            // Loads the whole branch table into memory through QueryReadUncommitted, so every
            // filter after this runs as LINQ to Objects rather than as SQL.
            List<t_bd_branch_info> listBranch = this._rep.QueryReadUncommitted<t_bd_branch_info>("select * from t_bd_branch_info ");

            // AsQueryable wraps the in-memory list; the later Where calls filter that list using
            // .NET string comparisons.
            IQueryable<t_bd_branch_info> queryBranch = listBranch.Where(p => p.trade_type != "5" && p.trade_type != "6").AsQueryable();

            if (operId == "1001")
            {
                //超级权限
                br.IsAllBranch = true;
            }
            else
            {
                br.IsAllBranch = false;

                //***地区路由和连锁多级
                if (isAreaOper && !string.IsNullOrEmpty(branchAreaNo))
                {
                    //地区路由营业点登录(地区路由不包含自己)

                    if (loginBranchNo == "0000")
                    {
                        queryBranch = queryBranch.Where(t => t.branch_clsno.StartsWith(branchAreaNo.Trim()));


                        switch (type)
                        {
                            case "0": // type:0,非电豆分销门店
                                queryBranch = queryBranch.Where(t => t.branch_header == "0000" && t.trade_type != "1");
                                break;
                            case "1":// type:1,电豆分销门店
                                // The chain-store numbers come from the full loaded list, so trade
                                // type "5" or "6" rows with trade type "1" would not count, since
                                // those types differ.
                                List<string> chainStoreBranch = listBranch.Where(e => e.trade_type == "1").Select(e => e.branch_no).ToList();
                                queryBranch = queryBranch.Where(t => !chainStoreBranch.Contains(t.branch_header));
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                    }

                }
                else
                {
                    //非地区路由营业点登录(包括自己)
                    if (loginBranchNo != "0000")
                    {
                        // current is searched in the unfiltered listBranch, so a login branch of
                        // trade type "5" or "6" is still found here.
                        var current = listBranch.Where(e => e.branch_no == loginBranchNo).FirstOrDefault();
                        if (current != null && current.trade_type == "1")
                        {
                            // Same rule as GetGrantBranchForSheet1: the login branch counts only
                            // when its header is not "0000", plus the branches it heads.
                            queryBranch = queryBranch.Where(t => (t.branch_header != "0000" && t.branch_no == current.branch_no) || t.branch_header == current.branch_no);
                        }
                        else
                        {
                            queryBranch = queryBranch.Where(t => t.branch_no == loginBranchNo);
                        }
                    }
                    else
                    {
                        // At "0000" the type switch works as in GetGrantBranchForSheet1, but on
                        // the in-memory list.
                        switch (type)
                        {
                            case "0": // type:0,非电豆分销门店
                                queryBranch = queryBranch.Where(t => t.branch_header == "0000" && t.trade_type != "1");
                                break;
                            case "1":// type:1,电豆分销门店
                                List<string> chainStoreBranch = listBranch.Where(e => e.trade_type == "1").Select(e => e.branch_no).ToList();
                                queryBranch = queryBranch.Where(t => !chainStoreBranch.Contains(t.branch_header));
                                break;
                            default:
                                break;
                        }
                    }



                }
            }

            br.GrantBranchList = queryBranch.ToList();
            return br;
        }

        #region 获取营业点关联的仓库ID
        /// <summary>
        /// 获取营业点关联的仓库ID
        /// </summary>
        /// <param name="branchnos">营业点编号集合</param>
        /// <returns>营业点关联的仓库ID</returns>
        public GrantBranch GetBranchWarehouse(List<string> branchnos = null)
        {
            // Null or empty input returns null rather than an empty GrantBranch.
            if (branchnos == null || branchnos.Count <= 0)
            {
                return null;
            }

            GrantBranch br = new GrantBranch();
            // A row matches when its branch_up is in branchnos or its first four characters are.
            // For example, {"0102"} matches "0102", "010201" and any row with branch_up "0102".
            // IsAllBranch is left at its default.
            br.GrantBranchList = _rep.t_bd_branch_info
                .Where(
                    t => branchnos.Contains(t.branch_up)
                    || branchnos.Contains(t.branch_no.Substring(0, 4))//如果没有配置branch_up.则用前四位判断
                    ).ToList();
            return br;
        }
        #endregion

        #region 菜单权限过滤
        /// <summary>
        /// Works on the caller's list in place, removing entries or overwriting menuUrl; the ref
        /// only lets the same list pass through.
        /// </summary>
        public void MenuFilter(ref List<OperationRights> list)
        {
            //微店对单据的处理类型
            if (this.IsWx3())      //判断是三期微信菜单,需要筛选掉老微信菜单
            {
                // With the third-phase WeChat flow, every W000 entry and menus 3208 and 6213 are
                // removed, so none of the URL rewriting below happens.
                list.RemoveAll(u => u.moduleId == "W000" || u.menuId == "3208" || u.menuId == "6213");
            }
            else
            {
                // The same three selectors pick the entries whose URLs are rebuilt below.
                var wxMenus = list.FindAll(u => u.moduleId == "W000" || u.menuId == "3208" || u.menuId == "6213");
                if (wxMenus != null && wxMenus.Any())    //存在微信菜单,赋值微信网址
                {
                    // The token is fetched at most once per call, and only when the micro-shop is
                    // enabled; otherwise it stays empty.
                    string token = string.Empty;
                    if (this.IsWxdEnabled)
                    {
                        token = GetWxdToken();      //若有微信配置,获取微信token
                    }
                    // The domain is read once and prefixed onto each menu's net_open_parameter
                    // without adding a separator.
                    string domain = GetWxdMenuDomain(); //获取微店菜单域名
                    foreach (var wxMenu in wxMenus)
                    {
                        // net_flag "3" entries get domain plus parameter whether or not the
                        // micro-shop is enabled.
                        if (wxMenu.net_flag == "3")       //3:微信菜单
                        {
                            wxMenu.menuUrl = domain + wxMenu.net_open_parameter;
                        }
                        else if (this.IsWxdEnabled)   //已开通微店,显示微店菜单
                        {
                            if (wxMenu.net_flag == "2")       //2:微店菜单
                            {
                                if (!string.IsNullOrEmpty(wxMenu.net_open_parameter))
                                {
                                    // The query string starts with "&" when the parameter already
                                    // has "?", otherwise with "?". For example, "/order?id=1"
                                    // becomes domain + "/order?id=1&product=...&token=...".
                                    // Entries with an empty parameter keep the URL from the stored
                                    // procedure.
                                    wxMenu.menuUrl = domain + wxMenu.net_open_parameter + (wxMenu.net_open_parameter.Contains("?") ? "&" : "?") + "product=eshopfs5&token=" + token;   //这个版本不能在菜单带操作员信息,否则域名认证无效;
                                }
                            }
                        }
                        else    //未开通微店,显示老微信菜单
                        {
                            if (wxMenu.net_flag == "2")       //2:微店菜单
                            {
                                // Without a micro-shop, net_flag "2" entries point to a fixed
                                // offline-buy path that carries the lock key and operator id from
                                // GlobalContext.Gvar. Entries with any other net_flag are left
                                // unchanged.
                                wxMenu.menuUrl = string.Format("{0}/wxdbuyofflines?product={1}&dogo={2}&member=1&name={3}", domain, "eShop服装5", GlobalContext.Gvar.LockKey, GlobalContext.Gvar.OperId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据门店产品版本选项屏蔽指定菜单
        /// </summary>
        /// <param name="list"></param>
        public void FilterMenuBasedOnProductVersion(ref List<OperationRights> list, string productVersion)
        {
            // Any version other than "2" loses the three menus listed below. GetOperationRights
            // does not call this method, so the filtering has to be applied separately.
            if (productVersion != "2")
            {
                //2：零售专版
                var specialMenuIds = new List<string>();
                specialMenuIds.Add("7107");//零售专版出库|导购员管理功能
                specialMenuIds.Add("7114");//零售专版查询|导购员提成类型设置
                specialMenuIds.Add("7205");//零售专版设置|导购员服装类别的佣金比率

                // Removes every entry whose menuId is one of the three ids, across all modules.
                list.RemoveAll(u => specialMenuIds.Contains(u.menuId));
            }
        }
        #endregion

        #region 判断操作员系统用户权限,共用商品资料签
        /// <summary>
        /// 超级权限功能，类似超级用户功能；它覆盖所有数据权限。开启后所有操作员可编辑团购商品。该功能类似于超级用户，所以称为超级权限
        /// 判断操作员系统用户权限,共用商品资料签
        /// </summary>
        /// <param name="operId">操作员id</param>
        /// <returns></returns>
        public bool SuperGrant_flag(string operId)
        {
            // Operator "1001" returns true before any setting is read.
            if (operId == "1001")
            {
                return true;
            }

            ISysSettingService _sysSetting = new SysSettingService();
            // Both the system-wide super_grant_flag setting (trimmed) and the operator's own flag
            // must be "1"; the setting defaults to "0" when absent.
            string system_open = _sysSetting.GetSystemValByVarId("super_grant_flag", "0");
            if (system_open.Trim() != "1")
            {
                return false;
            }
            t_sys_operator t = _rep.t_sys_operator.Where(i => i.oper_id == operId).FirstOrDefault();
            if (t != null && t.super_grant_flag == "1")
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 判断是否有修改采购价数据共享权限
        /// <summary>
        ///  //修改采购价的数据权超级权限判断
        /// </summary>
        /// <param name="CurrentOperId">操作员</param>
        /// <returns></returns>
        public bool SupGrantFlag(string CurrentOperId)
        {
            // Returns true when the sup_grant_flag setting is "0" or absent, and always for "1001"
            // because its value is forced to "0". For example, setting "1" and operator "1002"
            // give false.
            string sup_grant_flag = "0";
            ISysSettingService _sysSetting = new SysSettingService();
            string str = _sysSetting.GetSystemValByVarId("sup_grant_flag", "0");
            if (str != null)
            { sup_grant_flag = str; }
            if(CurrentOperId=="1001")
            { sup_grant_flag = "0"; }
            if (sup_grant_flag == "0")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 三期微商城订单，零售端微信菜单标识

        /// <summary>
        /// 是否三期微信商城流程
        /// </summary>
        /// <returns></returns>
        public bool IsWx3()
        {
            // The third-phase flow is on only when wx_shopid starts with "5"; the empty default
            // gives false.
            string wx_shopid = _sysSetting.GetSystemValByVarId("wx_shopid", string.Empty, false);
            return wx_shopid.StartsWith("5");
        }
        #endregion

        #region 稳定运行微店环境用于测试

        /// <summary>
        /// 是否测试微店环境(用于前后稳定版本微店环境的测试)
        /// </summary>
        /// <returns></returns>
        public bool IsTest()
        {
            // The comparison is exact and case-sensitive, so "True" or "1" leave test mode off.
            return "true".Equals(_sysSetting.GetSystemValByVarId("member_code_test", "false"));
        }
        #endregion

        #region 获取微店菜单域名和接口域名

        /// <summary>
        /// 获取微店菜单域名（避免出现释放域名频率限制造成409错误  IIS微站点域名绑定以及HttpForward转发）
        /// </summary>
        /// <returns></returns>
        public string GetWxdMenuDomain()
        {
            // In test mode a built-in test domain is used. Otherwise the wxd_menu_domain setting
            // is used, and a null or empty value falls back to a built-in default.
            string defaultDomain = null;
            if (IsTest())
            {
                //测试微店域名
                defaultDomain = "https://wxd-test.example/webapp";
            }
            else
            {
                defaultDomain = _sysSetting.GetSystemValByVarId("wxd_menu_domain", null);
            }

            if (string.IsNullOrEmpty(defaultDomain))
            {
                defaultDomain = "https://wxd.example/webapp";
            }
            return defaultDomain;
        }

        /// <summary>
        /// 获取微店接口域名
        /// </summary>
        /// <returns></returns>
        public string GetWxdApiDomain()
        {
            // Same selection as GetWxdMenuDomain, using the wxd_api_domain setting and API paths.
            string defaultDomain = null;
            if (IsTest())
            {
                //测试微店域名
                defaultDomain = "https://wxd-test.example/mall";
            }
            else
            {
                defaultDomain = _sysSetting.GetSystemValByVarId("wxd_api_domain", null);
            }

            if (string.IsNullOrEmpty(defaultDomain))
            {
                defaultDomain = "https://wxd.example/mall";
            }
            return defaultDomain;
        }
        #endregion

        #region 是否老微店应用
        /// <summary>
        /// 获取微店是否开通
        /// </summary>
        /// <returns></returns>
        public string GetWxdShopId()
        {
            string wxd_shopid = _sysSetting.GetSystemValByVarId("wxd_shopid", string.Empty, false);
            // The value is returned untrimmed, but only when its trimmed form starts with "88";
            // anything else counts as no micro-shop, which makes IsWxdEnabled false.
            if (!string.IsNullOrEmpty(wxd_shopid) && (wxd_shopid.Trim().StartsWith("88")))
            {
                return wxd_shopid;// 之前商城模式
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region 使用门店代码(店铺名称)作为参数生成Token并缓存到GlobalVar中(为解决重复请求问题, 请尽量不要直接调用该方法,使用缓存的Property属性WxdToken)

        /// <summary>
        /// 使用门店代码(店铺名称)作为参数请求微店平台获取Token作为调用其他几口的权限
        /// </summary>
        /// <param name="reset">是否强行重置Token缓存</param>
        /// <returns></returns>
        public string GetWxdToken(bool reset = false, GlobalVar gvar = null)
        {
            // With no GlobalVar passed, the one from GlobalContext is used for both the cache and
            // the operator id.
            if (gvar == null)
            {
                gvar = GlobalContext.Gvar;
            }

            //已经存在有效Token不再重复产生
            if (!reset && gvar != null && !string.IsNullOrEmpty(gvar.WxdToken) && gvar.WxdTokenCreated != null)
            {
                // A cached token is reused while its creation time plus expireInSeconds is still
                // in the future. For example, a token created at time T with 7200 seconds is
                // reused until T plus two hours, unless reset is true.
                if (gvar.WxdTokenCreated.Value.AddSeconds(gvar.WxdTokenExpireInSeconds) > DateTime.Now) //Token还在有效期内
                {
                    return gvar.WxdToken;
                }
            }

            // Without a valid shop id no request is made and an empty string is returned.
            string shopId = GetWxdShopId();

            if (!string.IsNullOrEmpty(shopId))
            {
                try
                {
                    string domain = GetWxdApiDomain();
                    // The operator id and the shop id are each sent through GetEecryptStr, so one
                    // token fetch can make up to three HTTP requests.
                    string encryptedUserName = gvar == null ? string.Empty : GetEecryptStr(gvar.OperId);
                    string url =
                        string.Format("{0}/api/tokenauth/GetShopToken?ShopId={1}&UserName={2}",
                                    domain,
                                    GetEecryptStr(shopId),
                                    encryptedUserName);
                    // The request is posted with an empty body; an empty response falls through to
                    // the empty return at the end.
                    string json = HttpHelper.PostJson(url, string.Empty);
                    if (!string.IsNullOrEmpty(json))
                    {
                        // The response is read as a DTO whose result holds accessToken and
                        // expireInSeconds.
                        WxdApiTokenDTO o = Newtonsoft.Json.JsonConvert.DeserializeObject<WxdApiTokenDTO>(json);
                        if (o != null && o.result != null)
                        {
                            if (gvar != null)
                            {
                                // The token, its lifetime and the current time are cached
                                // together, so the validity check above has all three values.
                                gvar.WxdToken = o.result.accessToken;
                                gvar.WxdTokenExpireInSeconds = o.result.expireInSeconds;
                                gvar.WxdTokenCreated = DateTime.Now;
                            }
                            return o.result.accessToken;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure, from the HTTP calls or from JSON parsing, yields an empty token
                    // and nothing is logged.
                    return string.Empty;
                }
            }

            return string.Empty;
        }
        #endregion

        /// <summary>
        /// 获取微店二维码图片名
        /// </summary>
        /// <param name="qrcode_type">'0'-系统微店二维码,'1'-会员微店二维码,'2'-保存购物车二维码,'3'-云打印二维码</param>
        /// <param name="qrCodeFile"></param>
        /// <returns></returns>
        public bool GetWxdQrCodeName(string qrcode_type, out string qrCodeFile, ref string message)
        {

            // Assigned first so the out parameter has a value on every path, including the catch.
            qrCodeFile = string.Empty;
            try
            {
                //零售端和分销端存放此文件夹相同
                string qrCodeFolder = HttpContext.Current.Server.MapPath("~/Photo/wxdQrCode");
                if (!Directory.Exists(qrCodeFolder))
                {
                    // The folder is created on demand so later file writes have a target.
                    Directory.CreateDirectory(qrCodeFolder);
                }
                // Each supported type maps to one fixed file name, so saving a newer image
                // overwrites the previous file.
                switch (qrcode_type)
                {
                    case "0":
                        qrCodeFile = Path.Combine(qrCodeFolder, "SysWxdQrCodeFile.jpg");
                        break;
                    case "1":
                        qrCodeFile = Path.Combine(qrCodeFolder, "SysWxdVipQrCodeFile.jpg");
                        break;
                    case "2":
                        qrCodeFile = Path.Combine(qrCodeFolder, "SysWxdSaveAddQrCodeFile.jpg");
                        break;
                    case "3":
                        qrCodeFile = Path.Combine(qrCodeFolder, "SysWxdCloudQrCodeFile.jpg");
                        break;
                    default:
                        // For an unknown type, qrCodeFile stays empty and message names the type.
                        message = string.Format("不支持的 {0}", qrcode_type);
                        return false;
                }
            }
            catch (Exception e)
            {
                message = e.ToString();
                return false;
            }
            // true means qrCodeFile holds a full path; the file itself may not exist yet.
            return true;
        }

        /// <summary>
        /// 保存微店二维码
        /// </summary>
        /// <returns></returns>
        public bool SaveWxdQrCode(ref string message)
        {
            try
            {
                //从服务器获取可用的微店二维码,并将数据库的二维码图片保存为文件
                var rep = new EvmetorRepository();
                string connectionString = rep.Database.Connection.ConnectionString;
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    // Every stored QR-code row is read, one image per type.
                    cmd.CommandText = @"select pic_data, qrcode_type, oper_date from t_wxd_qrcode_image";
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        //缓存的图片更新时间
                        var cacheTime = SIConverter.TryDateTime(reader["oper_date"]);

                        //PC_计算机\Photo\wxdQrCode
                        string qrcodeType = SIConverter.TryStr(reader["qrcode_type"]).Trim();
                        string qrCodeFile = string.Empty;
                        message = string.Empty;
                        // An unknown qrcode_type stops the whole loop and returns false, so the
                        // rows after it are not written.
                        if (!GetWxdQrCodeName(qrcodeType, out qrCodeFile, ref message))
                        {
                            return false;
                        }

                        // A null oper_date skips the freshness check, so the image is always
                        // written.
                        if (cacheTime != null)
                        {
                            if (System.IO.File.Exists(qrCodeFile))
                            {
                                System.IO.FileInfo fInfo = new System.IO.FileInfo(qrCodeFile);    //获取图片文件最后更新时间
                                // A file written at or after the database time is kept; only older
                                // or missing files are rewritten.
                                if (fInfo.LastWriteTime >= cacheTime.GetValueOrDefault())
                                {    //文件不早于数据库版本,文件无需更新,检查下一个文件
                                    continue;
                                }
                            }
                        }

                        byte[] buffer = new byte[0];
                        buffer = (Byte[])reader["pic_data"];
                        int len = buffer.GetUpperBound(0);
                        // Writes the image bytes, replacing any existing file, and sets the file's
                        // write time that the next run compares against.
                        File.WriteAllBytes(qrCodeFile, buffer);
                    }
                    conn.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and returned in message, and the method reports false.
                Logger.Error(e);
                message = e.ToString();
                return false;
            }
        }
        #region 调用微店Web服务进行对字符串进行加密

        /// <summary>
        /// 调用web进行字符串加密（为兼容老的微店会员登录模式）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string GetEecryptStr(string str)
        {
            // The request goes to the micro-shop API domain, so test mode also changes where
            // strings are sent for encryption.
            string domain = GetWxdApiDomain();
            string url = string.Format("{0}/OperAtion/C", domain);
            // str is inserted into the query as is, without URL encoding.
            string parameter = string.Format("operation=GetEecryptStr&str={0}", str);
            // The raw response body is returned as the encrypted string; 30 is passed through to
            // HttpHelper.Get.
            string ret = HttpHelper.Get(url, parameter, 30);
            return ret;
        }
        #endregion

        /// <summary>
        /// 微店是否开启
        /// </summary>
        /// <returns></returns>
        public bool IsWxdEnabled
        {
            // Re-reads the wxd_shopid setting on every access; the value is not cached.
            get { return !string.IsNullOrEmpty(GetWxdShopId()); }
        }
    }
}
