/*
 * Fetches price, cost, item-code and price-history data for lists of items. It runs stored
 * procedures or one of three fixed queries through the repository's Database.SqlQuery and maps
 * result columns by name onto PriceDTO, PriceDTON, ProCodeDTO or HistoryPrice. Each list method
 * joins the item numbers with '|' into one string parameter, binds the other arguments as named
 * SqlParameters, executes, materialises with ToList and returns. The catch blocks rethrow, so a
 * caller gets either the whole list or an exception. The methods share only the repository made in
 * the constructor and need no call order.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using EVMETOR.ESHOP5.Domain.Common.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;


namespace EVMETOR.ESHOP5.Domain.Common.Implement
{
    public class PriceService : IPriceService
    {
        /// <summary>
        /// Created once per service instance, and every query in this class goes through its
        /// Database property, so all calls on one PriceService share this one context.
        /// </summary>
        private EvmetorRepository _rep;
        public PriceService()
        {
            _rep = new EvmetorRepository();
        }

        //itemNos,toBranchNo,fromBranchNo not null
        //loginBranchNo 登陆分支（基准价算销售方式需要）
        public List<PriceDTO> GetSchemePriceList(List<string> itemNos, string toBranchNo, string fromBranchNo, string loginBranchNo)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[4];
            // The procedure receives all items as one delimited string: ["A1","B2"] becomes
            // "A1|B2", and an empty list becomes an empty string. A null list throws
            // ArgumentNullException here, before any database call.
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemNos", itemJoin);
            param[1] = new SqlParameter("@toBranchNo", toBranchNo);
            param[2] = new SqlParameter("@fromBranchNo", fromBranchNo);
            param[3] = new SqlParameter("@loginBranchNo", loginBranchNo);

            // The order of names in the exec text sets the procedure's positional arguments; the
            // SqlParameter names only bind values to those names.
            string cmd = "exec dbo.pr_get_scheme_price_list @itemNos,@toBranchNo,@fromBranchNo,@loginBranchNo";

            try
            {
                // ToList runs the query inside the try, so errors from execution and from column
                // mapping are caught and rethrown. Result columns must match PriceDTO property
                // names.
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }
        public List<PriceDTO> GetValidPriceList(List<string> itemNos, string supplyNo, string branchNo)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[3];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            // Supplier and branch are trimmed here, unlike in GetSchemePriceList, so a null
            // supplyNo or branchNo throws NullReferenceException before the query runs.
            param[1] = new SqlParameter("@supcust_no", supplyNo.Trim());
            param[2] = new SqlParameter("@branch_no", branchNo.Trim());
            string cmd = "exec dbo.pr_get_valid_price_list @itemno_list,@supcust_no,@branch_no";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }

        //供应商仓库下单进价获取
        public List<PriceDTON> GetPFPriceList(List<string> itemNos, string supplyNo, string branchNo)
        {
            var lstPriceDTO = new List<PriceDTON>();

            SqlParameter[] param = new SqlParameter[3];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            // Branch comes before supplier here, matching this procedure's argument order in the
            // exec text. Results map to PriceDTON rather than PriceDTO.
            param[1] = new SqlParameter("@branch_no", branchNo.Trim());
            param[2] = new SqlParameter("@supcust_no", supplyNo.Trim());
            string cmd = "exec dbo.pr_get_pf_price @itemno_list,@branch_no,@supcust_no";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTON>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }

        public List<PriceDTO> GetBasePriceList(List<string> itemNos, string customerNo, string branchNo)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[3];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            // customerNo is bound to the procedure's @supcust_no argument and, like branchNo, is
            // passed without trimming.
            param[1] = new SqlParameter("@supcust_no", customerNo);
            param[2] = new SqlParameter("@branch_no", branchNo);
            string cmd = "exec dbo.pr_get_base_price_list @itemno_list,@supcust_no,@branch_no";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }


        public List<PriceDTO> GetItemPriceBase(List<string> itemNos, string branchNo, string accLevel)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[3];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            param[1] = new SqlParameter("@branch_no", branchNo);
            param[2] = new SqlParameter("@acc_level", accLevel);
            string cmd = "exec dbo.pr_get_item_price_base_list @itemno_list,@branch_no,@acc_level";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }

        public List<PriceDTO> GetAvgCost(List<string> itemNos, string branchNo)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[2];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            param[1] = new SqlParameter("@branch_no", branchNo);
            string cmd = "exec dbo.pr_get_avg_cost_list @itemno_list,@branch_no";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }
        public List<PriceDTO> GetAvgCost2(List<string> itemNos, string branchNo)
        {
            var lstPriceDTO = new List<PriceDTO>();

            SqlParameter[] param = new SqlParameter[2];
            string itemJoin = string.Join("|", itemNos);
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            param[1] = new SqlParameter("@branch_no", branchNo);
            // Takes the same inputs and returns the same type as GetAvgCost; only the procedure
            // name differs, so any difference in results comes from pr_get_avg_cost_list2.
            string cmd = "exec dbo.pr_get_avg_cost_list2 @itemno_list,@branch_no";
            try
            {
                lstPriceDTO = _rep.Database.SqlQuery<PriceDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstPriceDTO;
        }

        //获取商品条码对应商品名称
        public List<ProCodeDTO> GetProcodeName(List<string> itemNos)
        {
            var lstProCodeDTO = new List<ProCodeDTO>();

            SqlParameter[] param = new SqlParameter[1];
            string itemJoin = string.Join("|", itemNos);
            // Only the joined item list is sent, and the rows map onto ProCodeDTO.
            param[0] = new SqlParameter("@itemno_list", itemJoin);
            string cmd = "exec dbo.pr_get_item_procode @itemno_list";
            try
            {
                lstProCodeDTO = _rep.Database.SqlQuery<ProCodeDTO>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstProCodeDTO;
        }


        /// <summary>
        /// Returns up to 10 prices for one item from the last three months, newest first, and the
        /// type argument chooses the source tables.
        /// </summary>
        public List<HistoryPrice> GetHistoryPrice(string itemNo, string type, string supNo, string branchNo)
        {
            List<HistoryPrice> lstHistoryPrice = new List<HistoryPrice>();
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@item_no", itemNo);
            param[1] = new SqlParameter("@sup_no", supNo);
            param[2] = new SqlParameter("@branch_no", branchNo);
            // A null type becomes an empty string, so the LIKE @type + '%' filter matches every
            // sheet or voucher number. A null type also falls through to the t_im_flow branch.
            param[3] = new SqlParameter("@type", type ?? string.Empty);
            string cmd = string.Empty;
            // For "PI" the t_pm_sheet tables are read. The query joins detail to master so it can
            // filter by supplier, branch and approve_flag '1', and it aliases sheet_no and
            // valid_price so every branch yields the same voucher_no and price columns for
            // HistoryPrice.
            if (type == "PI")
            {
                // branch_no is compared with LIKE, so a branchNo containing % matches several
                // branches. The filters on master columns also drop detail rows that have no
                // matching master, despite the left join.
                cmd = "select top 10 d.sheet_no as voucher_no,d.valid_price as price from t_pm_sheet_detail d " +
                            "left join t_pm_sheet_master m on m.sheet_no = d.sheet_no " +
                            "where d.sheet_no like @type + '%' and d.item_no = @item_no and m.supcust_no = @sup_no and m.branch_no like @branch_no and m.approve_flag = '1' and m.work_date between dateadd(month,-3,getdate()) and getdate() order by m.work_date  desc";
            }
            else if (type == "SO")
            {
                // Same query shape as the "PI" branch, but it reads the t_wm_sheet tables for
                // "SO".
                cmd = "select top 10 d.sheet_no as voucher_no,d.valid_price as price from t_wm_sheet_detail d " +
                            "left join t_wm_sheet_master m on m.sheet_no = d.sheet_no " +
                            "where d.sheet_no like @type + '%' and d.item_no = @item_no and m.supcust_no = @sup_no and m.branch_no like @branch_no and m.approve_flag = '1' and m.work_date between dateadd(month,-3,getdate()) and getdate() order by m.work_date  desc";
            }
            else
            {
                // Any other type reads t_im_flow by voucher prefix and item only, so supNo and
                // branchNo are bound but have no effect here.
                cmd = "select top 10 voucher_no,price from t_im_flow where voucher_no like @type + '%' and item_no=@item_no and oper_date between dateadd(month,-3,getdate()) and getdate() order by oper_date desc ";
            }

            try
            {
                lstHistoryPrice = _rep.Database.SqlQuery<HistoryPrice>(cmd, param)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lstHistoryPrice;
        }
    }
}
