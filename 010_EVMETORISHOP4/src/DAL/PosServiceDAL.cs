/*
 * Builds parameterised SQL Server reads and writes for a POS web service. It covers item stock and
 * prices, sale and payment flows, and member cards with their stored value, points, gift
 * certificates, deposits, stored items and plus plans, along with online orders and sheet inserts.
 * Reads go straight to DbHelperSQL.Query or GetSingle, and a scalar comes back as decimal or
 * string through Dec and Str. Many writes are returned as SqlCommandInfo objects built by Cmd, so
 * a caller can collect several and run them together through ExecuteTran or
 * DbHelperSQL.ExecuteSqlTran. Several writes come in pairs, an update then an insert that reads
 * the row just changed, so their order inside one transaction matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// POS 服务（PosService.asmx）的数据访问
    /// </summary>
    public class PosServiceDAL
    {
        #region 公用

        /// <summary>
        /// Every parameter in the class is built here. A null value is swapped for DBNull.Value
        /// because ADO.NET does not send a parameter whose Value is null, while DBNull is sent as
        /// SQL NULL.
        /// </summary>
        private static SqlParameter P(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Gives 0 for null or DBNull, so a sum over no rows (SQL NULL) or a missing row both read
        /// as 0. A non-numeric scalar makes Convert.ToDecimal throw.
        /// </summary>
        private static decimal Dec(object value)
        {
            return value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }

        /// <summary>
        /// Gives "" for null or DBNull and trims anything else. Callers such as ItemConvert,
        /// GetLineBranchNo and GetHistoryFlowNo test for "" to fall back or to signal that nothing
        /// was found.
        /// </summary>
        private static string Str(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString().Trim();
        }

        /// <summary>
        /// A thin wrapper so the command builders read compactly. The mustAffect flag is passed
        /// through to SqlCommandInfo unchanged.
        /// </summary>
        private static SqlCommandInfo Cmd(string sql, bool mustAffect, params SqlParameter[] parameters)
        {
            return new SqlCommandInfo(sql, mustAffect, parameters);
        }

        /// <summary>
        /// 行值，列不存在或为空时取默认值
        /// </summary>
        public static object Col(DataRow row, string column, object defaultValue = null)
        {
            // A missing column counts the same as a DBNull cell, so the row builders below can
            // take DataTables with differing column sets. For example, Col(row, "sell_way", "A")
            // gives "A" when the table has no sell_way column. A null default then becomes SQL
            // NULL in P.
            if (row == null || !row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return defaultValue;
            return row[column];
        }

        /// <summary>
        /// 逗号分隔的编号拆成参数列表：返回 "@p0,@p1…" 并把参数加进 list
        /// </summary>
        private static string InList(string csv, string prefix, List<SqlParameter> list)
        {
            // Collected names are joined into the IN list text, while the values go into the
            // caller's parameter list.
            List<string> names = new List<string>();
            // Both comma and semicolon separate codes and empty pieces are dropped, so "A01,,A02;"
            // yields two codes and two parameters.
            foreach (string s in (csv ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Names are numbered from 0 within one call, so prefix "f" gives @f0, @f1 and so
                // on. A second call into the same list with the same prefix would repeat names,
                // which is why each method here uses its own prefix.
                string name = "@" + prefix + names.Count;
                names.Add(name);
                // Each code is trimmed of spaces and then of single quotes, so 'A01' and A01 bind
                // the same value.
                list.Add(P(name, s.Trim().Trim('\'')));
            }
            // With no codes the list text is '', so the SQL reads in (''). That parses, and it
            // matches only empty codes instead of failing on an empty in ().
            return names.Count == 0 ? "''" : string.Join(",", names.ToArray());
        }

        #endregion

        #region 商品、库存

        /// <summary>
        /// 门店商品条码库存：branchNo/storeNo 为空查全部门店；操作员无他店库存权限（other_stock_flag=0）时只查登录门店；
        /// lookFranchiseStock 不为 1 时只查与登录门店同经营类型的门店
        /// </summary>
        public DataTable GetBarcodeStock(string branchNo, string itemNo, string cashierNo, string loginBranchNo, string loginTradeType,
            string lookFranchiseStock, string itemBarcode, string itemName, string branchArea, string itemColor, string itemSize,
            bool stockZero, bool limit100, bool noLike, string storeNo, bool withoutStockRow)
        {
            // The parameter list grows in step with the SQL text, so each filter clause adds
            // exactly the parameters it names.
            List<SqlParameter> ps = new List<SqlParameter>();
            StringBuilder sb = new StringBuilder();
            // The cross join pairs every item barcode with every branch. With withoutStockRow the
            // stock table is left-joined, so pairs with no stock row still appear with stock_qty
            // 0; otherwise only pairs that have a stock row come back. When limit100 is set, top
            // 100 is taken from the ordered result.
            sb.Append("select " + (limit100 ? "top 100 " : "") + "br.branch_no, br.branch_name, i.item_no, i.item_name, i.item_size, i.unit_no, " +
                "bc.item_barcode, bc.color_id, bc.size_id, isnull(s.stock_qty, 0) as stock_qty, i.sale_price " +
                "from t_bd_item_info i join t_bd_item_barcode bc on bc.item_no = i.item_no " +
                "cross join t_bd_branch_info br " +
                (withoutStockRow ? "left join" : "join") +
                " t_im_barcode_stock s on s.item_no = bc.item_no and s.item_barcode = bc.item_barcode and s.branch_no = br.branch_no where 1 = 1");
            // storeNo takes precedence over branchNo. For example, branchNo "001" with storeNo
            // "005" filters on 005.
            string branch = !string.IsNullOrEmpty(storeNo) ? storeNo : branchNo;
            if (!string.IsNullOrEmpty(branch)) { sb.Append(" and br.branch_no = @branch"); ps.Add(P("@branch", branch.Trim())); }
            // The operator's other_stock_flag is read on every call. Only the text "0" adds the
            // login-branch filter, so an operator with no row, or any other flag value, leaves
            // branches unrestricted. This filter and @branch can both apply, which narrows the
            // result to one branch or to none.
            if (!string.IsNullOrEmpty(cashierNo) &&
                Str(DbHelperSQL.GetSingle("select other_stock_flag from t_sys_operator where oper_id = @oper", P("@oper", cashierNo.Trim()))) == "0")
            {
                sb.Append(" and br.branch_no = @login"); ps.Add(P("@login", loginBranchNo));
            }
            // Any lookFranchiseStock other than "1", including null, limits the result to branches
            // of the login trade type, but only when a trade type is supplied.
            if (lookFranchiseStock != "1" && !string.IsNullOrEmpty(loginTradeType))
            {
                sb.Append(" and br.trade_type = @trade"); ps.Add(P("@trade", loginTradeType));
            }
            if (!string.IsNullOrEmpty(itemNo))
            {
                // noLike switches the item number between an exact match and a %…% contains match.
                // The parameter value below is shaped to fit the chosen operator.
                sb.Append(noLike ? " and i.item_no = @item" : " and i.item_no like @item");
                ps.Add(P("@item", noLike ? itemNo.Trim() : "%" + itemNo.Trim() + "%"));
            }
            // Barcode and name are always contains matches, while area, colour and size are exact
            // matches.
            if (!string.IsNullOrEmpty(itemBarcode)) { sb.Append(" and bc.item_barcode like @barcode"); ps.Add(P("@barcode", "%" + itemBarcode.Trim() + "%")); }
            if (!string.IsNullOrEmpty(itemName)) { sb.Append(" and i.item_name like @name"); ps.Add(P("@name", "%" + itemName.Trim() + "%")); }
            if (!string.IsNullOrEmpty(branchArea)) { sb.Append(" and br.branch_clsno = @area"); ps.Add(P("@area", branchArea.Trim())); }
            if (!string.IsNullOrEmpty(itemColor)) { sb.Append(" and bc.color_id = @color"); ps.Add(P("@color", itemColor.Trim())); }
            if (!string.IsNullOrEmpty(itemSize)) { sb.Append(" and bc.size_id = @size"); ps.Add(P("@size", itemSize.Trim())); }
            // Without stockZero, rows whose stock is 0 or missing are dropped. This also removes
            // the zero-quantity rows that the left join would otherwise add.
            if (!stockZero) sb.Append(" and isnull(s.stock_qty, 0) <> 0");
            sb.Append(" order by br.branch_no, i.item_no, bc.item_barcode");
            // The sort by branch, item and then barcode groups the rows for display. The ordering
            // also decides which 100 rows survive when limit100 is set.
            return DbHelperSQL.Query(sb.ToString(), ps.ToArray());
        }

        /// <summary>
        /// 门店商品库存（商品级，t_im_branch_stock）
        /// </summary>
        public DataTable GetItemStock(string itemNo, string subNo, string branchNo, string clsNo, string brandNo, string itemName, bool stockZero)
        {
            // Stock here is per item rather than per barcode. Rows come from t_im_branch_stock,
            // and the left join keeps stock rows whose branch has no info row.
            List<SqlParameter> ps = new List<SqlParameter>();
            StringBuilder sb = new StringBuilder("select s.branch_no, br.branch_name, i.item_no, i.item_subno, i.item_name, i.item_size, i.unit_no, " +
                "i.item_clsno, i.item_brand, i.sale_price, s.stock_qty from t_im_branch_stock s join t_bd_item_info i on i.item_no = s.item_no " +
                "left join t_bd_branch_info br on br.branch_no = s.branch_no where 1 = 1");
            // The single @item value is tested against both item_no and item_subno as a contains
            // match.
            if (!string.IsNullOrEmpty(itemNo)) { sb.Append(" and (i.item_no like @item or i.item_subno like @item)"); ps.Add(P("@item", "%" + itemNo.Trim() + "%")); }
            if (!string.IsNullOrEmpty(subNo)) { sb.Append(" and i.item_subno = @sub"); ps.Add(P("@sub", subNo.Trim())); }
            if (!string.IsNullOrEmpty(branchNo)) { sb.Append(" and s.branch_no = @branch"); ps.Add(P("@branch", branchNo.Trim())); }
            // Class codes match by prefix, so "01" also returns items in class "0102".
            if (!string.IsNullOrEmpty(clsNo)) { sb.Append(" and i.item_clsno like @cls"); ps.Add(P("@cls", clsNo.Trim() + "%")); }
            if (!string.IsNullOrEmpty(brandNo)) { sb.Append(" and i.item_brand = @brand"); ps.Add(P("@brand", brandNo.Trim())); }
            if (!string.IsNullOrEmpty(itemName)) { sb.Append(" and i.item_name like @name"); ps.Add(P("@name", "%" + itemName.Trim() + "%")); }
            // Without stockZero, rows whose quantity is zero or null are excluded.
            if (!stockZero) sb.Append(" and isnull(s.stock_qty, 0) <> 0");
            sb.Append(" order by s.branch_no, i.item_no");
            return DbHelperSQL.Query(sb.ToString(), ps.ToArray());
        }

        /// <summary>
        /// 门店商品库存数量
        /// </summary>
        public decimal GetItemStockQty(string branchNo, string itemNo)
        {
            // Sums every stock row for the branch and item. No row gives NULL, which Dec turns
            // into 0.
            return Dec(DbHelperSQL.GetSingle("select sum(stock_qty) from t_im_branch_stock where branch_no = @branch and item_no = @item",
                P("@branch", branchNo), P("@item", itemNo)));
        }

        /// <summary>
        /// 门店商品条码库存数量；条码为空时取该商品各条码合计
        /// </summary>
        public decimal GetItemBarcodeStockQty(string branchNo, string itemNo, string barcode)
        {
            // A null barcode is passed as "", and the SQL then skips the barcode test, so all
            // barcodes of the item are summed.
            return Dec(DbHelperSQL.GetSingle("select sum(stock_qty) from t_im_barcode_stock where branch_no = @branch and item_no = @item " +
                "and (@barcode = '' or item_barcode = @barcode)", P("@branch", branchNo), P("@item", itemNo), P("@barcode", barcode ?? "")));
        }

        /// <summary>
        /// 今日门店商品销售数量
        /// </summary>
        public decimal GetItemDaysum(string branchNo, string itemNo)
        {
            // Returns (sell_way 'B') count as negative quantities, so selling 5 and returning 2
            // today gives 3. @today is the server's DateTime.Today, so only rows from local
            // midnight onwards are counted.
            return Dec(DbHelperSQL.GetSingle("select sum(case when sell_way = 'B' then -sale_qnty else sale_qnty end) from t_rm_saleflow " +
                "where branch_no = @branch and item_no = @item and oper_date >= @today",
                P("@branch", branchNo), P("@item", itemNo), P("@today", DateTime.Today)));
        }

        /// <summary>
        /// 商品的主供应商经营方式（t_bd_supcust_info.sale_way）
        /// </summary>
        public string GetItemSupSaleWay(string branchNo, string itemNo)
        {
            // branchNo is not used in the query. The item's main_supcust joins to the supplier
            // row, and an item with no match gives "".
            return Str(DbHelperSQL.GetSingle("select s.sale_way from t_bd_item_info i join t_bd_supcust_info s on s.supcust_no = i.main_supcust " +
                "where i.item_no = @item", P("@item", itemNo)));
        }

        /// <summary>
        /// 门店分区
        /// </summary>
        public DataTable GetBranchArea()
        {
            return DbHelperSQL.Query("select branch_clsno, branch_clsname from t_bd_branch_area order by branch_clsno");
        }

        /// <summary>
        /// 商品条码信息：按商品编码或条码；blEmpty 时条码为空的商品也返回（条码列为商品编码）
        /// </summary>
        public DataTable GetItemBarCodeInfo(string itemNo, string itemBarCode, string branchNo, bool blEmpty, bool measureOnly)
        {
            // blEmpty switches to a left join so items without barcodes still appear, and isnull
            // then fills item_barcode with the item number. A branch price row overrides the
            // item's sale and VIP prices when one exists. An empty @item or @barcode turns that
            // filter off, and @item may match either item_no or item_subno.
            return DbHelperSQL.Query("select i.item_no, i.item_subno, i.item_name, i.unit_no, i.item_size, i.measure_flag, i.combine_sta, " +
                "isnull(bc.item_barcode, i.item_no) as item_barcode, bc.color_id, bc.size_id, " +
                "isnull(bp.sale_price, i.sale_price) as sale_price, isnull(bp.vip_price, i.vip_price) as vip_price " +
                "from t_bd_item_info i " + (blEmpty ? "left join" : "join") + " t_bd_item_barcode bc on bc.item_no = i.item_no " +
                "left join t_pc_branch_price bp on bp.item_no = i.item_no and bp.branch_no = @branch " +
                "where (@item = '' or i.item_no = @item or i.item_subno = @item) and (@barcode = '' or bc.item_barcode = @barcode)" +
                (measureOnly ? " and i.measure_flag = '1'" : ""),
                P("@item", itemNo ?? ""), P("@barcode", itemBarCode ?? ""), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 拆零商品对应的主商品编码（t_bd_item_combsplit），没有时为原编码
        /// </summary>
        public string ItemConvert(string itemNo)
        {
            // An empty result, whether there is no combsplit row or the comb_item_no is blank,
            // falls back to returning the input item number unchanged.
            string main = Str(DbHelperSQL.GetSingle("select comb_item_no from t_bd_item_combsplit where item_no = @item", P("@item", itemNo)));
            return main == "" ? itemNo : main;
        }

        /// <summary>
        /// 商品包装率
        /// </summary>
        public DataTable GetPackageRatioList(DataTable itemList)
        {
            // Item numbers are gathered into a comma list and then turned into parameters by
            // InList.
            List<SqlParameter> ps = new List<SqlParameter>();
            List<string> items = new List<string>();
            // Only the first column of each row is read, whatever its name. A null table leaves
            // the list empty.
            if (itemList != null)
                foreach (DataRow row in itemList.Rows) items.Add(Str(row[0]));
            // The left join keeps items that have no barcode, with item_barcode null; otherwise
            // there is one row per barcode. A missing package_ratio reads as 1. An empty list
            // gives in ('') and normally returns no rows.
            return DbHelperSQL.Query("select i.item_no, bc.item_barcode, isnull(i.package_ratio, 1) as package_ratio from t_bd_item_info i " +
                "left join t_bd_item_barcode bc on bc.item_no = i.item_no where i.item_no in (" + InList(string.Join(",", items.ToArray()), "i", ps) + ")",
                ps.ToArray());
        }

        /// <summary>
        /// 门店改售价：写门店价格并记一条调价流水
        /// </summary>
        public bool ChangeSalePrice(string itemNo, string branchNo, string operId, decimal oldPrice, decimal newPrice, string computerName)
        {
            // Three statements run in one transaction. The first updates the branch price row if
            // it exists, the second inserts it if it is absent, and the third logs the change. The
            // update and the insert are flagged mustAffect false, because one of the two always
            // touches zero rows. The log insert is flagged true.
            return DbHelperSQL.ExecuteSqlTran(
                Cmd("update t_pc_branch_price set sale_price = @price where branch_no = @branch and item_no = @item", false,
                    P("@price", newPrice), P("@branch", branchNo), P("@item", itemNo)),
                Cmd("insert into t_pc_branch_price (branch_no, item_no, sale_price) select @branch, @item, @price " +
                    "where not exists (select 1 from t_pc_branch_price where branch_no = @branch and item_no = @item)", false,
                    P("@price", newPrice), P("@branch", branchNo), P("@item", itemNo)),
                Cmd("insert into t_pos_price_change (branch_no, item_no, old_price, new_price, oper_id, computer_name, oper_date) " +
                    "values (@branch, @item, @old, @price, @oper, @pc, getdate())", true,
                    P("@branch", branchNo), P("@item", itemNo), P("@old", oldPrice), P("@price", newPrice), P("@oper", operId), P("@pc", computerName)));
        }

        /// <summary>
        /// 盘点期间无条件盘盈的商品（t_im_check_detail 中账面为 0 而实盘大于 0 的）
        /// </summary>
        public DataTable GetPXItemInfo(DateTime t1, DateTime t2, string branchNo)
        {
            // The upper bound is midnight after t2's day and is exclusive, so the whole of t2's
            // day counts. t1 is used as given, time included. Only lines with zero or null book
            // stock and a positive counted quantity are returned.
            return DbHelperSQL.Query("select d.sheet_no, d.item_no, i.item_name, d.real_qty, d.stock_qty from t_im_check_detail d " +
                "join t_im_check_master m on m.sheet_no = d.sheet_no join t_bd_item_info i on i.item_no = d.item_no " +
                "where m.branch_no = @branch and m.oper_date >= @t1 and m.oper_date < @t2 and isnull(d.stock_qty, 0) = 0 and d.real_qty > 0",
                P("@branch", branchNo), P("@t1", t1), P("@t2", t2.Date.AddDays(1)));
        }

        /// <summary>
        /// 串号是否在库（未售出）
        /// </summary>
        public bool IsExistItemSn(string itemNo, string itemSn)
        {
            // A null sale_flag counts as unsold. The test is whether GetSingle returns anything
            // other than null.
            return DbHelperSQL.GetSingle("select 1 from t_im_item_sn where item_no = @item and item_sn = @sn and isnull(sale_flag, '0') = '0'",
                P("@item", itemNo), P("@sn", itemSn)) != null;
        }

        /// <summary>
        /// 退货时串号是否为原单售出
        /// </summary>
        public bool IsExistItemSnForReturn(string itemNo, string itemSn, string srcFlowNo)
        {
            // The serial must be marked sold ('1') and carry the flow number of the original sale
            // being returned.
            return DbHelperSQL.GetSingle("select 1 from t_im_item_sn where item_no = @item and item_sn = @sn and sale_flag = '1' and flow_no = @flow",
                P("@item", itemNo), P("@sn", itemSn), P("@flow", srcFlowNo)) != null;
        }

        /// <summary>
        /// 会员最近一次购买该商品的价格
        /// </summary>
        public decimal GetLastVipPrice(string itemNo, string cardId)
        {
            // Takes the newest sale of the item to this card across all branches. No purchase
            // gives 0.
            return Dec(DbHelperSQL.GetSingle("select top 1 sale_price from t_rm_saleflow where item_no = @item and card_id = @card order by oper_date desc",
                P("@item", itemNo), P("@card", cardId)));
        }

        /// <summary>
        /// 商品名称、类别名称、品牌名称，items 为逗号分隔的编码
        /// </summary>
        public string GetNames(string table, string codeColumn, string nameColumn, string items)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            // table, codeColumn and nameColumn are written into the SQL text as given, and only
            // the codes are parameters. Names come back in the database's row order, not in the
            // order of items. Codes with no row are simply missing from the result.
            DataTable dt = DbHelperSQL.Query("select " + nameColumn + " from " + table + " where " + codeColumn + " in (" + InList(items, "c", ps) + ")", ps.ToArray());
            List<string> names = new List<string>();
            foreach (DataRow row in dt.Rows) names.Add(Str(row[0]));
            // Names are joined with commas, so no match gives "".
            return string.Join(",", names.ToArray());
        }

        #endregion

        #region 门店、收银员、系统参数

        /// <summary>
        /// 门店存在且未关闭
        /// </summary>
        public bool CheckBranch(string branchNo)
        {
            // The branch number is trimmed first. A branch whose IsClose is null counts as open,
            // and only '1' marks it closed.
            return DbHelperSQL.GetSingle("select 1 from t_bd_branch_info where branch_no = @branch and isnull([IsClose], '0') <> '1'",
                P("@branch", (branchNo ?? "").Trim())) != null;
        }

        /// <summary>
        /// 改收银员密码（pwd 为明文，按登录比对的存储格式 SIString.Encrypt 存放），返回影响行数
        /// </summary>
        public int SetCashierPwd(string cashierId, string pwd)
        {
            // The password is trimmed before Encrypt, so leading and trailing spaces are not
            // stored. The method returns 0 when no operator has that id.
            return DbHelperSQL.ExecuteSql("update t_sys_operator set oper_pw = @pwd where oper_id = @oper",
                P("@pwd", EVMETOR.Common.SIString.Encrypt((pwd ?? "").Trim())), P("@oper", cashierId));
        }

        /// <summary>
        /// 系统参数，不存在时为默认值
        /// </summary>
        public string GetSystemValue(string systemId, string defaultValue)
        {
            // The query yields a single value, or nothing when the id is absent.
            object value = DbHelperSQL.GetSingle("select sys_var_value from t_sys_system where sys_var_id = @id", P("@id", systemId));
            // Only a null scalar falls back to defaultValue. A scalar returned as DBNull would
            // give DBNull.ToString(), which is "".
            return value == null ? defaultValue : value.ToString();
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        public DataTable GetPaymentInfo()
        {
            return DbHelperSQL.Query("select pay_way, pay_name, pay_flag, acc_flag, rate from t_bd_payment_info order by pay_way");
        }

        /// <summary>
        /// 线上平台对应的门店编码（t_pos_online_branch），没有对照时为线下门店编码
        /// </summary>
        public string GetLineBranchNo(string businessType, string offlineBranchNo)
        {
            // The lookup is keyed by both the platform type and the offline branch.
            string no = Str(DbHelperSQL.GetSingle("select online_branch_no from t_pos_online_branch where business_type = @type and branch_no = @branch",
                P("@type", businessType), P("@branch", offlineBranchNo)));
            // No mapping row, or a blank mapping, returns the offline branch number itself.
            return no == "" ? offlineBranchNo : no;
        }

        /// <summary>
        /// 收银员在该门店、POS 机上的最后结算时间，没有时为今天零点
        /// </summary>
        public DateTime GetLastPosAccountTime(string branchNo, string posNo, string cashierId)
        {
            // Takes the latest end_date for this branch, POS and cashier combination.
            object value = DbHelperSQL.GetSingle("select max(end_date) from t_rm_pos_account where branch_no = @branch and pos_id = @pos and oper_id = @oper",
                P("@branch", branchNo), P("@pos", posNo), P("@oper", cashierId));
            // A null scalar gives DateTime.Today, which is midnight on the server.
            return value == null ? DateTime.Today : Convert.ToDateTime(value);
        }

        /// <summary>
        /// 新增 POS 结算记录
        /// </summary>
        public bool InsertPosAccount(string branchNo, string posId, string operId, object startDate, object endDate, object saleAmt, object cashAmt,
            object realAmt, object billCount, string memo)
        {
            // The object arguments go through P, so a null becomes NULL. The method returns true
            // when the insert reports at least one row.
            return DbHelperSQL.ExecuteSql("insert into t_rm_pos_account (branch_no, pos_id, oper_id, start_date, end_date, sale_amt, cash_amt, real_amt, bill_count, memo, oper_date) " +
                "values (@branch, @pos, @oper, @start, @end, @sale, @cash, @real, @count, @memo, getdate())",
                P("@branch", branchNo), P("@pos", posId), P("@oper", operId), P("@start", startDate), P("@end", endDate), P("@sale", saleAmt),
                P("@cash", cashAmt), P("@real", realAmt), P("@count", billCount), P("@memo", memo)) > 0;
        }

        /// <summary>
        /// 收银员在期间内的收款（按付款方式）和销售合计
        /// </summary>
        public DataSet GetPayCash(string branchNo, string cashierId, DateTime from, DateTime to)
        {
            // Both tables go into one DataSet, named so callers can find them by name.
            DataSet ds = new DataSet();
            // Return payments (sell_way 'B') are subtracted, so a 100 cash sale and a 30 cash
            // return give 70 under the cash pay_way. bill_count counts distinct flows per pay way,
            // so a bill paid two ways counts once under each. Both time bounds are inclusive.
            DataTable pay = DbHelperSQL.Query("select p.pay_way, max(i.pay_name) as pay_name, sum(case when p.sell_way = 'B' then -p.pay_amount else p.pay_amount end) as pay_amount, " +
                "count(distinct p.flow_no) as bill_count from t_rm_payflow p left join t_bd_payment_info i on i.pay_way = p.pay_way " +
                "where p.branch_no = @branch and p.oper_id = @oper and p.oper_date >= @from and p.oper_date <= @to group by p.pay_way",
                P("@branch", branchNo), P("@oper", cashierId), P("@from", from), P("@to", to));
            // The table name is the key callers use to pick this table out of the DataSet.
            pay.TableName = "PayCash";
            // This is a second, independent query over the sale lines, for the same cashier and
            // time window. Returns are again subtracted.
            DataTable sale = DbHelperSQL.Query("select count(distinct flow_no) as bill_count, sum(case when sell_way = 'B' then -sale_money else sale_money end) as sale_money " +
                "from t_rm_saleflow where branch_no = @branch and oper_id = @oper and oper_date >= @from and oper_date <= @to",
                P("@branch", branchNo), P("@oper", cashierId), P("@from", from), P("@to", to));
            // Named so it can be told apart from PayCash in the returned set.
            sale.TableName = "SaleSum";
            ds.Tables.Add(pay);
            ds.Tables.Add(sale);
            return ds;
        }

        /// <summary>
        /// 期间内每日销售金额和单数
        /// </summary>
        public DataTable GetHistorySaleAmtAndSaleCount(DateTime start, DateTime end)
        {
            // Style 120 cut to 10 characters gives yyyy-mm-dd, so rows are grouped by calendar day
            // and sort in date order. The end is widened to the next midnight and is exclusive.
            // All branches are included.
            return DbHelperSQL.Query("select convert(varchar(10), oper_date, 120) as sale_date, sum(case when sell_way = 'B' then -sale_money else sale_money end) as sale_amt, " +
                "count(distinct flow_no) as sale_count from t_rm_saleflow where oper_date >= @start and oper_date < @end " +
                "group by convert(varchar(10), oper_date, 120) order by sale_date", P("@start", start), P("@end", end.Date.AddDays(1)));
        }

        /// <summary>
        /// 单据的打印内容：单头与明细
        /// </summary>
        public DataTable GetSheetPrint(string sheetNo)
        {
            // Master columns repeat on every detail row. The inner join means a sheet with no
            // detail lines returns no rows.
            return DbHelperSQL.Query("select m.sheet_no, m.branch_no, m.d_branch_no, m.oper_date, d.item_no, i.item_name, d.real_qty, d.sub_amt " +
                "from t_im_sheet_master m join t_im_sheet_detail d on d.sheet_no = m.sheet_no left join t_bd_item_info i on i.item_no = d.item_no " +
                "where m.sheet_no = @sheet order by d.flow_id", P("@sheet", sheetNo));
        }

        #endregion

        #region 销售、付款流水

        /// <summary>
        /// 单据销售金额
        /// </summary>
        public decimal GetBillSaleAmt(string branchNo, string flowNo)
        {
            // sale_money is summed as stored, without flipping the sign of return lines.
            return Dec(DbHelperSQL.GetSingle("select sum(sale_money) from t_rm_saleflow where branch_no = @branch and flow_no = @flow",
                P("@branch", branchNo), P("@flow", flowNo)));
        }

        /// <summary>
        /// POS 机上相邻的历史单号：bMax 为 true 取比 flowNo 大的最小单号，否则取比它小的最大单号；flowNo 为空取最后一单
        /// </summary>
        public string GetHistoryFlowNo(bool bMax, string branchNo, string posId, string flowNo)
        {
            // Only one of three statements is chosen, and each keeps to flows whose number starts
            // with posId.
            string sql;
            // With no flowNo, the textually largest flow number is taken as the last bill.
            // Comparisons are string comparisons, so for flows 0001 to 0003 and flowNo 0002, bMax
            // gives 0003 and otherwise 0001.
            if (string.IsNullOrEmpty(flowNo))
                sql = "select max(flow_no) from t_rm_payflow where branch_no = @branch and flow_no like @pos";
            else if (bMax)
                sql = "select min(flow_no) from t_rm_payflow where branch_no = @branch and flow_no like @pos and flow_no > @flow";
            else
                sql = "select max(flow_no) from t_rm_payflow where branch_no = @branch and flow_no like @pos and flow_no < @flow";
            // @flow is passed even when the chosen statement has no @flow. No neighbour gives "".
            // A null posId becomes "%", which matches every flow of the branch.
            return Str(DbHelperSQL.GetSingle(sql, P("@branch", branchNo), P("@pos", (posId ?? "") + "%"), P("@flow", flowNo ?? "")));
        }

        /// <summary>
        /// 付款流水
        /// </summary>
        public DataTable GetPayFlow(string branchNo, string flowNo)
        {
            // An empty branch means any branch. Lines come back ordered by flow_id, in the order
            // they were paid.
            return DbHelperSQL.Query("select p.flow_no, p.flow_id, p.branch_no, p.pay_way, i.pay_name, p.pay_amount, p.sell_way, p.card_no, p.card_id, p.oper_id, p.sale_man, p.oper_date " +
                "from t_rm_payflow p left join t_bd_payment_info i on i.pay_way = p.pay_way where p.flow_no = @flow and (@branch = '' or p.branch_no = @branch) order by p.flow_id",
                P("@flow", flowNo), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 销售流水
        /// </summary>
        public DataTable GetSaleFlow(string branchNo, string flowNo)
        {
            // Same branch rule as GetPayFlow. The left join keeps lines whose item has no info
            // row, with a null item_name.
            return DbHelperSQL.Query("select s.flow_no, s.flow_id, s.branch_no, s.item_no, i.item_name, s.item_barcode, s.source_price, s.sale_price, s.sale_qnty, s.sale_money, " +
                "s.sell_way, s.oper_id, s.sale_man, s.card_id, s.oper_date from t_rm_saleflow s left join t_bd_item_info i on i.item_no = s.item_no " +
                "where s.flow_no = @flow and (@branch = '' or s.branch_no = @branch) order by s.flow_id", P("@flow", flowNo), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 多张单据的销售流水，flowNos 逗号分隔
        /// </summary>
        public DataTable GetSaleFlows(string flowNos)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            // The flows are read from a comma list of flow numbers. An empty list gives in ('')
            // and normally returns nothing.
            return DbHelperSQL.Query("select flow_no, flow_id, branch_no, item_no, item_barcode, sale_price, sale_qnty, sale_money, sell_way, oper_id, card_id, oper_date " +
                "from t_rm_saleflow where flow_no in (" + InList(flowNos, "f", ps) + ") order by flow_no, flow_id", ps.ToArray());
        }

        /// <summary>
        /// 付款流水号是否已存在（聚合支付单号）
        /// </summary>
        public bool IsExistPayFlowNo(string value)
        {
            // Checks pay_flow_no, not flow_no, across all branches.
            return DbHelperSQL.GetSingle("select 1 from t_rm_payflow where pay_flow_no = @no", P("@no", value)) != null;
        }

        /// <summary>
        /// 门店破损件（sell_way = 'D'）销售单，number 为单号（模糊）
        /// </summary>
        public DataTable GetPdjSaleflow(string branchNo, string number)
        {
            // The number is a contains match, and a null number gives %% so every damaged-goods
            // line of the branch comes back. A null pdj_flag reads as '0'.
            return DbHelperSQL.Query("select flow_no, flow_id, item_no, item_barcode, sale_price, sale_qnty, sale_money, oper_id, oper_date, isnull(pdj_flag, '0') as pdj_flag " +
                "from t_rm_saleflow where branch_no = @branch and sell_way = 'D' and flow_no like @no order by flow_no, flow_id",
                P("@branch", branchNo), P("@no", "%" + (number ?? "") + "%"));
        }

        /// <summary>
        /// 破损件已处理
        /// </summary>
        public bool UpdatePdjSaleflowFlag(string branchNo, List<string> flowNos)
        {
            // @branch is added first, and InList then appends @f0, @f1 and so on to the same list.
            List<SqlParameter> ps = new List<SqlParameter> { P("@branch", branchNo) };
            // A null list is treated as empty, which gives in ('').
            string list = InList(string.Join(",", (flowNos ?? new List<string>()).ToArray()), "f", ps);
            // Returns false when no line changed, for example with an empty list or unknown flows.
            return DbHelperSQL.ExecuteSql("update t_rm_saleflow set pdj_flag = '1' where branch_no = @branch and flow_no in (" + list + ")", ps.ToArray()) > 0;
        }

        /// <summary>
        /// 写一条销售流水
        /// </summary>
        public SqlCommandInfo InsertSaleFlowCmd(DataRow row)
        {
            // Every value is read with Col, so absent columns fall back: flow_id to 1, sale_qnty
            // to 1, sell_way to 'A' and oper_date to the time the command is built. source_price
            // falls back to the row's own sale_price. Any other missing column becomes NULL.
            return Cmd("insert into t_rm_saleflow (flow_no, flow_id, branch_no, item_no, item_barcode, source_price, sale_price, cost_price, sale_qnty, sale_money, sell_way, oper_id, sale_man, card_id, oper_date) " +
                "values (@flow, @id, @branch, @item, @barcode, @source, @price, @cost, @qty, @money, @way, @oper, @man, @card, @date)", true,
                P("@flow", Col(row, "flow_no")), P("@id", Col(row, "flow_id", 1)), P("@branch", Col(row, "branch_no")), P("@item", Col(row, "item_no")),
                P("@barcode", Col(row, "item_barcode")), P("@source", Col(row, "source_price", Col(row, "sale_price"))), P("@price", Col(row, "sale_price")),
                P("@cost", Col(row, "cost_price")), P("@qty", Col(row, "sale_qnty", 1)), P("@money", Col(row, "sale_money")), P("@way", Col(row, "sell_way", "A")),
                P("@oper", Col(row, "oper_id")), P("@man", Col(row, "sale_man")), P("@card", Col(row, "card_id")), P("@date", Col(row, "oper_date", DateTime.Now)));
        }

        /// <summary>
        /// 写一条付款流水
        /// </summary>
        public SqlCommandInfo InsertPayFlowCmd(string flowNo, int flowId, string branchNo, string payWay, decimal amount, string sellWay, string cardNo, string cardId, string operId, string saleMan)
        {
            // oper_date is getdate() on the server at execution time, unlike the DataRow overload
            // further down, which takes it from the row.
            return Cmd("insert into t_rm_payflow (flow_no, flow_id, branch_no, pay_way, pay_amount, sell_way, card_no, card_id, oper_id, sale_man, oper_date) " +
                "values (@flow, @id, @branch, @way, @amt, @sell, @cardno, @card, @oper, @man, getdate())", true,
                P("@flow", flowNo), P("@id", flowId), P("@branch", branchNo), P("@way", payWay), P("@amt", amount), P("@sell", sellWay),
                P("@cardno", cardNo), P("@card", cardId), P("@oper", operId), P("@man", saleMan));
        }

        /// <summary>
        /// 单据已有的付款流水行数（下一行的 flow_id 从它加一）
        /// </summary>
        public int GetPayFlowCount(string flowNo)
        {
            // count(1) always yields a number. It arrives as an object, so it goes through Dec and
            // is then cast to int.
            return (int)Dec(DbHelperSQL.GetSingle("select count(1) from t_rm_payflow where flow_no = @flow", P("@flow", flowNo)));
        }

        /// <summary>
        /// 执行一组命令（一个事务）
        /// </summary>
        public bool ExecuteTran(List<SqlCommandInfo> commands)
        {
            // commands must not be null. ToArray keeps the caller's order, which the
            // update-then-log pairs built here depend on.
            return DbHelperSQL.ExecuteSqlTran(commands.ToArray());
        }

        #endregion

        #region 会员

        /// <summary>
        /// Shared select list for QueryVip. Null counters read as 0, and with a missing type row
        /// discount and acc_rate default to 1 and sav_flag to '0'. residual_amt is returned raw,
        /// without isnull.
        /// </summary>
        private const string VipColumns = "v.card_id, v.card_no, v.card_type, t.type_name, v.vip_name, v.vip_sex, v.mobile, v.card_status, v.branch_no, " +
            "v.residual_amt, isnull(v.now_acc_num, 0) as vip_acc, isnull(v.consume_amt, 0) as consume_amt, isnull(v.gwq_amt, 0) as gwq_amt, " +
            "isnull(v.rebate_amt, 0) as rebate_amt, v.birthday, v.vip_end_date as end_date, v.oper_date, isnull(t.saving_flag, '0') as sav_flag, isnull(t.discount, 1) as discount, " +
            "isnull(t.acc_rate, 1) as acc_rate";

        /// <summary>
        /// 会员查询（储值余额 residual_amt 为存储格式，即 RMVipInfoBll.Encrypt 后的文本；当前积分 now_acc_num 列名 vip_acc，储值标志 saving_flag 列名 sav_flag）。fields 为匹配的列（card_id、card_no、mobile、vip_name），like 为模糊匹配；onlyNormal 只查正常卡（card_status=0）；
        /// byArea 只查在 branchNo 可用的卡类型；onlySav 只查储值卡类型
        /// </summary>
        public DataTable QueryVip(string key, string[] fields, bool like, bool onlyNormal, bool byArea, string branchNo, bool onlySav)
        {
            // Collects one comparison per requested column.
            List<string> where = new List<string>();
            // Each field name is written into the SQL and compared with the same @key. For
            // example, {card_no, mobile} with like gives v.card_no like @key or v.mobile like
            // @key.
            foreach (string f in fields) where.Add("v." + f + (like ? " like @key" : " = @key"));
            // The OR group is wrapped in parentheses, so the optional AND filters apply to the
            // whole match. byArea lets through types with no branch as well as types tied to
            // @branch.
            string sql = "select " + VipColumns + " from t_rm_vip_info v left join t_rm_vip_type t on t.type_id = v.card_type where (" +
                string.Join(" or ", where.ToArray()) + ")" +
                (onlyNormal ? " and isnull(v.card_status, '0') = '0'" : "") +
                (byArea ? " and (isnull(t.branch_no, '') = '' or t.branch_no = @branch)" : "") +
                (onlySav ? " and t.saving_flag = '1'" : "") + " order by v.card_no";
            // The key is trimmed and, for like, wrapped in %. @branch is always passed, even when
            // byArea leaves it unused.
            return DbHelperSQL.Query(sql, P("@key", like ? "%" + (key ?? "").Trim() + "%" : (key ?? "").Trim()), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 卡类型，typeId 为空时全部
        /// </summary>
        public DataTable GetVipType(string typeId)
        {
            // An empty typeId turns the filter off. Null use_flag reads as '1', and null
            // saving_flag reads as '0'.
            return DbHelperSQL.Query("select type_id, type_name, isnull(saving_flag, '0') as sav_flag, isnull(discount, 1) as discount, isnull(acc_rate, 1) as acc_rate, " +
                "branch_no, isnull(use_flag, '1') as use_flag from t_rm_vip_type where (@type = '' or type_id = @type) order by type_id", P("@type", typeId ?? ""));
        }

        /// <summary>
        /// 卡类型可用：存在、未停用，按地区管理时类型不限门店或属该门店
        /// </summary>
        public bool CheckVipTypeIsValid(string typeId, bool isManageByArea, string branchNo)
        {
            // A null use_flag counts as in use; only '0' disables a type. The area test is added
            // only when isManageByArea is set.
            return DbHelperSQL.GetSingle("select 1 from t_rm_vip_type where type_id = @type and isnull(use_flag, '1') <> '0'" +
                (isManageByArea ? " and (isnull(branch_no, '') = '' or branch_no = @branch)" : ""), P("@type", typeId), P("@branch", branchNo ?? "")) != null;
        }

        /// <summary>
        /// 会员卡类型
        /// </summary>
        public string GetCardType(string cardId)
        {
            // An unknown card gives "".
            return Str(DbHelperSQL.GetSingle("select card_type from t_rm_vip_info where card_id = @card", P("@card", cardId)));
        }

        /// <summary>
        /// 会员卡类型的类别折扣
        /// </summary>
        public DataTable GetVipTypeClsDiscount(string vipType)
        {
            // The left join keeps discount rows whose class has no name row.
            return DbHelperSQL.Query("select d.type_id, d.item_clsno, c.item_clsname, d.discount from t_rm_vip_type_cls d left join t_bd_item_cls c on c.item_clsno = d.item_clsno " +
                "where d.type_id = @type order by d.item_clsno", P("@type", vipType));
        }

        /// <summary>
        /// 会员调理资料
        /// </summary>
        public DataTable GetVipHealthInfo(string cardId)
        {
            // Ordered by health_type, all rows for the card.
            return DbHelperSQL.Query("select card_id, health_type, health_memo, oper_date from t_rm_vip_health where card_id = @card order by health_type", P("@card", cardId));
        }

        /// <summary>
        /// 改卡密码：旧密码不符返回 false
        /// </summary>
        public bool UpdateCardPass(string cardId, string cardNo, string oldPass, string newPass)
        {
            // A null stored password is compared as "", so a card without one is changed when
            // oldPass is "" or null. The card can be found by either card_id or card_no. A wrong
            // old password matches no row, and the method returns false.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_info set pass = @new where (card_id = @card or card_no = @no) and isnull(pass, '') = @old",
                P("@new", newPass ?? ""), P("@card", cardId ?? ""), P("@no", cardNo ?? ""), P("@old", oldPass ?? "")) > 0;
        }

        /// <summary>
        /// 卡密码
        /// </summary>
        public string GetCardPass(string cardId)
        {
            // The value is trimmed by Str, and no card gives "".
            return Str(DbHelperSQL.GetSingle("select pass from t_rm_vip_info where card_id = @card", P("@card", cardId)));
        }

        /// <summary>
        /// 卡状态改为正常（激活未激活的卡 card_status=2）
        /// </summary>
        public bool AliveVipCard(string cardNo, string saleId)
        {
            // Only cards in status '2' change, so a second call for the same card returns false.
            // The seller id is stored in sale_id.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_info set card_status = '0', sale_id = @man where card_no = @no and card_status = '2'",
                P("@man", saleId), P("@no", cardNo)) > 0;
        }

        /// <summary>
        /// 会员最近三次消费
        /// </summary>
        public DataTable GetVipSaleOfThree(string cardId)
        {
            // Lines are grouped by flow, and the three flows with the latest times are kept.
            // Returns are subtracted within each flow's total.
            return DbHelperSQL.Query("select top 3 flow_no, max(branch_no) as branch_no, max(oper_date) as oper_date, sum(case when sell_way = 'B' then -sale_money else sale_money end) as sale_money " +
                "from t_rm_saleflow where card_id = @card group by flow_no order by max(oper_date) desc", P("@card", cardId));
        }

        /// <summary>
        /// 会员消费流水（付款流水），日期为 yyyy-MM-dd
        /// </summary>
        public DataTable GetVipBillFlows(string cardId, bool isLike, string branchNo, DateTime start, DateTime end)
        {
            // Only the dates count, because end is widened to the next midnight and is exclusive.
            // isLike wraps cardId in %…%. An empty branch means any branch.
            return DbHelperSQL.Query("select p.flow_no, p.flow_id, p.branch_no, p.pay_way, i.pay_name, p.pay_amount, p.sell_way, p.card_no, p.card_id, p.oper_id, p.oper_date " +
                "from t_rm_payflow p left join t_bd_payment_info i on i.pay_way = p.pay_way where " + (isLike ? "p.card_id like @card" : "p.card_id = @card") +
                " and (@branch = '' or p.branch_no = @branch) and p.oper_date >= @start and p.oper_date < @end order by p.oper_date",
                P("@card", isLike ? "%" + cardId + "%" : cardId), P("@branch", branchNo ?? ""), P("@start", start), P("@end", end.Date.AddDays(1)));
        }

        /// <summary>
        /// 会员生日计划流水
        /// </summary>
        public SqlCommandInfo InsertBirthdayPlanFlowCmd(DataRow row)
        {
            // oper_date falls back to the time the command is built, and other missing columns
            // become NULL.
            return Cmd("insert into t_vip_birthday_plan_flow (plan_no, card_id, branch_no, flow_no, oper_date) " +
                "values (@plan, @card, @branch, @flow, @date)", true,
                P("@plan", Col(row, "plan_no")), P("@card", Col(row, "card_id")), P("@branch", Col(row, "branch_no")),
                P("@flow", Col(row, "flow_no")), P("@date", Col(row, "oper_date", DateTime.Now)));
        }

        /// <summary>
        /// 会员今年是否已享受生日折扣
        /// </summary>
        public bool HasBirthdayPlanFlow(string cardId)
        {
            // Counts from January 1 of the server's current year, so a flow from last December
            // does not count.
            return DbHelperSQL.GetSingle("select 1 from t_vip_birthday_plan_flow where card_id = @card and oper_date >= @year",
                P("@card", cardId), P("@year", new DateTime(DateTime.Today.Year, 1, 1))) != null;
        }

        /// <summary>
        /// The column text written into the SQL comes only from these two literals.
        /// </summary>
        private static string FaceColumn(bool iswx)
        {
            return iswx ? "wx_face_id" : "ali_face_id";
        }

        /// <summary>
        /// 人脸 ID 绑定的卡 ID
        /// </summary>
        public string GetCardIdByFaceId(string faceId, bool iswx)
        {
            // A face id bound to no card gives "".
            return Str(DbHelperSQL.GetSingle("select card_id from t_rm_vip_info where " + FaceColumn(iswx) + " = @face", P("@face", faceId)));
        }

        /// <summary>
        /// 绑定（faceId）或解绑（null）人脸 ID
        /// </summary>
        public bool BindFaceId(string cardId, string faceId, bool iswx)
        {
            // A null faceId becomes NULL through P, which clears the binding. Returns false when
            // no card has that id.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_info set " + FaceColumn(iswx) + " = @face where card_id = @card", P("@face", faceId), P("@card", cardId)) > 0;
        }

        /// <summary>
        /// 会员卡变更差额的付款方式
        /// </summary>
        public bool InsertVipChangePay(string payWay, string cardId, decimal payAmt)
        {
            // Written directly, outside any transaction built here.
            return DbHelperSQL.ExecuteSql("insert into t_rm_vip_change_pay (card_id, pay_way, pay_amt, oper_date) values (@card, @way, @amt, getdate())",
                P("@card", cardId), P("@way", payWay), P("@amt", payAmt)) > 0;
        }

        /// <summary>
        /// 会员的券（onlyUnused 只要未使用、未过期的）
        /// </summary>
        public DataTable GetCardGiftCerts(string cardId, bool onlyUnused)
        {
            // A null end_date never expires, and a certificate whose end_date is today is still
            // usable.
            return DbHelperSQL.Query("select g.giftcert_no, g.cert_code, b.cert_type, g.gift_money, g.card_id, g.status, g.oper_date, g.send_branch, g.end_date, g.flow_no, g.use_branch, g.pay_date " +
                "from t_rm_gift_certificate g left join t_rm_giftcert_baseinfo b on b.cert_code = g.cert_code where g.card_id = @card" +
                (onlyUnused ? " and g.status = '0' and (g.end_date is null or g.end_date >= @today)" : "") + " order by g.giftcert_no",
                P("@card", cardId), P("@today", DateTime.Today));
        }

        /// <summary>
        /// 办卡当天发给会员的券
        /// </summary>
        public DataTable GetNewCardCerts(string cardId)
        {
            // Same-day is tested by comparing the yyyy-mm-dd text of the certificate and card
            // oper_date values.
            return DbHelperSQL.Query("select g.giftcert_no, g.cert_code, g.gift_money, g.status, g.end_date from t_rm_gift_certificate g join t_rm_vip_info v on v.card_id = g.card_id " +
                "where g.card_id = @card and convert(varchar(10), g.oper_date, 120) = convert(varchar(10), v.oper_date, 120) order by g.giftcert_no", P("@card", cardId));
        }

        #endregion

        #region 储值、积分

        /// <summary>
        /// 数值余额列（购物券 gwq_amt、返利 rebate_amt）的变动语句：余额加 amount 后为负则不影响行；
        /// 同时写一条储值流水 t_rm_vip_savelist，remain_amt 为变动后余额
        /// </summary>
        public SqlCommandInfo[] ChangeBalanceCmds(string column, string cardId, string branchNo, string flowNo, string operId, string operType,
            decimal amount, decimal sendAmt, decimal payAmt, string payWay, string memo)
        {
            // The update adds amount plus sendAmt, but the guard checks only amount. With a
            // balance of 20, amount -30 and sendAmt 15, the guard sees -10 and no row changes;
            // amount -10 with sendAmt 0 leaves 10. The log insert copies the column's new value as
            // remain_amt, so it must run after the update in the same transaction. The column name
            // is written into the SQL.
            return new[]
            {
                Cmd("update t_rm_vip_info set " + column + " = isnull(" + column + ", 0) + @amt + @send where card_id = @card and isnull(" + column + ", 0) + @amt >= 0", true,
                    P("@amt", amount), P("@send", sendAmt), P("@card", cardId)),
                Cmd("insert into t_rm_vip_savelist (card_id, card_no, branch_no, flow_no, oper_type, save_amt, send_amt, pay_amt, pay_way, remain_amt, oper_id, oper_date, memo) " +
                    "select card_id, card_no, @branch, @flow, @type, @amt, @send, @pay, @way, " + column + ", @oper, getdate(), @memo " +
                    "from t_rm_vip_info where card_id = @card", true,
                    P("@branch", branchNo), P("@flow", flowNo), P("@type", operType), P("@amt", amount), P("@send", sendAmt), P("@pay", payAmt),
                    P("@way", payWay), P("@oper", operId), P("@memo", memo), P("@card", cardId))
            };
        }

        /// <summary>
        /// 卡的储值余额 residual_amt 的存储值（RMVipInfoBll.Encrypt 后的文本），没有时为空串
        /// </summary>
        public string GetResidualAmt(string cardId)
        {
            // The stored text is returned untrimmed, so it can be passed back exactly as oldAmt to
            // ChangeResidualCmds.
            object value = DbHelperSQL.GetSingle("select residual_amt from t_rm_vip_info where card_id = @card", P("@card", cardId));
            // No card and a NULL balance both give "", which matches the isnull(residual_amt, '')
            // test in ChangeResidualCmds.
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>
        /// 储值余额 residual_amt 的变动语句：余额仍为读出时的存储值 oldAmt 才改为 newAmt（都是编码后的文本），否则不影响行；
        /// 同时写一条储值流水 t_rm_vip_savelist，remain_amt 为变动后余额 remainAmt；反充值（FC）的 ref_flow_no 为所冲的充值单号 flowNo
        /// </summary>
        public SqlCommandInfo[] ChangeResidualCmds(string cardId, string oldAmt, string newAmt, decimal remainAmt, string branchNo, string flowNo,
            string operId, string operType, decimal amount, decimal sendAmt, decimal payAmt, string payWay, string memo)
        {
            // The update is a compare-and-set: it writes newAmt only while the stored text still
            // equals oldAmt. A change made between the read and the write leaves zero rows.
            // remain_amt in the log comes from the caller's decimal, not from the stored text, and
            // ref_flow_no is filled only for operType 'FC'.
            return new[]
            {
                Cmd("update t_rm_vip_info set residual_amt = @new where card_id = @card and isnull(residual_amt, '') = @old", true,
                    P("@new", newAmt), P("@card", cardId), P("@old", oldAmt ?? "")),
                Cmd("insert into t_rm_vip_savelist (card_id, card_no, branch_no, flow_no, oper_type, save_amt, send_amt, pay_amt, pay_way, remain_amt, ref_flow_no, oper_id, oper_date, memo) " +
                    "select card_id, card_no, @branch, @flow, @type, @amt, @send, @pay, @way, @remain, case when @type = 'FC' then @flow else '' end, @oper, getdate(), @memo " +
                    "from t_rm_vip_info where card_id = @card", true,
                    P("@branch", branchNo), P("@flow", flowNo), P("@type", operType), P("@amt", amount), P("@send", sendAmt), P("@pay", payAmt),
                    P("@way", payWay), P("@remain", remainAmt), P("@oper", operId), P("@memo", memo), P("@card", cardId))
            };
        }

        /// <summary>
        /// 积分变动语句：当前积分 now_acc_num 加 amount，amount 为正时计入累计积分 acc_num，为负时计入已扣积分 dec_num；
        /// 当前积分不足则不影响行；同时写积分流水 t_rm_vip_acclist（remain_acc 为变动后的当前积分）
        /// </summary>
        public SqlCommandInfo[] ChangeAccCmds(string cardId, string branchNo, string flowNo, string operId, string operType, decimal amount, string memo)
        {
            // @earn is amount when positive and 0 otherwise, and dec_num grows by @earn - @acc.
            // For amount 50: acc_num +50, dec_num +0, now +50. For amount -30: acc_num +0, dec_num
            // +30, now -30, and this applies only if now_acc_num stays at or above 0. The log
            // insert then reads the updated now_acc_num as remain_acc.
            return new[]
            {
                Cmd("update t_rm_vip_info set acc_num = isnull(acc_num, 0) + @earn, dec_num = isnull(dec_num, 0) + @earn - @acc, now_acc_num = isnull(now_acc_num, 0) + @acc " +
                    "where card_id = @card and isnull(now_acc_num, 0) + @acc >= 0", true, P("@earn", Math.Max(amount, 0)), P("@acc", amount), P("@card", cardId)),
                Cmd("insert into t_rm_vip_acclist (card_id, card_no, branch_no, flow_no, oper_type, acc_num, remain_acc, oper_id, oper_date, memo) " +
                    "select card_id, card_no, @branch, @flow, @type, @acc, now_acc_num, @oper, getdate(), @memo from t_rm_vip_info where card_id = @card", true,
                    P("@branch", branchNo), P("@flow", flowNo), P("@type", operType), P("@acc", amount), P("@oper", operId), P("@memo", memo), P("@card", cardId))
            };
        }

        /// <summary>
        /// 卡的某数值余额列（gwq_amt、rebate_amt）
        /// </summary>
        public decimal GetBalance(string column, string cardId)
        {
            // The column name is written into the SQL. A null value or no card gives 0.
            return Dec(DbHelperSQL.GetSingle("select " + column + " from t_rm_vip_info where card_id = @card", P("@card", cardId)));
        }

        /// <summary>
        /// 单据中指定卡（cardNos 逗号分隔，为空不限）的储值扣款合计
        /// </summary>
        public decimal GetFlowSavPay(string flowNo, string cardNos)
        {
            // @flow goes in first, and card parameters named @c0, @c1 and so on are appended if
            // given.
            List<SqlParameter> ps = new List<SqlParameter> { P("@flow", flowNo) };
            // An empty cardNos adds no card filter, so every card in the flow counts.
            string cards = string.IsNullOrEmpty(cardNos) ? "" : " and card_no in (" + InList(cardNos, "c", ps) + ")";
            // Payments are logged with a negative save_amt, so the sum is negated; lines of -40
            // and -10 give 50. Only types P and X count, and only rows with spec_flag '0', which
            // leaves out special stored-value flows written with '1'.
            return -Dec(DbHelperSQL.GetSingle("select sum(save_amt) from t_rm_vip_savelist where flow_no = @flow and oper_type in ('P', 'X') and spec_flag = '0'" + cards, ps.ToArray()));
        }

        /// <summary>
        /// 充值（CZ）已被反充值（FC 的 ref_flow_no 为其单号）时为 '1'，否则为 '0'
        /// </summary>
        private const string InverseFlag = "case when exists (select 1 from t_rm_vip_savelist r where r.card_id = s.card_id and r.ref_flow_no = s.flow_no " +
            "and r.oper_type = 'FC') then '1' else '0' end as inverse_flag";

        /// <summary>
        /// 储值流水；operTypes 逗号分隔（为空不限）
        /// </summary>
        public DataTable GetSaveList(string cardKey, string branchNo, string operTypes, DateTime begin, DateTime end)
        {
            // The fixed parameters come first, and type codes appended by InList follow them.
            List<SqlParameter> ps = new List<SqlParameter> { P("@key", cardKey ?? ""), P("@branch", branchNo ?? ""), P("@begin", begin), P("@end", end) };
            // An empty operTypes adds no type filter.
            string types = string.IsNullOrEmpty(operTypes) ? "" : " and s.oper_type in (" + InList(operTypes, "t", ps) + ")";
            // An empty key matches every card; otherwise it is tried as card_id, card_no or
            // mobile. Both time bounds are inclusive and used as given. Each row also carries
            // inverse_flag from the shared subquery.
            return DbHelperSQL.Query("select s.flow_id, s.card_id, s.card_no, v.vip_name, v.mobile, s.branch_no, s.flow_no, s.oper_type, s.save_amt as sav_amt, s.send_amt, s.pay_amt, s.pay_way, " +
                "s.remain_amt, s.oper_id, s.oper_date, s.memo, " + InverseFlag + " from t_rm_vip_savelist s left join t_rm_vip_info v on v.card_id = s.card_id " +
                "where (@key = '' or s.card_id = @key or s.card_no = @key or v.mobile = @key) and (@branch = '' or s.branch_no = @branch) " +
                "and s.oper_date >= @begin and s.oper_date <= @end" + types + " order by s.oper_date", ps.ToArray());
        }

        /// <summary>
        /// 一条储值流水
        /// </summary>
        public DataTable GetSaveFlow(decimal flowId)
        {
            // The flow is read by its numeric flow_id, together with its inverse_flag.
            return DbHelperSQL.Query("select s.flow_id, s.card_id, s.card_no, s.branch_no, s.flow_no, s.oper_type, s.save_amt, s.send_amt, s.pay_amt, s.pay_way, " + InverseFlag +
                " from t_rm_vip_savelist s where s.flow_id = @id", P("@id", flowId));
        }

        /// <summary>
        /// 卡在单据中按类型的流水合计（作废、冲回用）
        /// </summary>
        public decimal GetFlowSavAmt(string cardId, string flowNo, string operType)
        {
            // The sum is returned as stored, so payment rows give a negative total.
            return Dec(DbHelperSQL.GetSingle("select sum(save_amt) from t_rm_vip_savelist where card_id = @card and flow_no = @flow and oper_type = @type",
                P("@card", cardId), P("@flow", flowNo), P("@type", operType)));
        }

        /// <summary>
        /// 累计消费更新
        /// </summary>
        public SqlCommandInfo UpdateVipConsumeCmd(string cardId, decimal consume)
        {
            // consume may be negative. Null consume_amt starts from 0.
            return Cmd("update t_rm_vip_info set consume_amt = isnull(consume_amt, 0) + @consume where card_id = @card", true,
                P("@consume", consume), P("@card", cardId));
        }

        /// <summary>
        /// 改卡类型
        /// </summary>
        public SqlCommandInfo UpdateCardTypeCmd(string cardId, string cardType)
        {
            // Marked mustAffect, so it is expected to hit an existing card.
            return Cmd("update t_rm_vip_info set card_type = @type where card_id = @card", true, P("@type", cardType), P("@card", cardId));
        }

        #endregion

        #region 专项储值

        /// <summary>
        /// 专项储值（t_rm_vip_specsav）的列：金额 acc_num 列名 sav_amt，余额 residual_amt 列名 remain_amt，用完（余额为 0）时 pay_flag 为 1
        /// </summary>
        private const string SpecSavSelect = "select s.flow_id, s.card_id, v.card_no, s.branch_no, s.flow_no, s.acc_num as sav_amt, s.residual_amt as remain_amt, " +
            "case when s.residual_amt > 0 then '0' else '1' end as pay_flag, s.oper_id, s.oper_date, s.memo from t_rm_vip_specsav s left join t_rm_vip_info v on v.card_id = s.card_id ";

        /// <summary>
        /// 卡的专项储值记录；isPay 为 false 时只要未用完的
        /// </summary>
        public DataTable GetSpecSavList(string cardId, bool isPay)
        {
            // isPay true returns every record, including those already used up.
            return DbHelperSQL.Query(SpecSavSelect + "where s.card_id = @card" + (isPay ? "" : " and s.residual_amt > 0") + " order by s.flow_id", P("@card", cardId));
        }

        /// <summary>
        /// 专项储值记录，flowIds 逗号分隔
        /// </summary>
        public DataTable GetSpecSavByIds(string flowIds)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            // An empty list gives in ('').
            return DbHelperSQL.Query(SpecSavSelect + "where s.flow_id in (" + InList(flowIds, "f", ps) + ") order by s.flow_id", ps.ToArray());
        }

        /// <summary>
        /// 单据的专项储值扣款流水（储值流水中的专项扣款，ref_flow_no 为所扣专项储值的流水ID）
        /// </summary>
        public DataTable GetSpecSavPayFlow(string flowNo)
        {
            // ref_flow_no holds the special record's flow_id as text, written by SpecSaveFlowCmd,
            // and is cast back to numeric here.
            return DbHelperSQL.Query("select cast(ref_flow_no as numeric(18, 0)) as spec_flow_id, card_id, card_no, flow_no, pay_amt, oper_id, oper_date from t_rm_vip_savelist " +
                "where flow_no = @flow and spec_flag = '1' and oper_type = 'P' order by flow_id", P("@flow", flowNo));
        }

        /// <summary>
        /// 新增一条专项储值（不限商品；充值时实收为 amt），并记一条专项储值流水（operType：CZ 充值，R 退货退回）
        /// </summary>
        public SqlCommandInfo[] InsertSpecSavCmds(string cardId, string branchNo, string flowNo, decimal amt, string operType, string payWay, string operId, string memo)
        {
            // Only a top-up (CZ) records the amount as real_num and as the flow's pay_amt. Any
            // other type records 0, so CZ 200 gives a real amount of 200 while R 200 gives 0.
            decimal real = operType == "CZ" ? amt : 0;
            // residual_amt starts equal to acc_num. The flow insert finds the new record through
            // max(flow_id) for this card and flowNo, so it must run after the insert in the same
            // transaction.
            return new[]
            {
                Cmd("insert into t_rm_vip_specsav (flow_no, card_id, value_type, check_flag, check_items, acc_num, real_num, residual_amt, branch_no, oper_id, oper_date, memo) " +
                    "values (@flow, @card, '0', '', '', @amt, @real, @amt, @branch, @oper, getdate(), @memo)", true,
                    P("@card", cardId), P("@branch", branchNo), P("@flow", flowNo), P("@amt", amt), P("@real", real), P("@oper", operId), P("@memo", memo)),
                SpecSaveFlowCmd("(select max(flow_id) from t_rm_vip_specsav where card_id = @card and flow_no = @flow)", branchNo, flowNo, operType, amt, real,
                    payWay, operId, memo, P("@card", cardId))
            };
        }

        /// <summary>
        /// 从一条专项储值扣款并记一条专项储值流水 P（余额不足不影响行）
        /// </summary>
        public SqlCommandInfo[] PaySpecSavCmds(decimal specFlowId, decimal amt, string branchNo, string flowNo, string operId)
        {
            // The update subtracts only when the residual covers amt; a residual of 50 and a
            // payment of 60 touch no row. The flow then logs save_amt -amt and pay_amt amt under
            // pay way 'SAV', with remain_amt read after the update.
            return new[]
            {
                Cmd("update t_rm_vip_specsav set residual_amt = residual_amt - @amt where flow_id = @id and residual_amt >= @amt", true, P("@amt", amt), P("@id", specFlowId)),
                SpecSaveFlowCmd("@id", branchNo, flowNo, "P", -amt, amt, "SAV", operId, "", P("@id", specFlowId))
            };
        }

        /// <summary>
        /// 专项储值流水（t_rm_vip_savelist 中 spec_flag 为 1 的行）：specId 为专项储值流水ID的表达式（参数在 extra），ref_flow_no 记该ID，remain_amt 为其余额
        /// </summary>
        private static SqlCommandInfo SpecSaveFlowCmd(string specId, string branchNo, string flowNo, string operType, decimal amt, decimal payAmt, string payWay,
            string operId, string memo, SqlParameter extra)
        {
            // specId is written into the where clause as text, either a parameter name or a
            // subquery, and extra supplies the parameter it refers to. remain_amt copies the
            // special record's residual at execution time, so it reflects any preceding update.
            // The left join leaves card_no null when the member row is missing.
            return Cmd("insert into t_rm_vip_savelist (card_id, card_no, branch_no, flow_no, oper_type, save_amt, pay_amt, pay_way, remain_amt, ref_flow_no, spec_flag, oper_id, oper_date, memo) " +
                "select sp.card_id, v.card_no, @branch, @flow, @type, @save, @pay, @way, sp.residual_amt, cast(sp.flow_id as varchar(40)), '1', @oper, getdate(), @memo " +
                "from t_rm_vip_specsav sp left join t_rm_vip_info v on v.card_id = sp.card_id where sp.flow_id = " + specId, true,
                extra, P("@branch", branchNo), P("@flow", flowNo), P("@type", operType), P("@save", amt), P("@pay", payAmt), P("@way", payWay), P("@oper", operId), P("@memo", memo));
        }

        #endregion

        #region 会员寄存（行李、预付商品）

        /// <summary>
        /// Column list shared by every stored-item query below.
        /// </summary>
        private const string TendColumns = "flow_id, card_id, card_no, branch_no, flow_no, item_no, sale_qnty, remain_qnty, pay_amt, oper_id, oper_date, status, rdm_no";

        /// <summary>
        /// 会员寄存记录；onlyOpen 只要寄存中的；condition 为单号或商品编码（模糊）
        /// </summary>
        public DataTable GetTendVipInfo(string cardId, bool onlyOpen, string condition)
        {
            // @cond is always passed, as %…%, even when condition is empty and unused. onlyOpen
            // requires status '0' and a remaining quantity above 0.
            return DbHelperSQL.Query("select " + TendColumns + " from t_rm_tend_vip_info where card_id = @card" +
                (onlyOpen ? " and status = '0' and remain_qnty > 0" : "") +
                (string.IsNullOrEmpty(condition) ? "" : " and (flow_no like @cond or item_no like @cond)") + " order by flow_id",
                P("@card", cardId), P("@cond", "%" + condition + "%"));
        }

        /// <summary>
        /// 单据的寄存记录
        /// </summary>
        public DataTable GetTendByFlowNo(string flowNo, string cardId)
        {
            // An empty cardId means any card.
            return DbHelperSQL.Query("select " + TendColumns + " from t_rm_tend_vip_info where flow_no = @flow and (@card = '' or card_id = @card) order by flow_id",
                P("@flow", flowNo), P("@card", cardId ?? ""));
        }

        /// <summary>
        /// 按提货码取寄存单号；onlyOpen 只找寄存中的
        /// </summary>
        public string GetTendFlowNo(string rdmNo, bool onlyOpen)
        {
            // max(flow_no) picks the textually largest when several records share a pickup code.
            // None gives "".
            return Str(DbHelperSQL.GetSingle("select max(flow_no) from t_rm_tend_vip_info where rdm_no = @rdm" + (onlyOpen ? " and status = '0'" : ""), P("@rdm", rdmNo)));
        }

        /// <summary>
        /// 卡最后一条寄存记录的商品
        /// </summary>
        public string GetLastTendItem(string cardId)
        {
            // Takes the record with the highest flow_id for the card, and no record gives "".
            return Str(DbHelperSQL.GetSingle("select item_no from t_rm_tend_vip_info where card_id = @card and flow_id = (select max(flow_id) from t_rm_tend_vip_info where card_id = @card)",
                P("@card", cardId)));
        }

        /// <summary>
        /// 新增寄存记录
        /// </summary>
        public SqlCommandInfo InsertTendCmd(string cardId, string cardNo, string branchNo, string flowNo, DataRow row, string operId)
        {
            // flow_no falls back to the flowNo argument. remain_qnty starts equal to sale_qnty
            // because @qty is used twice. pay_amt falls back to sale_money and then to 0. Status
            // starts '0'.
            return Cmd("insert into t_rm_tend_vip_info (card_id, card_no, branch_no, flow_no, item_no, sale_qnty, remain_qnty, pay_amt, oper_id, oper_date, status, rdm_no) " +
                "values (@card, @no, @branch, @flow, @item, @qty, @qty, @amt, @oper, getdate(), '0', @rdm)", true,
                P("@card", cardId), P("@no", cardNo), P("@branch", branchNo), P("@flow", Col(row, "flow_no", flowNo)), P("@item", Col(row, "item_no")),
                P("@qty", Col(row, "sale_qnty", 1)), P("@amt", Col(row, "pay_amt", Col(row, "sale_money", 0))), P("@oper", operId), P("@rdm", Col(row, "rdm_no")));
        }

        /// <summary>
        /// 寄存记录提取 qty 件（不足不影响行），提完状态改为 1
        /// </summary>
        public SqlCommandInfo TakeTendCmd(decimal flowId, decimal qty)
        {
            // The guard needs an open record and enough remaining. The case expression sees the
            // pre-update remain_qnty, because SQL Server evaluates SET expressions against the old
            // values. With 3 remaining, taking 3 leaves 0 and status '1'; taking 2 leaves 1 with
            // the status unchanged; taking 4 touches no row.
            return Cmd("update t_rm_tend_vip_info set remain_qnty = remain_qnty - @qty, status = case when remain_qnty - @qty <= 0 then '1' else status end " +
                "where flow_id = @id and status = '0' and remain_qnty >= @qty", true, P("@qty", qty), P("@id", flowId));
        }

        /// <summary>
        /// 寄存记录改状态、未提数量
        /// </summary>
        public SqlCommandInfo UpdateTendCmd(decimal flowId, string cardId, decimal remainQty, string status)
        {
            // Overwrites the quantity and status directly, only when both the id and the card
            // match. mustAffect is false.
            return Cmd("update t_rm_tend_vip_info set remain_qnty = @qty, status = @status where flow_id = @id and card_id = @card", false,
                P("@qty", remainQty), P("@status", status), P("@id", flowId), P("@card", cardId));
        }

        /// <summary>
        /// 按流水 ID 取寄存记录
        /// </summary>
        public DataTable GetTendByIds(List<decimal> ids)
        {
            // Ids are formatted as text so they can go through InList.
            List<SqlParameter> ps = new List<SqlParameter>();
            List<string> s = new List<string>();
            foreach (decimal id in ids) s.Add(id.ToString());
            // An empty id list gives in ('').
            return DbHelperSQL.Query("select " + TendColumns + " from t_rm_tend_vip_info where flow_id in (" + InList(string.Join(",", s.ToArray()), "f", ps) + ") order by flow_id", ps.ToArray());
        }

        /// <summary>
        /// 门店库存增减（没有库存行时新建）
        /// </summary>
        public SqlCommandInfo[] ChangeStockCmds(string branchNo, string itemNo, decimal qty)
        {
            // This is the same update-or-insert pair as ChangeSalePrice, both with mustAffect
            // false. A negative qty reduces stock. When no row exists, the insert creates one
            // holding qty itself, which may be negative.
            return new[]
            {
                Cmd("update t_im_branch_stock set stock_qty = isnull(stock_qty, 0) + @qty where branch_no = @branch and item_no = @item", false,
                    P("@qty", qty), P("@branch", branchNo), P("@item", itemNo)),
                Cmd("insert into t_im_branch_stock (branch_no, item_no, stock_qty) select @branch, @item, @qty " +
                    "where not exists (select 1 from t_im_branch_stock where branch_no = @branch and item_no = @item)", false,
                    P("@qty", qty), P("@branch", branchNo), P("@item", itemNo))
            };
        }

        #endregion

        #region 定金、预约、非交易收支

        /// <summary>
        /// 新增定金单
        /// </summary>
        public SqlCommandInfo InsertSalespeCmd(string sheetNo, string branchNo, string flowNo, string cardId, string cardNo, string custName, string custTel,
            decimal depositAmt, decimal totalAmt, string operId, string memo)
        {
            // Every new deposit sheet starts in state 'DJ'.
            return Cmd("insert into t_rm_salespe_info (sheet_no, branch_no, flow_no, card_id, card_no, cust_name, cust_tel, deposit_amt, total_amt, state, oper_id, oper_date, memo) " +
                "values (@sheet, @branch, @flow, @card, @no, @name, @tel, @deposit, @total, 'DJ', @oper, getdate(), @memo)", true,
                P("@sheet", sheetNo), P("@branch", branchNo), P("@flow", flowNo), P("@card", cardId), P("@no", cardNo), P("@name", custName), P("@tel", custTel),
                P("@deposit", depositAmt), P("@total", totalAmt), P("@oper", operId), P("@memo", memo));
        }

        /// <summary>
        /// 定金单查询
        /// </summary>
        public DataTable GetDepositQuery(string branchNo, string flowNo, string state)
        {
            // @flow matches either flow_no or sheet_no. Each empty argument turns its filter off.
            return DbHelperSQL.Query("select sheet_no, branch_no, flow_no, card_id, card_no, cust_name, cust_tel, deposit_amt, total_amt, state, pay_no, pay_amount, oper_id, oper_date, memo " +
                "from t_rm_salespe_info where (@branch = '' or branch_no = @branch) and (@flow = '' or flow_no = @flow or sheet_no = @flow) and (@state = '' or state = @state) order by sheet_no",
                P("@branch", branchNo ?? ""), P("@flow", flowNo ?? ""), P("@state", state ?? ""));
        }

        /// <summary>
        /// 定金单结算（DJ → JS），已结算的不影响行
        /// </summary>
        public bool SettleDeposit(string sheetNo, string payNo, decimal payAmount, string operId)
        {
            // Only 'DJ' rows move to 'JS', so settling a second time returns false.
            return DbHelperSQL.ExecuteSql("update t_rm_salespe_info set state = 'JS', pay_no = @pay, pay_amount = @amt, settle_oper = @oper, settle_date = getdate() " +
                "where sheet_no = @sheet and state = 'DJ'", P("@pay", payNo), P("@amt", payAmount), P("@oper", operId), P("@sheet", sheetNo)) > 0;
        }

        /// <summary>
        /// 定金单恢复为未结算
        /// </summary>
        public bool ResetDeposit(string sheetNo)
        {
            // Clears pay_no and pay_amount but leaves settle_oper and settle_date as they were.
            return DbHelperSQL.ExecuteSql("update t_rm_salespe_info set state = 'DJ', pay_no = null, pay_amount = null where sheet_no = @sheet and state = 'JS'", P("@sheet", sheetNo)) > 0;
        }

        /// <summary>
        /// 新增全款预约单头
        /// </summary>
        public SqlCommandInfo InsertCusOrderCmd(DataRow row)
        {
            // order_amt and pay_amt default to 0, and status starts '0'.
            return Cmd("insert into t_rm_cus_order (flow_no, branch_no, card_id, cust_name, cust_tel, order_amt, pay_amt, status, out_date, oper_id, oper_date, memo) " +
                "values (@flow, @branch, @card, @name, @tel, @amt, @pay, '0', @out, @oper, getdate(), @memo)", true,
                P("@flow", Col(row, "flow_no")), P("@branch", Col(row, "branch_no")), P("@card", Col(row, "card_id")), P("@name", Col(row, "cust_name")),
                P("@tel", Col(row, "cust_tel")), P("@amt", Col(row, "order_amt", 0)), P("@pay", Col(row, "pay_amt", 0)), P("@out", Col(row, "out_date")),
                P("@oper", Col(row, "oper_id")), P("@memo", Col(row, "memo")));
        }

        /// <summary>
        /// 新增全款预约明细
        /// </summary>
        public SqlCommandInfo InsertCusOrderDetailCmd(string flowNo, DataRow row)
        {
            // flow_no falls back to the argument, quantity to 1, and price and money to 0.
            return Cmd("insert into t_rm_cus_order_detail (flow_no, item_no, sale_qnty, sale_price, sale_money) values (@flow, @item, @qty, @price, @money)", true,
                P("@flow", Col(row, "flow_no", flowNo)), P("@item", Col(row, "item_no")), P("@qty", Col(row, "sale_qnty", 1)),
                P("@price", Col(row, "sale_price", 0)), P("@money", Col(row, "sale_money", 0)));
        }

        /// <summary>
        /// 预约单收款累加
        /// </summary>
        public SqlCommandInfo AddCusOrderPayCmd(string flowNo, decimal amt)
        {
            // Adds only while the order is in status '0'. Marked mustAffect.
            return Cmd("update t_rm_cus_order set pay_amt = isnull(pay_amt, 0) + @amt where flow_no = @flow and status = '0'", true, P("@amt", amt), P("@flow", flowNo));
        }

        /// <summary>
        /// 预约单与明细
        /// </summary>
        public DataTable GetPosCusOrder(string flowNo, string branchNo)
        {
            // There is one row per detail line, with the master columns repeated. An order without
            // lines still returns one row, with null detail columns.
            return DbHelperSQL.Query("select m.flow_no, m.branch_no, m.card_id, m.cust_name, m.cust_tel, m.order_amt, m.pay_amt, m.status, m.out_date, m.out_flow_no, m.oper_id, m.oper_date, " +
                "d.item_no, i.item_name, d.sale_qnty, d.sale_price, d.sale_money from t_rm_cus_order m left join t_rm_cus_order_detail d on d.flow_no = m.flow_no " +
                "left join t_bd_item_info i on i.item_no = d.item_no where m.flow_no = @flow and (@branch = '' or m.branch_no = @branch)", P("@flow", flowNo), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 预约单改状态（0 预约、1 已完成、2 已退），只改预约中的
        /// </summary>
        public SqlCommandInfo SetCusOrderStatusCmd(string flowNo, string status, string outFlowNo, object outDate)
        {
            // isnull(@date, out_date) keeps the existing out_date when outDate is null. Only
            // orders still in status '0' change.
            return Cmd("update t_rm_cus_order set status = @status, out_flow_no = @out, out_date = isnull(@date, out_date) where flow_no = @flow and status = '0'", true,
                P("@status", status), P("@out", outFlowNo), P("@date", outDate), P("@flow", flowNo));
        }

        /// <summary>
        /// 单据的付款方式（第一条）
        /// </summary>
        public string GetFirstPayWay(string flowNo)
        {
            // The first payment is the one with the lowest flow_id for the flow.
            return Str(DbHelperSQL.GetSingle("select pay_way from t_rm_payflow where flow_no = @flow and flow_id = (select min(flow_id) from t_rm_payflow where flow_no = @flow)",
                P("@flow", flowNo)));
        }

        /// <summary>
        /// 非交易收支
        /// </summary>
        public SqlCommandInfo InsertFjyCmd(DataRow row)
        {
            // oper_date comes from the row and falls back to now; amount defaults to 0.
            return Cmd("insert into t_rm_fjy_flow (flow_no, branch_no, fjy_type, pay_way, amount, oper_id, oper_date, memo) values (@flow, @branch, @type, @way, @amt, @oper, @date, @memo)", true,
                P("@flow", Col(row, "flow_no")), P("@branch", Col(row, "branch_no")), P("@type", Col(row, "fjy_type")), P("@way", Col(row, "pay_way")),
                P("@amt", Col(row, "amount", 0)), P("@oper", Col(row, "oper_id")), P("@date", Col(row, "oper_date", DateTime.Now)), P("@memo", Col(row, "memo")));
        }

        #endregion

        #region 礼券、定金券包

        /// <summary>
        /// Select list for GetGiftCert. It extends the one in GetCardGiftCerts with oper_id and
        /// use_card_id.
        /// </summary>
        private const string GiftColumns = "g.giftcert_no, g.cert_code, b.cert_type, g.gift_money, g.card_id, g.status, g.oper_id, g.oper_date, g.send_branch, g.end_date, " +
            "g.flow_no, g.use_branch, g.pay_date, g.use_card_id";

        /// <summary>
        /// 券；onlyUsable 只要未使用、未过期的；certType 不为空时按券类型
        /// </summary>
        public DataTable GetGiftCert(string giftNo, bool onlyUsable, string certType)
        {
            // giftNo is trimmed. @today and @type are always passed, even when their filters are
            // absent.
            return DbHelperSQL.Query("select " + GiftColumns + " from t_rm_gift_certificate g left join t_rm_giftcert_baseinfo b on b.cert_code = g.cert_code where g.giftcert_no = @no" +
                (onlyUsable ? " and g.status = '0' and (g.end_date is null or g.end_date >= @today)" : "") +
                (string.IsNullOrEmpty(certType) ? "" : " and b.cert_type = @type"),
                P("@no", (giftNo ?? "").Trim()), P("@today", DateTime.Today), P("@type", certType ?? ""));
        }

        /// <summary>
        /// 券使用：未使用、未过期的才影响行
        /// </summary>
        public SqlCommandInfo UseGiftCmd(string giftNo, string branchNo, string flowNo, string operId, string useCardId)
        {
            // The same usability test as GetGiftCert with onlyUsable, checked again when the
            // command executes. Marked mustAffect.
            return Cmd("update t_rm_gift_certificate set status = '1', flow_no = @flow, use_branch = @branch, pay_date = getdate(), pay_oper = @oper, use_card_id = @card " +
                "where giftcert_no = @no and status = '0' and (end_date is null or end_date >= @today)", true,
                P("@flow", flowNo), P("@branch", branchNo), P("@oper", operId), P("@card", useCardId), P("@no", (giftNo ?? "").Trim()), P("@today", DateTime.Today));
        }

        /// <summary>
        /// 券退回未使用：flowNo 不为空时只退该单用掉的
        /// </summary>
        public SqlCommandInfo UnuseGiftCmd(string giftNo, string flowNo)
        {
            // An empty flowNo resets any used certificate; otherwise it must have been used on
            // that flow.
            return Cmd("update t_rm_gift_certificate set status = '0', flow_no = null, use_branch = null, pay_date = null, pay_oper = null, use_card_id = null " +
                "where giftcert_no = @no and status = '1' and (@flow = '' or flow_no = @flow)", true, P("@no", (giftNo ?? "").Trim()), P("@flow", flowNo ?? ""));
        }

        /// <summary>
        /// 券作废
        /// </summary>
        public SqlCommandInfo VoidGiftCmd(string giftNo)
        {
            // Only unused ('0') certificates become void ('2'). mustAffect is false.
            return Cmd("update t_rm_gift_certificate set status = '2' where giftcert_no = @no and status = '0'", false, P("@no", (giftNo ?? "").Trim()));
        }

        /// <summary>
        /// 券套的限用商品
        /// </summary>
        public DataTable GetCertLimitItems(string certCode, string branchNo)
        {
            // Limits with no branch apply everywhere; limits tied to a branch apply only to that
            // branch.
            return DbHelperSQL.Query("select l.cert_code, l.item_no, i.item_name, l.limit_type from t_rm_giftcert_limit_item l left join t_bd_item_info i on i.item_no = l.item_no " +
                "where l.cert_code = @code and (isnull(l.branch_no, '') = '' or l.branch_no = @branch) order by l.item_no", P("@code", certCode), P("@branch", branchNo ?? ""));
        }

        /// <summary>
        /// 券包设置与其中的券
        /// </summary>
        public DataTable GetCertbags(string certbagsId)
        {
            // An empty id lists every bag. The left join returns one row per certificate code, or
            // one row with null detail.
            return DbHelperSQL.Query("select s.certbags_id, s.certbags_name, s.certbags_price, s.status, s.memo, d.cert_code, d.cert_num from t_vip_certbags_set s " +
                "left join t_vip_certbags_set_detail d on d.certbags_id = s.certbags_id where (@id = '' or s.certbags_id = @id) order by s.certbags_id, d.cert_code",
                P("@id", certbagsId ?? ""));
        }

        /// <summary>
        /// 券包售出流水
        /// </summary>
        public SqlCommandInfo InsertCertbagFlowCmd(string cardId, string certbagsId, decimal saleNum, decimal price, string flowNo, string branchNo, string operId)
        {
            // Records the bag price and count given by the caller.
            return Cmd("insert into t_vip_certbags_flow (card_id, certbags_id, sale_num, certbags_price, flow_no, branch_no, oper_date, oper_id) " +
                "values (@card, @id, @num, @price, @flow, @branch, getdate(), @oper)", true,
                P("@card", cardId), P("@id", certbagsId), P("@num", saleNum), P("@price", price), P("@flow", flowNo), P("@branch", branchNo), P("@oper", operId));
        }

        /// <summary>
        /// 会员买过的券包数
        /// </summary>
        public decimal GetCertbagBought(string cardId, string certbagsId)
        {
            // No purchase gives 0.
            return Dec(DbHelperSQL.GetSingle("select sum(sale_num) from t_vip_certbags_flow where card_id = @card and certbags_id = @id", P("@card", cardId), P("@id", certbagsId)));
        }

        #endregion

        #region 惠卡 plus

        /// <summary>
        /// 可购买的 plus 方案（未停用，限卡类型的须与 cardType 相同）
        /// </summary>
        public DataTable GetPlusPlans(string cardType, string plusNo)
        {
            // A null stop_flag counts as active. A plan with no vip_type is open to every card
            // type, and an empty plusNo lists all plans.
            return DbHelperSQL.Query("select plus_no, plus_name, sale_price, valid_days, vip_type, limit_consume, consume_rate, upgrade_cardtype, memo from t_rm_vip_plus " +
                "where isnull(stop_flag, '0') <> '1' and (isnull(vip_type, '') = '' or vip_type = @type) and (@plus = '' or plus_no = @plus) order by plus_no",
                P("@type", cardType ?? ""), P("@plus", plusNo ?? ""));
        }

        /// <summary>
        /// 会员的 plus 购买记录；onlyValid 只要有效期内未退的
        /// </summary>
        public DataTable GetPlusBuy(string cardId, bool onlyValid)
        {
            // onlyValid requires status '0' and an end date of today or later.
            return DbHelperSQL.Query("select b.flow_id, b.card_id, b.plus_no, p.plus_name, b.flow_no, b.branch_no, b.sale_price, b.start_date, b.end_date, b.status, b.oper_id, b.sale_man, b.oper_date " +
                "from t_rm_vip_plus_buy b left join t_rm_vip_plus p on p.plus_no = b.plus_no where b.card_id = @card" +
                (onlyValid ? " and b.status = '0' and b.end_date >= @today" : "") + " order by b.flow_id", P("@card", cardId), P("@today", DateTime.Today));
        }

        /// <summary>
        /// 新增 plus 购买记录
        /// </summary>
        public SqlCommandInfo InsertPlusBuyCmd(string cardId, string plusNo, string flowNo, string branchNo, string operId, string saleMan, decimal price, DateTime endDate)
        {
            // start_date is today's date with no time part; end_date is stored as given.
            return Cmd("insert into t_rm_vip_plus_buy (card_id, plus_no, flow_no, branch_no, sale_price, start_date, end_date, status, oper_id, sale_man, oper_date) " +
                "values (@card, @plus, @flow, @branch, @price, @start, @end, '0', @oper, @man, getdate())", true,
                P("@card", cardId), P("@plus", plusNo), P("@flow", flowNo), P("@branch", branchNo), P("@price", price), P("@start", DateTime.Today),
                P("@end", endDate), P("@oper", operId), P("@man", saleMan));
        }

        /// <summary>
        /// plus 退卡：有效的购买记录改为已退
        /// </summary>
        public SqlCommandInfo RefundPlusBuyCmd(string cardId)
        {
            // Marks every valid purchase of the card as refunded, not only the latest one.
            return Cmd("update t_rm_vip_plus_buy set status = '1' where card_id = @card and status = '0'", true, P("@card", cardId));
        }

        /// <summary>
        /// plus 方案的赠送设置
        /// </summary>
        public DataTable GetPlusGiftSet(string plusNo)
        {
            // Every gift row of the plan, in database order.
            return DbHelperSQL.Query("select plus_no, plan_type, gift_type, gift_no, gift_qty, gift_date, gift_amt, gift_acc, gift_amttype from t_rm_vip_plus_gift_set where plus_no = @plus",
                P("@plus", plusNo));
        }

        /// <summary>
        /// 会员期间内消费金额
        /// </summary>
        public decimal GetCardSaleAmt(string cardId, DateTime from, string itemNo)
        {
            // An empty itemNo means all items. Returns are subtracted. There is no upper date
            // bound.
            return Dec(DbHelperSQL.GetSingle("select sum(case when sell_way = 'B' then -sale_money else sale_money end) from t_rm_saleflow where card_id = @card and oper_date >= @from " +
                "and (@item = '' or item_no = @item)", P("@card", cardId), P("@from", from), P("@item", itemNo ?? "")));
        }

        /// <summary>
        /// 会员期间内某商品消费数量
        /// </summary>
        public decimal GetCardSaleQty(string cardId, DateTime from, string itemNo)
        {
            // itemNo is required here; a null value matches nothing, and the result is 0.
            return Dec(DbHelperSQL.GetSingle("select sum(case when sell_way = 'B' then -sale_qnty else sale_qnty end) from t_rm_saleflow where card_id = @card and oper_date >= @from and item_no = @item",
                P("@card", cardId), P("@from", from), P("@item", itemNo)));
        }

        /// <summary>
        /// plus 方案的商品限购
        /// </summary>
        public DataTable GetPlusItemLimit(string plusNo, string itemNo)
        {
            // The plan number is stored in sheet_no. A null stop_flag counts as active.
            return DbHelperSQL.Query("select sheet_no as plus_no, item_no, plus_price, limit_month_qty, limit_month_consume, limit_year_qty, limit_year_consume from t_rm_vip_plusdetail " +
                "where sheet_no = @plus and item_no = @item and isnull(stop_flag, '0') <> '1'", P("@plus", plusNo), P("@item", itemNo));
        }

        #endregion

        #region 线上订单（CH）、大客户（CS）

        /// <summary>
        /// Select list for GetChOrders.
        /// </summary>
        private const string ChColumns = "sheet_no, branch_no, take_branch_no, business_type, card_id, cust_name, cust_tel, cust_addr, order_amt, order_state, back_reason, " +
            "ret_apply_state, cur_flow_id, modify_oper, modify_date, oper_date";

        /// <summary>
        /// 线上订单：下单门店或取货门店为 branchNo（为空时为 currentBranchNo）；keyword 匹配单号、电话、客户；toReturn 只要申请退货的
        /// </summary>
        public DataTable GetChOrders(string currentBranchNo, string branchNo, string keyword, bool toReturn)
        {
            // branchNo wins over currentBranchNo.
            string branch = string.IsNullOrEmpty(branchNo) ? currentBranchNo : branchNo;
            // An order matches by either its order branch or its pickup branch. When keyword is
            // null, @key is "" and the text filter is off; @like is then %%.
            return DbHelperSQL.Query("select " + ChColumns + " from t_rm_ch_order where (branch_no = @branch or take_branch_no = @branch) " +
                "and (@key = '' or sheet_no like @like or cust_tel like @like or cust_name like @like)" + (toReturn ? " and ret_apply_state = '1'" : "") + " order by oper_date desc",
                P("@branch", branch ?? ""), P("@key", keyword ?? ""), P("@like", "%" + keyword + "%"));
        }

        /// <summary>
        /// 线上订单改状态及原因
        /// </summary>
        public bool DealChOrder(string sheetNo, string orderState, string backReason)
        {
            // Returns false when the sheet does not exist.
            return DbHelperSQL.ExecuteSql("update t_rm_ch_order set order_state = @state, back_reason = @reason, modify_date = getdate() where sheet_no = @sheet",
                P("@state", orderState), P("@reason", backReason), P("@sheet", sheetNo)) > 0;
        }

        /// <summary>
        /// 线上订单改状态并记下处理的流水与人
        /// </summary>
        public bool UpdateChOrderState(string state, string sheetNo, string curFlowId, string modifyOper)
        {
            // Also records the handling flow and operator, with the time from getdate().
            return DbHelperSQL.ExecuteSql("update t_rm_ch_order set order_state = @state, cur_flow_id = @flow, modify_oper = @oper, modify_date = getdate() where sheet_no = @sheet",
                P("@state", state), P("@flow", curFlowId), P("@oper", modifyOper), P("@sheet", sheetNo)) > 0;
        }

        /// <summary>
        /// 线上订单退货申请状态
        /// </summary>
        public bool UpdateRetApplyState(string orderNo, string branchNo, string businessType, string state)
        {
            // The branch must be the order branch or the pickup branch. An empty businessType
            // skips the type check.
            return DbHelperSQL.ExecuteSql("update t_rm_ch_order set ret_apply_state = @state, modify_date = getdate() where sheet_no = @sheet and (branch_no = @branch or take_branch_no = @branch) " +
                "and (@type = '' or business_type = @type)", P("@state", state), P("@sheet", orderNo), P("@branch", branchNo), P("@type", businessType ?? "")) > 0;
        }

        /// <summary>
        /// 线上订单明细
        /// </summary>
        public DataTable GetChOrderDetail(string sheetNo)
        {
            return DbHelperSQL.Query("select d.sheet_no, d.item_no, i.item_name, d.sale_qnty, d.sale_price, d.sale_money from t_rm_ch_order_detail d " +
                "left join t_bd_item_info i on i.item_no = d.item_no where d.sheet_no = @sheet order by d.item_no", P("@sheet", sheetNo));
        }

        /// <summary>
        /// 门店未处理（order_state=0）的线上订单数
        /// </summary>
        public int CountNewChOrder(string branchNo)
        {
            // Counts orders in state '0' where the branch is the order branch or the pickup
            // branch.
            return (int)Dec(DbHelperSQL.GetSingle("select count(1) from t_rm_ch_order where (branch_no = @branch or take_branch_no = @branch) and order_state = '0'", P("@branch", branchNo)));
        }

        /// <summary>
        /// payFlag and status default to '0'. Sharing this builder keeps the parameter names of the
        /// insert and the update identical.
        /// </summary>
        private static SqlParameter[] SendParams(string sheetNo, string branchNo, string flowNo, string custName, string custTel, string custAddr, object sendDate,
            string payFlag, string status, string operId, string memo)
        {
            return new[] { P("@sheet", sheetNo), P("@branch", branchNo), P("@flow", flowNo), P("@name", custName), P("@tel", custTel), P("@addr", custAddr),
                P("@send", sendDate), P("@pay", payFlag ?? "0"), P("@status", status ?? "0"), P("@oper", operId), P("@memo", memo) };
        }

        /// <summary>
        /// 新增大客户送货登记
        /// </summary>
        public bool InsertCustSend(string sheetNo, string branchNo, string flowNo, string custName, string custTel, string custAddr, object sendDate,
            string payFlag, string status, string operId, string memo)
        {
            // Returns true when the insert reports a row.
            return DbHelperSQL.ExecuteSql("insert into t_rm_salecust_send (sheet_no, branch_no, flow_no, cust_name, cust_tel, cust_addr, send_date, pay_flag, status, oper_id, oper_date, memo) " +
                "values (@sheet, @branch, @flow, @name, @tel, @addr, @send, @pay, @status, @oper, getdate(), @memo)",
                SendParams(sheetNo, branchNo, flowNo, custName, custTel, custAddr, sendDate, payFlag, status, operId, memo)) > 0;
        }

        /// <summary>
        /// 修改大客户送货登记，返回影响行数
        /// </summary>
        public int UpdateCustSend(string sheetNo, string branchNo, string flowNo, string custName, string custTel, string custAddr, object sendDate,
            string payFlag, string status, string operId, string memo)
        {
            // Every column is overwritten by sheet_no, including with NULLs for null arguments.
            return DbHelperSQL.ExecuteSql("update t_rm_salecust_send set branch_no = @branch, flow_no = @flow, cust_name = @name, cust_tel = @tel, cust_addr = @addr, send_date = @send, " +
                "pay_flag = @pay, status = @status, oper_id = @oper, memo = @memo where sheet_no = @sheet",
                SendParams(sheetNo, branchNo, flowNo, custName, custTel, custAddr, sendDate, payFlag, status, operId, memo));
        }

        /// <summary>
        /// 大客户送货登记改为已送
        /// </summary>
        public bool SetCustSendDone(string sheetNo)
        {
            // A null status counts as not yet sent, so a second call returns false.
            return DbHelperSQL.ExecuteSql("update t_rm_salecust_send set status = '1' where sheet_no = @sheet and isnull(status, '0') = '0'", P("@sheet", sheetNo)) > 0;
        }

        /// <summary>
        /// 大客户送货登记查询
        /// </summary>
        public DataTable GetCustSend(string branchNo, string payFlag, string flowNo)
        {
            // Each empty argument turns its filter off.
            return DbHelperSQL.Query("select sheet_no, branch_no, flow_no, cust_name, cust_tel, cust_addr, send_date, pay_flag, status, oper_id, oper_date, memo from t_rm_salecust_send " +
                "where (@branch = '' or branch_no = @branch) and (@pay = '' or pay_flag = @pay) and (@flow = '' or flow_no = @flow) order by sheet_no",
                P("@branch", branchNo ?? ""), P("@pay", payFlag ?? ""), P("@flow", flowNo ?? ""));
        }

        #endregion

        #region 积分兑换商品

        /// <summary>
        /// 积分兑换流水
        /// </summary>
        public SqlCommandInfo InsertGoodFlowCmd(string cardId, string branchNo, string itemNo, decimal qty, decimal acc, string operId)
        {
            // The points spent are stored as the caller gives them.
            return Cmd("insert into t_rm_vip_good_flow (card_id, branch_no, item_no, item_qty, acc_num, oper_id, oper_date) values (@card, @branch, @item, @qty, @acc, @oper, getdate())", true,
                P("@card", cardId), P("@branch", branchNo), P("@item", itemNo), P("@qty", qty), P("@acc", acc), P("@oper", operId));
        }

        /// <summary>
        /// 商品条码
        /// </summary>
        public DataTable GetItemBarcodes(string itemNo)
        {
            // All barcodes of one item.
            return DbHelperSQL.Query("select item_no, item_barcode, color_id, size_id from t_bd_item_barcode where item_no = @item order by item_barcode", P("@item", itemNo));
        }

        /// <summary>
        /// 商品的主商品（组合拆零关系）
        /// </summary>
        public DataTable GetCombItems(string[] itemNos)
        {
            // An InList builds the parameters for the item codes.
            List<SqlParameter> ps = new List<SqlParameter>();
            // A null itemNos gives in ('').
            return DbHelperSQL.Query("select item_no, comb_item_no, item_qty from t_bd_item_combsplit where item_no in (" +
                InList(string.Join(",", itemNos ?? new string[0]), "i", ps) + ") order by item_no", ps.ToArray());
        }

        #endregion

        #region 抽奖

        /// <summary>
        /// 正在进行中的抽奖奖项
        /// </summary>
        public DataTable GetDrawInfo()
        {
            // A prize is active when the server time is within its start and end and useflag is
            // null or '1'.
            return DbHelperSQL.Query("select flow_id, id, shopid, award_name, typeflag, fullmoney, starttime, endtime, num, onlineoroffline, award_id, useflag " +
                "from t_wx_lottery_draw_info where starttime <= getdate() and endtime >= getdate() and isnull(useflag, '1') = '1' order by id");
        }

        /// <summary>
        /// 奖品数量扣减（不足不影响行）
        /// </summary>
        public SqlCommandInfo LotteryLossCmd(object id, decimal qty)
        {
            // Decreases num only when enough prizes remain. Marked mustAffect.
            return Cmd("update t_wx_lottery_draw_info set num = num - @qty where id = @id and num >= @qty", true, P("@qty", qty), P("@id", id));
        }

        #endregion

        #region 单据

        /// <summary>
        /// 供应商（S）或客户（C）；supNo 不为空时按编码、名称模糊
        /// </summary>
        public DataTable GetSupcust(string flag, string supNo)
        {
            // A null display_flag counts as shown; only '0' hides. @like is built even when supNo
            // is empty.
            return DbHelperSQL.Query("select supcust_no, sup_name, sup_man, sup_tel, sale_way, settle_branch from t_bd_supcust_info where supcust_flag = @flag " +
                "and isnull(display_flag, '1') <> '0' and (@no = '' or supcust_no like @like or sup_name like @like) order by supcust_no",
                P("@flag", flag), P("@no", supNo ?? ""), P("@like", "%" + supNo + "%"));
        }

        /// <summary>
        /// 商品价格：priceExpr 为取价表达式（i 为商品、bp 为门店价格、s 为门店库存）
        /// </summary>
        public DataTable GetItemPrices(string branchNo, List<string> itemNos, string priceExpr)
        {
            // @branch comes first, and InList then appends @i0, @i1 and so on.
            List<SqlParameter> ps = new List<SqlParameter> { P("@branch", branchNo ?? "") };
            // priceExpr is written into the select list and may refer to i, bp or s. The left
            // joins give NULL bp and s columns when there is no branch price or stock row. itemNos
            // must not be null.
            return DbHelperSQL.Query("select i.item_no, i.item_name, i.unit_no, i.item_size, " + priceExpr + " as price from t_bd_item_info i " +
                "left join t_pc_branch_price bp on bp.item_no = i.item_no and bp.branch_no = @branch left join t_im_branch_stock s on s.item_no = i.item_no and s.branch_no = @branch " +
                "where i.item_no in (" + InList(string.Join(",", itemNos.ToArray()), "i", ps) + ") order by i.item_no", ps.ToArray());
        }

        /// <summary>
        /// 新增单据：单头列值与明细行（detail 每行含 item_no、real_qty，可含 item_barcode、valid_price、sub_amt）
        /// </summary>
        public bool InsertSheet(string masterTable, string detailTable, Dictionary<string, object> master, DataTable details, bool detailHasPrice)
        {
            // The master insert goes first in the list, then one insert per detail row, all run as
            // one transaction.
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            // Master keys become both column names and parameter names; {sheet_no, branch_no}
            // gives (sheet_no, branch_no) values (@sheet_no, @branch_no).
            List<string> cols = new List<string>(master.Keys);
            List<SqlParameter> ps = new List<SqlParameter>();
            foreach (string c in cols) ps.Add(P("@" + c, master[c]));
            cmds.Add(Cmd("insert into " + masterTable + " (" + string.Join(", ", cols.ToArray()) + ") values (@" + string.Join(", @", cols.ToArray()) + ")", true, ps.ToArray()));
            // row_id numbers the details from 1 in DataTable order.
            int rowId = 0;
            foreach (DataRow row in details.Rows)
            {
                rowId++;
                // A missing or null real_qty counts as 0.
                decimal qty = Dec(Col(row, "real_qty", 0));
                // Price prefers valid_price, then price, then 0.
                decimal price = Dec(Col(row, "valid_price", Col(row, "price", 0)));
                // sub_amt is taken from the row when present, else qty times price; a qty of 3 at
                // a price of 12.5 gives 37.5.
                object subAmt = Col(row, "sub_amt", qty * price);
                // @price is always passed but referenced only when detailHasPrice is set. master
                // must contain sheet_no, or the dictionary indexer throws KeyNotFoundException.
                cmds.Add(Cmd("insert into " + detailTable + " (sheet_no, row_id, item_no, item_barcode, real_qty, sub_amt" + (detailHasPrice ? ", valid_price" : "") +
                    ") values (@sheet, @row, @item, @barcode, @qty, @amt" + (detailHasPrice ? ", @price" : "") + ")", true,
                    P("@sheet", master["sheet_no"]), P("@row", rowId), P("@item", Col(row, "item_no")), P("@barcode", Col(row, "item_barcode")),
                    P("@qty", qty), P("@amt", subAmt), P("@price", price)));
            }
            // The result of ExecuteSqlTran is returned as is.
            return DbHelperSQL.ExecuteSqlTran(cmds.ToArray());
        }

        /// <summary>
        /// 门店未审核的盘点批号
        /// </summary>
        public DataTable GetCheckNoList(string branchNo)
        {
            // A null approve_flag counts as not yet approved.
            return DbHelperSQL.Query("select sheet_no, branch_no, oper_range, check_cls, oper_date from t_im_check_init where branch_no = @branch and isnull(approve_flag, '0') = '0' " +
                "order by sheet_no", P("@branch", branchNo));
        }

        #endregion

        #region 上传（UploadService.asmx）

        /// <summary>
        /// 单据的流水是否已在 t_rm_saleflow 或 t_rm_payflow（table 只由调用方给这两个表名）
        /// </summary>
        public bool FlowExists(string table, string flowNo)
        {
            // Any table other than "t_rm_payflow" reads t_rm_saleflow, so only those two literal
            // names reach the SQL.
            return DbHelperSQL.GetSingle("select 1 from " + (table == "t_rm_payflow" ? "t_rm_payflow" : "t_rm_saleflow") + " where flow_no = @flow",
                P("@flow", flowNo)) != null;
        }

        /// <summary>
        /// 写一条 POS 上传的付款流水（列同 t_rm_payflow，oper_date 为 POS 的付款时间）
        /// </summary>
        public SqlCommandInfo InsertPayFlowCmd(DataRow row)
        {
            // Unlike the other InsertPayFlowCmd, oper_date comes from the row and defaults to now.
            // flow_id defaults to 1 and sell_way to 'A'.
            return Cmd("insert into t_rm_payflow (flow_no, flow_id, branch_no, pay_way, pay_amount, sell_way, card_no, card_id, oper_id, sale_man, oper_date) " +
                "values (@flow, @id, @branch, @way, @amt, @sell, @cardno, @card, @oper, @man, @date)", true,
                P("@flow", Col(row, "flow_no")), P("@id", Col(row, "flow_id", 1)), P("@branch", Col(row, "branch_no")), P("@way", Col(row, "pay_way")),
                P("@amt", Col(row, "pay_amount")), P("@sell", Col(row, "sell_way", "A")), P("@cardno", Col(row, "card_no")), P("@card", Col(row, "card_id")),
                P("@oper", Col(row, "oper_id")), P("@man", Col(row, "sale_man")), P("@date", Col(row, "oper_date", DateTime.Now)));
        }

        /// <summary>
        /// 写一条 POS 上传的操作日志（t_sys_operator_log）
        /// </summary>
        public SqlCommandInfo InsertOperatorLogCmd(DataRow row)
        {
            // oper_date defaults to now and oper_module to 'POS'. Other missing columns become
            // NULL.
            return Cmd("insert into t_sys_operator_log (oper_id, branch_no, oper_date, oper_module, oper_memo, oper_type, oper_value, table_name) " +
                "values (@oper, @branch, @date, @module, @memo, @type, @value, @table)", true,
                P("@oper", Col(row, "oper_id")), P("@branch", Col(row, "branch_no")), P("@date", Col(row, "oper_date", DateTime.Now)),
                P("@module", Col(row, "oper_module", "POS")), P("@memo", Col(row, "oper_memo")), P("@type", Col(row, "oper_type")),
                P("@value", Col(row, "oper_value")), P("@table", Col(row, "table_name")));
        }

        #endregion
    }
}
