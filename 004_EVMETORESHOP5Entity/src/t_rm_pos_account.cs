using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS 终端独立结算：收银员一次交班结算的记录（PosService.InsertPosAccount 以 JSON 传入）
    /// </summary>
    public class t_rm_pos_account
    {
        /// <summary>门店编码</summary>
        public string branch_no { get; set; }

        /// <summary>POS 机号</summary>
        public string pos_id { get; set; }

        /// <summary>收银员</summary>
        public string oper_id { get; set; }

        /// <summary>结算期间开始</summary>
        public DateTime? start_date { get; set; }

        /// <summary>结算期间结束（下次结算从这里开始）</summary>
        public DateTime? end_date { get; set; }

        /// <summary>销售金额</summary>
        public decimal? sale_amt { get; set; }

        /// <summary>应交现金</summary>
        public decimal? cash_amt { get; set; }

        /// <summary>实交现金</summary>
        public decimal? real_amt { get; set; }

        /// <summary>单数</summary>
        public int? bill_count { get; set; }

        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
