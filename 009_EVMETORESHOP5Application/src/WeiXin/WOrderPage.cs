/*
 * Lists orders from t_order_bill_weixin with branch names, and supplies a platform token to
 * order-page functions. GetReportSql starts from the date filter and widens the branch scope when
 * the cross-branch setting is 1. It then adds optional order number, status and member conditions
 * before handing the SQL to the filter's ToReport. GetToken checks func, then the shop setting,
 * then the returned token, and reports the first failure through errMessage.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信订单的一行
    /// </summary>
    public class WOrderPageDTO
    {
        public string sheet_no { get; set; }
        public DateTime? oper_date { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string card_id { get; set; }
        public decimal? sheet_amt { get; set; }
        public string order_status { get; set; }
    }

    /// <summary>
    /// 微信订单（t_order_bill_weixin），与微信订单查询页（WOrderBillQuery）相同的条件：
    /// start_date、end_date（下单日期，必填），branch_no 门店、branch_clsno 区域，sheet_no 订单号（可带“-”），
    /// order_status 状态，card_id 会员。登录机构不是总部时只取该机构的订单，除非系统参数
    /// worder_crossbranch_query 为 1（允许跨门店查询微信订单）。默认新订单在前。
    /// </summary>
    public class WOrderPageAppService : RptSalesReportAppService<WOrderPageDTO>
    {
        /// <summary>
        /// These are the messages GetToken puts in errMessage for a blank func, a shop that is not
        /// opened, and an empty token.
        /// </summary>
        public const string FuncMissing = "请指定使用令牌的功能（func）";
        public const string WxdNotOpened = "微店尚未开通（系统参数 wxd_shopid），不能取得微店令牌";
        public const string TokenFailed = "微店平台没有给出令牌，请稍后再试";

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // DateFilter throws ArgumentException when the search parameters fail CheckFilter, so
            // the conditions below are built only for a valid date range.
            SqlFilter f = DateFilter(args, "o.oper_date");
            var scope = args;
            // A missing setting defaults to 0, which keeps the normal branch scope.
            if (ConfigManager.GetDBConfig<string>("worder_crossbranch_query", "0") == "1")
            {
                // The copy is built from SearchParas, OperId and Now only, and it is used just for
                // the branch conditions. The other conditions still read args.
                scope = new ReportArgs { SearchParas = args.SearchParas, OperId = args.OperId, Now = args.Now };
            }
            // The branch_clsno condition refers to alias br, which the SQL below supplies through
            // its LEFT JOIN on the branch table.
            AddBranchFilters(f, scope, "o.branch_no", "br.branch_clsno");
            string sheetNo = Text(args.SearchParas, "sheet_no");
            if (sheetNo != null)
            {
                // Hyphens are removed and the value is matched anywhere in sheet_no, so WX-0012
                // searches for %WX0012%.
                f.Add("o.sheet_no LIKE @sheet_no", "@sheet_no", "%" + sheetNo.Replace("-", "") + "%");
            }
            string status = Text(args.SearchParas, "order_status");
            if (status != null)
            {
                f.Add("o.order_status = @order_status", "@order_status", status);
            }
            string card = Text(args.SearchParas, "card_id");
            if (card != null)
            {
                f.Add("o.card_id = @card_id", "@card_id", card);
            }
            string sql = "SELECT o.sheet_no, o.oper_date, o.branch_no, br.branch_name, o.card_id, o.sheet_amt, o.order_status"
                + " FROM t_order_bill_weixin o"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = o.branch_no"
                + " WHERE " + f;
            // The default order is newest order date first, then order number.
            return f.ToReport(sql, "oper_date DESC, sheet_no");
        }

        /// <summary>
        /// 微信订单页打开微店功能 func 时所用的微店令牌：微店已开通（wxd_shopid）时向微店平台（系统参数 wxd_api_domain）
        /// 为本店与当前操作员取令牌（OperGrantService.GetWxdToken，有效期内取缓存）。取不到时返回 false，errMessage 为原因。
        /// </summary>
        public bool GetToken(string func, out string token, out string errMessage)
        {
            token = string.Empty;
            errMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(func))
            {
                errMessage = FuncMissing;
                return false;
            }
            var grant = new OperGrantService();
            // Checked before GetWxdToken is called, so a shop that is not opened fails with
            // WxdNotOpened.
            if (!grant.IsWxdEnabled)
            {
                errMessage = WxdNotOpened;
                return false;
            }
            token = grant.GetWxdToken();
            // A null or empty token counts as failure.
            if (string.IsNullOrEmpty(token))
            {
                errMessage = TokenFailed;
                return false;
            }
            return true;
        }
    }
}
